/*
 * Names of the scene's f_sounds rows that SceneController plays through
 * SceneConfigMgr.GetSoundName: the main role's level-up and the boss's refresh warning and birth.
 * They follow ESoundType's button click in the same id range.
 */
namespace Game
{
    public class GameEntry
    {
        public enum AudioEnum
        {
            AudioRoleLevelUp = 2,
            AudioBossBorn = 3,
            AudioBossPre = 4,
        }
    }
}

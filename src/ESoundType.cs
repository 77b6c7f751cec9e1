/*
 * Ids of f_sounds rows played by name through SceneConfigMgr.GetSoundName: the button click.
 * Ids 5, 8 and 9 are taken by the callers that pass numbers, and GameEntry.AudioEnum holds the
 * scene sounds.
 */
public enum ESoundType
{
    Button = 1,
}

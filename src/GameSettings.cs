/*
 * Holds process-wide sound, control-layout and graphics switches as static fields, and moves the
 * per-character part of them to and from PlayerPrefs. InitSettings loads toggles and button
 * positions under keys prefixed with the current role id. InitDefaultJoySetting then fills any
 * position that was never saved, and SaveSettings writes everything back and broadcasts a change
 * event. CheckDevice and DynamicUpdateSettings only ever lower graphics options, from hardware
 * figures at start-up and from the running frame rate later, so nothing here raises them again
 * within a session.
 */
using UnityEngine;
public class GameSettings
{
        public static bool music_enable = true;
        public static bool voice_enable = true;
        public static bool sound_enable = true;

        public static float music_volume = 0.3f;
        public static float sound_volume = 0.3f;
        public static float voice_volume = 1f;

        public static bool useJoystickLeft = false;
        
        public static bool real_role_realtime_shadow = true;
        public static bool open_flick= true;
        
        public static bool open_other_hurt_number = true; 
        public static bool use_low_res = false;
        public static bool warmupAllShaders = true;

        /// <summary>
        /// Defaults passed in by InitDefaultJoySetting; the four fields after them are the per-role
        /// positions that InitSettings loads and SaveSettings stores.
        /// </summary>
        public static Vector2 defaultS1Pos;
        public static Vector2 defaultS2Pos;
        public static Vector2 defaultS3Pos;
        public static Vector2 defaultJYPos;
        public static Vector2 skill1BtnPos;
        public static Vector2 skill2BtnPos;
        public static Vector2 skill3BtnPos;
        public static Vector2 joyBgPos;
        

	public static void InitDefaultJoySetting(Vector2 v1, Vector2 v2, Vector2 v3, Vector2 v4){
		defaultS1Pos = v1;
		defaultS2Pos = v2;
		defaultS3Pos = v3;
		defaultJYPos = v4;
		// A (0,0) skill-1 position counts as never saved, because PlayerPrefs.GetFloat returns 0
		// for a missing key. Only skill 1 is tested, and all four positions are replaced together.
		// This must run after InitSettings, or InitSettings would overwrite the defaults with
		// zeros.
		if(skill1BtnPos.x == 0 && skill1BtnPos.y == 0){
			skill1BtnPos = defaultS1Pos;
			skill2BtnPos = defaultS2Pos;
			skill3BtnPos = defaultS3Pos;
			joyBgPos = defaultJYPos;
		}
	}

        public static void InitSettings()
        {
                // Every key is prefixed with role.id, so each character keeps its own settings and
                // Global.role must be set before this runs. A missing toggle key defaults to 1,
                // which makes useJoystickLeft true on first run even though its field starts
                // false.
                music_enable = PlayerPrefs.GetInt(Singleton<Global>.Instance.role.id + "_music_enable", 1) == 1;
                sound_enable = PlayerPrefs.GetInt(Singleton<Global>.Instance.role.id + "_sound_enable", 1) == 1; 
                voice_enable = PlayerPrefs.GetInt(Singleton<Global>.Instance.role.id + "_voice_enable", 1) == 1; 
                useJoystickLeft = PlayerPrefs.GetInt(Singleton<Global>.Instance.role.id + "_useJoystickLeft", 1) == 1; 
                // Volumes are not read from PlayerPrefs; the current static values are passed to
                // SoundManager as they stand.
                SoundManager.Instance.MusicVolume = music_volume;
                SoundManager.Instance.SoundVolume = sound_volume; 
                
                // Missing coordinates come back as 0, giving (0,0), which InitDefaultJoySetting
                // treats as unset.
                skill1BtnPos =  new Vector2(PlayerPrefs.GetFloat(Singleton<Global>.Instance.role.id + "_skill_1_pos_x"), PlayerPrefs.GetFloat(Singleton<Global>.Instance.role.id + "_skill_1_pos_y"));
                skill2BtnPos =  new Vector2(PlayerPrefs.GetFloat(Singleton<Global>.Instance.role.id + "_skill_2_pos_x"), PlayerPrefs.GetFloat(Singleton<Global>.Instance.role.id + "_skill_2_pos_y"));
                skill3BtnPos =  new Vector2(PlayerPrefs.GetFloat(Singleton<Global>.Instance.role.id + "_skill_3_pos_x"), PlayerPrefs.GetFloat(Singleton<Global>.Instance.role.id + "_skill_3_pos_y"));
                joyBgPos =  new Vector2(PlayerPrefs.GetFloat(Singleton<Global>.Instance.role.id + "_joy_pos_x"), PlayerPrefs.GetFloat(Singleton<Global>.Instance.role.id + "_joy_pos_y"));
        }
        public static void SaveSettings()
        {
                // Writes under the same role-prefixed keys that InitSettings reads; the volume
                // fields are not stored.
                PlayerPrefs.SetInt(Singleton<Global>.Instance.role.id + "_music_enable", music_enable ? 1 : 0);
                PlayerPrefs.SetInt(Singleton<Global>.Instance.role.id + "_voice_enable", voice_enable ? 1 : 0);
                PlayerPrefs.SetInt(Singleton<Global>.Instance.role.id + "_sound_enable", sound_enable ? 1 : 0);
                PlayerPrefs.SetInt(Singleton<Global>.Instance.role.id + "_useJoystickLeft", useJoystickLeft ? 1 : 0);
                
                PlayerPrefs.SetFloat(Singleton<Global>.Instance.role.id + "_skill_1_pos_x", skill1BtnPos.x);
                PlayerPrefs.SetFloat(Singleton<Global>.Instance.role.id + "_skill_1_pos_y", skill1BtnPos.y);
                PlayerPrefs.SetFloat(Singleton<Global>.Instance.role.id + "_skill_2_pos_x", skill2BtnPos.x);
                PlayerPrefs.SetFloat(Singleton<Global>.Instance.role.id + "_skill_2_pos_y", skill2BtnPos.y);
                PlayerPrefs.SetFloat(Singleton<Global>.Instance.role.id + "_skill_3_pos_x", skill3BtnPos.x);
                PlayerPrefs.SetFloat(Singleton<Global>.Instance.role.id + "_skill_3_pos_y", skill3BtnPos.y);
                PlayerPrefs.SetFloat(Singleton<Global>.Instance.role.id + "_joy_pos_x", joyBgPos.x);
                PlayerPrefs.SetFloat(Singleton<Global>.Instance.role.id + "_joy_pos_y", joyBgPos.y);
                // Flushes at once, then dispatches GAME_SETTINGS_CHANGE so listeners can react to
                // the new values.
                PlayerPrefs.Save();
                GameDispatcher.Dispatch("GAME_SETTINGS_CHANGE");
        }

        /// <summary>
        /// 检查设备性能，关闭部分游戏设置
        /// </summary>
        public static void CheckDevice()
        {
                float cpuMax = FNSdk.current.GetCPUMaxFreq();
                // A non-positive reading is left unchanged and so passes the cpuMax <= 1.5 test
                // below. A positive one is divided by 1,000,000, so 1,800,000 becomes 1.8 and does
                // not count as slow.
                if ( cpuMax > 0 )
                {
                        cpuMax = cpuMax / 1000000.0f;
                }

                // 编辑器不管
                if ( Application.platform == RuntimePlatform.WindowsEditor
                     || Application.platform == RuntimePlatform.OSXEditor )
                {
                        return;
                }
                // Desktop players return as well, so only other platforms reach the hardware
                // checks.
                if ( Application.platform == RuntimePlatform.OSXPlayer )
                {
                        return;
                }
                if ( Application.platform == RuntimePlatform.WindowsPlayer )
                {
                       return;
                }
                
                int memSize = SystemInfo.graphicsMemorySize;
                int processorCount = SystemInfo.processorCount;
                // Any one of these marks a weak device: graphics memory up to 512 MB, system
                // memory up to 1024 MB, a CPU figure up to 1.5, or at most two cores.
                if ( memSize <= 512 || SystemInfo.systemMemorySize <= 1024 || cpuMax <= 1.5f || processorCount <= 2 )
                {
                        real_role_realtime_shadow = false;
                        open_flick = false;
                        open_other_hurt_number = false;
                        
                        use_low_res = true;
                }
                // Shader warm-up depends on graphics memory alone.
                if( memSize <= 512 )
                {
                        warmupAllShaders = false;
                }
                
                // Stricter for shadows than the block above. A device with 4 cores, a CPU figure
                // of 2.0, 1024 MB graphics and 2048 MB system memory passes the weak-device test
                // yet loses realtime shadows here.
                if ( SystemInfo.systemMemorySize <= 2048 )
                {
                        real_role_realtime_shadow = false;
                }
                
        }
        
        public static void DynamicUpdateSettings()
        {
                // Turns the options off at an average of 25 FPS or lower and never turns them back
                // on, so a brief slowdown keeps them off for the rest of the session.
                if ( FPSCounter.m_AvgFps <= 25 )
                {
                        real_role_realtime_shadow = false;
			open_other_hurt_number = false;
                }
        }
	
}

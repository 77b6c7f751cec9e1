/*
 * Pools Sound3DAudio components on one GameObject for a BaseUnit owner. Play first checks the
 * global mute and the sound setting. GetSound3DAudio then refuses when the shared count of playing
 * sounds has reached SOUND_AUDIO_LIMIT, or when the owner is at least MAX_SOUND_DIST from the main
 * role. Otherwise a component moves from the unused list to the used list and plays. Each
 * component reports back through onSoundStop, which returns it to the unused list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SoundControl : MonoBehaviour {
	
	/// <summary>
	/// This counter is static, so the limit on playing sounds is shared by all SoundControl
	/// instances.
	/// </summary>
	static uint currentUseCount = 0;
	public static readonly uint SOUND_COUNT = 6;
	public static readonly uint SOUND_AUDIO_LIMIT = 12;
	public static readonly uint MAX_SOUND_DIST = 15;
    #region member
    List<Sound3DAudio> mUsedSoundList = new List<Sound3DAudio>();
	
	List<Sound3DAudio> mUnUsedSoundList = new List<Sound3DAudio>();
    #endregion

    public void Start()
    {

        Sound3DAudio tmpSound3DAudio;
        // Adopts the components already on the object and wires up their stop callback.
        Sound3DAudio[] tmpSounds3DAudio = GetComponents<Sound3DAudio>();
        if (tmpSounds3DAudio != null)
        {
            for (int i = 0; i < tmpSounds3DAudio.Length; i++)
            {
                tmpSound3DAudio = tmpSounds3DAudio[i];
                // 设置为播放结束的监听函数
                tmpSound3DAudio.onSoundStop = OnSoundStop;

                // 放入到未使用的队列中
                mUnUsedSoundList.Add(tmpSound3DAudio);

                if (i == SOUND_COUNT)
                {
                    break;
                }
            }
        }
    }

    #region owner
    /// <summary>
    /// 资源的拥有者对象
    /// </summary>
    private BaseUnit mOwner;

    /// <summary>
    /// Must be set before Play, since GetSound3DAudio measures distance from the owner's position.
    /// </summary>
    public BaseUnit owner
    {
        get
        {
            return mOwner;
        }
        set
        {
            mOwner = value;
        }
    }
    #endregion
	/// <summary>
	/// 池子中取声音
	/// </summary>
	/// <returns>The sound3DA udio from pool.</returns>
	protected Sound3DAudio GetSound3DAudioFromPool()
	{
		// Grows the pool by adding a component while fewer than SOUND_COUNT exist. When every
		// component is in use, the method returns null.
		if(mUsedSoundList.Count + mUnUsedSoundList.Count < SOUND_COUNT)
		{
			Sound3DAudio tmpSound3DAudio = gameObject.AddComponent<Sound3DAudio>();
			// 设置为播放结束的监听函数
			tmpSound3DAudio.onSoundStop = OnSoundStop;
			
			// 放入到未使用的队列中
			mUnUsedSoundList.Add(tmpSound3DAudio);
		}
		
		Sound3DAudio tmpSound = null;
		if(mUnUsedSoundList.Count > 0)
		{
			tmpSound = mUnUsedSoundList[0];
			mUnUsedSoundList.RemoveAt(0);
			
			mUsedSoundList.Add(tmpSound);	
			currentUseCount ++;
		}
		return tmpSound;
	}
	
	/// <summary>
	/// 获取声音
	/// </summary>
	/// <returns>The sound3 DA udio.</returns>
	protected Sound3DAudio GetSound3DAudio()
	{
		Sound3DAudio tmpSound = null;
		if(currentUseCount < SOUND_AUDIO_LIMIT)
		{
			// The range check uses >=, so a distance of exactly 15 is already out of range.
			float dist = Vector3.Distance(mOwner.position, Singleton<GameScene>.Instance.mainRole.position);
			if(dist>= MAX_SOUND_DIST)
			{
				return null;
			}
			return GetSound3DAudioFromPool();
		}
		return tmpSound;
	}
	
	/// <summary>
	/// Plays the sound.
	/// </summary>
	/// <returns>The sound.</returns>
	/// <param name="soundName">Sound name.</param>
	/// <param name="loop">If set to <c>true</c> loop.</param>
	/// <param name="delayed">delayed.</param>
	/// <param name="speed">播放速度</param>
	/// <param name="time">播放时长</param>
    public Sound3DAudio Play(string soundName,bool loop,float delayed, float speed = 1.0f, float time = -1.0f)
    {
        if (SingletonMonoBehaviour<SoundManager>.Instance.MuteSound || !GameSettings.sound_enable)
        {
            return null;
        }
        Sound3DAudio tmpSource = GetSound3DAudio();
        if (tmpSource != null)
        {
			// The volume is read from SoundManager at play time.
			tmpSource.PlaySound(soundName, SingletonMonoBehaviour<SoundManager>.Instance.SoundVolume,loop,delayed, speed, time);
        }
        return tmpSource;
    }
	
	protected void OnSoundStop(Sound3DAudio audioSource)
	{
		// The Contains checks make a repeated stop callback harmless: the counter drops only once,
		// and the component appears in the unused list only once.
		if(mUsedSoundList.Contains(audioSource))
		{
			mUsedSoundList.Remove(audioSource);
			currentUseCount--;
			if(currentUseCount <0)
				currentUseCount = 0;
		}
		if(!mUnUsedSoundList.Contains(audioSource))
			mUnUsedSoundList.Add(audioSource);
	}
	
	public void StopAll()
	{
		// The loop terminates because OnSoundStop removes each source from the used list, whether
		// or not Stop also triggers the callback.
		while(mUsedSoundList.Count >0)
		{
			Sound3DAudio source = mUsedSoundList[0];
			source.Stop ();
			OnSoundStop(source);
		}
	}
	
	protected void OnDestroy ()
	{
		mUsedSoundList.Clear();
		mUnUsedSoundList.Clear();
	}
	
	protected void OnDisable ()
	{
		// Disabling the object stops every playing sound and returns each one to the unused list.
		StopAll();
	}
}

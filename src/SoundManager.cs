/*
 * Plays three kinds of audio: background music through a MusicAudio child, short sound effects
 * through pooled SoundAudio children, and voice clips through one dedicated AudioSource. Awake
 * must run first, because it builds the pools, the default listener and both child objects that
 * the volume and mute properties touch. Sound effects move from soundSourcePool to soundUseed in
 * GetSoundAudio and back in DestorySound, and the volume and mute setters update only the in-use
 * list. Music clips come through LoadSound, which caches clips by bundle URL until ReleaseSounds.
 * Update polls each frame to detect when a voice has ended.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
    public delegate void OnPlayVoiceEnd();

    private AudioSource voiceSource;
    /// <summary>
    /// Non-null only while a voice is outstanding; Update clears it when playback stops, so the end
    /// callback fires once per clip.
    /// </summary>
    private AudioClip voiceClip;
    private MusicAudio musicAudio;
    private bool _muteSound = false;

    private float _soundVolume = 1f;
    private float _voiceVolume = 1f;
    /// <summary>
    /// PlaySound refuses new effects once soundUseed holds this many; idle pooled entries don't
    /// count.
    /// </summary>
    private uint maxSoundCount = 10;

    public float _musicVolume = 0.6f;

    private List<SoundAudio> soundSourcePool;
    private List<SoundAudio> soundUseed;

    private Dictionary<string, AudioClip> soundResources;

    public bool isVoicePlaying
    {
        get
        {
            return voiceClip != null && voiceSource.isPlaying;
        }
    }

    //禁止声音播放
    public bool isPause = false;

    protected override void Awake()
    {
        base.Awake();

        //默认的声音监听器
        mDefaultAudioListener = gameObject.AddComponent<AudioListener>();
        soundSourcePool = new List<SoundAudio>();
        soundUseed = new List<SoundAudio>();

        soundResources = new Dictionary<string, AudioClip>();

        CreateMusicGameObject();
        CreateSoundGameObject();

    }

    protected void ActiveCameraAudioListner()
    {
        if (mActorAudioListener != null)
        {
            mActorAudioListener.enabled = false;
        }
        mDefaultAudioListener.enabled = true;
    }

    /// <summary>
    /// 挂载主角身上的监听器，以便让特效走主角本身的监听器
    /// </summary>
    public void AttachAudioListener(GameObject actor)
    {
        // Switches the active listener: the previous actor's listener is disabled when the actor
        // changes, the default is disabled, and the actor's own listener is reused or added. A
        // null actor falls back to the default.
        if (actor != null)
        {
            if (mActorAudioListener != null && actor != mActorAudioListener.gameObject)
            {
                mActorAudioListener.enabled = false;
            }
            mDefaultAudioListener.enabled = false;
            mActorAudioListener = actor.GetComponent<AudioListener>();
            if (mActorAudioListener == null)
            {
                // A newly added AudioListener starts enabled, so only a reused one needs enabling.
                mActorAudioListener = actor.AddComponent<AudioListener>();
            }
            else
            {
                mActorAudioListener.enabled = true;
            }
        }
        else
        {
            ActiveCameraAudioListner();
        }
    }

    private AudioListener mDefaultAudioListener;  //默认的监听器
    private AudioListener mActorAudioListener;    //特效的监听器

    void CreateMusicGameObject()
    {
        GameObject music = new GameObject("BackMusic");
        music.transform.SetParent(gameObject.transform);
        musicAudio = music.AddComponent<MusicAudio>();

    }

    void CreateSoundGameObject()
    {
        GameObject go = new GameObject("Sound");
        go.transform.SetParent(gameObject.transform);
        voiceSource = go.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Reuses the oldest pooled entry or creates a new child object; either way the entry joins
    /// soundUseed, so callers must return it through DestorySound to free a slot under
    /// maxSoundCount.
    /// </summary>
    public SoundAudio GetSoundAudio()
    {
        SoundAudio soundAudio;
        if (soundSourcePool.Count > 0)
        {
            soundAudio = soundSourcePool[0];
            soundAudio.soundSource.enabled = true;
            soundSourcePool.RemoveAt(0);
            soundUseed.Add(soundAudio);
            return soundAudio;
        }
        else
        {

            GameObject gameObj = new GameObject("sound");
            gameObj.transform.SetParent(gameObject.transform);

            SoundAudio sound = (SoundAudio)gameObj.AddComponent(typeof(SoundAudio));
            soundUseed.Add(sound);

            return sound;
        }

    }

    public void DestorySound(SoundAudio soundEntity)
    {

        if (soundUseed.Contains(soundEntity))
        {
            soundUseed.Remove(soundEntity);
        }

        // A reused entry starts with no clip, disabled and unmuted; GetSoundAudio re-enables it,
        // but MuteSound won't re-mute it until its setter runs again.
        soundEntity.soundSource.clip = null;
        soundEntity.soundSource.enabled = false;
        soundEntity.soundSource.mute = false;

        // The Contains checks make a repeated call with the same entry harmless, with no duplicate
        // pool slots.
        if (!soundSourcePool.Contains(soundEntity))
            soundSourcePool.Add(soundEntity);

    }

    void Update()
    {
        // Once an assigned voice stops playing, whether it finished or StopVoice ran, the clip is
        // cleared before the callback runs, so later frames skip it.
        if (voiceClip != null && !voiceSource.isPlaying)
        {
            voiceClip = null;
            voiceSource.clip = null;

            if (onPlayVoiceEnd != null)
            {
                onPlayVoiceEnd();
            }
        }
    }

    /// <summary>
    /// 播放背景音乐 非wav格式  保证文件名不带后缀
    /// </summary>
    /// <param name="musicName">文件名称</param>
    /// <param name="loop">默认循环播放</param>
    /// <param name="fadeInOut">默认淡入淡出</param>
    public void PlayMusic(string musicName, bool loop = true, bool fadeInOut = true)
    {
        // Returns early when music is disabled or its volume setting is zero, so no bundle is
        // fetched.
        if (GameSettings.music_enable == false || GameSettings.music_volume == 0)
        {
            return;
        }

        // Runs after loading, synchronously on a cache hit; a failed load gives null and nothing
        // plays. MusicAudio receives the name, not the clip.
        Action<AudioClip> onLoaded = (resClip) =>
        {
            if (resClip == null)
            {
                return;
            }
            musicAudio.musicVolume = MusicVolume;
            musicAudio.PlayMusic(musicName, loop, fadeInOut, () =>
            {
                musicAudio.audioSource.time = 0;
            });
        };
        LoadSound(AssetBundleURL.GetMousicAB(musicName), onLoaded);
    }


    public void PlayVoice(byte[] voiceBytes, float volume)
    {
        // Decodes 16-bit little-endian signed PCM, one sample per byte pair. Bytes 0x00,0x80 give
        // -32768, so -1.0; bytes 0xFF,0x7F give 32767/32768, about 0.99997.
        float[] soundSamples = new float[voiceBytes.Length / 2];

        int byteIndex = 0;
        int sampleIndex = 0;
        while (byteIndex < voiceBytes.Length)
        {
            short val = (short)((voiceBytes[byteIndex + 1] << 8) | voiceBytes[byteIndex]);
            soundSamples[sampleIndex] = ((float)val) / (short.MaxValue + 1);

            byteIndex += 2;
            sampleIndex++;
        }
        // Mono at 8000 Hz, so 16000 bytes make 8000 samples, one second.
        AudioClip clip = AudioClip.Create("Voice", soundSamples.Length, 1, 8000, false);
        clip.SetData(soundSamples, 0);

        SoundManager.Instance.PlayVoice(clip, volume, null);
    }

    /// <summary>
    /// Replaces any earlier callback without calling it, so a voice interrupted by a new one never
    /// reports its end.
    /// </summary>
    public void PlayVoice(AudioClip clip, float volume, OnPlayVoiceEnd callback = null)
    {
        onPlayVoiceEnd = callback;
        voiceClip = clip;
        voiceSource.clip = clip;
        voiceSource.volume = volume;

        // A spatialBlend of zero plays the voice as 2D, ignoring listener position.
        voiceSource.spatialBlend = 0;

        voiceSource.Play();
    }

    OnPlayVoiceEnd onPlayVoiceEnd;

    /// <summary>
    /// voiceClip stays set, so the next Update sees the stop and invokes the end callback.
    /// </summary>
    public void StopVoice()
    {
        voiceSource.Stop();
    }
    /// <summary>
    /// 播放声音
    /// </summary>
    /// <param name="soundName">声音名称</param>
    /// <param name="loop">是否循环播放</param>
    /// <param name="delayed">延时时间</param>
    /// <param name="volumAtten">衰减值</param>
    public SoundAudio PlaySound(string soundName, bool loop = false, float delayed = 0, float volumAtten = 1.0f)
    {
        // Paused state, an empty name, disabled effects, muting and a full in-use list each return
        // null, so callers must null-check.
        if (isPause == true
            || string.IsNullOrEmpty(soundName) == true
            || GameSettings.sound_enable == false)
        {
            return null;
        }

        if (this._muteSound == true && SoundVolume == 0)
        {
            return null;
        }

        if (this.MuteSound == true)
        {
            return null;
        }

        if (soundUseed.Count >= maxSoundCount)
        {
            return null;
        }

        SoundAudio audio = GetSoundAudio();

        //加载资源通过缓存池  内置类
        audio.PlaySound(soundName, _soundVolume * volumAtten, loop, delayed, 1f);
        return audio;
    }


    //暂停播放背景音乐
    public void StopMusic(bool fadeOut = true)
    {
        musicAudio.StopMusic(fadeOut);
    }

    private bool muteSoundBefore;
    private bool muteMusicBefore;
    public BaseSoundAudio mainSoundAudio;


    public void PauseAudio()
    {

        // The guard keeps a second PauseAudio from saving the forced true values, so ResumeAudio
        // restores the states from before the first pause.
        if (isPause == false)
        {
            isPause = true;
            muteSoundBefore = this.MuteSound;
            muteMusicBefore = this.MuteMusic;

            MuteSound = true;
            MuteMusic = true;
        }

    }
    public void ResumeAudio()
    {

        if (isPause == true)
        {
            isPause = false;

            this.MuteSound = muteSoundBefore;
            this.MuteMusic = muteMusicBefore;

        }
    }

    public float VoiceVolume
    {
        get
        {
            return _voiceVolume;
        }
        set
        {
            // Applies to the current voice at once; PlayVoice still sets its own volume per call.
            if (_voiceVolume != value)
            {
                _voiceVolume = value;
                voiceSource.volume = _voiceVolume;
            }
        }
    }

    public float SoundVolume
    {
        get
        {
            return _soundVolume;
        }
        set
        {
            // Each in-use source gets the raw value, replacing any volumAtten scaling from
            // PlaySound; pooled sources are untouched.
            if (_soundVolume != value)
            {
                _soundVolume = value;
                int soundCount = soundUseed.Count;
                SoundAudio soundAudio;
                for (int i = 0; i < soundCount; ++i)
                {
                    soundAudio = soundUseed[i];//音源
                    soundAudio.soundSource.volume = _soundVolume;
                }
            }
        }
    }

    public float MusicVolume
    {
        get
        {
            return _musicVolume;
        }
        set
        {
            // Every assignment is pushed to MusicAudio, and PlayMusic reapplies it before each
            // track.
            _musicVolume = value;
            musicAudio.musicVolume = _musicVolume;
        }
    }

    public bool MuteSound
    {

        get { return _muteSound; }
        set
        {
            _muteSound = value;

            // Only in-use sources change; PlaySound refuses new effects while muted, so pooled
            // ones need no flag.
            int soundCount = soundUseed.Count;
            SoundAudio soundAudio;
            for (int i = 0; i < soundCount; ++i)
            {
                soundAudio = soundUseed[i];//音源
                soundAudio.soundSource.mute = _muteSound;
            }
        }
    }

    public bool MuteMusic
    {

        get { return musicAudio.mute; }
        set { musicAudio.mute = value; }
    }

    public AudioClip GetAudioClip(string url)
    {
        AudioClip clip = null;
        soundResources.TryGetValue(url, out clip);
        return clip;
    }

    /// <summary>
    /// 从ab包中加载
    /// </summary>
    public void LoadSound(string url, Action<AudioClip> finishCall)
    {
        // A cached clip is returned synchronously; otherwise the bundle loads asynchronously and
        // the callback runs later.
        AudioClip clip = null;
        soundResources.TryGetValue(url, out clip);
        if (clip != null)
        {
            if (finishCall != null)
            {
                finishCall(clip);
            }
            return;
        }

        SingletonMonoBehaviour<AssetLoaderMgr>.Instance.LoadAssetBundle(url,
        (bool succ, object args, AssetBundleLoadOperation operation) =>
        {
            if (succ)
            {
                // Only a successful load holding an AudioClip is cached; on failure the callback
                // still runs, with null.
                AssetBundleLoadAssetOperationFull loadMapOp = operation as AssetBundleLoadAssetOperationFull;
                AudioClip myClip = loadMapOp.GetAsset<AudioClip>();
                if (myClip != null)
                {
                    soundResources[url] = myClip;
                    if (finishCall != null)
                    {
                        finishCall(myClip);
                    }
                    return;
                }
            }
            if (finishCall != null)
            {
                finishCall(null);
            }
        }, null
          );
    }

    public void ReleaseSounds()
    {
        // Clears only the cache, so later requests go through the bundle loader again.
        soundResources.Clear();
    }

}

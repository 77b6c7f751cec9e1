/*
 * Plays a single positional sound on its own fully 3D AudioSource, loading the clip through
 * SoundManager. PlaySound records the request and sets state PLAYING before calling the
 * callback-based loader; the callback then reads the state to decide whether to play, hold the
 * clip while paused, or discard it. Update stops a one-shot once it finishes and a looping sound
 * once its time limit passes, and halves the volume while another Sound3DAudio is SoundManager's
 * main sound. Stop clears the main-sound slot if it held this instance and reports through
 * onSoundStop.
 */
using UnityEngine;

public class Sound3DAudio : BaseSoundAudio {

    private AudioSource mAudioSource;

    private AUDIO_STATE mState;

    public enum AUDIO_STATE
    {
        PLAYING,
        STOP,
        PAUSE,
        RELASE,
    }

    public bool mAutoRelease = true;

    private string mSoundURL;
    private float mSoundVolume;
    private bool mLoop;
    private float mDelayed;
    private float mSpeed = 1;
    private float mTime;
    private float mTimeTick;

    public BaseUnit mOwner;

    public delegate void OnSoundStop(Sound3DAudio sound3DAudio);
    public OnSoundStop onSoundStop;
    protected void Awake()
    {
        // Full spatial blend with logarithmic rolloff between 2 and 10 units makes volume depend
        // on distance to the listener.
        mAudioSource = gameObject.AddComponent<AudioSource>();
        mAudioSource.spread = 180;
        mAudioSource.minDistance = 2;
        mAudioSource.maxDistance = 10;
        mAudioSource.rolloffMode = AudioRolloffMode.Logarithmic;
        mAudioSource.spatialBlend = 1;
    }
    protected void Update()
    {
        // 播放自动结束处理
        if (mAudioSource.clip != null && mState == AUDIO_STATE.PLAYING && mAudioSource.loop == false && mAudioSource.isPlaying == false)
        {
            Stop();
        }

        // With time 3, a loop stops after 3 seconds spent in PLAYING with a clip; paused time is
        // not counted, and the default -1 means no limit.
        if (mAudioSource.clip != null && mState == AUDIO_STATE.PLAYING && mAudioSource.loop == true)
        {
            if (mTime > 0)
            {
                mTimeTick += Time.deltaTime;
                if (mTimeTick >= mTime)
                {
                    Stop();
                }
            }
        }

        if (mAudioSource.clip != null && mState == AUDIO_STATE.PLAYING
            && SoundManager.Instance.mainSoundAudio != null)
        {
            Sound3DAudio go = SoundManager.Instance.mainSoundAudio as Sound3DAudio;
            if (go != null && go != this)
            {
                // When another Sound3DAudio is the main sound, this one plays at half, so 0.8
                // becomes 0.4; the main sound itself and non-3D main sounds leave it at full
                // volume.
                mAudioSource.volume = mSoundVolume * 0.5f;
            }
            else
            {
                mAudioSource.volume = mSoundVolume;
            }
        }
    }

    public void PlaySound(string soundName, float soundVolume, bool loop = false, float delayed = 0, float speed = 1, float time = -1)
    {

        mSoundURL = AssetBundleURL.GetSoundAB(soundName);
        mSoundVolume = soundVolume;
        mLoop = loop;
        mDelayed = delayed;
        mSpeed = speed;
        mTime = time;
        mTimeTick = 0;

        mAudioSource.loop = loop;
        // Clearing the clip keeps Update's clip checks idle until the new clip arrives.
        mAudioSource.clip = null;
        mState = AUDIO_STATE.PLAYING;

        SoundManager.Instance.LoadSound(mSoundURL, (AudioClip clip) =>
        {
            // A stop during the load discards the clip instead of playing it.
            if (this.mState == AUDIO_STATE.RELASE || this.mState == AUDIO_STATE.STOP)
            {
                this.Stop();
                return;
            }

            this.mAudioSource.volume = soundVolume;
            this.mAudioSource.clip = clip;
            // Pitch is clamped to 0..3, so speed 5 plays at 3.
            this.mAudioSource.pitch = Mathf.Clamp(speed, 0, 3f);

            // When paused during the load the clip is assigned but not started, leaving it for
            // Resume.
            if (this.mState != AUDIO_STATE.PAUSE)
            {
                if (!this.mAudioSource.enabled)
                {
                    this.mAudioSource.enabled = true;
                }

                if (delayed == 0)
                {
                    this.mAudioSource.Play();
                }
                else
                {
                    this.mAudioSource.PlayDelayed(delayed);
                }
            }

        });

    }



    public void Stop()
    {
        // Repeated calls return early, so onSoundStop fires once per stop.
        if (mState == AUDIO_STATE.STOP)
            return;

        mAudioSource.Stop();
        mAudioSource.clip = null;
        mState = AUDIO_STATE.STOP;

        if (SoundManager.Instance != null && SoundManager.Instance.mainSoundAudio == this)
        {
            SoundManager.Instance.mainSoundAudio = null;
        }
        if (onSoundStop != null)
        {
            onSoundStop(this);
        }
    }

    public float Speed
    {
        get
        {
            return mSpeed;
        }
        set
        {
            mSpeed = value;
            if (mAudioSource != null)
            {
                mAudioSource.pitch = value;
            }
        }
    }

    public void Pause()
    {
        mState = AUDIO_STATE.PAUSE;
        mAudioSource.Pause();
    }

    public void Resume()
    {
        // Resume does nothing before a clip has loaded.
        if (mAudioSource.clip != null)
        {
            mState = AUDIO_STATE.PLAYING;
            mAudioSource.Play();
        }
    }
}

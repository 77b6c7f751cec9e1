/*
 * Plays a sound effect or voice line on an AudioSource it adds to its GameObject, loading clips
 * through SoundManager by URL. PlaySound and PlayVoice differ only in how the name becomes a URL
 * and in voices never being delayed; both go through SoundPlay, whose load callback starts
 * playback unless the instance was released or is paused. State lives in flags: m_isStart marks a
 * started playback, m_isPlaying turns on once a clip arrives, and Update uses both to detect a
 * finished one-shot and release or stop it. Update also ducks the volume while a voice or a
 * different main sound plays.
 */
using UnityEngine;

public class SoundAudio : BaseSoundAudio {

    public AudioSource soundSource;

    private bool m_isStop;
    private bool m_isStart;
    private bool m_isPlaying;

    private bool m_isPause;

    private bool m_isRelease;

    /// <summary>
    /// When true a finished one-shot goes back to SoundManager through Release; otherwise it is
    /// only stopped and can be played again.
    /// </summary>
    public bool autoRelease = true;

	private GameObject m_parent;

	private string soundURL;
	private float soundVolume;
	private bool loop;
    private float speed = 1;
	private float delayed;

    public BaseUnit owner;

    void Awake()
    {
        soundSource = gameObject.AddComponent<AudioSource>();
    }

    void Update()
    {
        if (m_isPlaying && !m_isPause)
        {
            // Stop clears m_isStart, so a sound a caller stopped is not treated as finished here
            // even though m_isPlaying stays set.
            if (m_isStart && !soundSource.loop && !soundSource.isPlaying)
            {
                m_isPlaying = false;
                if (autoRelease)
                    Release();
                else
                    Stop();
            }

            // A playing voice takes priority, lowering volume to 60 percent; otherwise a different
            // SoundAudio as main sound halves it, so 1.0 plays at 0.6 or 0.5.
            if (SoundManager.Instance.isVoicePlaying)
            {
                soundSource.volume = soundVolume * 0.6f;
            }
            else  if (SoundManager.Instance.mainSoundAudio != null)
            {
                SoundAudio go = SoundManager.Instance.mainSoundAudio as SoundAudio;
                if (go != null && go != this)
                {
                    soundSource.volume = soundVolume * 0.5f;
                }
                else
                {
                    soundSource.volume = soundVolume;
                }
            }
            else if (soundSource.volume != soundVolume)
            {
                soundSource.volume = soundVolume;
            }
        }
    }

    public void PlaySound(string soundName, float soundVolume, bool loop = false, float delayed = 0, float speed =1 )
    {
        SoundPlay(AssetBundleURL.GetSoundAB(soundName), soundVolume,loop,delayed,speed);
    }

	public void PlayVoice(string soundName, float soundVolume, bool loop = false, float speed = 1)
    {
		SoundPlay(AssetBundleURL.GetVoice(soundName), soundVolume,loop,0,speed);
	}

    private void SoundPlay(string url,float soundVolume, bool loop = false, float delayed = 0, float speed = 1)
    {

        soundURL = url;
        this.soundVolume = soundVolume;
        this.loop = loop;
        this.delayed = delayed;
        this.speed = speed;

        m_isStop = false;
        m_isStart = true;
        m_isRelease = false;
        soundSource.loop = loop;
        soundSource.clip = null;

        SoundManager.Instance.LoadSound(soundURL, (AudioClip clip) =>
        {
            // A release during the load abandons the clip.
            if (m_isRelease)
            {
                return;
            }
            soundSource.volume = soundVolume;
            soundSource.clip = clip;
            soundSource.pitch = Mathf.Clamp(speed, 0, 3f);
            // While paused the clip is only assigned, and Resume later plays it.
            if (!m_isPause)
            {
                if (!soundSource.enabled)
                {
                    soundSource.enabled = true;
                }
                // PlayDelayed with the default delay of 0 starts at once, so one call covers both
                // cases.
                soundSource.PlayDelayed(delayed);
            }
            m_isPlaying = true;
        });

    }

    

    public void Stop()
    {
            soundSource.Stop();
            soundSource.clip = null;
            m_isStop = true;
            m_isStart = false;
            m_isPause = false;
            if (SoundManager.Instance.mainSoundAudio == this)
            {
                SoundManager.Instance.mainSoundAudio = null;
            }

    }

    public void Release()
    {
        // Setting the flag before Stop makes a pending load callback discard its clip; the mute
        // reset leaves the source unmuted before it is passed to DestorySound.
        m_isRelease = true;
        Stop();
        soundSource.mute = false;
        SoundManager.Instance.DestorySound(this);
    }

    public float Speed
    {
        get
        {
            return speed;
        }
        set
        {
            speed = value;
            if (soundSource!= null)
            {
                soundSource.pitch = value;
            }
        }
    }

    public void Pause() {
        m_isPause = true;
        soundSource.Pause();
    }

    public void Resume()
    {
        m_isPause = false;
        if (soundSource.clip != null)
        {
            // Re-arming m_isStart lets Update again detect the end of a one-shot.
            m_isStart = true;
            soundSource.Play();
        }
    }
}

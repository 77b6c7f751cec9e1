/*
 * Plays one background music track at a time on an AudioSource it adds to its GameObject, with
 * fades driven by TweenVolume. PlayMusic fetches the clip from SoundManager and passes it to
 * OnMusicDownLoaded, which first fades a playing track to zero; the tween then calls FadeInStart
 * by name, which swaps in the new clip and fades up to the stored volume. StopMusic and
 * FadeInVolume use the same callback-by-name pattern. Update ducks the music to 60 percent while
 * SoundManager reports a voice playing, but leaves volume alone during a tween.
 */
using UnityEngine;

public class MusicAudio : MonoBehaviour {

    public float fadeInTime = 1.0f;
    /// <summary>
    /// Target volume used by fade-ins and ducking; changed by FadeInVolume and the musicVolume
    /// setter.
    /// </summary>
    private float m_musicVolume = 0.4f;

    private string m_musicName;
    private string m_lastMusicUrl;

    private bool m_musicLoop;

    private bool m_fadeInOut;

    private AudioSource m_Audio;

    private AudioClip m_musicClip;

    public delegate void ON_MUSIC_BEING();

    private bool m_pause;

    private ON_MUSIC_BEING OnMusicBegin;

    public void Awake()
    {
        if (m_Audio == null)
        {
            m_Audio = gameObject.AddComponent<AudioSource>();
        }
    }

    public AudioSource audioSource
    {
        get
        {
            return m_Audio;
        }
    }

    public void PlayMusic(string musicName, bool loop = true, bool fadeInOut = true, ON_MUSIC_BEING _OnMusicBegin = null)
    {
        // While paused or muted the request is dropped, so the track is not remembered and Play()
        // later resumes the previous clip.
        if (m_pause || m_Audio.mute)
        {
            return;
        }

        // Requesting the current track again does nothing, even with different loop or fade flags.
        if (m_musicName != musicName)
        {
            if (!string.IsNullOrEmpty(m_musicName))
            {
                m_lastMusicUrl = AssetBundleURL.GetMousicAB(m_musicName);
            }

            m_musicName = musicName;

            m_musicLoop = loop;

            m_fadeInOut = fadeInOut;

            OnMusicBegin = _OnMusicBegin;

            OnMusicDownLoaded(SoundManager.Instance.GetAudioClip(AssetBundleURL.GetMousicAB(musicName)));
        }

    }

    private void OnMusicDownLoaded(AudioClip clip)
    {
        m_musicClip = clip;

        if (m_Audio.isPlaying)
        {
            // The fade-out lasts one second more than fadeInTime, so with the default 1.0 the old
            // track fades for 2 seconds before FadeInStart swaps clips.
            TweenVolume tween = TweenVolume.Begin(gameObject, fadeInTime + 1, 0);
            tween.callWhenFinished = "FadeInStart";
            tween.eventReceiver = gameObject;
        }
        else
        {
            FadeInStart();
        }

    }

    /// <summary>
    /// The UITweener parameter lets the tween call this as its finish callback; direct calls pass
    /// nothing.
    /// </summary>
    private void FadeInStart(UITweener tweener = null)
    {
        m_Audio.loop = m_musicLoop;
        m_Audio.clip = m_musicClip;

        m_Audio.enabled = true;
        m_Audio.Play();

        if (OnMusicBegin != null)
        {
            OnMusicBegin();
        }

        if (m_fadeInOut)
        {
            // Starting from zero and tweening to m_musicVolume over fadeInTime seconds produces
            // the fade-in.
            m_Audio.volume = 0;
            TweenVolume.Begin(gameObject, fadeInTime, m_musicVolume);
        } else
        {
            m_Audio.volume = m_musicVolume;
        }


    }

    public void StopMusic(bool fadeOut= true)
    {
        if (fadeOut)
        {
            TweenVolume tween = TweenVolume.Begin(gameObject, fadeInTime, 0);
            tween.callWhenFinished = "StopMusicAudio";
            tween.eventReceiver = gameObject;
        }else
            StopMusicAudio();
    }

    private void StopMusicAudio(UITweener tweener = null)
    {
        string lastMusic = string.Empty;
        if (!string.IsNullOrEmpty(m_musicName))
        {
            lastMusic = AssetBundleURL.GetMousicAB(m_musicName);
        }

        m_musicClip = null;
        m_musicName = "";

        m_Audio.Stop();
        m_Audio.clip = null;

    }

    public void FadeInVolume( float volume)
    {
        m_musicVolume = volume;
        TweenVolume tween = TweenVolume.Begin(gameObject, fadeInTime, volume);
        tween.callWhenFinished = "OnMusicVolumeEnd";
        tween.eventReceiver = gameObject;
    }

    private void OnMusicVolumeEnd(UITweener tweener=null)
    {
        // A fade that ends at zero stops the music at once, so FadeInVolume(0) acts as a fading
        // stop.
        if (m_Audio.volume== 0)
        {
            StopMusic(false);
        }
    }

    public AudioSource musicAudio
    {
        get
        {
            return m_Audio;
        }
    }

    public float musicVolume
    {
        get
        {
            return m_musicVolume;
        }
        set
        {
            m_musicVolume = value;
            // Applies immediately, without a tween.
            m_Audio.volume = m_musicVolume;

        }
    }

    public bool mute
    {
        get
        {
            return m_Audio.mute;
        }

        set
        {
            m_Audio.mute = value;
        }
    }

    public bool isPause
    {
        get
        {
            return m_pause;
        }
    }

    public void Pause()
    {
        m_pause = true;
        m_Audio.Pause();

    }

    public void Play()
    {
        m_pause = false;

        if (m_Audio.clip!= null)
        {
            m_Audio.Play();
        }

    }

    void Update()
    {
        TweenVolume tw = GetComponent<TweenVolume>();
        // Skipping while a TweenVolume is enabled keeps this per-frame write from overriding a
        // fade; volume 0.4 ducks to 0.24.
        if (m_Audio != null && m_Audio.isPlaying && !isPause && (tw == null || !tw.enabled))
        {
            if (SoundManager.Instance.isVoicePlaying)
            {
                m_Audio.volume = m_musicVolume*0.6f;
            }
            else
            {
                m_Audio.volume = m_musicVolume;
            }
        }
    }
}

// Engine stand-in: an audio source that sounds nothing. It plays on the unscaled clock: isPlaying is true
// from Play until Stop, or until the clip's length (at the source's pitch) has run out unless it loops.
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0 }

    public class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        bool m_Playing, m_Paused;
        /// <summary>Clip position (seconds) at unscaled time m_At; after PlayDelayed, m_At is when the sound starts.</summary>
        float m_Position, m_At;
        float m_Pitch = 1f, m_Volume = 1f;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Position = Raw; m_At = Mathf.Max(m_At, Time.unscaledTime); m_Pitch = value; } }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float spatialBlend { get; set; }
        public float spread { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }

        float Length { get { return m_Clip != null ? m_Clip.length : 0f; } }
        float Raw { get { return m_Playing && !m_Paused ? m_Position + Mathf.Max(0f, Time.unscaledTime - m_At) * m_Pitch : m_Position; } }

        /// <summary>Playing (or waiting out a PlayDelayed), with a clip, on an active enabled source, and not past the clip's end unless looping.</summary>
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused || m_Clip == null || !isActiveAndEnabled) return false;
                return loop || Raw < Length;
            }
        }

        /// <summary>Position in the clip in seconds.</summary>
        public float time
        {
            get { float l = Length, p = Raw; return l <= 0f ? 0f : loop ? p % l : Mathf.Min(p, l); }
            set { m_Position = value; m_At = Time.unscaledTime; }
        }

        /// <summary>Starts from the beginning, or goes on from where Pause left it.</summary>
        public void Play() { if (!m_Paused) m_Position = 0f; m_Paused = false; m_Playing = true; m_At = Time.unscaledTime; }
        public void PlayDelayed(float delay) { m_Paused = false; m_Playing = true; m_Position = 0f; m_At = Time.unscaledTime + Mathf.Max(0f, delay); }
        public void Stop() { m_Playing = false; m_Paused = false; m_Position = 0f; }
        public void Pause() { if (m_Playing && !m_Paused) { m_Position = Raw; m_Paused = true; } }
    }

    public class AudioListener : Behaviour { }
}

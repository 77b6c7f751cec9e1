// Engine stand-in: sound clips that sound nothing but keep their length and samples.
using System;

namespace UnityEngine
{
    public enum AudioType { MPEG = 13 }

    /// <summary>A clip of silence. A blank one (a placeholder for missing art) lasts 1 s.</summary>
    public sealed class AudioClip : Object
    {
        float[] m_Data;
        int m_Samples = 44100, m_Channels = 1, m_Frequency = 44100;

        AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Samples = Math.Max(0, lengthSamples), m_Channels = Math.Max(1, channels), m_Frequency = Math.Max(1, frequency) };
        }

        public float length { get { return m_Samples / (float)m_Frequency; } }

        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null) return false;
            if (m_Data == null) m_Data = new float[m_Samples * m_Channels];
            int start = offsetSamples * m_Channels;
            Array.Copy(data, 0, m_Data, start, Math.Max(0, Math.Min(data.Length, m_Data.Length - start)));
            return true;
        }
    }
}

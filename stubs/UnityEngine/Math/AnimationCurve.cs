// Part of the Unity engine stand-in: AnimationCurve and Keyframe (cubic Hermite between keys).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        private float m_Time;
        private float m_Value;
        private float m_InTangent;
        private float m_OutTangent;

        public float time { get => m_Time; set => m_Time = value; }
        public float value { get => m_Value; set => m_Value = value; }
        public float inTangent { get => m_InTangent; set => m_InTangent = value; }
        public float outTangent { get => m_OutTangent; set => m_OutTangent = value; }
    }

    // Outside its keys the curve holds the first or last value (Unity's default clamp wrap mode).
    [Serializable]
    public class AnimationCurve : IEquatable<AnimationCurve>
    {
        /// <summary>
        /// No constructor or method here adds to m_Keys, so every curve stays empty and Evaluate
        /// returns 0f. Unity's AnimationCurve takes keys through its constructor, its keys property
        /// and AddKey.
        /// </summary>
        private readonly List<Keyframe> m_Keys = new List<Keyframe>();

        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0) return 0f;
            if (n == 1 || time <= m_Keys[0].time) return m_Keys[0].value;
            if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
            int i = 1;
            while (m_Keys[i].time < time) i++;
            Keyframe k0 = m_Keys[i - 1], k1 = m_Keys[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float t = (time - k0.time) / dt;
            float t2 = t * t, t3 = t2 * t;
            float h00 = 2f * t3 - 3f * t2 + 1f;
            float h10 = t3 - 2f * t2 + t;
            float h01 = -2f * t3 + 3f * t2;
            float h11 = t3 - t2;
            return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
        }

        public override bool Equals(object o) => o is AnimationCurve c && Equals(c);

        public bool Equals(AnimationCurve other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            if (other.m_Keys.Count != m_Keys.Count) return false;
            for (int i = 0; i < m_Keys.Count; i++)
                if (!m_Keys[i].Equals(other.m_Keys[i])) return false;
            return true;
        }

        public override int GetHashCode()
        {
            int h = m_Keys.Count;
            foreach (Keyframe k in m_Keys) h = h * 31 + k.time.GetHashCode() ^ k.value.GetHashCode();
            return h;
        }
    }
}

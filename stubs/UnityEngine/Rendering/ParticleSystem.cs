// Engine stand-in: a particle system that emits nothing. It keeps its settings and plays from Play until
// Stop, or (when it does not loop) until its duration has passed at its simulation speed.
using System;

namespace UnityEngine
{
    public enum ParticleSystemScalingMode { Local = 1 }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            float m_Constant;
            public MinMaxCurve(float constant) { m_Constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct Burst { }

        /// <summary>A view of the system's main settings (a struct, as in Unity: setting through a copy changes the system).</summary>
        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public float simulationSpeed { get { return m_System.m_SimulationSpeed; } set { m_System.Rebase(); m_System.m_SimulationSpeed = value; } }
            public ParticleSystemScalingMode scalingMode { get { return m_System.m_ScalingMode; } set { m_System.m_ScalingMode = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_System;
            internal EmissionModule(ParticleSystem system) { m_System = system; }
            public bool enabled { get { return m_System.m_EmissionEnabled; } set { m_System.m_EmissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return m_System.m_RateOverTime; } set { m_System.m_RateOverTime = value; } }
            public int burstCount { get { return m_System.m_Bursts.Length; } }
            public void SetBursts(Burst[] bursts) { m_System.m_Bursts = bursts != null ? (Burst[])bursts.Clone() : new Burst[0]; }
            public int GetBursts(Burst[] bursts) { int n = Math.Min(bursts.Length, m_System.m_Bursts.Length); Array.Copy(m_System.m_Bursts, bursts, n); return n; }
        }

        float m_Duration = 5f, m_SimulationSpeed = 1f;
        bool m_Loop = true, m_EmissionEnabled = true;
        ParticleSystemScalingMode m_ScalingMode = ParticleSystemScalingMode.Local;
        MinMaxCurve m_RateOverTime = 10f;
        Burst[] m_Bursts = new Burst[0];
        bool m_Playing;
        /// <summary>Playback time (seconds) at Time.time m_At.</summary>
        float m_Time, m_At;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        float Now { get { return m_Playing ? m_Time + (Time.time - m_At) * m_SimulationSpeed : m_Time; } }
        void Rebase() { m_Time = Now; m_At = Time.time; }

        public bool isPlaying { get { return m_Playing && (m_Loop || Now < m_Duration); } }

        ParticleSystem[] Targets(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
        /// <summary>Starts from the beginning unless already playing.</summary>
        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Targets(withChildren))
            {
                if (!p.isPlaying) p.m_Time = 0f;
                p.Rebase();
                p.m_Playing = true;
            }
        }
        public void Stop(bool withChildren = true) { foreach (ParticleSystem p in Targets(withChildren)) { p.m_Playing = false; p.m_Time = 0f; } }
    }
}

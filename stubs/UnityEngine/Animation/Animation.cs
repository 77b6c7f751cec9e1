// Engine stand-in: the legacy Animation component. It keeps a state per clip; a played state's time
// advances with Time.time, and it stops at the end of its clip.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public sealed class AnimationState
    {
        float m_Seconds, m_At, m_Speed = 1f;
        bool m_Playing;

        AnimationState() { }
        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }

        internal AnimationClip clip { get; private set; }
        internal string name { get; private set; }
        float Length { get { return clip != null ? clip.length : 0f; } }
        float Now { get { return m_Playing ? m_Seconds + (Time.time - m_At) * m_Speed : m_Seconds; } }
        void Rebase() { m_Seconds = Now; m_At = Time.time; }

        internal bool playing { get { return m_Playing && (m_Speed >= 0f ? Now < Length : Now > 0f); } }
        internal void Start() { m_Seconds = 0f; m_At = Time.time; m_Playing = true; }
        internal void Halt() { m_Playing = false; m_Seconds = 0f; }
        public float speed { get { return m_Speed; } set { Rebase(); m_Speed = value; } }
    }

    public class Animation : Behaviour
    {
        AnimationClip m_Clip;
        List<AnimationState> m_States = new List<AnimationState>();

        /// <summary>The default clip; setting it adds a state of the clip's name.</summary>
        public AnimationClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; if (value != null && this[value.name] == null) m_States.Add(new AnimationState(value, value.name)); }
        }
        public bool isPlaying { get { return m_States.Exists(s => s.playing); } }
        public AnimationState this[string name] { get { return m_States.Find(s => s.name == name); } }

        /// <summary>Plays the named state from its start, stopping the others; false (nothing plays) when there is no such clip.</summary>
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            foreach (AnimationState s in m_States) if (s != state) s.Halt();
            state.Start();
            return true;
        }
        public void Stop() { foreach (AnimationState s in m_States) s.Halt(); }
    }
}

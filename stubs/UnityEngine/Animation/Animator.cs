// Engine stand-in: an Animator with no state machine. It keeps its parameters, speed and the state
// that Play/CrossFade chose per layer; that state's normalized time advances with Time.time.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class AnimatorControllerParameter
    {
        public string name { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath, m_Short;
        internal float m_NormalizedTime, m_Length;
        internal bool m_Loop;
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        public bool loop { get { return m_Loop; } }
        /// <summary>Matches a full path ("Base Layer.run") or a short name ("run").</summary>
        public bool IsName(string name) { int h = Animator.StringToHash(name); return h == m_FullPath || h == m_Short; }
    }

    public class Animator : Behaviour
    {
        struct Param
        {
            public int hash;
            public string name;
            public float value;
        }

        /// <summary>The state a layer is in: its hashes, clip length, and time in seconds at the point m_At of Time.time.</summary>
        struct LayerState
        {
            public int layer, fullPath, shortName;
            public float length, seconds, at;
        }

        RuntimeAnimatorController m_Controller;
        List<Param> m_Params = new List<Param>();
        List<LayerState> m_States = new List<LayerState>();
        float m_Speed = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }
        public bool applyRootMotion { get; set; }
        public float speed
        {
            get { return m_Speed; }
            set
            {
                for (int i = 0; i < m_States.Count; i++) m_States[i] = Rebase(m_States[i]);
                m_Speed = value;
            }
        }

        /// <summary>Unity's hash of a name: the CRC-32 of its UTF-8 bytes.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xffffffff;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
            }
            return unchecked((int)~crc);
        }

        // ---- parameters: the controller's are unknown, so they are those that were set ----
        /// <summary>The parameters that were set so far.</summary>
        public AnimatorControllerParameter[] parameters { get { return m_Params.ConvertAll(p => new AnimatorControllerParameter { name = p.name }).ToArray(); } }

        float GetParam(string name)
        {
            int h = StringToHash(name);
            foreach (Param p in m_Params) if (p.hash == h) return p.value;
            return 0f;
        }
        void SetParam(string name, float value)
        {
            int h = StringToHash(name);
            int i = m_Params.FindIndex(p => p.hash == h);
            var param = new Param { hash = h, name = name, value = value };
            if (i >= 0) m_Params[i] = param; else m_Params.Add(param);
        }
        public void SetFloat(string name, float value) { SetParam(name, value); }
        public float GetFloat(string name) { return GetParam(name); }
        public void SetInteger(string name, int value) { SetParam(name, value); }
        public int GetInteger(string name) { return (int)GetParam(name); }

        // ---- states ----
        /// <summary>At least one layer, and as many as the states that were played name.</summary>
        public int layerCount { get { int n = 1; foreach (LayerState s in m_States) n = Mathf.Max(n, s.layer + 1); return n; } }

        int StateIndex(int layer) { for (int i = 0; i < m_States.Count; i++) if (m_States[i].layer == layer) return i; return -1; }

        LayerState Rebase(LayerState s)
        {
            s.seconds += (Time.time - s.at) * m_Speed;
            s.at = Time.time;
            return s;
        }

        /// <summary>Enters a state by name ("run" or "Layer.run"; a short name on layer 0 is in "Base Layer").
        /// Its length is that of the controller's clip of the same name, else 1 s; it does not loop.
        /// Without a time, a state that is already playing goes on.</summary>
        void Enter(string stateName, int layer, float normalizedTime)
        {
            if (layer < 0) layer = 0;
            int dot = stateName.LastIndexOf('.');
            string shortName = dot >= 0 ? stateName.Substring(dot + 1) : stateName;
            string fullPath = dot >= 0 ? stateName : (layer == 0 ? "Base Layer" : "Layer " + layer) + "." + stateName;
            var s = new LayerState { layer = layer, fullPath = StringToHash(fullPath), shortName = StringToHash(shortName), length = 1f, at = Time.time };
            AnimationClip clip = FindClip(shortName);
            if (clip != null && clip.length > 0f) s.length = clip.length;
            int i = StateIndex(layer);
            if (!float.IsNegativeInfinity(normalizedTime)) s.seconds = normalizedTime * s.length;
            else if (i >= 0 && m_States[i].fullPath == s.fullPath) return;
            if (i >= 0) m_States[i] = s; else m_States.Add(s);
        }

        AnimationClip FindClip(string name)
        {
            if (m_Controller == null) return null;
            foreach (AnimationClip c in m_Controller.animationClips)
                if (c != null && c.name == name) return c;
            return null;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { Enter(stateName, layer, normalizedTime); }
        /// <summary>Switches at once: there are no transitions.</summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) { Enter(stateName, layer, normalizedTimeOffset); }
        public bool IsInTransition(int layerIndex) { return false; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            int i = StateIndex(layerIndex);
            if (i < 0) return new AnimatorStateInfo { m_Length = 1f };
            LayerState s = Rebase(m_States[i]);
            return new AnimatorStateInfo { m_FullPath = s.fullPath, m_Short = s.shortName, m_Length = s.length, m_NormalizedTime = s.seconds / s.length };
        }
    }
}

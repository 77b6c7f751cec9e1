// Engine stand-in: animation clips (no curves are kept) and the controllers that list them.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A clip without curves. It lasts 1 s, so that blank art still takes time to play.</summary>
    public sealed class AnimationClip : Object
    {
        float m_Length = 1f;
        public float length { get { return m_Length; } }
    }

    public class RuntimeAnimatorController : Object
    {
        internal AnimationClip[] m_Clips = new AnimationClip[0];
        protected RuntimeAnimatorController() { }
        public virtual AnimationClip[] animationClips { get { return (AnimationClip[])m_Clips.Clone(); } }
    }

    public sealed class AnimationClipPair
    {
        public AnimationClip originalClip;
        public AnimationClip overrideClip;
    }

    /// <summary>A controller that replaces some of another controller's clips.</summary>
    public sealed class AnimatorOverrideController : RuntimeAnimatorController
    {
        RuntimeAnimatorController m_Base;
        List<AnimationClip> m_Originals = new List<AnimationClip>(), m_Overrides = new List<AnimationClip>();

        public AnimatorOverrideController() { }

        /// <summary>Setting the controller takes its clips as the originals, none overridden.</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Base; }
            set
            {
                m_Base = value;
                m_Originals = new List<AnimationClip>(value != null ? value.animationClips : new AnimationClip[0]);
                m_Overrides = new List<AnimationClip>(new AnimationClip[m_Originals.Count]);
            }
        }
        public override AnimationClip[] animationClips
        {
            get { var l = new List<AnimationClip>(); for (int i = 0; i < m_Originals.Count; i++) l.Add(m_Overrides[i] ?? m_Originals[i]); return l.ToArray(); }
        }
        public AnimationClipPair[] clips
        {
            get
            {
                var pairs = new AnimationClipPair[m_Originals.Count];
                for (int i = 0; i < pairs.Length; i++) pairs[i] = new AnimationClipPair { originalClip = m_Originals[i], overrideClip = m_Overrides[i] };
                return pairs;
            }
            set
            {
                foreach (AnimationClipPair p in value ?? new AnimationClipPair[0])
                {
                    int i = p != null ? m_Originals.IndexOf(p.originalClip) : -1;
                    if (i >= 0) m_Overrides[i] = p.overrideClip;
                }
            }
        }
    }
}

// A small replacement for the DOTween library (DG.Tweening), written for this project: entry points and the updater.
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public static class DOTween
    {
        /// <summary>Creates the hidden updater object; tweens also create it on demand, so calling this is optional.</summary>
        public static void Init() { TweenManager.EnsureHost(); }

        public static Sequence Sequence() { return TweenManager.Add(new Sequence()); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Add(new ValueTweener<float>(getter, setter, endValue, duration, ValuePlugins.Lerp));
        }

        /// <summary>Tweens only the alpha of a colour; the other channels are whatever the getter gives at each step.</summary>
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return To(() => getter().a, a => { Color c = getter(); c.a = a; setter(c); }, endValue, duration);
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>The tweens that run on their own (not inside a Sequence), advanced once a frame by the updater.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();
        static DOTweenComponent s_Host;

        internal static bool IsHost(DOTweenComponent c) { return ReferenceEquals(c, s_Host); }

        internal static void EnsureHost()
        {
            if (s_Host != null && s_Host.transform.GetSiblingIndex() >= 0) return;
            // A host that is not destroyed yet left the scene was dropped by a restart of the engine (EngineHost.Init):
            // the tweens of that run go with it.
            if (!ReferenceEquals(s_Host, null) && s_Host) s_Tweens.Clear();
            var go = new GameObject("[DOTween]");
            go.hideFlags = HideFlags.HideInHierarchy | HideFlags.DontSave;
            UnityEngine.Object.DontDestroyOnLoad(go);
            s_Host = go.AddComponent<DOTweenComponent>();
        }

        internal static T Add<T>(T t) where T : Tween
        {
            EnsureHost();
            s_Tweens.Add(t);
            return t;
        }

        internal static void Update(float deltaTime)
        {
            // Tweens made during this pass (in callbacks) first move next frame.
            int count = s_Tweens.Count;
            for (int i = 0; i < count && i < s_Tweens.Count; i++)
            {
                Tween t = s_Tweens[i];
                if (!t.active || t.sequence != null) continue;
                if (!t.Advance(deltaTime)) t.KillNow();
            }
            s_Tweens.RemoveAll(t => !t.active || t.sequence != null);
        }
    }

    internal sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() { if (TweenManager.IsHost(this)) TweenManager.Update(Time.deltaTime); }
    }
}

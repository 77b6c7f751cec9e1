// A small replacement for the DOTween library (DG.Tweening), written for this project: tweens and sequences.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public float timeScale = 1f;
        public object target;

        internal Ease ease = Ease.OutQuad;
        internal float overshoot = 1.70158f;
        internal float duration;
        internal bool playing = true;
        internal TweenCallback onComplete;
        internal Sequence sequence;
        internal bool active = true, started, complete;
        internal float elapsed;
        // Times this close count as reached, so that frame times summed in float do not cost a frame.
        internal const float Tolerance = 1e-4f;

        /// <summary>Time from the start to the end.</summary>
        internal float FullDuration
        {
            get { return duration <= 0f ? 0f : duration; }
        }

        /// <summary>Moves a tween that runs on its own by a frame; false when its target was destroyed.</summary>
        internal bool Advance(float dt)
        {
            if (!playing || complete) return true;
            return GotoElapsed(elapsed + dt * timeScale);
        }

        /// <summary>Inside a Sequence: goes to the given time since the tween's place in it.</summary>
        internal bool GotoNested(float t)
        {
            return t < -Tolerance ? RewindNested() : GotoElapsed(t);
        }

        /// <summary>Inside a Sequence: back to the state before the tween's start (its start values set again).</summary>
        internal bool RewindNested()
        {
            if (!started || (elapsed <= 0f && !complete)) return true;
            elapsed = 0f;
            complete = false;
            return Rewind();
        }

        /// <summary>Goes to a time since the start, calling OnComplete at the end.</summary>
        internal bool GotoElapsed(float e)
        {
            float full = FullDuration;
            e = e >= full - Tolerance ? full : Mathf.Max(e, 0f);
            if (!started)
            {
                started = true;
                Startup();
            }
            else if (e == elapsed && (elapsed > 0f || complete)) return true;
            elapsed = e;
            if (!Apply(duration <= 0f ? 1f : e / duration)) return false;
            if (!active) return true;
            complete = e >= full;
            if (complete)
            {
                if (sequence == null) playing = false;
                Call(onComplete);
                if (sequence == null) KillNow();
            }
            return true;
        }

        internal float Evaluate(float p) { return EaseFunctions.Evaluate(ease, p, overshoot); }

        internal virtual void Startup() { }
        internal virtual bool Rewind() { return Apply(0f); }
        /// <summary>Sets the state at a fraction of the tween (before easing); false when the target was destroyed.</summary>
        internal abstract bool Apply(float p);

        internal virtual void KillNow()
        {
            active = false;
            playing = false;
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            // As DOTween's safe mode does, an error in a callback is reported as a warning and does not stop other tweens.
            try { callback(); }
            catch (Exception e) { Debug.LogWarning("DOTween: an error inside a tween callback was taken care of: " + e); }
        }

        internal bool TargetLost { get { return target is UnityEngine.Object o && !o; } }
    }

    public abstract class Tweener : Tween { }

    internal sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> m_Getter;
        readonly DOSetter<T> m_Setter;
        readonly Func<T, T, float, T> m_Lerp;
        T m_Start;
        readonly T m_End;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            m_Getter = getter; m_Setter = setter; m_End = endValue; m_Lerp = lerp;
            this.duration = duration;
        }

        internal override void Startup() { if (!TargetLost) m_Start = m_Getter(); }

        internal override bool Apply(float p)
        {
            if (TargetLost) return false;
            m_Setter(m_Lerp(m_Start, m_End, Evaluate(p)));
            return true;
        }
    }

    /// <summary>Tweens, intervals and callbacks placed on a time line; its ease (Linear by default) bends the whole line.</summary>
    public sealed class Sequence : Tween
    {
        sealed class Item { internal float start; internal Tween tween; internal TweenCallback callback; internal bool fired; }

        readonly List<Item> m_Items = new List<Item>();
        float m_LastInsert, m_Time;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) { return Insert(duration, t); }
        public Sequence Join(Tween t) { return Insert(m_LastInsert, t); }
        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null || !t.active || t.sequence != null || t == this)
            {
                Debug.LogWarning("DOTween: a tween that is null, killed or already in a Sequence can't be added to a Sequence");
                return this;
            }
            t.sequence = this;
            t.playing = false;
            m_LastInsert = atPosition;
            Place(new Item { start = atPosition, tween = t });
            duration = Math.Max(duration, atPosition + t.FullDuration);
            return this;
        }
        public Sequence AppendInterval(float interval)
        {
            m_LastInsert = duration;
            duration += interval;
            return this;
        }
        public Sequence AppendCallback(TweenCallback callback) { return InsertCallback(duration, callback); }
        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            if (callback != null) Place(new Item { start = atPosition, callback = callback });
            duration = Math.Max(duration, atPosition);
            return this;
        }

        void Place(Item item)
        {
            int i = m_Items.Count;
            while (i > 0 && m_Items[i - 1].start > item.start) i--;
            m_Items.Insert(i, item);
        }

        internal override bool Rewind()
        {
            m_Time = 0f;
            for (int i = m_Items.Count - 1; i >= 0; i--)
            {
                Item it = m_Items[i];
                it.fired = false;
                if (it.tween != null && !it.tween.RewindNested()) return false;
            }
            return true;
        }

        internal override bool Apply(float p)
        {
            float t = duration <= 0f ? 0f : Evaluate(p) * duration;
            bool forward = t >= m_Time;
            m_Time = t;
            if (forward)
            {
                for (int i = 0; i < m_Items.Count && active; i++)
                {
                    Item it = m_Items[i];
                    if (it.start > t + Tolerance) break;
                    if (it.tween == null) { if (!it.fired) { it.fired = true; Call(it.callback); } }
                    else if (!it.tween.GotoNested(t - it.start)) return false;
                }
            }
            else
            {
                for (int i = m_Items.Count - 1; i >= 0 && active; i--)
                {
                    Item it = m_Items[i];
                    if (it.tween == null) { if (t < it.start - Tolerance) it.fired = false; }
                    else if (!it.tween.GotoNested(t - it.start)) return false;
                }
            }
            return true;
        }

        internal override void KillNow()
        {
            base.KillNow();
            foreach (Item it in m_Items) if (it.tween != null) it.tween.KillNow();
        }
    }
}

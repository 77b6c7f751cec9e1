// A small replacement for the DOTween library (DG.Tweening), written for this project: settings, controls and shortcuts.
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween { t.ease = ease; t.overshoot = overshoot; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener Make<V>(Object target, DOGetter<V> getter, DOSetter<V> setter, V endValue, float duration, System.Func<V, V, float, V> lerp)
        {
            return TweenManager.Add(new ValueTweener<V>(getter, setter, endValue, duration, lerp)).SetTarget(target);
        }
        static Vector3 Snap(Vector3 v) { return new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)); }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.position, v => target.position = snapping ? Snap(v) : v, endValue, duration, ValuePlugins.Lerp);
        }
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.position.y, y =>
            {
                Vector3 p = target.position;
                p.y = snapping ? Mathf.Round(y) : y;
                target.position = p;
            }, endValue, duration, ValuePlugins.Lerp);
        }
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, ValuePlugins.Lerp);
        }
        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Make(target, () => target.localScale.x, x =>
            {
                Vector3 s = target.localScale;
                s.x = x;
                target.localScale = s;
            }, endValue, duration, ValuePlugins.Lerp);
        }

        /// <summary>Moves to endValue in a straight line plus numJumps parabolic hops of jumpPower height (world up);
        /// returns a Sequence whose ease (OutQuad by default) applies to the whole jump.</summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            int jumps = Mathf.Max(1, numJumps);
            Tweener path = Make(target, () => target.position, v => target.position = snapping ? Snap(v) : v, endValue, duration, (a, b, k) =>
            {
                float f = k * jumps - Mathf.Floor(k * jumps);
                return Vector3.LerpUnclamped(a, b, k) + Vector3.up * (jumpPower * 4f * f * (1f - f));
            }).SetEase(Ease.Linear);
            return DOTween.Sequence().Append(path).SetTarget(target).SetEase(Ease.OutQuad);
        }
    }
}

// A small replacement for the DOTween library (DG.Tweening), written for this project: eases and value interpolation.
using UnityEngine;

namespace DG.Tweening
{
    // Numbered as in DOTween; only this set of eases is provided.
    public enum Ease
    {
        Linear = 1, InSine = 2, OutSine = 3, InOutSine = 4, InQuad = 5, OutQuad = 6, InOutQuad = 7,
        InCubic = 8, OutCubic = 9, InOutCubic = 10, InBack = 26, OutBack = 27, InOutBack = 28
    }

    internal static class EaseFunctions
    {
        const float HalfPi = Mathf.PI / 2f;

        /// <summary>The eased fraction for a fraction p in 0..1; overshoot is used by the Back eases.</summary>
        internal static float Evaluate(Ease ease, float p, float overshoot)
        {
            float s = overshoot, q;
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InSine: return 1f - Mathf.Cos(p * HalfPi);
                case Ease.OutSine: return Mathf.Sin(p * HalfPi);
                case Ease.InOutSine: return 0.5f * (1f - Mathf.Cos(p * Mathf.PI));
                case Ease.InQuad: return p * p;
                case Ease.InOutQuad: return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
                case Ease.InCubic: return p * p * p;
                case Ease.OutCubic: q = p - 1f; return q * q * q + 1f;
                case Ease.InOutCubic: if (p < 0.5f) return 4f * p * p * p; q = 2f * p - 2f; return 0.5f * q * q * q + 1f;
                case Ease.InBack: return p * p * ((s + 1f) * p - s);
                case Ease.OutBack: q = p - 1f; return q * q * ((s + 1f) * q + s) + 1f;
                case Ease.InOutBack:
                    s *= 1.525f;
                    if (p < 0.5f) { q = 2f * p; return 0.5f * q * q * ((s + 1f) * q - s); }
                    q = 2f * p - 2f; return 0.5f * (q * q * ((s + 1f) * q + s) + 2f);
                default: return p * (2f - p); // OutQuad, DOTween's default (also for Unset)
            }
        }
    }
}

namespace DG.Tweening.Plugins
{
    /// <summary>Unclamped interpolation of the value types that tweens animate (eases may overshoot 0..1).</summary>
    public static class ValuePlugins
    {
        public static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return Vector3.LerpUnclamped(a, b, t); }
    }
}

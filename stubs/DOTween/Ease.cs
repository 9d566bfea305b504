// Replacement for DOTween's Ease: the eases the scripts name, the default OutQuad and the Linear of shakes.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad,
        InOutQuint,
        InBack
    }

    internal static class EaseCurves
    {
        private const float BackOvershoot = 1.70158f;

        /// <summary>Maps the linear progress t (0..1) through the ease's formula.</summary>
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.InOutQuint:
                    return t < 0.5f ? 16f * t * t * t * t * t : 1f - MathF.Pow(-2f * t + 2f, 5f) / 2f;
                case Ease.InBack:
                    return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
                default:
                    return t;
            }
        }
    }
}

// Stand-in for the DOTween tweening library: the Ease kinds the game names and their curves.
using System;

namespace DG.Tweening
{
    /// <summary>Linear is the Sequence default and OutQuad the Tweener default; the others are the ones the game sets.</summary>
    public enum Ease
    {
        Linear,
        InSine,
        OutSine,
        OutQuad,
        InOutQuad,
        InBack,
        OutBack,
        OutBounce,
    }

    /// <summary>Maps a time fraction 0..1 to a progress fraction (0 at 0, 1 at 1).</summary>
    internal static class EaseCurves
    {
        /// <summary>How far the Back eases overshoot unless SetEase is given another amount.</summary>
        internal const float DefaultOvershoot = 1.70158f;

        internal static float Evaluate(Ease ease, float x, float overshoot)
        {
            if (x <= 0f) return 0f;
            if (x >= 1f) return 1f;
            switch (ease)
            {
                case Ease.InSine: return 1f - (float)Math.Cos(x * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(x * Math.PI / 2);
                case Ease.OutQuad: return x * (2f - x);
                case Ease.InOutQuad:
                    {
                        if (x < 0.5f) return 2f * x * x;
                        float u = -2f * x + 2f;
                        return 1f - u * u / 2f;
                    }
                case Ease.InBack:
                    return (overshoot + 1f) * x * x * x - overshoot * x * x;
                case Ease.OutBack:
                    {
                        float u = x - 1f;
                        return 1f + (overshoot + 1f) * u * u * u + overshoot * u * u;
                    }
                case Ease.OutBounce: return OutBounce(x);
                default: return x;
            }
        }

        static float OutBounce(float x)
        {
            const float k = 7.5625f, d = 2.75f;
            if (x < 1f / d) return k * x * x;
            if (x < 2f / d) { x -= 1.5f / d; return k * x * x + 0.75f; }
            if (x < 2.5f / d) { x -= 2.25f / d; return k * x * x + 0.9375f; }
            x -= 2.625f / d;
            return k * x * x + 0.984375f;
        }
    }
}

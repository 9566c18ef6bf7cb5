// Stand-in for DOTween's Ease enum and its easing equations (the standard Penner curves).
using System;

namespace DG.Tweening
{
    /// <summary>
    /// DOTween's Ease enum goes on past InOutBounce with Flash, InFlash, OutFlash and InOutFlash;
    /// this stub has none of them.
    /// </summary>
    public enum Ease
    {
        /// <summary>The default: OutQuad for a tweener, Linear for a sequence.</summary>
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        InOutBounce
    }

    internal static class EaseFunctions
    {
        /// <summary>
        /// Always used as is here, whereas DOTween takes the Back overshoot from the argument given
        /// to SetEase, with this value as its default.
        /// </summary>
        const float BackOvershoot = 1.70158f;

        /// <summary>Eased fraction for a time fraction t in 0..1 (Back and Elastic leave 0..1 on the way).</summary>
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
                case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2f);
                case Ease.InOutSine: return -(MathF.Cos(MathF.PI * t) - 1f) / 2f;
                case Ease.InQuad: return In(t, 2);
                case Ease.OutQuad: return Out(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return t <= 0f ? 0f : MathF.Pow(2f, 10f * t - 10f);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
                case Ease.InOutExpo:
                    if (t <= 0f || t >= 1f)
                    {
                        return t <= 0f ? 0f : 1f;
                    }
                    return t < 0.5f ? MathF.Pow(2f, 20f * t - 10f) / 2f : (2f - MathF.Pow(2f, -20f * t + 10f)) / 2f;
                case Ease.InCirc: return 1f - MathF.Sqrt(MathF.Max(0f, 1f - t * t));
                case Ease.OutCirc: return MathF.Sqrt(MathF.Max(0f, 1f - (t - 1f) * (t - 1f)));
                case Ease.InOutCirc:
                    return t < 0.5f
                        ? (1f - MathF.Sqrt(MathF.Max(0f, 1f - 4f * t * t))) / 2f
                        : (MathF.Sqrt(MathF.Max(0f, 1f - (2f - 2f * t) * (2f - 2f * t))) + 1f) / 2f;
                case Ease.InElastic: return InElastic(t);
                case Ease.OutElastic: return 1f - InElastic(1f - t);
                case Ease.InOutElastic:
                    if (t <= 0f || t >= 1f)
                    {
                        return t <= 0f ? 0f : 1f;
                    }
                    float wave = MathF.Sin((20f * t - 11.125f) * (2f * MathF.PI / 4.5f));
                    return t < 0.5f
                        ? -MathF.Pow(2f, 20f * t - 10f) * wave / 2f
                        : MathF.Pow(2f, -20f * t + 10f) * wave / 2f + 1f;
                case Ease.InBack: return InBack(t, BackOvershoot);
                case Ease.OutBack: return 1f - InBack(1f - t, BackOvershoot);
                case Ease.InOutBack:
                    return t < 0.5f
                        ? InBack(2f * t, BackOvershoot * 1.525f) / 2f
                        : 1f - InBack(2f - 2f * t, BackOvershoot * 1.525f) / 2f;
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce:
                    return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
                default: return Out(t, 2);
            }
        }

        static float In(float t, int power)
        {
            return MathF.Pow(t, power);
        }

        static float Out(float t, int power)
        {
            return 1f - MathF.Pow(1f - t, power);
        }

        static float InOut(float t, int power)
        {
            return t < 0.5f ? MathF.Pow(2f * t, power) / 2f : 1f - MathF.Pow(2f - 2f * t, power) / 2f;
        }

        static float InBack(float t, float s)
        {
            return t * t * ((s + 1f) * t - s);
        }

        static float InElastic(float t)
        {
            if (t <= 0f || t >= 1f)
            {
                return t <= 0f ? 0f : 1f;
            }
            return -MathF.Pow(2f, 10f * t - 10f) * MathF.Sin((10f * t - 10.75f) * (2f * MathF.PI / 3f));
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f;
            const float d = 2.75f;
            if (t < 1f / d)
            {
                return n * t * t;
            }
            if (t < 2f / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}

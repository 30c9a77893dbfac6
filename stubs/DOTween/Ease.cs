// Replacement for DOTween (DG.Tweening), written for this project's calls: tweens driven by the stand-in engine's frame loop.
// This file: the easing curves (the standard formulas, t in 0..1, 0 at the start and 1 at the end).
using System;

namespace DG.Tweening
{
    internal static class EaseMath
    {
        const double Back = 1.70158;
        const double BackInOut = Back * 1.525;

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            return (float)Eval(ease, t);
        }

        static double Eval(Ease ease, double t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;

                case Ease.InSine: return 1 - Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -(Math.Cos(Math.PI * t) - 1) / 2;

                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.InOutQuad: return t < 0.5 ? 2 * t * t : 1 - Math.Pow(-2 * t + 2, 2) / 2;

                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - Math.Pow(1 - t, 3);
                case Ease.InOutCubic: return t < 0.5 ? 4 * t * t * t : 1 - Math.Pow(-2 * t + 2, 3) / 2;

                case Ease.InExpo: return Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return 1 - Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    return t < 0.5 ? Math.Pow(2, 20 * t - 10) / 2 : (2 - Math.Pow(2, -20 * t + 10)) / 2;

                case Ease.InCirc: return 1 - Math.Sqrt(1 - t * t);
                case Ease.OutCirc: return Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc:
                    return t < 0.5
                        ? (1 - Math.Sqrt(1 - 4 * t * t)) / 2
                        : (Math.Sqrt(1 - Math.Pow(-2 * t + 2, 2)) + 1) / 2;

                case Ease.InBack: return (Back + 1) * t * t * t - Back * t * t;
                case Ease.OutBack:
                    {
                        double u = t - 1;
                        return 1 + (Back + 1) * u * u * u + Back * u * u;
                    }
                case Ease.InOutBack:
                    return t < 0.5
                        ? (Math.Pow(2 * t, 2) * ((BackInOut + 1) * 2 * t - BackInOut)) / 2
                        : (Math.Pow(2 * t - 2, 2) * ((BackInOut + 1) * (t * 2 - 2) + BackInOut) + 2) / 2;

                case Ease.InElastic:
                    return -Math.Pow(2, 10 * t - 10) * Math.Sin((t * 10 - 10.75) * (2 * Math.PI / 3));
                case Ease.OutElastic:
                    return Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1;
                case Ease.InOutElastic:
                    {
                        double c = 2 * Math.PI / 4.5;
                        return t < 0.5
                            ? -(Math.Pow(2, 20 * t - 10) * Math.Sin((20 * t - 11.125) * c)) / 2
                            : (Math.Pow(2, -20 * t + 10) * Math.Sin((20 * t - 11.125) * c)) / 2 + 1;
                    }

                case Ease.InBounce: return 1 - OutBounce(1 - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce:
                    return t < 0.5 ? (1 - OutBounce(1 - 2 * t)) / 2 : (1 + OutBounce(2 * t - 1)) / 2;

                default: return 1 - (1 - t) * (1 - t);
            }
        }

        static double OutBounce(double t)
        {
            const double n = 7.5625, d = 2.75;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) { t -= 1.5 / d; return n * t * t + 0.75; }
            if (t < 2.5 / d) { t -= 2.25 / d; return n * t * t + 0.9375; }
            t -= 2.625 / d;
            return n * t * t + 0.984375;
        }
    }
}

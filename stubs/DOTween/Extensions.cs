// Replacement for DOTween (DG.Tweening), written for this project's calls: tweens driven by the stand-in engine's frame loop.
// This file: the chained settings (SetEase, SetRelative, SetLoops, OnComplete, ...) and the controls (Kill, Duration, ...).
using System;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.ease = ease;
            return t;
        }

        /// <summary>The end value becomes start value + the given value (taken when the tween starts).</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t != null && !t.started) t.isRelative = isRelative;
            return t;
        }

        /// <summary>Number of plays, the first included; -1 loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t == null) return t;
            t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.started) t.delay = Math.Max(0f, delay);
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (t != null) t.target = target;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onUpdate = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Length of one loop, or of all loops (infinity for endless loops); the delay is not counted.</summary>
        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0f;
            if (!includeLoops) return t.duration;
            if (t.loops < 0) return t.duration <= 0 ? 0f : float.PositiveInfinity;
            return t.duration * Math.Max(1, t.loops);
        }

        /// <summary>Time played so far (after the delay).</summary>
        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0f;
            if (includeLoops || t.duration <= 0) return (float)t.elapsed;
            return (float)(t.elapsed % t.duration);
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null) return;
            t.KillInternal(complete);
        }

        /// <summary>Jumps to the end values, calls OnComplete and ends the tween (not for endless loops).</summary>
        public static void Complete(this Tween t)
        {
            if (t == null || t.EffectiveLoops < 0) return;
            t.KillInternal(true);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null) t.paused = true;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null) t.paused = false;
            return t;
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && !t.paused;
        }

        public static bool IsComplete(this Tween t)
        {
            return t != null && t.completed;
        }
    }
}

// Replacement for DOTween (DG.Tweening), written for this project's calls: tweens driven by the stand-in engine's frame loop.
// This file: the enums and delegates, the Tween base (timing, loops, completion) and Tweener.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InBack, OutBack, InOutBack,
        InElastic, OutElastic, InOutElastic,
        InBounce, OutBounce, InOutBounce,
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    /// <summary>
    /// A tween: a timeline of <c>duration</c> seconds (one loop), played <c>loops</c> times after
    /// <c>delay</c>. It starts by itself on the frame after it was made and is advanced by the
    /// hidden "[DOTween]" object, unless it sits in a Sequence, which then drives it.
    /// </summary>
    public abstract class Tween
    {
        internal const double Eps = 1e-4;

        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;                 // -1: forever
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease;
        internal bool isRelative;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        internal Sequence parent;               // set when a Sequence controls this tween

        internal bool active = true;            // false once killed or completed
        internal bool paused;
        internal bool started;                  // start values captured
        internal bool completed;
        internal double elapsed;                // time played after the delay, loops included
        internal double delayElapsed;
        internal int createdFrame;

        internal Tween()
        {
            createdFrame = TweenManager.CurrentFrame();
            TweenManager.Add(this);
        }

        /// <summary>Loops as counted here: at least 1, or -1 forever (a tween in a sequence plays its loops once through, forever counts as 1).</summary>
        internal int EffectiveLoops
        {
            get
            {
                if (loops == 0) return 1;
                if (loops < 0) return parent != null ? 1 : -1;
                return loops;
            }
        }

        /// <summary>Length of the whole tween after its delay; infinity for endless loops.</summary>
        internal double FullDuration
        {
            get
            {
                int n = EffectiveLoops;
                if (n < 0) return duration <= 0 ? 0 : double.PositiveInfinity;
                return (double)duration * n;
            }
        }

        /// <summary>True when the tween has a Unity target that has been destroyed.</summary>
        internal bool TargetDestroyed
        {
            get
            {
                UnityEngine.Object o = target as UnityEngine.Object;
                return (object)o != null && o == null;
            }
        }

        /// <summary>Captures start values. Returns false when that failed (the tween is then killed).</summary>
        internal bool DoStartup()
        {
            if (started) return true;
            started = true;
            try
            {
                Startup();
                return true;
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: a tween could not start and was killed: " + e.Message);
                active = false;
                return false;
            }
        }

        internal virtual void Startup() { }

        /// <summary>Sets the values for a time after the delay (loops included, clamped to the whole length).</summary>
        internal abstract void Evaluate(double time);

        /// <summary>Position inside one loop for a time: the loop index and the eased fraction of the loop
        /// (Yoyo loops of odd index run backwards).</summary>
        internal void LoopPosition(double time, out int loopIndex, out float fraction, out bool backward)
        {
            int n = EffectiveLoops;
            double d = duration;
            if (d <= 0)
            {
                loopIndex = n > 0 ? n - 1 : 0;
                fraction = 1f;
            }
            else if (n > 0 && time >= d * n - Eps)
            {
                loopIndex = n - 1;
                fraction = 1f;
            }
            else
            {
                if (time < 0) time = 0;
                loopIndex = (int)Math.Floor(time / d);
                double local = time - loopIndex * d;
                if (local < 0) local = 0;
                if (local > d) local = d;
                fraction = (float)(local / d);
            }
            backward = loopType == LoopType.Yoyo && (loopIndex & 1) == 1;
            if (backward) fraction = 1f - fraction;
        }

        /// <summary>One frame of a tween that is not inside a sequence.</summary>
        internal void Advance(float dt)
        {
            if (!active || paused) return;
            if (TargetDestroyed) { active = false; return; }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay - Eps) return;
                dt = (float)Math.Max(0, delayElapsed - delay);
                delayElapsed = delay;
            }
            if (!DoStartup()) return;
            elapsed += dt;
            double full = FullDuration;
            bool done = elapsed >= full - Eps;
            if (done) elapsed = full;
            if (!SafeEvaluate(elapsed)) return;
            Invoke(onUpdate);
            if (done && active) Finish();
        }

        internal bool SafeEvaluate(double time)
        {
            try
            {
                Evaluate(time);
                return true;
            }
            catch (Exception e)
            {
                // As DOTween's safe mode: a tween whose values can no longer be set is killed.
                Debug.LogWarning("DOTween: a tween failed to set its value and was killed: " + e.Message);
                active = false;
                return false;
            }
        }

        void Finish()
        {
            active = false;
            completed = true;
            Invoke(onComplete);
        }

        internal static void Invoke(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Kills the tween; with complete, first sets its end values and calls OnComplete (not for endless loops).</summary>
        internal void KillInternal(bool complete)
        {
            if (!active) return;
            if (complete && EffectiveLoops > 0 && !TargetDestroyed)
            {
                if (DoStartup())
                {
                    elapsed = FullDuration;
                    delayElapsed = delay;
                    if (SafeEvaluate(elapsed)) Finish();
                }
            }
            active = false;
        }

        // ---- inside a sequence ----

        /// <summary>Length of this tween inside a sequence: delay plus its loops (forever counts once).</summary>
        internal double SpanInSequence { get { return delay + FullDuration; } }

        /// <summary>Sets this tween for a time measured from its place in the sequence (delay included).</summary>
        internal void GotoInSequence(double time)
        {
            if (!active || TargetDestroyed) return;
            if (!started && time < delay) return;
            if (!DoStartup()) return;
            double t = time - delay;
            if (t < 0) t = 0;
            double full = FullDuration;
            if (t > full) t = full;
            elapsed = t;
            if (SafeEvaluate(t)) Invoke(onUpdate);
        }

        internal void CompleteInSequence()
        {
            Invoke(onComplete);
        }
    }

    /// <summary>A tween that moves one value from a start to an end.</summary>
    public abstract class Tweener : Tween
    {
        internal Tweener()
        {
            ease = DOTween.defaultEaseType;
        }

        /// <summary>Sets the value for an eased fraction (0 start, 1 end) of the given loop.</summary>
        internal abstract void Apply(float easedT, int loopIndex, bool backward);

        internal override void Evaluate(double time)
        {
            int loopIndex;
            float fraction;
            bool backward;
            LoopPosition(time, out loopIndex, out fraction, out backward);
            float e = EaseMath.Evaluate(ease, fraction);
            Apply(e, loopType == LoopType.Incremental ? loopIndex : 0, backward);
        }
    }

    /// <summary>A tweener over a value type with a getter and a setter.</summary>
    internal sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, T> add;
        readonly Func<T, T, T> sub;
        readonly Func<T, T, float, T> lerp;   // start, change, t
        internal T startValue, endValue, changeValue;
        internal Action<TweenerCore<T>> afterStartup;

        internal TweenerCore(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, T> add, Func<T, T, T> sub, Func<T, T, float, T> lerp)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.add = add;
            this.sub = sub;
            this.lerp = lerp;
        }

        internal override void Startup()
        {
            startValue = getter();
            if (isRelative) endValue = add(startValue, endValue);
            changeValue = sub(endValue, startValue);
            if (afterStartup != null) afterStartup(this);
        }

        internal override void Apply(float e, int loopIndex, bool backward)
        {
            if (loopIndex == 0 && e == 1f) { setter(endValue); return; }
            if (loopIndex == 0 && e == 0f) { setter(startValue); return; }
            setter(lerp(startValue, changeValue, e + loopIndex));
        }
    }
}

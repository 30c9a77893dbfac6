// Replacement for DOTween (DG.Tweening), written for this project's calls: tweens driven by the stand-in engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    /// <summary>
    /// Only eight of DOTween's eases are defined here, each computed by Tween.E.
    /// </summary>
    public enum Ease { OutSine, OutQuad, InExpo, OutExpo, InCirc, OutCirc, OutBack, OutElastic }
    public enum LoopType { Restart, Yoyo }
    public enum LogBehaviour { ErrorsOnly }
    public interface IDOTweenInit { }

    public static class DOTween
    {
        public static IDOTweenInit Init(bool recycleAllByDefault = false, bool useSafeMode = true, LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly)
        {
            Runner.Ensure();
            // Returns null, where DOTween's Init returns its init object for chaining settings;
            // here it only makes sure the runner object exists.
            return null;
        }

        /// <summary>
        /// Only Vector3 values can be tweened with To here; DOTween itself has overloads for
        /// floats, colors and other types.
        /// </summary>
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            new Core(null, getter, setter, endValue, duration);

        // Tweens only the alpha; the other channels are read anew each frame.
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration) =>
            new Core(null, () => new Vector3(getter().a, 0, 0), v => { Color c = getter(); c.a = v.x; setter(c); }, new Vector3(endValue, 0, 0), duration);

        public static Sequence Sequence() => new Sequence();
    }

    // On the hidden "[DOTween]" object: advances the tweens every frame.
    public sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() => Runner.Update(this);
    }

    static class Runner
    {
        internal static readonly List<Tween> list = new List<Tween>();
        static DOTweenComponent host;

        internal static void Ensure()
        {
            if (host != null) return;
            list.Clear();   // no host yet, or a reset of the engine destroyed it: its tweens go with it
            GameObject go = new GameObject("[DOTween]");
            host = go.AddComponent<DOTweenComponent>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }

        internal static void Update(DOTweenComponent c)
        {
            if (c != host) return;
            foreach (Tween t in list.ToArray())
                if (t.active && !t.nested && t.frame < Time.frameCount)   // a tween starts on the frame after it was made
                    try { t.Advance(Time.deltaTime); }
                    catch (Exception e) { t.active = false; Debug.LogException(e); }
            list.RemoveAll(t => !t.active || t.nested);
        }

        internal static int Kill(Transform tr)
        {
            int n = 0;
            foreach (Tween t in list)
                if (t.active && !t.nested && ReferenceEquals(t.target, tr)) { t.active = false; n++; }
            return n;
        }
    }

    public abstract class Tween
    {
        internal const double Eps = 1e-4;
        internal Transform target;
        internal float dur;
        internal int loops = 1, frame;   // loops -1: forever
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool rel, active = true, started, done, paused, nested, back;
        internal TweenCallback onComplete;
        internal double elapsed;

        internal Tween(Transform t, float d)
        {
            target = t;
            dur = d;
            frame = Time.frameCount;
            Runner.Ensure();
            Runner.list.Add(this);
        }

        internal int Loops => nested && loops < 0 ? 1 : loops;
        internal double Total => Loops < 0 ? double.PositiveInfinity : (double)dur * Loops;
        bool Dead => (object)target != null && target == null;
        internal bool Back(int i) => loopType == LoopType.Yoyo && (i & 1) == 1;

        internal virtual void Startup() { }
        internal abstract void Apply(double f, int loop);

        // Sets the values for a time (loops included); Yoyo loops of odd index run backwards.
        internal void Goto(double t)
        {
            if (!started) { started = true; Startup(); }
            int n = Loops, i = Math.Max(0, n - 1);
            double f = 1;
            if (dur > 0 && (n < 0 || t < Total - Eps)) { i = (int)Math.Floor(t / dur); f = Math.Clamp(t / dur - i, 0, 1); }
            back = Back(i);
            Apply(back ? 1 - f : f, i);
        }

        internal void Advance(float dt)
        {
            if (paused) return;
            if (Dead) { active = false; return; }
            double tot = Total;
            elapsed += dt;
            bool end = elapsed >= tot - Eps;
            if (end) elapsed = tot;
            Goto(elapsed);
            if (!end) return;
            active = false;
            done = true;
            onComplete?.Invoke();
        }

        // Inside a sequence: the sequence sets the time.
        internal void SetIn(double t)
        {
            if (Dead) return;
            bool fire = elapsed < Total - Eps && t >= Total - Eps;
            Goto(elapsed = t);
            if (fire) onComplete?.Invoke();
        }

        internal static float E(Ease e, double t)
        {
            double u = t - 1;
            return t <= 0 ? 0 : t >= 1 ? 1 : (float)(e switch
            {
                Ease.OutSine => Math.Sin(t * Math.PI / 2),
                Ease.OutQuad => 1 - u * u,
                Ease.InExpo => Math.Pow(2, 10 * u),
                Ease.OutExpo => 1 - Math.Pow(2, -10 * t),
                Ease.InCirc => 1 - Math.Sqrt(1 - t * t),
                Ease.OutCirc => Math.Sqrt(1 - u * u),
                Ease.OutBack => 1 + u * u * (2.70158 * u + 1.70158),
                Ease.OutElastic => Math.Pow(2, -10 * t) * Math.Sin((t * 10 - .75) * 2 * Math.PI / 3) + 1,
                _ => t
            });
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener(Transform t, float d) : base(t, d) { }
        internal override void Apply(double f, int loop) => Set(E(ease, f));
        internal abstract void Set(float e);
    }

    // Tweens on one timeline: Append after the end, Join at the start of the last one placed, Insert at a time.
    public sealed class Sequence : Tween
    {
        readonly List<(double at, Tween t)> items = new List<(double, Tween)>();
        double last;
        int cur;

        internal Sequence() : base(null, 0) { }

        public Sequence Append(Tween t) => Insert(dur, t);
        public Sequence Join(Tween t) => Insert((float)last, t);
        public Sequence Insert(float atPosition, Tween t)
        {
            t.nested = true;
            items.Add((last = atPosition, t));
            dur = Math.Max(dur, (float)(atPosition + t.Total));
            return this;
        }

        internal override void Apply(double f, int loop)
        {
            if (loop != cur) { Place(Back(cur) ? 0 : dur); cur = loop; }   // finish the loop left
            Place(f * dur);
        }

        void Place(double x)
        {
            foreach ((double at, Tween t) in items)
                if (t.started || x >= at - Eps) t.SetIn(Math.Clamp(x - at, 0, t.Total));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { t.rel = true; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            t.loopType = loopType;
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static float Duration(this Tween t, bool includeLoops = true) => includeLoops ? (float)t.Total : t.dur;
    }
}

// Replacement for DOTween (DG.Tweening), written for this project's calls: tweens driven by the stand-in engine's frame loop.
// This file: the Transform shortcuts (DOScale, DOMove, DORotate, DOShakeScale, ...), DOKill, and the value plugins they use.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // ---- scale ----

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Plugins.Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Plugins.Float(target, () => target.localScale.x, x =>
            {
                Vector3 s = target.localScale; s.x = x; target.localScale = s;
            }, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Plugins.Float(target, () => target.localScale.y, y =>
            {
                Vector3 s = target.localScale; s.y = y; target.localScale = s;
            }, endValue, duration);
        }

        public static Tweener DOScaleZ(this Transform target, float endValue, float duration)
        {
            return Plugins.Float(target, () => target.localScale.z, z =>
            {
                Vector3 s = target.localScale; s.z = z; target.localScale = s;
            }, endValue, duration);
        }

        // ---- world position ----

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Plugins.Vector(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Plugins.Float(target, () => target.position.x, x =>
            {
                Vector3 p = target.position; p.x = x; target.position = p;
            }, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Plugins.Float(target, () => target.position.y, y =>
            {
                Vector3 p = target.position; p.y = y; target.position = p;
            }, endValue, duration);
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration)
        {
            return Plugins.Float(target, () => target.position.z, z =>
            {
                Vector3 p = target.position; p.z = z; target.position = p;
            }, endValue, duration);
        }

        // ---- local position ----

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Plugins.Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Plugins.Float(target, () => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition; p.x = x; target.localPosition = p;
            }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Plugins.Float(target, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition; p.y = y; target.localPosition = p;
            }, endValue, duration);
        }

        // ---- rotation ----

        /// <summary>Turns the (world) rotation to the given euler angles, each axis the short way round
        /// (unless relative, where the given angles are added as they are).</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            TweenerCore<Vector3> t = Plugins.Vector(target, () => target.rotation.eulerAngles,
                v => target.rotation = Quaternion.Euler(v), endValue, duration);
            t.afterStartup = ShortestRotation;
            return t;
        }

        /// <summary>As DORotate, for the local rotation.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            TweenerCore<Vector3> t = Plugins.Vector(target, () => target.localRotation.eulerAngles,
                v => target.localRotation = Quaternion.Euler(v), endValue, duration);
            t.afterStartup = ShortestRotation;
            return t;
        }

        static void ShortestRotation(TweenerCore<Vector3> t)
        {
            if (t.isRelative) return;
            Vector3 c = t.changeValue;
            c.x = WrapAngle(c.x);
            c.y = WrapAngle(c.y);
            c.z = WrapAngle(c.z);
            t.changeValue = c;
        }

        static float WrapAngle(float a)
        {
            a %= 360f;
            if (a > 180f) a -= 360f;
            else if (a < -180f) a += 360f;
            return a;
        }

        // ---- shake ----

        /// <summary>Shakes the local scale around its start value with random offsets of up to strength
        /// (smaller and smaller when fadeOut), ending on the start value.</summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true)
        {
            return new ShakeTweener(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true)
        {
            return new ShakeTweener(target, duration, strength, vibrato, randomness, fadeOut);
        }

        // ---- kill ----

        /// <summary>Kills the tweens of this component, its transform or its game object; with complete,
        /// first sets their end values and calls OnComplete. Returns how many were killed.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.KillTarget(target, complete);
        }

        public static int DOComplete(this Component target)
        {
            return TweenManager.KillTarget(target, true);
        }
    }

    /// <summary>The arithmetic for each tweened value type.</summary>
    internal static class Plugins
    {
        internal static TweenerCore<float> Float(object target, DOGetter<float> getter, DOSetter<float> setter, float end, float duration)
        {
            return new TweenerCore<float>(target, getter, setter, end, duration,
                (a, b) => a + b, (a, b) => a - b, (s, c, t) => s + c * t);
        }

        internal static TweenerCore<Vector3> Vector(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end, float duration)
        {
            return new TweenerCore<Vector3>(target, getter, setter, end, duration,
                (a, b) => a + b, (a, b) => a - b, (s, c, t) => s + c * t);
        }

        internal static TweenerCore<Color> Colour(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color end, float duration)
        {
            return new TweenerCore<Color>(target, getter, setter, end, duration,
                (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a),
                (a, b) => new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a),
                (s, c, t) => new Color(s.r + c.r * t, s.g + c.g * t, s.b + c.b * t, s.a + c.a * t));
        }
    }

    /// <summary>A shake of the local scale: a zig-zag through random offsets that ends where it began.</summary>
    internal sealed class ShakeTweener : Tweener
    {
        readonly Transform tr;
        readonly Vector3 strength;
        readonly int vibrato;
        readonly float randomness;
        readonly bool fadeOut;
        Vector3 start;
        Vector3[] points;

        internal ShakeTweener(Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            this.target = target;
            this.tr = target;
            this.duration = duration;
            this.strength = strength;
            this.vibrato = vibrato;
            this.randomness = randomness;
            this.fadeOut = fadeOut;
        }

        internal override void Startup()
        {
            start = tr.localScale;
            int n = Math.Max(2, (int)Math.Round(vibrato * duration));
            points = new Vector3[n + 1];
            points[0] = Vector3.zero;
            points[n] = Vector3.zero;
            Vector3 dir = RandomDirection();
            float spread = Mathf.Clamp(randomness, 0f, 180f) / 180f;
            for (int i = 1; i < n; i++)
            {
                if (i > 1) dir = (-dir + RandomDirection() * spread).normalized;
                if (dir == Vector3.zero) dir = RandomDirection();
                float fade = fadeOut ? (float)(n - i) / n : 1f;
                points[i] = Vector3.Scale(dir, strength) * fade;
            }
        }

        static Vector3 RandomDirection()
        {
            for (int i = 0; i < 8; i++)
            {
                Vector3 v = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f),
                    UnityEngine.Random.Range(-1f, 1f));
                if (v.magnitude > 0.01f) return v.normalized;
            }
            return Vector3.one.normalized;
        }

        internal override void Apply(float e, int loopIndex, bool backward)
        {
            if (e >= 1f || e <= 0f) { tr.localScale = start; return; }
            int n = points.Length - 1;
            float pos = e * n;
            int k = Math.Min(n - 1, (int)Math.Floor(pos));
            float f = pos - k;
            tr.localScale = start + points[k] + (points[k + 1] - points[k]) * f;
        }
    }
}

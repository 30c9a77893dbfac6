// Replacement for DOTween (DG.Tweening), written for this project's calls: tweens driven by the stand-in engine's frame loop.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly Vector3 X = new Vector3(1, 0, 0), Y = new Vector3(0, 1, 0);

        // One axis of a vector property; the other axes are read anew each frame.
        static Tweener Axis(Transform t, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 m, float end, float d) =>
            new Core(t, () => Vector3.Scale(g(), m), v => { Vector3 c = g(); s(c - Vector3.Scale(c, m) + v); }, m * end, d);

        public static Tweener DOScale(this Transform t, float endValue, float duration) => DOScale(t, Vector3.one * endValue, duration);
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            new Core(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
            Axis(t, () => t.localScale, v => t.localScale = v, Y, endValue, duration);
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            new Core(t, () => t.position, v => t.position = v, endValue, duration);
        public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
            Axis(t, () => t.position, v => t.position = v, X, endValue, duration);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            Axis(t, () => t.position, v => t.position = v, Y, endValue, duration);
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
            Axis(t, () => t.localPosition, v => t.localPosition = v, Y, endValue, duration);
        // To the given euler angles, each axis the short way round.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration) =>
            new Core(t, () => t.rotation.eulerAngles, v => t.rotation = Quaternion.Euler(v), endValue, duration) { rot = true };
        // Shakes the local scale with random offsets up to strength (fading when fadeOut), ending on the start scale.
        public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            new Shake(t, duration, strength, vibrato, randomness, fadeOut);
        // Kills the tweens of this component's transform.
        public static int DOKill(this Component c) => Runner.Kill(c.transform);
    }

    sealed class Core : Tweener
    {
        readonly DOGetter<Vector3> get;
        readonly DOSetter<Vector3> set;
        Vector3 a, b;
        internal bool rot;

        internal Core(Transform t, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float d) : base(t, d) { get = g; set = s; b = end; }

        static float W(float x) { x %= 360; return x > 180 ? x - 360 : x < -180 ? x + 360 : x; }

        internal override void Startup()
        {
            a = get();
            if (rel) b += a;
            else if (rot) { Vector3 c = b - a; b = a + new Vector3(W(c.x), W(c.y), W(c.z)); }
        }

        internal override void Set(float e) => set(e == 1 ? b : e == 0 ? a : a + (b - a) * e);
    }

    sealed class Shake : Tweener
    {
        readonly float s, r;
        readonly int v;
        readonly bool fade;
        Vector3 a;
        Vector3[] p;

        internal Shake(Transform t, float d, float s, int v, float r, bool fade) : base(t, d) { this.s = s; this.v = v; this.r = r; this.fade = fade; }

        static Vector3 Rnd() => new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)).normalized;

        internal override void Startup()
        {
            a = target.localScale;
            int n = Math.Max(2, (int)Math.Round(v * dur));
            p = new Vector3[n + 1];
            Vector3 dir = Rnd();
            for (int i = 1; i < n; i++)
            {
                // Each new direction is the previous one reversed, plus a random unit vector
                // weighted by randomness/180 (clamped to 0 to 1), then normalized. DOTween itself
                // turns the reversed direction by a random angle of up to randomness degrees, so
                // the shake paths here differ from DOTween's even with the same settings.
                if (i > 1) dir = (Rnd() * (Mathf.Clamp(r, 0, 180) / 180) - dir).normalized;
                if (dir == Vector3.zero) dir = Rnd();
                p[i] = dir * (s * (fade ? (float)(n - i) / n : 1));
            }
        }

        internal override void Set(float e)
        {
            int n = p.Length - 1, k = Math.Min(n - 1, (int)(e * n));
            target.localScale = e <= 0 || e >= 1 ? a : a + p[k] + (p[k + 1] - p[k]) * (e * n - k);
        }
    }
}

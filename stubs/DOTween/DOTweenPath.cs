// Replacement for DOTween (DG.Tweening), written for this project's calls: tweens driven by the stand-in engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    // Moves its transform from where it stands when it starts through the waypoints (straight segments, one
    // speed), facing the way it goes; plays by itself on Start when autoPlay.
    public class DOTweenPath : MonoBehaviour
    {
        public List<Vector3> wps = new List<Vector3>();
        public float duration = 1;
        public bool autoPlay = true;
        public int loops = 1;
        public LoopType loopType;
        PathTween t;

        void Start() { if (autoPlay) DOPlay(); }

        public void DOPlay()
        {
            if (t == null || !t.active && !t.done) Make(null);
            t.paused = false;
        }

        public void DOPause() { if (t != null) t.paused = true; }

        // Back to the path's first point, and play again.
        public void DORestart()
        {
            Vector3[] p = t != null && t.started ? t.p : null;
            if (t != null) t.active = false;
            if (p != null) transform.position = p[0];
            Make(p);
        }

        void Make(Vector3[] p)
        {
            t = new PathTween(this, p);
            t.SetLoops(loops, loopType);
        }
    }

    sealed class PathTween : Tweener
    {
        readonly DOTweenPath path;
        internal Vector3[] p;
        float[] len;

        internal PathTween(DOTweenPath path, Vector3[] p) : base(path.transform, Math.Max(0, path.duration)) { this.path = path; this.p = p; }

        internal override void Startup()
        {
            if (p == null) { var l = new List<Vector3> { target.position }; l.AddRange(path.wps); p = l.ToArray(); }
            len = new float[p.Length];
            for (int i = 1; i < p.Length; i++) len[i] = len[i - 1] + Vector3.Distance(p[i - 1], p[i]);
        }

        internal override void Set(float e)
        {
            int n = p.Length, s = 0;
            if (n < 2) return;
            float d = e * len[n - 1], l;
            while (s < n - 2 && len[s + 1] < d) s++;
            l = len[s + 1] - len[s];
            target.position = e >= 1 ? p[n - 1] : e <= 0 ? p[0] : p[s] + (p[s + 1] - p[s]) * (l > 0 ? (d - len[s]) / l : 1);
            Vector3 dir = p[s + 1] - p[s];
            dir.y = 0;
            if (dir.sqrMagnitude > 1e-8f) target.rotation = Quaternion.LookRotation(back ? -dir : dir);
        }
    }
}

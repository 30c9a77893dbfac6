// Replacement for DOTween (DG.Tweening), written for this project's calls: tweens driven by the stand-in engine's frame loop.
// This file: DOTweenPath, a component that moves its object along waypoints.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Moves its transform from where it stands when it starts playing through the waypoints
    /// <c>wps</c> (straight segments, one speed over the whole length, in <c>duration</c> seconds,
    /// eased by <c>easeType</c>), turned to face the way it goes. Plays by itself on Start when
    /// <c>autoPlay</c>.
    /// </summary>
    public class DOTweenPath : MonoBehaviour
    {
        public List<Vector3> wps = new List<Vector3>();
        public float duration = 1f;
        public float delay;
        public bool autoPlay = true;
        public bool autoKill = true;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public Ease easeType = Ease.OutQuad;
        public bool isLocal;
        public bool isRelative;
        /// <summary>Turn the transform to face the way it moves (on the horizontal plane).</summary>
        public bool orientToPath = true;

        PathTweener current;

        /// <summary>The path's tween, or null before the first play.</summary>
        public Tween tween
        {
            get
            {
                // A copy made by Instantiate may carry its original's tween: that one is not ours.
                if (current != null && !ReferenceEquals(current.Owner, this)) current = null;
                return current;
            }
        }

        void Start()
        {
            if (autoPlay) DOPlay();
        }

        void OnDestroy()
        {
            if (tween != null) tween.KillInternal(false);
        }

        public void DOPlay()
        {
            if (tween == null || (!tween.active && !tween.completed)) CreateTween();
            current.paused = false;
        }

        public void DOPause()
        {
            if (tween != null) tween.paused = true;
        }

        public void DOTogglePause()
        {
            if (tween == null) DOPlay();
            else tween.paused = !tween.paused;
        }

        /// <summary>Goes back to the path's first point and plays again.</summary>
        public void DORestart()
        {
            PathTweener old = (PathTweener)tween;
            if (old != null && old.started)
            {
                old.KillInternal(false);
                old.SetPosition(old.PathStart);
                CreateTween(old.PathStart);
            }
            else
            {
                if (old != null) old.KillInternal(false);
                CreateTween();
            }
            current.paused = false;
        }

        public void DOKill()
        {
            if (tween != null) tween.KillInternal(false);
        }

        public void DOComplete()
        {
            if (tween != null) tween.KillInternal(true);
        }

        void CreateTween(Vector3? from = null)
        {
            PathTweener p = new PathTweener(this, from);
            p.duration = Math.Max(0f, duration);
            p.delay = Math.Max(0f, delay);
            p.loops = loops < 0 ? -1 : Math.Max(1, loops);
            p.loopType = loopType;
            p.ease = easeType;
            p.isRelative = isRelative;
            current = p;
        }
    }

    /// <summary>The tween of a DOTweenPath: position along the polyline by eased fraction of its length.</summary>
    internal sealed class PathTweener : Tweener
    {
        readonly DOTweenPath path;
        readonly Transform tr;
        readonly Vector3? fixedStart;
        Vector3[] points;
        float[] cumulative;
        internal Vector3 PathStart;

        internal PathTweener(DOTweenPath path, Vector3? start)
        {
            this.path = path;
            this.tr = path.transform;
            this.target = tr;
            this.fixedStart = start;
        }

        internal DOTweenPath Owner { get { return path; } }

        Vector3 Current { get { return path.isLocal ? tr.localPosition : tr.position; } }

        internal void SetPosition(Vector3 p)
        {
            if (path.isLocal) tr.localPosition = p;
            else tr.position = p;
        }

        internal override void Startup()
        {
            PathStart = fixedStart ?? Current;
            List<Vector3> pts = new List<Vector3> { PathStart };
            foreach (Vector3 w in path.wps) pts.Add(isRelative ? PathStart + w : w);
            points = pts.ToArray();
            cumulative = new float[points.Length];
            for (int i = 1; i < points.Length; i++)
                cumulative[i] = cumulative[i - 1] + Vector3.Distance(points[i - 1], points[i]);
        }

        internal override void Apply(float e, int loopIndex, bool backward)
        {
            if (points.Length < 2) { SetPosition(points[0]); return; }
            float total = cumulative[cumulative.Length - 1];
            int seg;
            Vector3 pos;
            if (e >= 1f || total <= 0f)
            {
                seg = points.Length - 2;
                pos = points[points.Length - 1];
            }
            else if (e <= 0f)
            {
                seg = 0;
                pos = points[0];
            }
            else
            {
                float dist = total * e;
                seg = 0;
                while (seg < points.Length - 2 && cumulative[seg + 1] < dist) seg++;
                float len = cumulative[seg + 1] - cumulative[seg];
                float f = len > 0f ? (dist - cumulative[seg]) / len : 1f;
                pos = points[seg] + (points[seg + 1] - points[seg]) * f;
            }
            if (loopIndex > 0 && loopType == LoopType.Incremental)
                pos += (points[points.Length - 1] - points[0]) * loopIndex;
            SetPosition(pos);

            if (!path.orientToPath) return;
            // Face the way of motion on the horizontal plane; skip segments without horizontal length.
            for (int s = seg, tries = 0; tries < points.Length - 1; tries++)
            {
                Vector3 dir = points[s + 1] - points[s];
                dir.y = 0f;
                if (dir.sqrMagnitude > 1e-8f)
                {
                    if (backward) dir = -dir;
                    Quaternion q = Quaternion.LookRotation(dir);
                    if (path.isLocal) tr.localRotation = q;
                    else tr.rotation = q;
                    return;
                }
                s = backward ? s - 1 : s + 1;
                if (s < 0 || s > points.Length - 2) return;
            }
        }
    }
}

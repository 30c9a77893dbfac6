// Replacement for DOTween (DG.Tweening), written for this project's calls: tweens driven by the stand-in engine's frame loop.
// This file: Sequence, a timeline of tweens and callbacks that it drives itself.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens (and callbacks) placed on one timeline: Append after the current end, Join at the start
    /// of the last one placed, Insert at a given time. The sequence plays them; with loops it replays
    /// them (Yoyo backwards).
    /// </summary>
    public sealed class Sequence : Tween
    {
        sealed class Entry
        {
            public double start;
            public Tween tween;              // null for a callback
            public TweenCallback callback;
            public double Span { get { return tween == null ? 0 : tween.SpanInSequence; } }
            public double End { get { return start + Span; } }
        }

        readonly List<Entry> entries = new List<Entry>();
        double lastStart;                    // where the last placed item starts (for Join)
        double lastPos = -1;                 // timeline position last set (-1: nothing yet)
        int curLoop;                         // loop that lastPos belongs to

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        public Sequence Append(Tween t)
        {
            return Insert((float)SeqDuration(), t, true);
        }

        public Sequence Join(Tween t)
        {
            return Insert((float)lastStart, t, true);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            return Insert(atPosition, t, true);
        }

        public Sequence Prepend(Tween t)
        {
            if (!Adopt(t)) return this;
            double shift = t.SpanInSequence;
            foreach (Entry e in entries) e.start += shift;
            entries.Insert(0, new Entry { start = 0, tween = t });
            lastStart = 0;
            duration = (float)SeqDuration();
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            double end = SeqDuration();
            lastStart = end;
            entries.Add(new Entry { start = end + Math.Max(0f, interval), tween = null, callback = null });
            duration = (float)SeqDuration();
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            return InsertCallback((float)SeqDuration(), callback);
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            if (callback == null) return this;
            entries.Add(new Entry { start = Math.Max(0f, atPosition), callback = callback });
            lastStart = Math.Max(0f, atPosition);
            duration = (float)SeqDuration();
            return this;
        }

        Sequence Insert(float atPosition, Tween t, bool _)
        {
            if (!Adopt(t)) return this;
            double at = Math.Max(0f, atPosition);
            entries.Add(new Entry { start = at, tween = t });
            lastStart = at;
            duration = (float)SeqDuration();
            return this;
        }

        bool Adopt(Tween t)
        {
            if (t == null || t == this || !t.active || t.parent != null || started) return false;
            t.parent = this;
            TweenManager.Remove(t);
            return true;
        }

        double SeqDuration()
        {
            double end = 0;
            foreach (Entry e in entries)
            {
                double x = e.tween == null && e.callback == null ? e.start : e.End;
                if (x > end) end = x;
            }
            return end;
        }

        internal override void Evaluate(double time)
        {
            double d = duration;
            if (d <= 0)
            {
                if (lastPos < 0) Sweep(-1, 0);
                return;
            }
            int n = EffectiveLoops;
            if (time < 0) time = 0;
            int target;
            if (n > 0 && time >= d * n - Eps) target = n - 1;
            else target = (int)Math.Floor(time / d);
            double local = time - target * d;
            if (local < 0) local = 0;
            if (local > d) local = d;
            if (target < curLoop) curLoop = target;
            while (curLoop < target)
            {
                // Finish the current loop, then start the next: Restart (and Incremental, treated alike)
                // rewinds to the start; Yoyo turns round where it is.
                Sweep(lastPos, Backward(curLoop) ? 0 : d);
                curLoop++;
                if (loopType != LoopType.Yoyo)
                {
                    Sweep(lastPos, 0);
                    lastPos = -1;   // so that what sits at 0 plays again
                }
            }
            Sweep(lastPos, Position(Backward(curLoop) ? d - local : local, d));
        }

        bool Backward(int loopIndex)
        {
            return loopType == LoopType.Yoyo && (loopIndex & 1) == 1;
        }

        /// <summary>Applies the sequence's own ease to a position inside one loop.</summary>
        double Position(double local, double d)
        {
            if (ease == Ease.Linear) return local;
            float f = (float)(local / d);
            if (f <= 0f) return 0;
            if (f >= 1f) return d;
            return EaseMath.Evaluate(ease, f) * d;
        }

        /// <summary>Moves the timeline from one position to another, setting the tweens whose span the
        /// move crosses (in order going forward, in reverse order going back) and calling callbacks and
        /// OnComplete of the tweens passed forward.</summary>
        void Sweep(double from, double to)
        {
            if (to >= from)
            {
                for (int i = 0; i < entries.Count; i++)
                {
                    Entry e = entries[i];
                    double s = e.start, end = e.End;
                    if (e.tween == null)
                    {
                        if (e.callback != null && from < s - Eps && to >= s - Eps) Invoke(e.callback);
                        continue;
                    }
                    if (end < from || to < s - Eps) continue;
                    e.tween.GotoInSequence(Math.Max(0, Math.Min(to - s, e.Span)));
                    if (from < end - Eps && to >= end - Eps && e.tween.active && !e.tween.TargetDestroyed)
                        e.tween.CompleteInSequence();
                }
            }
            else
            {
                for (int i = entries.Count - 1; i >= 0; i--)
                {
                    Entry e = entries[i];
                    if (e.tween == null || !e.tween.started) continue;
                    double s = e.start, end = e.End;
                    if (s > from || end < to) continue;
                    e.tween.GotoInSequence(Math.Max(0, to - s));
                }
            }
            lastPos = to;
        }
    }
}

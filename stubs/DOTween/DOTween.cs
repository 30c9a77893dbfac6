// Replacement for DOTween (DG.Tweening), written for this project's calls: tweens driven by the stand-in engine's frame loop.
// This file: the static DOTween entry points and the hidden "[DOTween]" object that advances every tween each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>What DOTween.Init returns: settings that can still be chained.</summary>
    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }

    public class DOTween : IDOTweenInit
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        public static LoopType defaultLoopType = LoopType.Restart;
        public static bool useSafeMode = true;
        public static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;

        static readonly DOTween settings = new DOTween();

        DOTween() { }

        IDOTweenInit IDOTweenInit.SetCapacity(int tweenersCapacity, int sequencesCapacity) { return this; }

        /// <summary>Sets the options and makes the hidden object that runs the tweens.</summary>
        public static IDOTweenInit Init(bool recycleAllByDefault = false, bool useSafeMode = true,
            LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly)
        {
            DOTween.useSafeMode = useSafeMode;
            DOTween.logBehaviour = logBehaviour;
            TweenManager.EnsureComponent();
            return settings;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Plugins.Float(null, getter, setter, endValue, duration);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Plugins.Vector(null, getter, setter, endValue, duration);
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Plugins.Colour(null, getter, setter, endValue, duration);
        }

        /// <summary>Tweens only the alpha of a colour (its other channels are read anew each frame).</summary>
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return Plugins.Float(null, () => getter().a, a =>
            {
                Color c = getter();
                c.a = a;
                setter(c);
            }, endValue, duration);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>Kills the tweens of a target (a component also matches its game object and transform).
        /// Returns how many were killed.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            return TweenManager.KillTarget(targetOrId, complete);
        }

        public static int KillAll(bool complete = false)
        {
            return TweenManager.KillAll(complete);
        }

        public static int Complete(object targetOrId)
        {
            return TweenManager.KillTarget(targetOrId, true);
        }

        /// <summary>Number of tweens running or waiting to run (sequence members are not counted).</summary>
        public static int TotalPlayingTweens()
        {
            return TweenManager.Count();
        }
    }

    /// <summary>The component on the hidden "[DOTween]" object: advances the tweens every frame.</summary>
    public sealed class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            TweenManager.Update(this, Time.deltaTime);
        }
    }

    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent component;

        static TweenManager()
        {
            // A reset of the stand-in engine drops every object, the hidden one included: drop the tweens too.
            UnityStandIn.Engine.AfterReset += DropAll;
        }

        static void DropAll()
        {
            foreach (Tween t in tweens) t.active = false;
            tweens.Clear();
            component = null;
        }

        internal static int CurrentFrame()
        {
            return Time.frameCount;
        }

        internal static void EnsureComponent()
        {
            if ((object)component != null && component != null) return;
            if ((object)component != null)
            {
                // The old object is gone (a reset of the engine): its tweens go with it.
                DropAll();
            }
            GameObject go = new GameObject("[DOTween]");
            component = go.AddComponent<DOTweenComponent>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }

        internal static void Add(Tween t)
        {
            EnsureComponent();
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        internal static int Count()
        {
            int n = 0;
            foreach (Tween t in tweens) if (t.active && t.parent == null) n++;
            return n;
        }

        internal static void Update(DOTweenComponent from, float dt)
        {
            if (!ReferenceEquals(from, component)) return;
            int frame = CurrentFrame();
            Tween[] now = tweens.ToArray();
            foreach (Tween t in now)
            {
                if (t.parent != null || !t.active) continue;
                if (t.createdFrame >= frame) continue;   // a tween starts on the frame after it was made
                t.Advance(dt);
            }
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }

        static bool Matches(Tween t, object target)
        {
            if (t.target == null || target == null) return false;
            if (ReferenceEquals(t.target, target)) return true;
            Component c = target as Component;
            if ((object)c != null)
            {
                GameObject cgo = c.gameObject;
                if ((object)cgo == null) return false;
                return ReferenceEquals(t.target, cgo) || ReferenceEquals(t.target, cgo.transform);
            }
            GameObject go = target as GameObject;
            if ((object)go != null) return ReferenceEquals(t.target, go.transform);
            return false;
        }

        internal static int KillTarget(object target, bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null || !Matches(t, target)) continue;
                t.KillInternal(complete);
                n++;
            }
            tweens.RemoveAll(t => !t.active);
            return n;
        }

        internal static int KillAll(bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null) continue;
                t.KillInternal(complete);
                n++;
            }
            tweens.RemoveAll(t => !t.active);
            return n;
        }
    }
}

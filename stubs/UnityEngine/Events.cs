// Stand-in for the Unity engine (UnityEngine): UnityEngine.Events (UnityAction delegates and UnityEvent).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Listeners in the order added; Invoke runs over a copy, so listeners may change the list.</summary>
    public abstract class UnityEventBase
    {
        internal abstract int Count { get; }

        /// <summary>The number of listeners added from code (the stand-in has no persistent ones).</summary>
        public int GetListenerCount() { return Count; }
        public int GetPersistentEventCount() { return 0; }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        internal override int Count { get { return listeners.Count; } }

        public void AddListener(UnityAction call) { if (call != null) listeners.Add(call); }
        public void RemoveListener(UnityAction call)
        {
            int i = listeners.LastIndexOf(call);
            if (i >= 0) listeners.RemoveAt(i);
        }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke()
        {
            UnityAction[] copy = listeners.ToArray();
            for (int i = 0; i < copy.Length; i++) copy[i]();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        internal override int Count { get { return listeners.Count; } }

        public void AddListener(UnityAction<T0> call) { if (call != null) listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call)
        {
            int i = listeners.LastIndexOf(call);
            if (i >= 0) listeners.RemoveAt(i);
        }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg0)
        {
            UnityAction<T0>[] copy = listeners.ToArray();
            for (int i = 0; i < copy.Length; i++) copy[i](arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1>> listeners = new List<UnityAction<T0, T1>>();

        internal override int Count { get { return listeners.Count; } }

        public void AddListener(UnityAction<T0, T1> call) { if (call != null) listeners.Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call)
        {
            int i = listeners.LastIndexOf(call);
            if (i >= 0) listeners.RemoveAt(i);
        }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg0, T1 arg1)
        {
            UnityAction<T0, T1>[] copy = listeners.ToArray();
            for (int i = 0; i < copy.Length; i++) copy[i](arg0, arg1);
        }
    }
}

/*
 * Global event bus keyed by event name. A listener is a typed delegate registered with its owner;
 * a dispatch reaches the listeners of that name whose argument types are exactly the dispatched
 * ones. Listeners may be added or removed during a dispatch, and those of a destroyed owner are
 * skipped.
 */
namespace SoulEngine
{
    using System;
    using System.Collections.Generic;

    public static class EventControl
    {
        private class Listener
        {
            public object Owner;
            public Delegate Callback;
        }

        /// <summary>
        /// Maps an event name to its listeners in registration order; a name's list is made on the
        /// first Add for it and stays, even empty, after RemoveListener.
        /// </summary>
        private static readonly Dictionary<string, List<Listener>> _listeners = new Dictionary<string, List<Listener>>();

        public static void AddListener(object owner, string evt, System.Action callback)
        {
            Add(owner, evt, callback);
        }

        public static void AddListener<T>(object owner, string evt, System.Action<T> callback)
        {
            Add(owner, evt, callback);
        }

        public static void AddListener<T1, T2>(object owner, string evt, System.Action<T1, T2> callback)
        {
            Add(owner, evt, callback);
        }

        public static void Dispatch(object sender, string evt)
        {
            foreach (System.Action callback in Find<System.Action>(evt))
            {
                callback();
            }
        }

        public static void Dispatch<T>(object sender, string evt, T arg)
        {
            foreach (System.Action<T> callback in Find<System.Action<T>>(evt))
            {
                callback(arg);
            }
        }

        public static void Dispatch<T1, T2>(object sender, string evt, T1 arg1, T2 arg2)
        {
            foreach (System.Action<T1, T2> callback in Find<System.Action<T1, T2>>(evt))
            {
                callback(arg1, arg2);
            }
        }

        /// <summary>
        /// Removes every listener registered with this owner, under any event name.
        /// </summary>
        public static void RemoveListener(object owner)
        {
            foreach (List<Listener> list in _listeners.Values)
            {
                // Owners are matched by reference, not Equals; entries of a destroyed owner are
                // only skipped by Find and stay here until this is called with that owner.
                list.RemoveAll(l => ReferenceEquals(l.Owner, owner));
            }
        }

        private static void Add(object owner, string evt, Delegate callback)
        {
            List<Listener> list;
            // A null evt makes this dictionary lookup throw, in Add as in Find.
            if (!_listeners.TryGetValue(evt, out list))
            {
                list = new List<Listener>();
                _listeners[evt] = list;
            }
            // Nothing checks for duplicates: the same callback added twice runs twice per
            // dispatch.
            list.Add(new Listener { Owner = owner, Callback = callback });
        }

        private static IEnumerable<TDelegate> Find<TDelegate>(string evt) where TDelegate : Delegate
        {
            List<Listener> list;
            if (!_listeners.TryGetValue(evt, out list))
            {
                yield break;
            }
            // The copy fixes what one dispatch can reach, so a listener added by a callback waits
            // for the next dispatch; the Contains check skips one removed by an earlier callback.
            foreach (Listener listener in list.ToArray())
            {
                if (!list.Contains(listener) || IsDestroyed(listener.Owner))
                {
                    continue;
                }
                // Listeners whose delegate does not convert to the dispatched type are skipped:
                // Dispatch<long> with 5L passes over an Action<int> on the same name.
                TDelegate callback = listener.Callback as TDelegate;
                if (callback != null)
                {
                    yield return callback;
                }
            }
        }

        private static bool IsDestroyed(object owner)
        {
            UnityEngine.Object unityObject = owner as UnityEngine.Object;
            // Unity's == reports a destroyed object as null while the reference is not; the
            // ReferenceEquals test keeps plain C# owners and null owners counted as alive.
            return !ReferenceEquals(unityObject, null) && unityObject == null;
        }
    }
}

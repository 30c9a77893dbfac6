// Stand-in for the Unity engine (UnityEngine): the life cycle of objects (messages, enable/disable, destroy,
// invokes) and Instantiate, a deep copy of an object tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    internal static class Lifecycle
    {
        internal const int Awake = 0, OnEnable = 1, Start = 2, Update = 3, FixedUpdate = 4, LateUpdate = 5, OnDisable = 6, OnDestroy = 7, OnTrigger = 8;
        /// <summary>
        /// No collision messages such as OnCollisionEnter are listed, so scripts never get them
        /// here, unlike Unity.
        /// </summary>
        static readonly string[] s_Names = { "Awake", "OnEnable", "Start", "Update", "FixedUpdate", "LateUpdate", "OnDisable", "OnDestroy", "OnTriggerEnter", "OnTriggerStay", "OnTriggerExit" };
        static readonly Dictionary<Type, MethodInfo[]> s_Cache = new Dictionary<Type, MethodInfo[]>();
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> s_PendingStarts = new List<MonoBehaviour>();
        internal static readonly List<Object> s_PendingDestroys = new List<Object>();
        static bool s_Dirty;

        // Any access level, base classes included; the first found from the runtime type up is the most derived.
        internal static MethodInfo Find(Type type, string name)
        {
            for (Type k = type; k != typeof(MonoBehaviour); k = k.BaseType)
            {
                MethodInfo best = null;
                foreach (MethodInfo m in k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 && best == null) best = m;
                    else if (ps.Length == 1 && name.StartsWith("OnTrigger") && ps[0].ParameterType.IsAssignableFrom(typeof(Collider))) best = m;
                }
                if (best != null) return best;
            }
            return null;
        }

        internal static void Send(MonoBehaviour mb, int message, object arg = null)
        {
            Type t = mb.GetType();
            if (mb.m_Messages == null && !s_Cache.TryGetValue(t, out mb.m_Messages))
                s_Cache[t] = mb.m_Messages = Array.ConvertAll(s_Names, n => Find(t, n));
            Call(mb, mb.m_Messages[message], arg);
        }

        internal static void Call(MonoBehaviour mb, MethodInfo m, object arg = null)
        {
            if (m == null) return;
            try { m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, arg == null || m.GetParameters().Length == 0 ? null : new[] { arg }, null); }
            catch (Exception e) { LogException(e); }
        }

        internal static void LogException(Exception e) => Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

        internal static IEnumerable<GameObject> AllObjects() => s_Objects.Where(go => !go.m_Destroyed && !go.m_Suspended);

        internal static List<GameObject> Subtree(GameObject go, List<GameObject> list = null)
        {
            list = list ?? new List<GameObject>();
            list.Add(go);
            foreach (Transform c in go.m_Transform.m_Children) Subtree(c.m_GameObject, list);
            return list;
        }

        static IEnumerable<MonoBehaviour> Behaviours(List<GameObject> list) => list.SelectMany(g => g.m_Components.ToArray()).OfType<MonoBehaviour>();

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return go.m_Transform;
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            if (c is MonoBehaviour mb) Sync(mb);
            return c;
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (go.m_Template) return;
            if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
            else if (c is Collider col) PhysicsWorld.s_Colliders.Add(col);
            else if (c is Rigidbody rb) PhysicsWorld.s_Bodies.Add(rb);
        }

        // Brings one script in line with its object's state: Awake, OnEnable, OnDisable as needed.
        internal static void Sync(MonoBehaviour mb)
        {
            GameObject go = mb.m_GameObject;
            if (mb.m_Destroyed || mb.m_Dying || go.m_Template || go.m_Suspended || go.m_Dying) return;
            bool active = go.activeInHierarchy;
            if (active && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Send(mb, Awake);
                if (mb.m_Destroyed || mb.m_Dying || go.m_Dying) return;
                active = go.activeInHierarchy;
            }
            if (active && mb.m_Enabled && !mb.m_Live)
            {
                mb.m_Live = true;
                if (!mb.m_Started) s_PendingStarts.Add(mb);
                Send(mb, OnEnable);
            }
            else if (!(active && mb.m_Enabled) && mb.m_Live)
            {
                mb.m_Live = false;
                Send(mb, OnDisable);
            }
        }

        internal static void SyncTree(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
                if (!go.m_Destroyed)
                    foreach (MonoBehaviour mb in go.m_Components.OfType<MonoBehaviour>().ToArray()) Sync(mb);
        }

        static void RunStart(MonoBehaviour mb)
        {
            mb.m_Started = true;
            Send(mb, Start);
        }

        internal static void RunPendingStarts()
        {
            while (s_PendingStarts.Count > 0)
            {
                MonoBehaviour[] batch = s_PendingStarts.ToArray();
                s_PendingStarts.Clear();
                foreach (MonoBehaviour mb in batch)
                    if (!mb.m_Destroyed && !mb.m_Started && mb.m_Live) RunStart(mb);
            }
        }

        internal static void RunPhase(int message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Live || mb.m_Destroyed) continue;
                if (!mb.m_Started)
                {
                    RunStart(mb);
                    if (!mb.m_Live || mb.m_Destroyed) continue;
                }
                Send(mb, message);
            }
        }

        internal static void ProcessDestroys()
        {
            while (s_PendingDestroys.Count > 0)
            {
                Object[] batch = s_PendingDestroys.ToArray();
                s_PendingDestroys.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        // OnDisable, then OnDestroy, then the object is gone (== null).
        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed || obj.m_Dying) return;
            // A Transform matches neither branch and is left in place without any message, while
            // Unity logs an error when asked to destroy a Transform.
            if (obj is GameObject go)
            {
                List<GameObject> list = Subtree(go);
                foreach (GameObject g in list) g.m_Dying = true;
                foreach (MonoBehaviour mb in Behaviours(list))
                    if (mb.m_Live && !mb.m_Destroyed)
                    {
                        mb.m_Live = false;
                        Send(mb, OnDisable);
                    }
                foreach (MonoBehaviour mb in Behaviours(list))
                    if (mb.m_Awoken && !mb.m_Destroyed && !mb.m_Dying)
                    {
                        mb.m_Dying = true;
                        Send(mb, OnDestroy);
                    }
                foreach (GameObject g in Subtree(go)) Kill(g); // OnDestroy may have added children
                go.m_Transform.Detach();
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.m_Dying = true;
                if (c is MonoBehaviour mb && !c.m_GameObject.m_Template)
                {
                    if (mb.m_Live)
                    {
                        mb.m_Live = false;
                        Send(mb, OnDisable);
                    }
                    if (mb.m_Awoken) Send(mb, OnDestroy);
                }
                c.m_Destroyed = true;
                c.m_GameObject.m_Components.Remove(c);
            }
            s_Dirty = true;
        }

        static void Kill(GameObject g)
        {
            g.m_Destroyed = g.m_Dying = true;
            foreach (Component c in g.m_Components)
            {
                c.m_Destroyed = true;
                if (c is MonoBehaviour mb) mb.m_Live = false;
            }
        }

        // Drops destroyed entries from the bookkeeping lists.
        internal static void Compact()
        {
            if (!s_Dirty) return;
            s_Dirty = false;
            s_Objects.RemoveAll(o => o.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            PhysicsWorld.s_Colliders.RemoveAll(c => c.m_Destroyed);
            PhysicsWorld.s_Bodies.RemoveAll(b => b.m_Destroyed);
        }

        // Everything goes, without messages (Engine.Reset).
        internal static void Clear()
        {
            s_Objects.ForEach(Kill);
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_PendingStarts.Clear();
            s_PendingDestroys.Clear();
        }
    }

    // MonoBehaviour.Invoke / InvokeRepeating in virtual time; they run while the object is inactive.
    internal static class Invoker
    {
        sealed class Entry
        {
            public MonoBehaviour Target;
            public string Name;
            public MethodInfo Method;
            public double Due, Repeat; // Repeat < 0: once
            public bool Cancelled;
        }

        static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Add(MonoBehaviour mb, string name, float delay, float repeat)
        {
            MethodInfo m = Lifecycle.Find(mb.GetType(), name);
            if (m == null) Console.Error.WriteLine("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
            else s_Entries.Add(new Entry { Target = mb, Name = name, Method = m, Due = Engine.Now + Math.Max(0f, delay), Repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour mb, string name)
        {
            foreach (Entry e in s_Entries)
                if (e.Target == (object)mb && (name == null || e.Name == name)) e.Cancelled = true;
        }

        internal static void RunDue()
        {
            double now = Engine.Now + 1e-5;
            foreach (Entry e in s_Entries.Where(e => e.Due <= now).OrderBy(e => e.Due).ToList())
            {
                if (e.Cancelled || e.Target.m_Destroyed) continue;
                if (e.Repeat < 0) e.Cancelled = true;
                else e.Due += e.Repeat > 0 ? e.Repeat : Time.deltaTime;
                Lifecycle.Call(e.Target, e.Method);
            }
            s_Entries.RemoveAll(e => e.Cancelled || e.Target.m_Destroyed);
        }

        internal static void Clear() => s_Entries.Clear();
    }

    // Copies object trees: names, active flags, tags, layers, local transforms and every component with its
    // serialized fields (public; for the stand-in's own types every field). References into
    // the copied tree are remapped to the copies; lists and arrays become new ones; events are left fresh.
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static GameObject Instantiate(GameObject src, Transform parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var all = new List<GameObject>();
            GameObject dst = Copy(src, map, pairs, all);
            foreach ((Component s, Component d) in pairs)
                foreach (FieldInfo f in Fields(s.GetType()))
                    if (TryCopy(f.GetValue(s), map, 0, out object v)) f.SetValue(d, v);
            dst.name = src.name + "(Clone)";
            if (parent != null) parent.AddChild(dst.m_Transform);
            Activate(all);
            return dst;
        }

        // Ends the suspension of new objects, then runs Awake/OnEnable in tree order.
        internal static void Activate(List<GameObject> all)
        {
            foreach (GameObject go in all) go.m_Suspended = false;
            foreach (GameObject go in all)
                if (!go.m_Destroyed)
                    foreach (MonoBehaviour mb in go.m_Components.OfType<MonoBehaviour>().ToArray()) Lifecycle.Sync(mb);
        }

        static GameObject Copy(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs, List<GameObject> all)
        {
            var go = new GameObject(src.name) { m_Suspended = true, m_ActiveSelf = src.m_ActiveSelf, tag = src.tag, layer = src.layer };
            all.Add(go);
            go.m_Transform.CopyFrom(src.m_Transform);
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                Lifecycle.Attach(go, n);
                if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in src.m_Transform.m_Children)
                if (!child.m_Destroyed) go.m_Transform.AddChild(Copy(child.m_GameObject, map, pairs, all).m_Transform);
            return go;
        }

        static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] r)) return r;
            var list = new List<FieldInfo>();
            // For the game's own types only public, non-readonly fields are copied, so private
            // fields marked SerializeField are not carried into the clone, unlike Unity, which
            // copies them.
            for (Type k = type; k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component) && k != typeof(object); k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false)
                        && (k.Assembly == typeof(Object).Assembly || !f.IsInitOnly && f.IsPublic))
                        list.Add(f);
            return s_Fields[type] = list.ToArray();
        }

        static bool TryCopy(object v, Dictionary<object, object> map, int depth, out object r)
        {
            r = v;
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object)
            {
                if (map.TryGetValue(v, out object m)) r = m;
                return true;
            }
            Type t = v.GetType();
            if (t.IsArray)
            {
                var a = (Array)v;
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    if (TryCopy(a.GetValue(i), map, depth + 1, out object e)) na.SetValue(e, i);
                r = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) nl.Add(TryCopy(item, map, depth + 1, out object e) ? e : null);
                r = nl;
                return true;
            }
            // Serializable classes of the game or the stand-in; not delegates, events or System collections.
            if (depth > 7 || v is Delegate || !t.IsDefined(typeof(SerializableAttribute), false) || (t.Namespace ?? "").StartsWith("System")) return false;
            try { r = Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return false; }
            foreach (FieldInfo f in Fields(t))
                if (TryCopy(f.GetValue(v), map, depth + 1, out object e)) f.SetValue(r, e);
            return true;
        }
    }
}

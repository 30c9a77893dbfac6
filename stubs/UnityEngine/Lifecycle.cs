// Stand-in for the Unity engine (UnityEngine): the life cycle of objects (messages, enable/disable, destroy, invokes).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    /// <summary>The messages a script type answers, found by name at any access level, most derived first.</summary>
    internal sealed class MessageTable
    {
        public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy;
        public MethodInfo OnTriggerEnter, OnTriggerStay, OnTriggerExit;
        public bool TriggerEnterArg, TriggerStayArg, TriggerExitArg; // the trigger message takes the other collider

        static readonly Dictionary<Type, MessageTable> s_Cache = new Dictionary<Type, MessageTable>();
        const BindingFlags Flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static MessageTable For(MonoBehaviour mb)
        {
            MessageTable t = mb.m_Messages;
            if (t != null) return t;
            Type type = mb.GetType();
            if (!s_Cache.TryGetValue(type, out t))
            {
                t = new MessageTable();
                t.Awake = Find(type, "Awake", false);
                t.OnEnable = Find(type, "OnEnable", false);
                t.Start = Find(type, "Start", false);
                t.Update = Find(type, "Update", false);
                t.FixedUpdate = Find(type, "FixedUpdate", false);
                t.LateUpdate = Find(type, "LateUpdate", false);
                t.OnDisable = Find(type, "OnDisable", false);
                t.OnDestroy = Find(type, "OnDestroy", false);
                t.OnTriggerEnter = Find(type, "OnTriggerEnter", true);
                t.OnTriggerStay = Find(type, "OnTriggerStay", true);
                t.OnTriggerExit = Find(type, "OnTriggerExit", true);
                t.TriggerEnterArg = t.OnTriggerEnter != null && t.OnTriggerEnter.GetParameters().Length == 1;
                t.TriggerStayArg = t.OnTriggerStay != null && t.OnTriggerStay.GetParameters().Length == 1;
                t.TriggerExitArg = t.OnTriggerExit != null && t.OnTriggerExit.GetParameters().Length == 1;
                s_Cache[type] = t;
            }
            mb.m_Messages = t;
            return t;
        }

        /// <summary>Walks from the runtime type up; the first declaration found is the most derived one.</summary>
        static MethodInfo Find(Type type, string name, bool colliderArg)
        {
            for (Type k = type; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
            {
                MethodInfo noArg = null, withArg = null;
                foreach (MethodInfo m in k.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) noArg = m;
                    else if (colliderArg && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(typeof(Collider))) withArg = m;
                }
                if (withArg != null) return withArg;
                if (noArg != null) return noArg;
            }
            return null;
        }

        /// <summary>A parameterless instance method by name, any access, base classes included (for Invoke).</summary>
        public static MethodInfo FindMethod(Type type, string name)
        {
            for (Type k = type; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                foreach (MethodInfo m in k.GetMethods(Flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == 0) return m;
            return null;
        }
    }

    /// <summary>Scene bookkeeping: live objects, scripts, pending Starts and destroys.</summary>
    internal static class Lifecycle
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_PendingStarts = new List<MonoBehaviour>();
        static readonly List<Object> s_PendingDestroys = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> s_TimedDestroys = new List<KeyValuePair<Object, double>>();
        static MonoBehaviour[] s_Buffer = new MonoBehaviour[256];
        static bool s_Dirty;
        static readonly object[] s_NoArgs = new object[0];

        public static void RegisterObject(GameObject go) { s_Objects.Add(go); }

        /// <summary>Live scene objects in creation order (children included).</summary>
        public static IEnumerable<GameObject> AllObjects()
        {
            for (int i = 0; i < s_Objects.Count; i++)
            {
                GameObject go = s_Objects[i];
                if (!go.m_Destroyed && !go.m_Suspended) yield return go;
            }
        }

        // ---- messages ----

        /// <summary>Logs as Unity does: "Type: message" and the stack, without the engine's own frames.</summary>
        public static void LogException(Exception e)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(e.GetType().Name).Append(": ").Append(e.Message);
            foreach (string line in (e.StackTrace ?? "").Split('\n'))
            {
                string l = line.TrimEnd('\r');
                string t = l.TrimStart();
                if (t.Length == 0 || t.StartsWith("at System.Reflection.") || t.StartsWith("at UnityStandIn.")
                    || t.StartsWith("at InvokeStub_")) continue;
                sb.Append(Environment.NewLine).Append(l);
            }
            if (e.InnerException != null) sb.Append(Environment.NewLine).Append("Inner: ").Append(e.InnerException);
            Console.Error.WriteLine(sb.ToString());
        }

        public static void Call(MonoBehaviour mb, MethodInfo m, object[] args = null)
        {
            if (m == null) return;
            try
            {
                m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args ?? s_NoArgs, null);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        // ---- components ----

        public static Component AddComponent(GameObject go, Type type, bool messages)
        {
            if ((object)go == null || go.m_Destroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsGenericTypeDefinition)
            {
                LogError("AddComponent: " + (type == null ? "null" : type.FullName) + " is not a component type that can be added");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type)) return go.m_Transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && go.GetComponent(req) == null && !req.IsAbstract) AddComponent(go, req, messages);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            if (messages && c is MonoBehaviour mb) Sync(mb);
            return c;
        }

        public static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (go.m_Template) return;
            if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
            PhysicsWorld.Register(c);
            if (c is Camera cam) Camera.s_All.Add(cam);
        }

        /// <summary>Brings one script in line with its object's state: Awake, OnEnable, OnDisable as needed.</summary>
        public static void Sync(MonoBehaviour mb)
        {
            GameObject go = mb.m_GameObject;
            if (mb.m_Destroyed || mb.m_Dying || (object)go == null || go.m_Template || go.m_Suspended || go.m_Dying) return;
            bool active = go.activeInHierarchy;
            if (active && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, MessageTable.For(mb).Awake);
                if (mb.m_Destroyed || mb.m_Dying || go.m_Dying) return;
                active = go.activeInHierarchy;
            }
            bool want = active && mb.m_Enabled;
            if (want && !mb.m_Live)
            {
                mb.m_Live = true;
                if (!mb.m_Started && !mb.m_StartQueued)
                {
                    mb.m_StartQueued = true;
                    s_PendingStarts.Add(mb);
                }
                Call(mb, MessageTable.For(mb).OnEnable);
            }
            else if (!want && mb.m_Live)
            {
                mb.m_Live = false;
                Call(mb, MessageTable.For(mb).OnDisable);
            }
        }

        /// <summary>Syncs every script of the subtree, in tree order.</summary>
        public static void SyncTree(GameObject root)
        {
            if (root.m_Template || root.m_Suspended || root.m_Dying) return;
            List<GameObject> list = new List<GameObject>();
            CollectSubtree(root, list);
            foreach (GameObject go in list)
            {
                if (go.m_Destroyed) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb) Sync(mb);
            }
        }

        public static void CollectSubtree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            List<Transform> children = go.m_Transform.m_Children;
            for (int i = 0; i < children.Count; i++) CollectSubtree(children[i].m_GameObject, list);
        }

        // ---- frame phases ----

        public const int FixedPhase = 0, UpdatePhase = 1, LatePhase = 2;

        static void RunStart(MonoBehaviour mb)
        {
            mb.m_Started = true;
            mb.m_StartQueued = false;
            Call(mb, MessageTable.For(mb).Start);
        }

        public static void RunPendingStarts()
        {
            while (s_PendingStarts.Count > 0)
            {
                MonoBehaviour[] batch = s_PendingStarts.ToArray();
                s_PendingStarts.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.m_StartQueued = false;
                    if (mb.m_Destroyed || mb.m_Started || !mb.m_Live) continue;
                    RunStart(mb);
                }
            }
        }

        public static void RunPhase(int phase)
        {
            int n = s_Behaviours.Count;
            if (s_Buffer.Length < n) s_Buffer = new MonoBehaviour[Math.Max(n, s_Buffer.Length * 2)];
            s_Behaviours.CopyTo(s_Buffer);
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour mb = s_Buffer[i];
                s_Buffer[i] = null;
                if (!mb.m_Live || mb.m_Destroyed) continue;
                MessageTable t = MessageTable.For(mb);
                MethodInfo m = phase == FixedPhase ? t.FixedUpdate : phase == UpdatePhase ? t.Update : t.LateUpdate;
                if (!mb.m_Started)
                {
                    RunStart(mb);
                    if (!mb.m_Live || mb.m_Destroyed) continue;
                }
                if (m != null) Call(mb, m);
            }
        }

        // ---- destroy ----

        public static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay > 0f) s_TimedDestroys.Add(new KeyValuePair<Object, double>(obj, Engine.Now + delay));
            else s_PendingDestroys.Add(obj);
        }

        public static void ProcessDestroys()
        {
            double now = Engine.Now + 1e-5;
            for (int i = 0; i < s_TimedDestroys.Count; i++)
            {
                if (s_TimedDestroys[i].Value <= now)
                {
                    s_PendingDestroys.Add(s_TimedDestroys[i].Key);
                    s_TimedDestroys.RemoveAt(i);
                    i--;
                }
            }
            while (s_PendingDestroys.Count > 0)
            {
                Object[] batch = s_PendingDestroys.ToArray();
                s_PendingDestroys.Clear();
                foreach (Object o in batch) DestroyNow(o, true);
            }
        }

        public static void DestroyNow(Object obj, bool messages)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            if (obj is GameObject go) DestroyGameObject(go, messages);
            else if (obj is Transform t)
                LogError("Destroying the transform component is not allowed: destroy the GameObject " + t.name + " instead");
            else if (obj is Component c) DestroyComponent(c, messages);
            else obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go, bool messages)
        {
            if (go.m_Dying) return;
            if (go.m_Template)
            {
                LogError("Destroying assets is not permitted: " + go.name + " is a loaded prefab");
                return;
            }
            List<GameObject> list = new List<GameObject>();
            CollectSubtree(go, list);
            foreach (GameObject g in list) g.m_Dying = true;
            if (messages)
            {
                foreach (GameObject g in list)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_Live && !mb.m_Destroyed)
                        {
                            mb.m_Live = false;
                            Call(mb, MessageTable.For(mb).OnDisable);
                        }
                foreach (GameObject g in list)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed && !mb.m_Dying)
                        {
                            mb.m_Dying = true;
                            Call(mb, MessageTable.For(mb).OnDestroy);
                        }
                list.Clear();
                CollectSubtree(go, list); // OnDestroy may have added children
            }
            foreach (GameObject g in list)
            {
                g.m_Destroyed = true;
                g.m_Dying = true;
                foreach (Component c in g.m_Components)
                {
                    c.m_Destroyed = true;
                    if (c is MonoBehaviour mb) mb.m_Live = false;
                }
            }
            go.m_Transform.DetachFromParent();
            s_Dirty = true;
        }

        static void DestroyComponent(Component c, bool messages)
        {
            if (c.m_Dying) return;
            c.m_Dying = true;
            GameObject go = c.m_GameObject;
            if (messages && c is MonoBehaviour mb && !go.m_Template)
            {
                if (mb.m_Live)
                {
                    mb.m_Live = false;
                    Call(mb, MessageTable.For(mb).OnDisable);
                }
                if (mb.m_Awoken) Call(mb, MessageTable.For(mb).OnDestroy);
            }
            if (c is MonoBehaviour m2) m2.m_Live = false;
            c.m_Destroyed = true;
            go.m_Components.Remove(c);
            s_Dirty = true;
        }

        /// <summary>Drops destroyed entries from the bookkeeping lists.</summary>
        public static void Compact()
        {
            if (!s_Dirty) return;
            s_Dirty = false;
            s_Objects.RemoveAll(o => o.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            Camera.s_All.RemoveAll(c => c.m_Destroyed);
            PhysicsWorld.Compact();
        }

        /// <summary>Everything goes, without messages (Engine.Reset).</summary>
        public static void Clear()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                go.m_Dying = true;
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                    if (c is MonoBehaviour mb) mb.m_Live = false;
                }
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_PendingStarts.Clear();
            s_PendingDestroys.Clear();
            s_TimedDestroys.Clear();
            Camera.s_All.Clear();
            Array.Clear(s_Buffer, 0, s_Buffer.Length);
            s_Dirty = false;
        }

        public static void LogError(string message)
        {
            Console.Error.WriteLine(message);
        }
    }

    /// <summary>MonoBehaviour.Invoke / InvokeRepeating, in virtual time.</summary>
    internal static class Invoker
    {
        sealed class Entry
        {
            public MonoBehaviour Target;
            public string Name;
            public MethodInfo Method;
            public double Due;
            public double Repeat; // < 0: once
            public long Seq;
            public bool Cancelled;
        }

        static readonly List<Entry> s_Entries = new List<Entry>();
        static readonly List<Entry> s_Due = new List<Entry>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static long s_Seq;

        public static void Add(MonoBehaviour mb, string name, float delay, float repeat)
        {
            if (mb.m_Destroyed) return;
            Type type = mb.GetType();
            if (!s_Methods.TryGetValue((type, name), out MethodInfo m))
            {
                m = name == null ? null : MessageTable.FindMethod(type, name);
                s_Methods[(type, name)] = m;
            }
            if (m == null)
            {
                Lifecycle.LogError("Trying to Invoke method: " + type.Name + "." + name + " couldn't be called.");
                return;
            }
            s_Entries.Add(new Entry
            {
                Target = mb,
                Name = name,
                Method = m,
                Due = Engine.Now + Math.Max(0f, delay),
                Repeat = repeat < 0f ? -1.0 : repeat,
                Seq = ++s_Seq,
            });
        }

        public static void Cancel(MonoBehaviour mb, string name)
        {
            foreach (Entry e in s_Entries)
                if (ReferenceEquals(e.Target, mb) && (name == null || e.Name == name)) e.Cancelled = true;
        }

        public static bool IsInvoking(MonoBehaviour mb, string name)
        {
            foreach (Entry e in s_Entries)
                if (!e.Cancelled && ReferenceEquals(e.Target, mb) && (name == null || e.Name == name)) return true;
            return false;
        }

        public static void RunDue()
        {
            double now = Engine.Now + 1e-5;
            s_Due.Clear();
            foreach (Entry e in s_Entries)
            {
                if (e.Target.m_Destroyed) e.Cancelled = true;
                if (!e.Cancelled && e.Due <= now) s_Due.Add(e);
            }
            s_Due.Sort((a, b) => a.Due != b.Due ? a.Due.CompareTo(b.Due) : a.Seq.CompareTo(b.Seq));
            foreach (Entry e in s_Due)
            {
                if (e.Cancelled || e.Target.m_Destroyed) { e.Cancelled = true; continue; }
                if (e.Repeat < 0) e.Cancelled = true;
                else e.Due += e.Repeat > 0 ? e.Repeat : Time.FrameSeconds;
                Lifecycle.Call(e.Target, e.Method);
            }
            s_Due.Clear();
            s_Entries.RemoveAll(x => x.Cancelled);
        }

        public static void Clear()
        {
            s_Entries.Clear();
            s_Due.Clear();
        }
    }
}

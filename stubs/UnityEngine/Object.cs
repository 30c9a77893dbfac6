// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and behaviours.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    /// <summary>Base of every engine object. A destroyed object compares equal to null.</summary>
    public class Object
    {
        static int s_NextId;
        int m_InstanceId = ++s_NextId;
        string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value ?? ""; }
        }

        public int GetInstanceID() { return m_InstanceId; }

        internal bool IsAlive { get { return !m_Destroyed; } }

        /// <summary>A memberwise copy with its own instance id (Instantiate of a plain asset).</summary>
        internal Object CloneShallow()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceId = ++s_NextId;
            return copy;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null, bn = (object)b == null;
            if (an && bn) return true;
            if (an) return b.m_Destroyed;
            if (bn) return a.m_Destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other)
        {
            if (other == null) return m_Destroyed;
            Object o = other as Object;
            if ((object)o == null) return false;
            return this == o;
        }

        public override int GetHashCode() { return m_InstanceId; }

        public override string ToString()
        {
            return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        // ---- static services ----

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            Lifecycle.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            Lifecycle.DestroyNow(obj, true);
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null, false);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Instantiate(original, parent, true);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, true);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component c) go = c.m_GameObject;
            if ((object)go == null || go.m_Destroyed) return;
            go.transform.root.gameObject.m_DontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Lifecycle.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) return g;
                List<Component> comps = go.m_Components;
                for (int i = 0; i < comps.Count; i++)
                    if (!comps[i].m_Destroyed && comps[i] is T t) return t;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (GameObject go in Lifecycle.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) { result.Add(g); continue; }
                List<Component> comps = go.m_Components;
                for (int i = 0; i < comps.Count; i++)
                    if (!comps[i].m_Destroyed && comps[i] is T t) result.Add(t);
            }
            return result.ToArray();
        }
    }

    /// <summary>A node of the scene tree; holds components, the first being its (Rect)Transform.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal RectTransform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_Template;      // part of a loaded prefab: outside the scene, never gets messages
        internal bool m_Suspended;     // being built by Instantiate / scene load: no messages yet
        internal bool m_Dying;         // destruction in progress
        internal bool m_DontDestroy;
        string m_Tag = "Untagged";
        int m_Layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            m_Template = template;
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!template) Lifecycle.RegisterObject(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }

        public string tag
        {
            get { return m_Tag; }
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public int layer
        {
            get { return m_Layer; }
            set { m_Layer = value; }
        }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            if (before != activeInHierarchy) Lifecycle.SyncTree(this);
        }

        // ---- components ----

        public T GetComponent<T>()
        {
            List<Component> comps = m_Components;
            for (int i = 0; i < comps.Count; i++)
                if (!comps[i].m_Destroyed && comps[i] is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            if (type == null) return null;
            List<Component> comps = m_Components;
            for (int i = 0; i < comps.Count; i++)
                if (!comps[i].m_Destroyed && type.IsInstanceOfType(comps[i])) return comps[i];
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            List<Component> comps = m_Components;
            for (int i = 0; i < comps.Count; i++)
                if (!comps[i].m_Destroyed && comps[i] is T t) result.Add(t);
            return result.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return FindInChildren<T>(this, includeInactive);
        }

        static T FindInChildren<T>(GameObject go, bool includeInactive)
        {
            // The object's own component is found even while it is inactive (UiPlayMediator.HoleUp
            // reads the Text on the hidden Tr_HoleUp); inactive children are skipped.
            T own = go.GetComponent<T>();
            if (own != null) return own;
            if (!includeInactive && !go.activeInHierarchy) return default(T);
            List<Transform> children = go.m_Transform.m_Children;
            for (int i = 0; i < children.Count; i++)
            {
                T found = FindInChildren<T>(children[i].m_GameObject, includeInactive);
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            List<Component> comps = go.m_Components;
            for (int i = 0; i < comps.Count; i++)
                if (!comps[i].m_Destroyed && comps[i] is T t) result.Add(t);
            List<Transform> children = go.m_Transform.m_Children;
            for (int i = 0; i < children.Count; i++)
                CollectInChildren(children[i].m_GameObject, includeInactive, result);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Lifecycle.AddComponent(this, componentType, true);
        }

        // ---- lookup ----

        /// <summary>Finds an active object by name, or by a slash path ("/Root/Child" from a root).</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Lifecycle.AllObjects())
            {
                if (go.name != parts[0]) continue;
                if (fromRoot && (object)go.m_Transform.m_Parent != null) continue;
                if (!go.activeInHierarchy) continue;
                Transform t = go.m_Transform;
                for (int i = 1; i < parts.Length && (object)t != null; i++)
                {
                    Transform next = null;
                    foreach (Transform c in t.m_Children)
                        if (c.m_GameObject.name == parts[i] && c.m_GameObject.activeInHierarchy) { next = c; break; }
                    t = next;
                }
                if ((object)t != null) return t.m_GameObject;
            }
            return null;
        }
    }

    /// <summary>Anything attached to a GameObject.</summary>
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Dying;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return (object)m_GameObject == null ? null : m_GameObject.m_Transform; } }

        public override string name
        {
            get { return (object)m_GameObject == null ? "" : m_GameObject.name; }
            set { if ((object)m_GameObject != null) m_GameObject.name = value; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    /// <summary>A component that can be enabled and disabled.</summary>
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb) Lifecycle.Sync(mb);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && !m_Destroyed && (object)m_GameObject != null && m_GameObject.activeInHierarchy; }
        }
    }

    /// <summary>Base of game scripts. Messages (Awake, Start, Update, ...) are found by name, so none is declared here.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;     // Awake has run
        internal bool m_Live;       // OnEnable has run without a matching OnDisable
        internal bool m_Started;    // Start has run
        internal bool m_StartQueued;
        internal MessageTable m_Messages;

        public void Invoke(string methodName, float time)
        {
            Invoker.Add(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Invoker.Add(this, methodName, time, repeatRate);
        }

        public void CancelInvoke() { Invoker.Cancel(this, null); }
        public void CancelInvoke(string methodName) { Invoker.Cancel(this, methodName); }
        public bool IsInvoking() { return Invoker.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Invoker.IsInvoking(this, methodName); }
    }
}

// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and behaviours.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed, m_Dying;
        string m_Name = "";
        public virtual string name { get => m_Name; set => m_Name = value ?? ""; }

        // A destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            (object)a == null ? (object)b == null || b.m_Destroyed : (object)b == null ? a.m_Destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o == null ? m_Destroyed : ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) { if (obj != null) Lifecycle.s_PendingDestroys.Add(obj); }
        public static void DestroyImmediate(Object obj) { if (obj != null) Lifecycle.DestroyNow(obj); }
        /// <summary>
        /// Only a GameObject original is passed on, so a component original arrives at
        /// Cloner.Instantiate as null. Unity clones the component's whole object and returns the
        /// component's copy.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)(Object)Cloner.Instantiate(original as GameObject, parent);

        public static void DontDestroyOnLoad(Object target) =>
            (target as GameObject ?? ((Component)target).m_GameObject).m_Transform.root.m_GameObject.m_DontDestroy = true;

        /// <summary>
        /// Each active object gives at most its first matching component, found through
        /// GetComponent. A GameObject is never one of the components, so asking for T = GameObject
        /// gives null.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Lifecycle.AllObjects())
                if (go.activeInHierarchy && go.GetComponent<T>() is T t) return t;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal readonly RectTransform m_Transform = new RectTransform();
        internal bool m_ActiveSelf = true, m_DontDestroy;
        internal bool m_Template;   // part of a loaded prefab: outside the scene, never gets messages
        internal bool m_Suspended;  // being built by Instantiate or a scene load: no messages yet
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool template)
        {
            this.name = name;
            m_Template = template;
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!template) Lifecycle.s_Objects.Add(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;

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

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T t) return t;
            return default;
        }

        // The object's own component is found even while it is inactive; inactive children are skipped.
        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null || !activeInHierarchy) return own;
            foreach (Transform c in m_Transform.m_Children)
            {
                T found = c.m_GameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(this, includeInactive, result);
            return result.ToArray();
        }

        static void Collect<T>(GameObject go, bool all, List<T> result)
        {
            foreach (Component c in go.m_Components)
                if (!c.m_Destroyed && c is T t) result.Add(t);
            foreach (Transform child in go.m_Transform.m_Children)
                if (all || child.m_GameObject.m_ActiveSelf) Collect(child.m_GameObject, all, result);
        }

        public T AddComponent<T>() where T : Component => (T)Lifecycle.AddComponent(this, typeof(T));
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.m_Transform;
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb) Lifecycle.Sync(mb);
            }
        }
    }

    // Messages (Awake, Start, Update, ...) are found by name, so none is declared here.
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Live, m_Started; // m_Live: OnEnable ran without a matching OnDisable
        internal System.Reflection.MethodInfo[] m_Messages;
        public void Invoke(string methodName, float time) => Invoker.Add(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Invoker.Add(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName = null) => Invoker.Cancel(this, methodName);
    }
}

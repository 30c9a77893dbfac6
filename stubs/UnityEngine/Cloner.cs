// Stand-in for the Unity engine (UnityEngine): Instantiate, a deep copy of an object tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    /// <summary>
    /// Copies object trees: names, active flags, tags, layers, local transforms and every component with
    /// its serialized fields (public or [SerializeField]; for the stand-in's own types every field).
    /// References into the copied tree are remapped to the copies; lists and arrays become new ones.
    /// </summary>
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<Type, FieldInfo[]> s_ComponentFields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> s_PlainFields = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly s_StandIn = typeof(Object).Assembly;

        public static Object Instantiate(Object original, Transform parent, bool parentGiven)
        {
            if ((object)original == null || original.m_Destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if ((object)srcComp != null) srcGo = srcComp.m_GameObject;
            if ((object)srcGo == null)
            {
                Object copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> all = new List<GameObject>();
            GameObject dst = CopyTree(srcGo, map, all);
            dst.name = srcGo.name + "(Clone)";

            if (parentGiven && (object)parent != null && !parent.m_Destroyed)
            {
                dst.m_Transform.m_Parent = parent;
                parent.m_Children.Add(dst.m_Transform);
            }
            else if ((object)srcGo.m_Transform.m_Parent != null)
            {
                dst.m_Transform.m_LocalPosition = srcGo.m_Transform.position;
                dst.m_Transform.localRotation = srcGo.m_Transform.rotation;
            }

            Activate(all);
            return (object)srcComp != null ? (Object)map[srcComp] : dst;
        }

        /// <summary>Copies a tree without running messages; the copies stay suspended until Activate.</summary>
        public static GameObject CopySuspended(GameObject src, List<GameObject> all)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            return CopyTree(src, map, all);
        }

        /// <summary>Ends the suspension of copied objects, then runs Awake/OnEnable in tree order.</summary>
        public static void Activate(List<GameObject> all)
        {
            foreach (GameObject go in all) go.m_Suspended = false;
            foreach (GameObject go in all)
            {
                if (go.m_Destroyed) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb) Lifecycle.Sync(mb);
            }
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<GameObject> all)
        {
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject dst = CopyNode(src, map, pairs, all);
            foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
            return dst;
        }

        static GameObject CopyNode(GameObject src, Dictionary<object, object> map,
            List<KeyValuePair<Component, Component>> pairs, List<GameObject> all)
        {
            GameObject go = new GameObject(src.name, false);
            go.m_Suspended = true;
            all.Add(go);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            go.m_Transform.CopyFrom(src.m_Transform);
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                Lifecycle.Attach(go, nc);
                if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                if (child.m_Destroyed) continue;
                GameObject cc = CopyNode(child.m_GameObject, map, pairs, all);
                cc.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add(cc.m_Transform);
            }
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in ComponentFields(src.GetType()))
            {
                object r;
                if (TryCopy(f.GetValue(src), map, 0, out r)) f.SetValue(dst, r);
            }
        }

        /// <summary>Fields copied for a component type: declared below the engine base classes.</summary>
        static FieldInfo[] ComponentFields(Type type)
        {
            FieldInfo[] result;
            if (s_ComponentFields.TryGetValue(type, out result)) return result;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type k = type; k != null && k != typeof(MonoBehaviour) && k != typeof(Behaviour)
                 && k != typeof(Component) && k != typeof(Object); k = k.BaseType)
            {
                bool standIn = k.Assembly == s_StandIn;
                foreach (FieldInfo f in k.GetFields(Flags))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral) continue;
                    if (!standIn && !IsSerializedField(f)) continue;
                    list.Add(f);
                }
            }
            result = list.ToArray();
            s_ComponentFields[type] = result;
            return result;
        }

        static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsStatic) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static FieldInfo[] PlainFields(Type type)
        {
            FieldInfo[] result;
            if (s_PlainFields.TryGetValue(type, out result)) return result;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type k = type; k != null && k != typeof(object); k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(Flags))
                    if (IsSerializedField(f)) list.Add(f);
            result = list.ToArray();
            s_PlainFields[type] = result;
            return result;
        }

        static bool TryCopy(object v, Dictionary<object, object> map, int depth, out object result)
        {
            result = v;
            if (v == null) return true;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return true;
            if (v is Object o)
            {
                object mapped;
                if (map.TryGetValue(o, out mapped)) result = mapped;
                return true;
            }
            if (t.IsValueType) return true;
            if (v is Delegate) return false;
            if (t.IsArray)
            {
                Array a = (Array)v;
                if (a.Rank != 1) return false;
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e;
                    if (TryCopy(a.GetValue(i), map, depth + 1, out e)) na.SetValue(e, i);
                }
                result = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)v;
                IList nl = (IList)Activator.CreateInstance(t);
                foreach (object item in l)
                {
                    object e;
                    nl.Add(TryCopy(item, map, depth + 1, out e) ? e : null);
                }
                result = nl;
                return true;
            }
            if (v is UnityEngine.Events.UnityEventBase)
            {
                // Listeners added at run time are not copied: a fresh event.
                if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                    return false;
                result = Activator.CreateInstance(t, true);
                return true;
            }
            if (depth < 8 && t.IsClass && t.IsDefined(typeof(SerializableAttribute), false)
                && !(t.Namespace ?? "").StartsWith("System")
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object n = Activator.CreateInstance(t, true);
                foreach (FieldInfo f in PlainFields(t))
                {
                    object e;
                    if (TryCopy(f.GetValue(v), map, depth + 1, out e)) f.SetValue(n, e);
                }
                result = n;
                return true;
            }
            return false;
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform (a local TRS tree).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    /// <summary>Position, rotation and scale of an object, relative to its parent.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = new Vector3(0f, 0f, 0f);
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);
        // The euler angles last set, kept while the rotation is unchanged (Unity keeps such a hint too).
        internal Vector3 m_EulerHint;
        internal bool m_HasEulerHint;

        internal Transform() { }

        // ---- local ----

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; m_HasEulerHint = false; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_HasEulerHint ? m_EulerHint : m_LocalRotation.eulerAngles; }
            set
            {
                m_LocalRotation = Quaternion.Euler(value);
                m_EulerHint = value;
                m_HasEulerHint = true;
            }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        // ---- world ----

        public Vector3 position
        {
            get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)m_Parent == null ? m_LocalRotation : TMath.Mul(m_Parent.rotation, m_LocalRotation); }
            set { localRotation = (object)m_Parent == null ? value : TMath.Mul(TMath.Inverse(m_Parent.rotation), value); }
        }

        public Vector3 eulerAngles
        {
            get { return (object)m_Parent == null ? localEulerAngles : rotation.eulerAngles; }
            set
            {
                if ((object)m_Parent == null) localEulerAngles = value;
                else rotation = Quaternion.Euler(value);
            }
        }

        public Vector3 lossyScale
        {
            get { return (object)m_Parent == null ? m_LocalScale : TMath.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 forward { get { return TMath.Rotate(rotation, new Vector3(0f, 0f, 1f)); } }
        public Vector3 right { get { return TMath.Rotate(rotation, new Vector3(1f, 0f, 0f)); } }
        public Vector3 up { get { return TMath.Rotate(rotation, new Vector3(0f, 1f, 0f)); } }

        /// <summary>A point from this transform's local space to world space.</summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = TMath.Add(m_LocalPosition, TMath.Rotate(m_LocalRotation, TMath.Scale(m_LocalScale, point)));
            return (object)m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = (object)m_Parent == null ? point : m_Parent.InverseTransformPoint(point);
            Vector3 d = TMath.Rotate(TMath.Inverse(m_LocalRotation), TMath.Sub(p, m_LocalPosition));
            return TMath.Scale(d, TMath.Reciprocal(m_LocalScale));
        }

        public void Translate(Vector3 translation)
        {
            position = TMath.Add(position, TMath.Rotate(rotation, translation));
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = TMath.Sub(worldPosition, position);
            if (dir.x * dir.x + dir.y * dir.y + dir.z * dir.z < 1e-12f) return;
            rotation = Quaternion.LookRotation(dir);
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while ((object)t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count)
                throw new ArgumentOutOfRangeException("index", "Transform child out of bounds");
            return m_Children[index];
        }

        /// <summary>Finds a direct child by name, or a descendant by a slash path; inactive ones too.</summary>
        public Transform Find(string n)
        {
            if (n == null) return null;
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                List<Transform> children = t.m_Children;
                for (int i = 0; i < children.Count; i++)
                    if (children[i].m_GameObject.name == part) { next = children[i]; break; }
                if ((object)next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p != null && p.m_Destroyed) p = null;
            if (ReferenceEquals(p, m_Parent)) return;
            for (Transform t = p; (object)t != null; t = t.m_Parent)
                if (ReferenceEquals(t, this)) throw new InvalidOperationException("Cannot parent a transform under itself or its children");
            Vector3 wp = default(Vector3), ws = default(Vector3);
            Quaternion wr = default(Quaternion);
            if (worldPositionStays) { wp = position; wr = rotation; ws = lossyScale; }
            bool activeBefore = m_GameObject.activeInHierarchy;
            if ((object)m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if ((object)p != null) p.m_Children.Add(this);
            if (worldPositionStays)
            {
                bool hint = m_HasEulerHint;
                Quaternion oldLocal = m_LocalRotation;
                position = wp;
                rotation = wr;
                m_LocalScale = (object)p == null ? ws : TMath.Scale(ws, TMath.Reciprocal(p.lossyScale));
                // keep the euler hint when the local rotation came out unchanged
                if (hint && oldLocal.x == m_LocalRotation.x && oldLocal.y == m_LocalRotation.y
                    && oldLocal.z == m_LocalRotation.z && oldLocal.w == m_LocalRotation.w)
                {
                    m_HasEulerHint = true;
                }
            }
            if (activeBefore != m_GameObject.activeInHierarchy) Lifecycle.SyncTree(m_GameObject);
        }

        internal void DetachFromParent()
        {
            if ((object)m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = null;
        }

        public void SetAsLastSibling()
        {
            if ((object)m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Add(this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public void SetSiblingIndex(int index)
        {
            if ((object)m_Parent == null) return;
            List<Transform> list = m_Parent.m_Children;
            list.Remove(this);
            if (index < 0) index = 0;
            if (index > list.Count) index = list.Count;
            list.Insert(index, this);
        }

        public int GetSiblingIndex()
        {
            if ((object)m_Parent != null) return m_Parent.m_Children.IndexOf(this);
            int i = 0;
            foreach (GameObject go in UnityStandIn.Engine.Roots)
            {
                if (ReferenceEquals(go, m_GameObject)) return i;
                i++;
            }
            return 0;
        }

        /// <summary>Enumerates the direct children (a copy, so the loop may change the hierarchy).</summary>
        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }

        internal virtual void CopyFrom(Transform src)
        {
            m_LocalPosition = src.m_LocalPosition;
            m_LocalRotation = src.m_LocalRotation;
            m_LocalScale = src.m_LocalScale;
            m_EulerHint = src.m_EulerHint;
            m_HasEulerHint = src.m_HasEulerHint;
        }
    }

    /// <summary>The transform of every object here; UI layout values are plain data.</summary>
    public sealed class RectTransform : Transform
    {
        Vector2 m_SizeDelta = new Vector2(100f, 100f);
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        /// <summary>The x, y of the local position.</summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }

        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }

        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            if (src is RectTransform r)
            {
                m_SizeDelta = r.m_SizeDelta;
                m_AnchorMin = r.m_AnchorMin;
                m_AnchorMax = r.m_AnchorMax;
                m_Pivot = r.m_Pivot;
            }
        }
    }

    /// <summary>Vector and quaternion arithmetic done on fields only.</summary>
    internal static class TMath
    {
        public static Vector3 Add(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 Sub(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 Mul(Vector3 a, float k) { return new Vector3(a.x * k, a.y * k, a.z * k); }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        public static Vector3 Reciprocal(Vector3 s)
        {
            return new Vector3(s.x == 0f ? 0f : 1f / s.x, s.y == 0f ? 0f : 1f / s.y, s.z == 0f ? 0f : 1f / s.z);
        }

        public static Quaternion Mul(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n <= 0f) return Quaternion.identity;
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        public static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            if (q.x == 0f && q.y == 0f && q.z == 0f) return v;
            // v' = v + 2w(u x v) + 2(u x (u x v)), u = (x, y, z)
            float tx = 2f * (q.y * v.z - q.z * v.y);
            float ty = 2f * (q.z * v.x - q.x * v.z);
            float tz = 2f * (q.x * v.y - q.y * v.x);
            return new Vector3(
                v.x + q.w * tx + (q.y * tz - q.z * ty),
                v.y + q.w * ty + (q.z * tx - q.x * tz),
                v.z + q.w * tz + (q.x * ty - q.y * tx));
        }
    }
}

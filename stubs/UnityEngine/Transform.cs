// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform (a local TRS tree).
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition, m_LocalScale = Vector3.one;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        // The euler angles last set, kept while the rotation is unchanged (Unity keeps such a hint too).
        internal Vector3? m_EulerHint;

        internal Transform() { }

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Quaternion localRotation { get => m_LocalRotation; set { m_LocalRotation = value; m_EulerHint = null; } }
        public Vector3 localEulerAngles
        {
            get => m_EulerHint ?? m_LocalRotation.eulerAngles;
            set { m_LocalRotation = Quaternion.Euler(value); m_EulerHint = value; }
        }

        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        internal Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        internal Vector3 TransformPoint(Vector3 p)
        {
            p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 d = Quaternion.Inverse(m_LocalRotation) * ((m_Parent == null ? p : m_Parent.InverseTransformPoint(p)) - m_LocalPosition);
            return Vector3.Scale(d, Reciprocal(m_LocalScale));
        }

        public void LookAt(Vector3 worldPosition)
        {
            if ((worldPosition - position).sqrMagnitude >= 1e-12f) rotation = Quaternion.LookRotation(worldPosition - position);
        }

        static Vector3 Reciprocal(Vector3 s) => new Vector3(s.x == 0f ? 0f : 1f / s.x, s.y == 0f ? 0f : 1f / s.y, s.z == 0f ? 0f : 1f / s.z);

        public Transform parent => m_Parent;
        internal Transform root => m_Parent == null ? this : m_Parent.root;
        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];

        // A direct child by name, or a descendant by a slash path; inactive ones too.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
                if (part.Length > 0 && (t = t.m_Children.Find(c => c.m_GameObject.name == part)) == null) return null;
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == null) p = null; // a destroyed parent counts as none
            if (ReferenceEquals(p, m_Parent)) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation, old = m_LocalRotation;
            Vector3? hint = m_EulerHint;
            bool activeBefore = m_GameObject.activeInHierarchy;
            Detach();
            if (p != null) p.AddChild(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                m_LocalScale = p == null ? ws : Vector3.Scale(ws, Reciprocal(p.lossyScale));
                if (old.x == m_LocalRotation.x && old.y == m_LocalRotation.y && old.z == m_LocalRotation.z && old.w == m_LocalRotation.w) m_EulerHint = hint;
            }
            if (activeBefore != m_GameObject.activeInHierarchy) Lifecycle.SyncTree(m_GameObject);
        }

        internal void AddChild(Transform c)
        {
            c.m_Parent = this;
            m_Children.Add(c);
        }

        internal void Detach()
        {
            m_Parent?.m_Children.Remove(this);
            m_Parent = null;
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        /// <summary>
        /// A transform without a parent returns at once in this stub and keeps its place, whereas
        /// Unity reorders such a transform among the root objects of its scene.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null) return;
            List<Transform> list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(System.Math.Clamp(index, 0, list.Count), this);
        }

        internal virtual void CopyFrom(Transform src)
        {
            m_LocalPosition = src.m_LocalPosition;
            m_LocalRotation = src.m_LocalRotation;
            m_LocalScale = src.m_LocalScale;
            m_EulerHint = src.m_EulerHint;
        }
    }

    // The transform of every object here; UI layout values are plain data.
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        internal RectTransform() { }

        /// <summary>
        /// Unity measures anchoredPosition from the anchor reference point in the parent rect, but
        /// this stub has no anchors: it reads and writes the x and y of localPosition and keeps z.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(m_LocalPosition.x, m_LocalPosition.y);
            set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z);
        }

        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            sizeDelta = ((RectTransform)src).sizeDelta;
        }
    }
}

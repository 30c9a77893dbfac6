// Stand-in for the Unity engine (UnityEngine): Rigidbody, colliders and trigger messages (only what the game needs).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityStandIn;

namespace UnityEngine
{
    /// <summary>A body that falls under gravity unless kinematic; no collisions with solid colliders.</summary>
    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        /// <summary>Moves the body's object to a world position at once.</summary>
        public void MovePosition(Vector3 position) { transform.position = position; }

        /// <summary>A continuous force for one fixed step.</summary>
        public void AddForce(Vector3 force)
        {
            if (isKinematic || mass <= 0f) return;
            velocity = TMath.Add(velocity, TMath.Mul(force, Time.fixedDeltaTime / mass));
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The Rigidbody on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; (object)t != null; t = t.m_Parent)
                {
                    Rigidbody rb = t.m_GameObject.GetComponent<Rigidbody>();
                    if ((object)rb != null) return rb;
                }
                return null;
            }
        }

        /// <summary>World shape: an axis-aligned box (min, max), or a sphere when radius &gt;= 0.</summary>
        internal virtual void WorldShape(out Vector3 min, out Vector3 max, out Vector3 center, out float radius)
        {
            center = transform.position;
            min = max = center;
            radius = -1f;
        }

        internal static void Box(Transform t, Vector3 center, Vector3 size, out Vector3 min, out Vector3 max, out Vector3 c)
        {
            c = t.TransformPoint(center);
            Vector3 s = TMath.Scale(size, t.lossyScale);
            Vector3 h = new Vector3(Math.Abs(s.x) * 0.5f, Math.Abs(s.y) * 0.5f, Math.Abs(s.z) * 0.5f);
            min = TMath.Sub(c, h);
            max = TMath.Add(c, h);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override void WorldShape(out Vector3 min, out Vector3 max, out Vector3 c, out float radius)
        {
            Box(transform, center, size, out min, out max, out c);
            radius = -1f;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override void WorldShape(out Vector3 min, out Vector3 max, out Vector3 c, out float r)
        {
            c = transform.TransformPoint(center);
            Vector3 s = transform.lossyScale;
            r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 h = new Vector3(r, r, r);
            min = TMath.Sub(c, h);
            max = TMath.Add(c, h);
        }
    }

    /// <summary>Treated as a vertical box of 2r x height x 2r.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        internal override void WorldShape(out Vector3 min, out Vector3 max, out Vector3 c, out float r)
        {
            Box(transform, center, new Vector3(radius * 2f, height, radius * 2f), out min, out max, out c);
            r = -1f;
        }
    }

    /// <summary>Parameter type of OnCollision* messages (none are sent here).</summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return (object)collider == null ? null : collider.gameObject; } }
        public Transform transform { get { return (object)collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return (object)collider == null ? null : collider.attachedRigidbody; } }
    }
}

namespace UnityStandIn
{
    using UnityEngine;

    /// <summary>Each fixed step: bodies fall and move; trigger pairs get Enter / Stay / Exit.</summary>
    internal static class PhysicsWorld
    {
        const float Gravity = 9.81f;

        static readonly List<Collider> s_Colliders = new List<Collider>();
        static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();

        struct Shape
        {
            public Collider Collider;
            public Vector3 Min, Max, Center;
            public float Radius;
            public bool HasBody;
        }

        sealed class Pair
        {
            public Collider A, B;
            public int Stamp;
        }

        struct Event
        {
            public int Kind; // 0 enter, 1 stay, 2 exit
            public Collider A, B;
        }

        static Shape[] s_Shapes = new Shape[256];
        static int[] s_Triggers = new int[64];
        static readonly Dictionary<long, Pair> s_Pairs = new Dictionary<long, Pair>();
        static readonly List<long> s_Gone = new List<long>();
        static readonly List<Event> s_Events = new List<Event>();
        static readonly object[] s_Arg = new object[1];
        static int s_Stamp;

        public static void Register(Component c)
        {
            if (c is Collider col) s_Colliders.Add(col);
            else if (c is Rigidbody rb) s_Bodies.Add(rb);
        }

        public static void Compact()
        {
            s_Colliders.RemoveAll(c => c.m_Destroyed);
            s_Bodies.RemoveAll(b => b.m_Destroyed);
        }

        public static void Clear()
        {
            s_Colliders.Clear();
            s_Bodies.Clear();
            s_Pairs.Clear();
            s_Events.Clear();
            Array.Clear(s_Shapes, 0, s_Shapes.Length);
        }

        static bool InScene(Component c)
        {
            GameObject go = c.m_GameObject;
            return !c.m_Destroyed && !go.m_Destroyed && !go.m_Suspended && !go.m_Template && go.activeInHierarchy;
        }

        public static void Step(float dt)
        {
            Integrate(dt);
            DetectTriggers();
        }

        static void Integrate(float dt)
        {
            for (int i = 0; i < s_Bodies.Count; i++)
            {
                Rigidbody rb = s_Bodies[i];
                if (rb.isKinematic || !InScene(rb)) continue;
                Vector3 v = rb.velocity;
                if (rb.useGravity) v.y -= Gravity * dt;
                if (rb.drag > 0f) v = TMath.Mul(v, Math.Max(0f, 1f - rb.drag * dt));
                rb.velocity = v;
                if (v.x != 0f || v.y != 0f || v.z != 0f)
                {
                    Transform t = rb.transform;
                    t.position = TMath.Add(t.position, TMath.Mul(v, dt));
                }
            }
        }

        static void DetectTriggers()
        {
            s_Stamp++;
            int n = 0, nt = 0;
            for (int i = 0; i < s_Colliders.Count; i++)
            {
                Collider c = s_Colliders[i];
                if (!c.enabled || !InScene(c)) continue;
                if (n == s_Shapes.Length) Array.Resize(ref s_Shapes, n * 2);
                ref Shape s = ref s_Shapes[n];
                s.Collider = c;
                c.WorldShape(out s.Min, out s.Max, out s.Center, out s.Radius);
                s.HasBody = (object)c.attachedRigidbody != null;
                if (c.isTrigger)
                {
                    if (nt == s_Triggers.Length) Array.Resize(ref s_Triggers, nt * 2);
                    s_Triggers[nt++] = n;
                }
                n++;
            }

            for (int ti = 0; ti < nt; ti++)
            {
                int i = s_Triggers[ti];
                ref Shape a = ref s_Shapes[i];
                for (int j = 0; j < n; j++)
                {
                    if (j == i) continue;
                    ref Shape b = ref s_Shapes[j];
                    if (b.Collider.isTrigger && j < i) continue; // trigger pairs once
                    if (!a.HasBody && !b.HasBody) continue;
                    if (ReferenceEquals(a.Collider.m_GameObject, b.Collider.m_GameObject)) continue;
                    if (!Overlap(ref a, ref b)) continue;
                    Collider ca = a.Collider, cb = b.Collider;
                    int ida = ca.GetInstanceID(), idb = cb.GetInstanceID();
                    long key = ida < idb ? ((long)ida << 32) | (uint)idb : ((long)idb << 32) | (uint)ida;
                    Pair p;
                    if (s_Pairs.TryGetValue(key, out p))
                    {
                        p.Stamp = s_Stamp;
                        s_Events.Add(new Event { Kind = 1, A = p.A, B = p.B });
                    }
                    else
                    {
                        s_Pairs[key] = new Pair { A = ca, B = cb, Stamp = s_Stamp };
                        s_Events.Add(new Event { Kind = 0, A = ca, B = cb });
                    }
                }
            }
            foreach (KeyValuePair<long, Pair> kv in s_Pairs)
            {
                if (kv.Value.Stamp == s_Stamp) continue;
                s_Gone.Add(kv.Key);
                s_Events.Add(new Event { Kind = 2, A = kv.Value.A, B = kv.Value.B });
            }
            foreach (long k in s_Gone) s_Pairs.Remove(k);
            s_Gone.Clear();
            for (int i = 0; i < n; i++) s_Shapes[i].Collider = null;

            for (int i = 0; i < s_Events.Count; i++)
            {
                Event e = s_Events[i];
                Send(e.Kind, e.A, e.B);
                Send(e.Kind, e.B, e.A);
            }
            s_Events.Clear();
        }

        static bool Overlap(ref Shape a, ref Shape b)
        {
            if (a.Max.x < b.Min.x || b.Max.x < a.Min.x || a.Max.y < b.Min.y || b.Max.y < a.Min.y
                || a.Max.z < b.Min.z || b.Max.z < a.Min.z) return false;
            if (a.Radius < 0f && b.Radius < 0f) return true;
            if (a.Radius >= 0f && b.Radius >= 0f)
            {
                float dx = a.Center.x - b.Center.x, dy = a.Center.y - b.Center.y, dz = a.Center.z - b.Center.z;
                float r = a.Radius + b.Radius;
                return dx * dx + dy * dy + dz * dz <= r * r;
            }
            return a.Radius >= 0f ? SphereBox(ref a, ref b) : SphereBox(ref b, ref a);
        }

        static bool SphereBox(ref Shape sphere, ref Shape box)
        {
            float dx = Math.Max(box.Min.x - sphere.Center.x, Math.Max(0f, sphere.Center.x - box.Max.x));
            float dy = Math.Max(box.Min.y - sphere.Center.y, Math.Max(0f, sphere.Center.y - box.Max.y));
            float dz = Math.Max(box.Min.z - sphere.Center.z, Math.Max(0f, sphere.Center.z - box.Max.z));
            return dx * dx + dy * dy + dz * dz <= sphere.Radius * sphere.Radius;
        }

        /// <summary>Sends a trigger message to the live scripts on the receiver's object.</summary>
        static void Send(int kind, Collider receiver, Collider other)
        {
            if (receiver.m_Destroyed) return;
            GameObject go = receiver.m_GameObject;
            if (go.m_Destroyed || go.m_Dying) return;
            List<Component> comps = go.m_Components;
            int count = comps.Count;
            for (int i = 0; i < count && i < comps.Count; i++)
            {
                MonoBehaviour mb = comps[i] as MonoBehaviour;
                if ((object)mb == null || !mb.m_Live || mb.m_Destroyed) continue;
                MessageTable t = MessageTable.For(mb);
                MethodInfo m = kind == 0 ? t.OnTriggerEnter : kind == 1 ? t.OnTriggerStay : t.OnTriggerExit;
                if (m == null) continue;
                bool withArg = kind == 0 ? t.TriggerEnterArg : kind == 1 ? t.TriggerStayArg : t.TriggerExitArg;
                if (!withArg) Lifecycle.Call(mb, m);
                else
                {
                    s_Arg[0] = other;
                    Lifecycle.Call(mb, m, s_Arg);
                    s_Arg[0] = null;
                }
            }
        }
    }
}

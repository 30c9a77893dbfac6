// Stand-in for the Unity engine (UnityEngine): renderers and lights (plain data; nothing is drawn), and
// a little physics: gravity, and trigger messages between box and sphere colliders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine
{
    // Not an engine object here: each renderer gets its own copy on Instantiate.
    [Serializable]
    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public Color startColor = Color.white, endColor = Color.white;
    }

    public class Light : Behaviour
    {
        public LightShadows shadows;
    }

    // Falls under gravity unless kinematic; solid colliders do not stop it.
    public class Rigidbody : Component
    {
        public float mass = 1f, drag;
        public bool isKinematic;
        /// <summary>
        /// Internal here, so game code cannot read or set it, while Unity's Rigidbody.velocity is a
        /// public property.
        /// </summary>
        internal Vector3 velocity;
        /// <summary>
        /// Sets the position at once, while Unity moves the body there during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public class Collider : Component
    {
        public bool isTrigger;

        // The Rigidbody on this object or the nearest parent.
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                    if (t.m_GameObject.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        /// <summary>
        /// There is no center offset here, so the box is always centred on its transform, while
        /// Unity's BoxCollider has a center.
        /// </summary>
        public Vector3 size = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    /// <summary>
    /// Empty, and no collision messages are sent here, while Unity's Collision carries the
    /// contacts, the other collider and the relative velocity.
    /// </summary>
    public class Collision { }
}

namespace UnityStandIn
{
    // Each fixed step: bodies fall; overlapping pairs of a trigger and another collider, one of them with a body,
    // get OnTriggerEnter / OnTriggerStay / OnTriggerExit. Boxes are axis-aligned.
    internal static class PhysicsWorld
    {
        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        internal static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();
        static readonly Dictionary<(Collider, Collider), int> s_Pairs = new Dictionary<(Collider, Collider), int>();
        static int s_Stamp;

        readonly record struct Shape(Collider C, Vector3 Lo, Vector3 Hi, Vector3 P, float R, bool Body);

        static bool InScene(Component c) => !c.m_Destroyed && !c.m_GameObject.m_Suspended && c.m_GameObject.activeInHierarchy;

        internal static void Clear()
        {
            s_Colliders.Clear();
            s_Bodies.Clear();
            s_Pairs.Clear();
        }

        internal static void Step()
        {
            // Unity's default fixed timestep is 0.02 s.
            const float dt = 1f / 60f;
            foreach (Rigidbody rb in s_Bodies)
                if (!rb.isKinematic && InScene(rb))
                {
                    rb.velocity.y -= 9.81f * dt;
                    if (rb.drag > 0f) rb.velocity = rb.velocity * Math.Max(0f, 1f - rb.drag * dt);
                    rb.transform.position = rb.transform.position + rb.velocity * dt;
                }

            s_Stamp++;
            var shapes = new List<Shape>();
            foreach (Collider c in s_Colliders)
                if (InScene(c))
                {
                    Vector3 p = c.transform.position, s = c.transform.lossyScale;
                    float r = c is SphereCollider sc ? sc.radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))) : -1f;
                    Vector3 h = r >= 0f ? new Vector3(r, r, r) : c is BoxCollider b ? Vector3.Scale(b.size, s) : Vector3.zero;
                    if (r < 0f) h = new Vector3(Math.Abs(h.x) * 0.5f, Math.Abs(h.y) * 0.5f, Math.Abs(h.z) * 0.5f);
                    shapes.Add(new Shape(c, p - h, p + h, p, r, c.attachedRigidbody != null));
                }
            var events = new List<(int, Collider, Collider)>();
            Shape[] all = shapes.ToArray();
            for (int i = 0; i < all.Length; i++)
            {
                ref Shape a = ref all[i];
                if (!a.C.isTrigger) continue;
                for (int j = 0; j < all.Length; j++)
                {
                    ref Shape b = ref all[j];
                    if (j == i || b.C.isTrigger && j < i || !a.Body && !b.Body || a.C.m_GameObject == (object)b.C.m_GameObject || !Overlap(a, b)) continue;
                    events.Add((s_Pairs.ContainsKey((a.C, b.C)) ? 1 : 0, a.C, b.C));
                    s_Pairs[(a.C, b.C)] = s_Stamp;
                }
            }
            foreach (KeyValuePair<(Collider, Collider), int> kv in s_Pairs.Where(kv => kv.Value != s_Stamp).ToList())
            {
                s_Pairs.Remove(kv.Key);
                events.Add((2, kv.Key.Item1, kv.Key.Item2));
            }
            foreach ((int kind, Collider a, Collider b) in events)
            {
                Send(kind, a, b);
                Send(kind, b, a);
            }
        }

        static bool Overlap(in Shape a, in Shape b)
        {
            if (a.Hi.x < b.Lo.x || b.Hi.x < a.Lo.x || a.Hi.y < b.Lo.y || b.Hi.y < a.Lo.y || a.Hi.z < b.Lo.z || b.Hi.z < a.Lo.z) return false;
            if (a.R < 0f && b.R < 0f) return true;
            if (a.R >= 0f && b.R >= 0f) return (a.P - b.P).sqrMagnitude <= (a.R + b.R) * (a.R + b.R);
            return a.R >= 0f ? SphereBox(a, b) : SphereBox(b, a);
        }

        static bool SphereBox(in Shape s, in Shape box)
        {
            float dx = Math.Max(box.Lo.x - s.P.x, Math.Max(0f, s.P.x - box.Hi.x));
            float dy = Math.Max(box.Lo.y - s.P.y, Math.Max(0f, s.P.y - box.Hi.y));
            float dz = Math.Max(box.Lo.z - s.P.z, Math.Max(0f, s.P.z - box.Hi.z));
            return dx * dx + dy * dy + dz * dz <= s.R * s.R;
        }

        static void Send(int kind, Collider receiver, Collider other)
        {
            GameObject go = receiver.m_GameObject;
            if (receiver.m_Destroyed || go.m_Destroyed || go.m_Dying) return;
            // Only live scripts (enabled, on an active object) get the message here, while Unity
            // also sends trigger messages to disabled scripts.
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.m_Live && !mb.m_Destroyed) Lifecycle.Send(mb, Lifecycle.OnTrigger + kind, other);
        }
    }
}

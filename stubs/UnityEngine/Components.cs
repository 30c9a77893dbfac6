// Stand-in for the Unity engine (UnityEngine): renderers, materials, lights, cameras, animators (plain data; nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = new Color(1f, 1f, 1f, 1f);

        internal Material() { name = "Default-Material"; }

        public Material(Material source)
        {
            if ((object)source == null) throw new ArgumentNullException("source");
            name = source.name;
            color = source.color;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material m_SharedMaterial;
        [NonSerialized] Material m_Instance;
        UnityEngine.Rendering.ShadowCastingMode m_ShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;

        /// <summary>This renderer's own material (made on first use from the shared one).</summary>
        public Material material
        {
            get
            {
                if ((object)m_Instance == null || m_Instance.m_Destroyed)
                {
                    m_Instance = (object)m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material();
                    m_SharedMaterial = m_Instance;
                }
                return m_Instance;
            }
            set
            {
                m_Instance = value;
                m_SharedMaterial = value;
            }
        }

        public Material sharedMaterial
        {
            get { return m_SharedMaterial; }
            set { m_SharedMaterial = value; m_Instance = null; }
        }

        public UnityEngine.Rendering.ShadowCastingMode shadowCastingMode
        {
            get { return m_ShadowCastingMode; }
            set { m_ShadowCastingMode = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public Color startColor = new Color(1f, 1f, 1f, 1f);
        public Color endColor = new Color(1f, 1f, 1f, 1f);
        public float startWidth = 1f;
        public float endWidth = 1f;

        /// <summary>Removes the trail drawn so far (nothing is kept here).</summary>
        public void Clear() { }
    }

    public class MeshFilter : Component { }

    public class Light : Behaviour
    {
        public LightShadows shadows = LightShadows.None;
        public Color color = new Color(1f, 1f, 1f, 1f);
        public float intensity = 1f;
    }

    public class Camera : Behaviour
    {
        internal static readonly List<Camera> s_All = new List<Camera>();

        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;

        /// <summary>The first enabled camera tagged MainCamera, else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (Camera c in s_All)
                {
                    if (!c.isActiveAndEnabled || c.m_GameObject.m_Suspended) continue;
                    if (c.m_GameObject.tag == "MainCamera") return c;
                    if ((object)any == null) any = c;
                }
                return any;
            }
        }
    }

    /// <summary>Keeps the state it was last told to play.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;

        /// <summary>The state name given to the last Play or CrossFade (stand-in only).</summary>
        public string currentState { get; private set; }

        public void Play(string stateName) { currentState = stateName; }

        public void CrossFade(string stateName, float normalizedTransitionDuration) { currentState = stateName; }
    }
}

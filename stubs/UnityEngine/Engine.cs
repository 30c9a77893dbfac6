// Stand-in for the Unity engine (UnityEngine): the frame loop in virtual time, Time, Input, Screen, layers and attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityStandIn
{
    /// <summary>Drives the stand-in engine: one Step is one frame of exactly 1/60 s of virtual time.</summary>
    public static class Engine
    {
        static int s_Frame;
        static bool s_InStep;

        /// <summary>Frames stepped since start (or the last Reset).</summary>
        public static int Frame { get { return s_Frame; } }

        /// <summary>The name of the scene loaded last ("game" at start: the menu scene, holding no level).</summary>
        public static string LoadedScene { get { return SceneManager.s_Loaded; } }

        /// <summary>Live root objects of the scene, in creation order.</summary>
        public static IEnumerable<GameObject> Roots
        {
            get
            {
                List<GameObject> roots = new List<GameObject>();
                foreach (GameObject go in Lifecycle.AllObjects())
                    if ((object)go.m_Transform.m_Parent == null) roots.Add(go);
                return roots;
            }
        }

        /// <summary>Raised at the end of Reset, so other stand-ins (the tween runner) can drop their state.</summary>
        public static event Action AfterReset;

        internal static double Now { get { return s_Frame / 60.0; } }
        internal static bool InStep { get { return s_InStep; } }

        /// <summary>One frame: Starts, FixedUpdate, physics, Update, invokes, LateUpdate, destroys, scene load.</summary>
        public static void Step()
        {
            if (s_InStep) throw new InvalidOperationException("Engine.Step called from inside a frame");
            s_InStep = true;
            try
            {
                s_Frame++;
                Lifecycle.RunPendingStarts();
                Lifecycle.RunPhase(Lifecycle.FixedPhase);
                PhysicsWorld.Step(Time.FrameSeconds);
                Lifecycle.RunPhase(Lifecycle.UpdatePhase);
                Invoker.RunDue();
                Lifecycle.RunPhase(Lifecycle.LatePhase);
                Lifecycle.ProcessDestroys();
                SceneManager.ProcessPending();
                Lifecycle.ProcessDestroys();
                Lifecycle.Compact();
            }
            finally
            {
                s_InStep = false;
            }
        }

        /// <summary>Steps round(seconds * 60) frames.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds * 60.0);
            for (int i = 0; i < n; i++) Step();
        }

        /// <summary>Drops every object (no messages) and all engine state; resets prefs, random and application settings.</summary>
        public static void Reset(string prefsFile = null)
        {
            Lifecycle.Clear();
            Invoker.Clear();
            PhysicsWorld.Clear();
            Resources.ClearCache();
            SceneManager.Clear();
            InputState.Clear();
            s_Frame = 0;
            s_InStep = false;
            Services.Reset(prefsFile, 0);
            Action hook = AfterReset;
            if (hook != null) hook();
        }

        /// <summary>Calls every static method marked [RuntimeInitializeOnLoadMethod], as Unity does at launch.</summary>
        public static void Launch()
        {
            TryLoad("BlackHole");
            List<KeyValuePair<int, MethodInfo>> methods = new List<KeyValuePair<int, MethodInfo>>();
            foreach (Assembly asm in Assemblies())
            {
                if (asm.IsDynamic || !UsesEngine(asm)) continue;
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        RuntimeInitializeOnLoadMethodAttribute a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (a == null || m.GetParameters().Length != 0 || m.ContainsGenericParameters) continue;
                        methods.Add(new KeyValuePair<int, MethodInfo>(Rank(a.loadType), m));
                    }
                }
            }
            foreach (KeyValuePair<int, MethodInfo> kv in methods.OrderBy(kv => kv.Key))
            {
                try { kv.Value.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null); }
                catch (Exception e) { Lifecycle.LogException(e); }
            }
        }

        static bool UsesEngine(Assembly asm)
        {
            Assembly engine = typeof(UnityEngine.Object).Assembly;
            if (asm == engine) return true;
            string name = engine.GetName().Name;
            foreach (AssemblyName r in asm.GetReferencedAssemblies())
                if (r.Name == name) return true;
            return false;
        }

        static int Rank(RuntimeInitializeLoadType t)
        {
            switch (t)
            {
                case RuntimeInitializeLoadType.SubsystemRegistration: return 0;
                case RuntimeInitializeLoadType.AfterAssembliesLoaded: return 1;
                case RuntimeInitializeLoadType.BeforeSplashScreen: return 2;
                case RuntimeInitializeLoadType.BeforeSceneLoad: return 3;
                default: return 4;
            }
        }

        /// <summary>The assemblies loaded beside this engine (its own load context, so tests can run games side by side).</summary>
        internal static IEnumerable<Assembly> Assemblies()
        {
            return System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(UnityEngine.Object).Assembly).Assemblies;
        }

        internal static void TryLoad(string assemblyName)
        {
            foreach (Assembly a in Assemblies())
                if (a.GetName().Name == assemblyName) return;
            try { System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(UnityEngine.Object).Assembly).LoadFromAssemblyName(new AssemblyName(assemblyName)); }
            catch (Exception) { }
        }
    }

    /// <summary>The pointer, as set by the stand-in player (or a test).</summary>
    public static class InputState
    {
        internal static bool s_Down;
        internal static Vector3 s_Position;
        internal static int s_PressFrame = -1, s_ReleaseFrame = -1;

        /// <summary>Holds the pointer down at a screen position, or lets it go.</summary>
        public static void SetPointer(bool down, Vector3 position)
        {
            int frame = Engine.InStep ? Engine.Frame : Engine.Frame + 1;
            if (down && !s_Down) s_PressFrame = frame;
            if (!down && s_Down) s_ReleaseFrame = frame;
            s_Down = down;
            s_Position = position;
        }

        internal static void Clear()
        {
            s_Down = false;
            s_Position = new Vector3(0f, 0f, 0f);
            s_PressFrame = s_ReleaseFrame = -1;
        }
    }
}

namespace UnityEngine
{
    using UnityStandIn;

    /// <summary>Virtual time: every frame is exactly 1/60 s.</summary>
    public static class Time
    {
        internal const float FrameSeconds = 1f / 60f;

        public static float deltaTime { get { return FrameSeconds; } }
        public static float unscaledDeltaTime { get { return FrameSeconds; } }
        public static float fixedDeltaTime { get { return FrameSeconds; } }
        public static float time { get { return (float)Engine.Now; } }
        public static int frameCount { get { return Engine.Frame; } }
        public static float timeScale { get { return 1f; } }
    }

    /// <summary>The pointer set by UnityStandIn.InputState; button 0 only.</summary>
    public static class Input
    {
        public static bool GetMouseButton(int button) { return button == 0 && InputState.s_Down; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && InputState.s_Down && InputState.s_PressFrame == Engine.Frame; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !InputState.s_Down && InputState.s_ReleaseFrame == Engine.Frame; }
        public static Vector3 mousePosition { get { return InputState.s_Position; } }
        public static int touchCount { get { return InputState.s_Down ? 1 : 0; } }
    }

    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public struct LayerMask
    {
        static readonly string[] s_Names = BuildNames();

        static string[] BuildNames()
        {
            string[] n = new string[32];
            n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; n[5] = "UI";
            n[8] = "building"; n[9] = "trigger"; n[10] = "player"; n[11] = "robot";
            return n;
        }

        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.value = intVal; return m; }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < s_Names.Length; i++)
                if (s_Names[i] != null && s_Names[i] == layerName) return i;
            return -1;
        }

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer >= s_Names.Length) return "";
            return s_Names[layer] ?? "";
        }
    }

    public enum RuntimeInitializeLoadType
    {
        AfterSceneLoad = 0,
        BeforeSceneLoad = 1,
        AfterAssembliesLoaded = 2,
        BeforeSplashScreen = 3,
        SubsystemRegistration = 4,
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeOnLoadMethodAttribute() { loadType = RuntimeInitializeLoadType.AfterSceneLoad; }
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
        public RuntimeInitializeLoadType loadType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenuAttribute : Attribute
    {
        public ContextMenuAttribute(string itemName) { menuItem = itemName; }
        public readonly string menuItem;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
        {
            m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class TooltipAttribute : Attribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public readonly float height;
        public SpaceAttribute() { height = 8f; }
        public SpaceAttribute(float height) { this.height = height; }
    }
}

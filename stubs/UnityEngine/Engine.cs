// Stand-in for the Unity engine (UnityEngine): the frame loop in virtual time, Time, Input, Screen, layers and attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityStandIn
{
    // Drives the stand-in engine: one Step is one frame of exactly 1/60 s of virtual time.
    public static class Engine
    {
        public static int Frame { get; private set; }
        internal static double Now => Frame / 60.0;

        // Live root objects of the scene, in creation order.
        public static IEnumerable<GameObject> Roots => Lifecycle.AllObjects().Where(go => go.m_Transform.m_Parent == null).ToList();

        public static void Step()
        {
            Frame++;
            Lifecycle.RunPendingStarts();
            Lifecycle.RunPhase(Lifecycle.FixedUpdate);
            PhysicsWorld.Step();
            Lifecycle.RunPhase(Lifecycle.Update);
            Invoker.RunDue();
            Lifecycle.RunPhase(Lifecycle.LateUpdate);
            Lifecycle.ProcessDestroys();
            SceneManager.ProcessPending();
            Lifecycle.ProcessDestroys();
            Lifecycle.Compact();
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds * 60.0); n > 0; n--) Step();
        }

        // Drops every object (no messages) and all engine state; reopens the prefs, reseeds Random.
        public static void Reset(string prefsFile = null)
        {
            Lifecycle.Clear();
            Invoker.Clear();
            PhysicsWorld.Clear();
            Resources.s_Cache.Clear();
            SceneManager.s_Pending = null;
            InputState.s_Down = false;
            InputState.s_Position = default;
            Frame = 0;
            Services.Reset(prefsFile, 0);
        }

        // Calls every static method marked [RuntimeInitializeOnLoadMethod], as Unity does at launch.
        public static void Launch()
        {
            TryLoad("BlackHole");
            foreach (Assembly a in Assemblies().Where(a => a == typeof(GameObject).Assembly || !a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine")).ToList())
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (MethodInfo m in types.SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)))
                    if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)) && m.GetParameters().Length == 0)
                    {
                        try { m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null); }
                        catch (Exception e) { Lifecycle.LogException(e); }
                    }
            }
        }

        // The assemblies loaded beside this engine (its own load context, so tests can run games side by side).
        internal static IEnumerable<Assembly> Assemblies() => AssemblyLoadContext.GetLoadContext(typeof(GameObject).Assembly).Assemblies;

        internal static void TryLoad(string name)
        {
            if (Assemblies().Any(a => a.GetName().Name == name)) return;
            try { AssemblyLoadContext.GetLoadContext(typeof(GameObject).Assembly).LoadFromAssemblyName(new AssemblyName(name)); }
            catch (Exception) { }
        }
    }

    // The pointer, as set by the stand-in player (or a test).
    public static class InputState
    {
        internal static bool s_Down;
        internal static Vector3 s_Position;
        internal static int s_PressFrame;

        // Holds the pointer down at a screen position (pressed from the next frame on), or lets it go.
        public static void SetPointer(bool down, Vector3 position)
        {
            if (down && !s_Down) s_PressFrame = Engine.Frame + 1;
            s_Down = down;
            s_Position = position;
        }
    }
}

namespace UnityEngine
{
    using UnityStandIn;

    public static class Time
    {
        public static float deltaTime => 1f / 60f;
        public static int frameCount => Engine.Frame;
    }

    // The pointer set by UnityStandIn.InputState; button 0 only.
    public static class Input
    {
        public static bool GetMouseButton(int button) => button == 0 && InputState.s_Down;
        public static bool GetMouseButtonDown(int button) => GetMouseButton(button) && InputState.s_PressFrame == Engine.Frame;
        public static Vector3 mousePosition => InputState.s_Position;
    }

    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
    }

    public struct LayerMask
    {
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "building", "trigger", "player", "robot" };
        public static int NameToLayer(string layerName) => Array.IndexOf(s_Names, layerName);
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenuAttribute : Attribute
    {
        public ContextMenuAttribute(string itemName) { }
    }
}

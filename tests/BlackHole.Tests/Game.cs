// Test helper: one run of the game as the stand-in player starts it, in a load context of its own,
// so every test gets fresh game and engine state. Commands are those a user types.
namespace BlackHole.Tests
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Runtime.Loader;
    using System.Text;

    public sealed class Game : IDisposable
    {
        private readonly Context _context = new Context();
        private readonly MethodInfo _execute;
        private readonly TextWriter _error = Console.Error;
        private readonly StringWriter _log = new StringWriter();
        public readonly string PrefsFile;

        /// <summary>
        /// Starts the game with the saved progress of prefsFile (a new, empty store when null), on
        /// the desktop or, with android, as on an Android device (whose SDK answers no ads).
        /// </summary>
        public Game(string prefsFile = null, bool android = false)
        {
            PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "blackhole-test-" + Guid.NewGuid() + ".json");
            Console.SetError(_log);
            GetType("UnityStandIn.Engine").GetMethod("Reset").Invoke(null, new object[] { PrefsFile });
            if (android)
            {
                GetType("UnityStandIn.Services").GetProperty("Platform").SetValue(null, Enum.Parse(GetType("UnityEngine.RuntimePlatform"), "Android"));
            }
            Type host = _context.LoadFromAssemblyName(new AssemblyName("UnityPlayer")).GetType("UnityPlayer.Host");
            host.GetMethod("Start").Invoke(null, null);
            _execute = host.GetMethod("Execute");
        }

        /// <summary>
        /// Runs typed commands, one a line, and returns what they printed.
        /// </summary>
        public string Do(params string[] lines)
        {
            StringBuilder output = new StringBuilder();
            foreach (string line in lines)
            {
                output.Append((string)_execute.Invoke(null, new object[] { line }));
            }
            return output.ToString();
        }

        public string Screen()
        {
            return Do("screen");
        }

        /// <summary>
        /// The player's live progress (BlackHole.HoleDataMgr.UserData).
        /// </summary>
        public dynamic Data
        {
            get { return Static("BlackHole.HoleDataMgr", "UserData"); }
        }

        /// <summary>
        /// What the game and the SDK stand-ins logged so far.
        /// </summary>
        public string Log
        {
            get { return _log.ToString(); }
        }

        /// <summary>
        /// A static field, property or method without arguments, e.g. ("BlackHole.CommonData", "GameMode").
        /// </summary>
        public dynamic Static(string typeName, string member)
        {
            Type type = GetType(typeName);
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy;
            FieldInfo field = type.GetField(member, flags);
            PropertyInfo property = type.GetProperty(member, flags);
            return field != null ? field.GetValue(null) : property != null ? property.GetValue(null) : type.GetMethod(member, flags, Type.EmptyTypes).Invoke(null, null);
        }

        public void SetStatic(string typeName, string member, object value)
        {
            GetType(typeName).GetField(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }

        /// <summary>
        /// The live component of a type, as UnityEngine.Object.FindObjectOfType finds it.
        /// </summary>
        public dynamic Find(string typeName)
        {
            MethodInfo find = GetType("UnityEngine.Object").GetMethod("FindObjectOfType", Type.EmptyTypes);
            return find.MakeGenericMethod(GetType(typeName)).Invoke(null, null);
        }

        /// <summary>
        /// A UnityEngine.Vector3 of this game's engine.
        /// </summary>
        public dynamic Vector3(float x, float y, float z)
        {
            return Activator.CreateInstance(GetType("UnityEngine.Vector3"), x, y, z);
        }

        /// <summary>
        /// A new GameObject, or with componentType the component added to a new one.
        /// </summary>
        public dynamic NewObject(string name, string componentType = null)
        {
            object go = Activator.CreateInstance(GetType("UnityEngine.GameObject"), name);
            return componentType == null ? go : go.GetType().GetMethod("AddComponent").MakeGenericMethod(GetType(componentType)).Invoke(go, null);
        }

        /// <summary>
        /// How many components of the named type the object and its children hold.
        /// </summary>
        public int Count(object component, string componentType)
        {
            MethodInfo find = component.GetType().GetMethod("GetComponentsInChildren").MakeGenericMethod(GetType(componentType));
            return ((Array)find.Invoke(component, new object[] { true })).Length;
        }

        private Type GetType(string typeName)
        {
            foreach (string assembly in new[] { "BlackHole", "UnityEngine", "UnityPlayer" })
            {
                Type type = _context.LoadFromAssemblyName(new AssemblyName(assembly)).GetType(typeName);
                if (type != null)
                {
                    return type;
                }
            }
            throw new ArgumentException(typeName);
        }

        public void Dispose()
        {
            Console.SetError(_error);
            _context.Unload();
        }

        /// <summary>
        /// Loads the game, the stand-ins and their packages afresh; the framework is shared.
        /// </summary>
        private class Context : AssemblyLoadContext
        {
            public Context() : base(true)
            {
            }

            protected override Assembly Load(AssemblyName name)
            {
                string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }
    }
}

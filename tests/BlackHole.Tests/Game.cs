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
        public readonly string PrefsFile;

        /// <summary>
        /// Starts the game with the saved progress of prefsFile (a new, empty store when null).
        /// </summary>
        public Game(string prefsFile = null)
        {
            PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "blackhole-test-" + Guid.NewGuid() + ".json");
            Type engine = _context.LoadFromAssemblyName(new AssemblyName("UnityEngine")).GetType("UnityStandIn.Engine");
            engine.GetMethod("Reset").Invoke(null, new object[] { PrefsFile });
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
        /// A static field or property of a game type, e.g. ("BlackHole.CommonData", "GameMode").
        /// </summary>
        public dynamic Static(string typeName, string member)
        {
            Type type = _context.LoadFromAssemblyName(new AssemblyName("BlackHole")).GetType(typeName, true);
            FieldInfo field = type.GetField(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            return field != null ? field.GetValue(null) : type.GetProperty(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        public void SetStatic(string typeName, string member, object value)
        {
            Type type = _context.LoadFromAssemblyName(new AssemblyName("BlackHole")).GetType(typeName, true);
            type.GetField(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }

        public void Dispose()
        {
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

// Stand-in for the Unity engine (UnityEngine): assets, Resources.Load, the prefab/level text format, and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityStandIn;

namespace UnityEngine
{
    public class Texture : Object { }
    /// <summary>
    /// Internal and without a size, unlike Unity's public new Texture2D(width, height), so game
    /// code cannot make textures itself.
    /// </summary>
    public class Texture2D : Texture { internal Texture2D() { } }
    public class TextAsset : Object { public string text { get; internal set; } }

    public sealed class Sprite : Object
    {
        public Rect rect { get; }
        internal Sprite(float width, float height) { rect = new Rect(width, height); }
    }

    // Loads files under Resources/ beside the program: prefabs as templates, text as TextAsset, .png files as textures; null when there is no file.
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            if (!s_Cache.TryGetValue(key, out Object o)) s_Cache[key] = o = Make(typeof(T), path, Path.Combine(AppContext.BaseDirectory, "Resources", path));
            return o as T;
        }

        static Object Make(Type type, string path, string file)
        {
            // Only Texture, GameObject and TextAsset loads can give an object. Any other type,
            // Sprite included, gives null, while Unity loads any asset type stored under
            // Resources. A null result is cached like a found one.
            Object o = typeof(Texture).IsAssignableFrom(type) && File.Exists(file + ".png") ? new Texture2D()
                : type == typeof(GameObject) && File.Exists(file + ".prefab") ? PrefabText.Parse(file + ".prefab", true)[0]
                : type == typeof(TextAsset) ? new[] { ".csv", ".txt" }.Where(e => File.Exists(file + e)).Select(e => new TextAsset { text = File.ReadAllText(file + e) }).FirstOrDefault()
                : null;
            o?.name = path.Substring(path.LastIndexOf('/') + 1);
            return o;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // Scene loads happen at the end of the frame: non-kept roots go, then Scenes/NAME.scene is built.
    public static class SceneManager
    {
        internal static string s_Pending;

        public static void LoadScene(string sceneName) => s_Pending = sceneName;

        internal static void ProcessPending()
        {
            if (s_Pending == null) return;
            string file = Path.Combine(AppContext.BaseDirectory, "Scenes", s_Pending + ".scene");
            s_Pending = null;
            foreach (GameObject root in Engine.Roots)
                if (!root.m_DontDestroy) Lifecycle.DestroyNow(root);
            // If the scene file is missing, the non-kept roots are still destroyed and nothing is
            // built. Unity instead logs an error for a scene it cannot find and keeps the current
            // scene.
            if (File.Exists(file)) Cloner.Activate(PrefabText.Parse(file, false).SelectMany(r => Lifecycle.Subtree(r)).ToList());
        }
    }
}

namespace UnityStandIn
{
    using UnityEngine;

    // The text format of prefabs and levels: one object a line, children indented two spaces more, '#' comments;
    // [-]NAME [Component[(field=value, ...)]]... [@x,y,z]; a leading '-' makes the object inactive.
    internal static class PrefabText
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        // Templates are outside the scene; otherwise the objects stay suspended until Cloner.Activate.
        internal static List<GameObject> Parse(string file, bool template)
        {
            var roots = new List<GameObject>();
            var stack = new List<(int, GameObject)>();
            string[] lines = File.ReadAllLines(file);
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd(), trimmed = line.TrimStart();
                if (trimmed.Length == 0 || trimmed[0] == '#') continue;
                int indent = line.Length - trimmed.Length;
                while (stack.Count > 0 && stack[stack.Count - 1].Item1 >= indent) stack.RemoveAt(stack.Count - 1);
                List<string> tokens = Split(trimmed, ' ');
                bool active = tokens[0][0] != '-';
                var go = new GameObject(active ? tokens[0] : tokens[0].Substring(1), template) { m_ActiveSelf = active, m_Suspended = !template };
                if (stack.Count > 0) stack[stack.Count - 1].Item2.m_Transform.AddChild(go.m_Transform);
                else roots.Add(go);
                stack.Add((indent, go));
                foreach (string tok in tokens.Skip(1))
                {
                    if (tok[0] == '@') go.m_Transform.m_LocalPosition = (Vector3)Convert(tok.Substring(1), typeof(Vector3));
                    else AddComponent(go, tok, file + ":" + (i + 1) + ": ");
                }
            }
            return roots;
        }

        // Splits at the separator outside double quotes and parentheses.
        static List<string> Split(string s, char separator)
        {
            var parts = new List<string>();
            int depth = 0, start = 0;
            bool quote = false;
            for (int i = 0; i <= s.Length; i++)
            {
                char c = i < s.Length ? s[i] : separator;
                if (c == '"') quote = !quote;
                else if (!quote && c == '(') depth++;
                else if (!quote && c == ')') depth--;
                else if (!quote && depth == 0 && c == separator)
                {
                    if (i > start) parts.Add(s.Substring(start, i - start));
                    start = i + 1;
                }
            }
            return parts;
        }

        static void AddComponent(GameObject go, string tok, string where)
        {
            int open = tok.IndexOf('(');
            string typeName = open < 0 ? tok : tok.Substring(0, open);
            Type type = ResolveType(typeName) ?? throw new FormatException(where + "unknown component type '" + typeName + "'");
            Component c = Lifecycle.AddComponent(go, type);
            if (open < 0) return;
            // Fields are split at commas followed by NAME=, so vectors keep their commas.
            string args = tok.Substring(open + 1, tok.Length - open - 2);
            var pairs = new List<string>();
            foreach (string part in Split(args, ','))
                if (pairs.Count == 0 || System.Text.RegularExpressions.Regex.IsMatch(part, @"^\s*[A-Za-z_]\w*\s*=")) pairs.Add(part);
                else pairs[pairs.Count - 1] += "," + part;
            foreach (string pair in pairs)
            {
                int eq = pair.IndexOf('=');
                string field = pair.Substring(0, eq).Trim(), value = pair.Substring(eq + 1).Trim();
                MemberInfo m = (MemberInfo)type.GetField(field) ?? type.GetProperty(field) ?? throw new FormatException(where + typeName + " has no member '" + field + "'");
                if (m is FieldInfo f) f.SetValue(c, Convert(value, f.FieldType));
                else ((PropertyInfo)m).SetValue(c, Convert(value, ((PropertyInfo)m).PropertyType));
            }
        }

        // Values: text (quotes optional), numbers, true/false, enum names, x,y,z vectors, WxH sprites, lists split by ';'.
        static object Convert(string s, Type type)
        {
            s = s.Trim();
            if (s.Length > 1 && s[0] == '"' && s[s.Length - 1] == '"') s = s.Substring(1, s.Length - 2);
            if (type == typeof(Vector3))
            {
                float[] v = s.Split(',').Select(p => (float)Convert(p, typeof(float))).ToArray();
                return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f);
            }
            if (type == typeof(Sprite))
            {
                // "WxH" gives a blank sprite of that size, any other value a 128x128 one of that name.
                string[] wh = s.Split('x');
                if (wh.Length != 2 || !float.TryParse(wh[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float w)) return new Sprite(128f, 128f) { name = s };
                return new Sprite(w, (float)Convert(wh[1], typeof(float)));
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (string item in s.Split(';', StringSplitOptions.RemoveEmptyEntries)) list.Add(Convert(item, type.GetGenericArguments()[0]));
                return list;
            }
            return type.IsEnum ? Enum.Parse(type, s, true) : System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
        }

        // Short names are looked up in UnityEngine, UnityEngine.UI and DG.Tweening; others need their namespace.
        static Type ResolveType(string name)
        {
            if (s_Types.TryGetValue(name, out Type t)) return t;
            Engine.TryLoad("DOTween");
            Engine.TryLoad("BlackHole");
            t = new[] { "UnityEngine.", "UnityEngine.UI.", "DG.Tweening.", "" }
                .SelectMany(ns => Engine.Assemblies().Select(a => a.GetType(ns + name, false)))
                .FirstOrDefault(x => x != null && typeof(Component).IsAssignableFrom(x));
            return t == null ? null : s_Types[name] = t;
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): Resources.Load, the prefab/level text format, and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Object = UnityEngine.Object;

namespace UnityEngine
{
    /// <summary>Loads files under Resources/ beside the program: prefabs as templates, text as TextAsset.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] s_TextExtensions = { ".csv", ".txt", ".json", ".bytes" };
        static readonly string[] s_PrefabExtensions = { ".prefab" };

        internal static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            path = path.Replace('\\', '/').Trim('/');
            if (type == typeof(Sprite))
                return Cached("sprite:" + path, () => Named(new Sprite(128f, 128f), path));
            if (type == typeof(Texture) || type == typeof(Texture2D))
                return Cached("texture:" + path, () => Named(new Texture2D(128, 128), path));
            if (type == typeof(TextAsset)) return LoadText(path);
            if (type == typeof(GameObject)) return LoadPrefab(path);
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = LoadPrefab(path);
                return (object)prefab == null ? null : prefab.GetComponent(type);
            }
            if (type == typeof(Object))
            {
                Object o = LoadPrefab(path);
                if ((object)o == null) o = LoadText(path);
                return o;
            }
            return null;
        }

        static Object Named(Object o, string path)
        {
            o.name = path.Substring(path.LastIndexOf('/') + 1);
            return o;
        }

        static Object Cached(string key, Func<Object> make)
        {
            Object o;
            if (s_Cache.TryGetValue(key, out o)) return o;
            o = make();
            s_Cache[key] = o;
            return o;
        }

        static GameObject LoadPrefab(string path)
        {
            string key = "prefab:" + path;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached)) return (GameObject)cached;
            string file = FindFile(Root, path, s_PrefabExtensions);
            GameObject result = null;
            if (file != null)
            {
                List<GameObject> roots = PrefabText.Parse(File.ReadAllText(file, Encoding.UTF8), file, true);
                if (roots.Count > 0)
                {
                    result = roots[0];
                    result.name = path.Substring(path.LastIndexOf('/') + 1);
                    if (roots.Count > 1)
                        Lifecycle.LogError("Prefab " + file + " holds " + roots.Count + " root objects; only the first is used");
                }
            }
            s_Cache[key] = result;
            return result;
        }

        static TextAsset LoadText(string path)
        {
            string key = "text:" + path;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached)) return (TextAsset)cached;
            string file = FindFile(Root, path, s_TextExtensions);
            TextAsset result = null;
            if (file != null)
            {
                result = new TextAsset(File.ReadAllText(file, Encoding.UTF8));
                result.name = path.Substring(path.LastIndexOf('/') + 1);
            }
            s_Cache[key] = result;
            return result;
        }

        /// <summary>root/path + one of the extensions; exact first, then ignoring case (Unity's paths ignore it).</summary>
        internal static string FindFile(string root, string path, string[] extensions)
        {
            foreach (string ext in extensions)
            {
                string f = Path.Combine(root, path + ext);
                if (File.Exists(f)) return f;
            }
            if (!Directory.Exists(root)) return null;
            string[] parts = path.Split('/');
            string dir = root;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                string next = null;
                foreach (string d in Directory.GetDirectories(dir))
                    if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) { next = d; break; }
                if (next == null) return null;
                dir = next;
            }
            string last = parts[parts.Length - 1];
            foreach (string ext in extensions)
                foreach (string f in Directory.GetFiles(dir))
                    if (string.Equals(Path.GetFileName(f), last + ext, StringComparison.OrdinalIgnoreCase)) return f;
            return null;
        }

        internal static void ClearCache() { s_Cache.Clear(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string m_Name;
        internal Scene(string name) { m_Name = name; }
        public string name { get { return m_Name; } }
        public bool isLoaded { get { return m_Name != null; } }
    }

    /// <summary>Scene loads happen at the end of the frame: non-kept roots go, then Scenes/NAME.scene is built.</summary>
    public static class SceneManager
    {
        internal const string StartScene = "game";
        internal static string s_Loaded = StartScene;
        static string s_Pending;

        public static void LoadScene(string sceneName)
        {
            if (sceneName == null) throw new ArgumentNullException("sceneName");
            s_Pending = sceneName;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            throw new NotSupportedException("Scenes are loaded by name in this stand-in (index " + sceneBuildIndex + ")");
        }

        public static Scene GetActiveScene() { return new Scene(s_Loaded); }

        internal static void ProcessPending()
        {
            if (s_Pending == null) return;
            string name = s_Pending;
            s_Pending = null;
            foreach (GameObject root in Engine.Roots)
                if (!root.m_DontDestroy) Lifecycle.DestroyNow(root, true);
            s_Loaded = name;
            string file = Path.Combine(AppContext.BaseDirectory, "Scenes", name + ".scene");
            if (!File.Exists(file)) return;
            List<GameObject> templates = PrefabText.Parse(File.ReadAllText(file, Encoding.UTF8), file, true);
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject t in templates) Cloner.CopySuspended(t, all);
            Cloner.Activate(all);
        }

        internal static void Clear()
        {
            s_Loaded = StartScene;
            s_Pending = null;
        }
    }
}

namespace UnityStandIn
{
    /// <summary>
    /// The text format of prefabs and levels: one object a line, children indented two spaces more;
    /// NAME [Component[(field=value, ...)]]... [@x,y,z] [r=x,y,z] [s=x,y,z|s=k] [tag=T] [layer=N].
    /// </summary>
    internal static class PrefabText
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static readonly string[] s_Namespaces = { "UnityEngine", "UnityEngine.UI", "DG.Tweening" };
        static bool s_Loaded;

        sealed class PendingRef
        {
            public object Target;
            public MemberInfo Member;
            public Type Type;
            public string Path;
            public GameObject Root;
            public int Line;
        }

        public static List<GameObject> Parse(string text, string file, bool template)
        {
            List<GameObject> roots = new List<GameObject>();
            List<KeyValuePair<int, GameObject>> stack = new List<KeyValuePair<int, GameObject>>();
            List<PendingRef> refs = new List<PendingRef>();
            string[] lines = text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                int lineNo = i + 1;
                string line = lines[i].TrimEnd('\r');
                string trimmed = line.Trim();
                if (trimmed.Length == 0 || trimmed.StartsWith("#")) continue;
                int indent = 0;
                foreach (char ch in line)
                {
                    if (ch == ' ') indent++;
                    else if (ch == '\t') indent += 2;
                    else break;
                }
                while (stack.Count > 0 && stack[stack.Count - 1].Key >= indent) stack.RemoveAt(stack.Count - 1);
                GameObject parent = stack.Count > 0 ? stack[stack.Count - 1].Value : null;

                List<string> tokens = Tokenize(trimmed, file, lineNo);
                string name = tokens[0];
                bool active = true;
                if (name.Length > 1 && name[0] == '-') { active = false; name = name.Substring(1); }
                name = Unquote(name);
                GameObject go = new GameObject(name, template);
                go.m_ActiveSelf = active;
                if (parent != null)
                {
                    go.m_Transform.m_Parent = parent.m_Transform;
                    parent.m_Transform.m_Children.Add(go.m_Transform);
                }
                else roots.Add(go);
                GameObject root = parent == null ? go : parent.m_Transform.root.m_GameObject;
                stack.Add(new KeyValuePair<int, GameObject>(indent, go));

                for (int k = 1; k < tokens.Count; k++)
                {
                    string tok = tokens[k];
                    if (tok.StartsWith("@")) go.m_Transform.localPosition = ToVector3(tok.Substring(1), file, lineNo);
                    else if (tok.StartsWith("r=")) go.m_Transform.localEulerAngles = ToVector3(tok.Substring(2), file, lineNo);
                    else if (tok.StartsWith("s="))
                    {
                        string v = tok.Substring(2);
                        if (v.IndexOf(',') < 0) { float s = ToFloat(v, file, lineNo); go.m_Transform.localScale = new Vector3(s, s, s); }
                        else go.m_Transform.localScale = ToVector3(v, file, lineNo);
                    }
                    else if (tok.StartsWith("tag=")) go.tag = Unquote(tok.Substring(4));
                    else if (tok.StartsWith("layer="))
                    {
                        string v = tok.Substring(6);
                        int layer;
                        if (!int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out layer))
                        {
                            layer = LayerMask.NameToLayer(Unquote(v));
                            if (layer < 0) throw Error(file, lineNo, "unknown layer '" + v + "'");
                        }
                        go.layer = layer;
                    }
                    else AddComponent(go, root, tok, file, lineNo, refs);
                }
            }
            foreach (PendingRef r in refs) ResolveRef(r, roots, file);
            return roots;
        }

        static Exception Error(string file, int line, string message)
        {
            return new FormatException(file + ":" + line + ": " + message);
        }

        /// <summary>Splits at spaces outside double quotes and parentheses.</summary>
        static List<string> Tokenize(string s, string file, int line)
        {
            List<string> tokens = new List<string>();
            StringBuilder sb = new StringBuilder();
            int depth = 0;
            bool quote = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (quote)
                {
                    sb.Append(c);
                    if (c == '\\' && i + 1 < s.Length) { sb.Append(s[++i]); continue; }
                    if (c == '"') quote = false;
                    continue;
                }
                if (c == '"') { quote = true; sb.Append(c); continue; }
                if (c == '(') depth++;
                else if (c == ')') depth--;
                if ((c == ' ' || c == '\t') && depth == 0)
                {
                    if (sb.Length > 0) { tokens.Add(sb.ToString()); sb.Clear(); }
                    continue;
                }
                sb.Append(c);
            }
            if (quote) throw Error(file, line, "unclosed quote");
            if (depth != 0) throw Error(file, line, "unbalanced parentheses");
            if (sb.Length > 0) tokens.Add(sb.ToString());
            return tokens;
        }

        static string Unquote(string v)
        {
            v = v.Trim();
            if (v.Length < 2 || v[0] != '"' || v[v.Length - 1] != '"') return v;
            string inner = v.Substring(1, v.Length - 2);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < inner.Length; i++)
            {
                char c = inner[i];
                if (c == '\\' && i + 1 < inner.Length)
                {
                    char n = inner[++i];
                    sb.Append(n == 'n' ? '\n' : n == 't' ? '\t' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }

        static void AddComponent(GameObject go, GameObject root, string tok, string file, int line, List<PendingRef> refs)
        {
            string typeName = tok, args = null;
            int open = tok.IndexOf('(');
            if (open >= 0)
            {
                if (tok[tok.Length - 1] != ')') throw Error(file, line, "bad component '" + tok + "'");
                typeName = tok.Substring(0, open);
                args = tok.Substring(open + 1, tok.Length - open - 2);
            }
            Type type = ResolveType(typeName);
            if (type == null) throw Error(file, line, "unknown component type '" + typeName + "'");
            Component c;
            if (typeof(Transform).IsAssignableFrom(type)) c = go.m_Transform;
            else
            {
                c = Lifecycle.AddComponent(go, type, false);
                if ((object)c == null) throw Error(file, line, "cannot add component '" + typeName + "'");
            }
            if (args == null) return;
            foreach (string pair in SplitArgs(args))
            {
                if (pair.Trim().Length == 0) continue;
                int eq = pair.IndexOf('=');
                if (eq <= 0) throw Error(file, line, "expected field=value in '" + pair.Trim() + "'");
                string field = pair.Substring(0, eq).Trim();
                string value = pair.Substring(eq + 1).Trim();
                MemberInfo member = FindMember(type, field);
                if (member == null) throw Error(file, line, typeName + " has no settable member '" + field + "'");
                Type mt = member is FieldInfo fi ? fi.FieldType : ((PropertyInfo)member).PropertyType;
                if (typeof(GameObject) == mt || typeof(Component).IsAssignableFrom(mt))
                {
                    refs.Add(new PendingRef { Target = c, Member = member, Type = mt, Path = Unquote(value), Root = root, Line = line });
                    continue;
                }
                object converted;
                try { converted = Convert(value, mt); }
                catch (Exception e) when (!(e is FormatException && e.Message.StartsWith(file)))
                {
                    throw Error(file, line, "bad value '" + value + "' for " + typeName + "." + field + " (" + mt.Name + "): " + e.Message);
                }
                SetMember(c, member, converted);
            }
        }

        static void SetMember(object target, MemberInfo member, object value)
        {
            if (member is FieldInfo f) f.SetValue(target, value);
            else ((PropertyInfo)member).SetValue(target, value);
        }

        /// <summary>References to objects of the same file: a slash path from the top object ("." is that object).</summary>
        static void ResolveRef(PendingRef r, List<GameObject> roots, string file)
        {
            Transform t;
            string path = r.Path;
            if (path == "." || path.Length == 0) t = r.Root.m_Transform;
            else if (path.StartsWith("/"))
            {
                string[] parts = path.Substring(1).Split(new[] { '/' }, 2);
                t = null;
                foreach (GameObject g in roots)
                    if (g.name == parts[0]) { t = parts.Length > 1 ? g.m_Transform.Find(parts[1]) : g.m_Transform; break; }
            }
            else t = r.Root.m_Transform.Find(path);
            if ((object)t == null) throw Error(file, r.Line, "no object at '" + path + "'");
            object value = r.Type == typeof(GameObject) ? (object)t.m_GameObject : t.m_GameObject.GetComponent(r.Type);
            if (value == null) throw Error(file, r.Line, "no " + r.Type.Name + " on '" + path + "'");
            SetMember(r.Target, r.Member, value);
        }

        /// <summary>Splits a field list at commas followed by optional spaces, an identifier and '='.</summary>
        static List<string> SplitArgs(string args)
        {
            List<string> parts = new List<string>();
            int start = 0;
            bool quote = false;
            for (int i = 0; i < args.Length; i++)
            {
                char c = args[i];
                if (quote)
                {
                    if (c == '\\') i++;
                    else if (c == '"') quote = false;
                    continue;
                }
                if (c == '"') { quote = true; continue; }
                if (c != ',') continue;
                int j = i + 1;
                while (j < args.Length && args[j] == ' ') j++;
                int idStart = j;
                while (j < args.Length && (char.IsLetterOrDigit(args[j]) || args[j] == '_')) j++;
                if (j == idStart || char.IsDigit(args[idStart])) continue;
                while (j < args.Length && args[j] == ' ') j++;
                if (j < args.Length && args[j] == '=')
                {
                    parts.Add(args.Substring(start, i - start));
                    start = i + 1;
                }
            }
            parts.Add(args.Substring(start));
            return parts;
        }

        static MemberInfo FindMember(Type type, string name)
        {
            FieldInfo f = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
            if (f != null && !f.IsInitOnly && !f.IsLiteral) return f;
            for (Type k = type; k != null; k = k.BaseType)
            {
                PropertyInfo p = k.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null && p.SetMethod != null && p.SetMethod.IsPublic && p.GetIndexParameters().Length == 0) return p;
            }
            for (Type k = type; k != null; k = k.BaseType)
            {
                FieldInfo nf = k.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (nf != null && nf.IsDefined(typeof(SerializeField), false)) return nf;
            }
            return null;
        }

        // ---- values ----

        static object Convert(string raw, Type type)
        {
            string s = Unquote(raw);
            if (type == typeof(string)) return s;
            if (type == typeof(int)) return int.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture);
            if (type == typeof(long)) return long.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture);
            if (type == typeof(float)) return ParseFloat(s);
            if (type == typeof(double)) return (double)ParseFloat(s);
            if (type == typeof(bool))
            {
                string l = s.ToLowerInvariant();
                if (l == "true" || l == "1") return true;
                if (l == "false" || l == "0") return false;
                throw new FormatException("not a bool");
            }
            if (type.IsEnum) return Enum.Parse(type, s, true);
            if (type == typeof(Vector3)) return ToVector3(s);
            if (type == typeof(Vector2))
            {
                float[] v = Floats(s, 2, 2);
                return new Vector2(v[0], v[1]);
            }
            if (type == typeof(Quaternion)) return Quaternion.Euler(ToVector3(s));
            if (type == typeof(Color)) return ToColor(s);
            if (type == typeof(Sprite))
            {
                float w, h;
                Size(s, out w, out h);
                return new Sprite(w, h);
            }
            if (type == typeof(Texture) || type == typeof(Texture2D))
            {
                float w, h;
                Size(s, out w, out h);
                return new Texture2D((int)w, (int)h);
            }
            if (type == typeof(TextAsset)) return Resources.Load<TextAsset>(s);
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                string[] items = SplitList(s);
                Array a = Array.CreateInstance(et, items.Length);
                for (int i = 0; i < items.Length; i++) a.SetValue(Convert(items[i], et), i);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                IList l = (IList)Activator.CreateInstance(type);
                foreach (string item in SplitList(s)) l.Add(Convert(item, et));
                return l;
            }
            throw new FormatException("values of type " + type.Name + " are not supported");
        }

        static string[] SplitList(string s)
        {
            if (s.Trim().Length == 0) return new string[0];
            string[] items = s.Split(';');
            for (int i = 0; i < items.Length; i++) items[i] = items[i].Trim();
            return items;
        }

        static void Size(string s, out float w, out float h)
        {
            w = h = 128f;
            int x = s.IndexOf('x');
            if (x <= 0) return;
            float a, b;
            if (float.TryParse(s.Substring(0, x), NumberStyles.Float, CultureInfo.InvariantCulture, out a)
                && float.TryParse(s.Substring(x + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out b))
            {
                w = a;
                h = b;
            }
        }

        static float ParseFloat(string s)
        {
            s = s.Trim();
            if (s.EndsWith("f") || s.EndsWith("F")) s = s.Substring(0, s.Length - 1);
            return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        static float ToFloat(string s, string file, int line)
        {
            try { return ParseFloat(s); }
            catch (Exception) { throw Error(file, line, "bad number '" + s + "'"); }
        }

        static float[] Floats(string s, int min, int max)
        {
            string[] parts = s.Split(',');
            if (parts.Length < min || parts.Length > max) throw new FormatException("expected " + min + (max > min ? ".." + max : "") + " numbers");
            float[] r = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++) r[i] = ParseFloat(parts[i]);
            return r;
        }

        static Vector3 ToVector3(string s)
        {
            float[] v = Floats(s, 2, 3);
            return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f);
        }

        static Vector3 ToVector3(string s, string file, int line)
        {
            try { return ToVector3(s); }
            catch (Exception e) { throw Error(file, line, "bad vector '" + s + "': " + e.Message); }
        }

        static Color ToColor(string s)
        {
            s = s.Trim();
            if (s.StartsWith("#"))
            {
                string hex = s.Substring(1);
                if (hex.Length != 6 && hex.Length != 8) throw new FormatException("expected #RRGGBB or #RRGGBBAA");
                float[] c = new float[4];
                c[3] = 1f;
                for (int i = 0; i < hex.Length / 2; i++)
                    c[i] = int.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture) / 255f;
                return new Color(c[0], c[1], c[2], c[3]);
            }
            float[] v = Floats(s, 3, 4);
            return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1f);
        }

        // ---- types ----

        static Type ResolveType(string name)
        {
            Type t;
            if (s_Types.TryGetValue(name, out t)) return t;
            if (!s_Loaded)
            {
                s_Loaded = true;
                Engine.TryLoad("DOTween");
                Engine.TryLoad("BlackHole");
            }
            Assembly[] assemblies = System.Linq.Enumerable.ToArray(UnityStandIn.Engine.Assemblies());
            if (name.IndexOf('.') >= 0) t = Search(assemblies, name);
            else
            {
                foreach (string ns in s_Namespaces)
                {
                    t = Search(assemblies, ns + "." + name);
                    if (t != null) break;
                }
                if (t == null) t = Search(assemblies, name);
            }
            if (t != null && !typeof(Component).IsAssignableFrom(t)) t = null;
            if (t != null) s_Types[name] = t;
            return t;
        }

        static Type Search(Assembly[] assemblies, string fullName)
        {
            foreach (Assembly a in assemblies)
            {
                if (a.IsDynamic) continue;
                Type t = a.GetType(fullName, false);
                if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
            }
            return null;
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): services (Random, Debug, PlayerPrefs, Application, QualitySettings,
// JsonUtility, the Android Java bridge) and UnityStandIn.Services.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so every run gives the same sequence until Services.Reset reseeds it,
        /// while Unity picks a different seed at each launch.
        /// </summary>
        internal static System.Random s_Rng = new System.Random(0);

        // An int in [min, max); min when max == min.
        public static int Range(int min, int max) => max == min ? min
            : max > min ? min + (int)(s_Rng.NextDouble() * ((long)max - min)) : min - (int)(s_Rng.NextDouble() * ((long)min - max));

        // A float in [min, max], both ends included.
        public static float Range(float min, float max) => min + (max - min) * (float)(s_Rng.Next(0, 16777217) / 16777216.0);
    }

    // Every call writes one line to standard error; standard output is never touched.
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message ?? "Null");
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + (message ?? "Null"));
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + (message ?? "Null"));
        /// <summary>
        /// Only the type name and message are written, with no stack trace, unlike Unity, which
        /// logs the exception's stack trace as well.
        /// </summary>
        public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
    }

    // Kept in a JSON file ({"ints":{},"strings":{}}), written on every change.
    public static class PlayerPrefs
    {
        static string s_File;
        static JsonObject s_Root;

        internal static void Open(string file)
        {
            s_File = file ?? Environment.GetEnvironmentVariable("UNITY_PREFS_FILE") ?? Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "BlackHole", "prefs.json");
            try { s_Root = JsonNode.Parse(File.ReadAllText(s_File)) as JsonObject; }
            catch (Exception) { s_Root = null; }
            s_Root = s_Root ?? new JsonObject();
        }

        static JsonObject Table(string name)
        {
            if (s_Root == null) Open(null);
            return s_Root[name] as JsonObject ?? (JsonObject)(s_Root[name] = new JsonObject());
        }

        public static int GetInt(string key, int defaultValue = 0) => Table("ints")[key]?.GetValue<int>() ?? defaultValue;
        public static string GetString(string key, string defaultValue) => Table("strings")[key]?.GetValue<string>() ?? defaultValue;

        /// <summary>
        /// The whole file is written at once on each call, while Unity keeps changes in memory
        /// until PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Table("ints").Remove(key);
            Table("strings")[key] = value ?? "";
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(s_File)));
            File.WriteAllText(s_File, s_Root.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum SystemLanguage { Chinese = 6, English = 10, ChineseTraditional = 41, Unknown = 42 }
    public enum LightShadows { None = 0, Soft = 2 }

    public static class Application
    {
        public static RuntimePlatform platform => UnityStandIn.Services.Platform;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        // Follows the machine's culture; the invariant culture counts as English.
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                string name = c.Name.ToLowerInvariant();
                return c.TwoLetterISOLanguageName == "zh"
                    ? name.Contains("hant") || name.EndsWith("-tw") || name.EndsWith("-hk") || name.EndsWith("-mo") ? SystemLanguage.ChineseTraditional : SystemLanguage.Chinese
                    : c.TwoLetterISOLanguageName == "en" || name.Length == 0 ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }
    }

    public static class QualitySettings
    {
        internal static int s_Level = 5;
        public static void SetQualityLevel(int index) => s_Level = Math.Clamp(index, 0, 5);
    }

    // Public fields (of [Serializable] types and lists of them), not properties;
    // null strings and lists are written and read as empty, as Unity does.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } },
        };

        /// <summary>
        /// A null obj throws here on GetType, while Unity's JsonUtility.ToJson(null) returns an
        /// empty string.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), s_Options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, s_Options);

        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !Serializable(f.FieldType, true)) continue;
                    Type ft = f.FieldType;
                    Func<object> empty = ft == typeof(string) ? () => "" : ft.IsArray ? () => Array.CreateInstance(ft.GetElementType(), 0)
                        : ft.IsGenericType ? () => Activator.CreateInstance(ft) : () => null;
                    JsonPropertyInfo p = info.CreateJsonPropertyInfo(ft, f.Name);
                    p.Get = o => f.GetValue(o) ?? empty();
                    p.Set = (o, v) => f.SetValue(o, v ?? empty());
                    info.Properties.Add(p);
                }
        }

        static bool Serializable(Type t, bool collection) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string)
            || (t.IsArray ? collection && Serializable(t.GetElementType(), false)
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? collection && Serializable(t.GetGenericArguments()[0], false)
            : t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System") && !typeof(Object).IsAssignableFrom(t));
    }

    // A plain stand-in for the device's Java bridge: every call is logged to standard error and returns the type's default.
    public class AndroidJavaObject
    {
        readonly string m_Name;

        internal AndroidJavaObject(string name) { m_Name = name; }

        protected static void Log(string line) => Debug.Log("[AndroidJava] " + line);

        static string Arg(object a) => a == null ? "null" : a is string ? "\"" + a + "\"" : a is bool b ? (b ? "true" : "false")
            : a is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : a.ToString();

        public void CallStatic(string methodName, params object[] args) => Log(m_Name + "." + methodName + "(" + string.Join(", ", args.Select(Arg)) + ")");

        public T CallStatic<T>(string methodName, params object[] args)
        {
            CallStatic(methodName, args);
            return default;
        }

        public T GetStatic<T>(string fieldName)
        {
            Log(m_Name + "." + fieldName);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(m_Name + "." + fieldName) : default;
        }

        public override string ToString() => m_Name;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) => Log("class " + className);
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}

namespace UnityStandIn
{
    using UnityEngine;

    // Settings and reset of the stand-in's services (never used by the game itself).
    public static class Services
    {
        static RuntimePlatform? s_Platform;

        // Points PlayerPrefs at prefsFile (null: UNITY_PREFS_FILE or the user's default file) and loads it; reseeds Random.
        public static void Reset(string prefsFile, int seed)
        {
            PlayerPrefs.Open(prefsFile);
            Random.s_Rng = new System.Random(seed);
            s_Platform = null;
            QualitySettings.s_Level = 5;
        }

        // Application.platform: LinuxPlayer unless UNITY_PLATFORM names another (e.g. Android) or this is set.
        public static RuntimePlatform Platform
        {
            get => s_Platform ?? (Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), true, out RuntimePlatform p) ? p : RuntimePlatform.LinuxPlayer);
            set => s_Platform = value;
        }
    }
}

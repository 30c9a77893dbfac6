// Stand-in for the Unity engine (UnityEngine): services (Random, Debug, PlayerPrefs, Application, QualitySettings, Handheld) and UnityStandIn.Services.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random(0);

        public static void InitState(int seed) { rng = new System.Random(seed); }

        /// <summary>An int in [min, max); min when max == min.</summary>
        public static int Range(int min, int max)
        {
            if (max == min) return min;
            if (max > min) return min + (int)(rng.NextDouble() * ((long)max - min));
            return min - (int)(rng.NextDouble() * ((long)min - max));
        }

        /// <summary>A float in [min, max], both ends included.</summary>
        public static float Range(float min, float max)
        {
            float t = (float)(rng.Next(0, 16777217) / 16777216.0);
            return min + (max - min) * t;
        }

        public static float value { get { return Range(0f, 1f); } }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = rng.NextDouble() * 2 * Math.PI;
                double r = Math.Sqrt(rng.NextDouble());
                return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r));
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do
                {
                    v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                } while (v.sqrMagnitude > 1f);
                return v;
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                Vector3 v;
                do { v = insideUnitSphere; } while (v.sqrMagnitude < 1e-6f);
                return v.normalized;
            }
        }

        public static Quaternion rotation
        {
            get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); }
        }
    }

    /// <summary>Every call writes one line to standard error; standard output is never touched.</summary>
    public static class Debug
    {
        static readonly object sync = new object();

        static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (sync) { Console.Error.WriteLine(prefix + text); }
        }

        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
        public static void LogException(Exception exception)
        {
            Write("Exception: ", exception == null ? null : (exception.GetType().Name + ": " + exception.Message).Replace('\n', ' '));
        }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
    }

    /// <summary>
    /// Kept in a JSON file ({"ints":{},"floats":{},"strings":{}}), written on every change and on Save.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly object sync = new object();
        static string file;
        static Dictionary<string, int> ints;
        static Dictionary<string, float> floats;
        static Dictionary<string, string> strings;

        internal static string DefaultFile
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("UNITY_PREFS_FILE");
                if (!string.IsNullOrEmpty(env)) return Path.GetFullPath(env);
                string home = Environment.GetEnvironmentVariable("HOME");
                if (string.IsNullOrEmpty(home)) home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                return Path.Combine(home, ".config", "unity3d", "BlackHole", "prefs.json");
            }
        }

        internal static string FilePath
        {
            get { lock (sync) { return file ?? DefaultFile; } }
        }

        /// <summary>Points the store at a file (null = default) and loads what it holds.</summary>
        internal static void Open(string path)
        {
            lock (sync)
            {
                file = string.IsNullOrEmpty(path) ? DefaultFile : Path.GetFullPath(path);
                ints = new Dictionary<string, int>();
                floats = new Dictionary<string, float>();
                strings = new Dictionary<string, string>();
                if (!File.Exists(file)) return;
                try
                {
                    JsonNode root = JsonNode.Parse(File.ReadAllText(file));
                    if (root is JsonObject o)
                    {
                        if (o["ints"] is JsonObject i) foreach (var kv in i) ints[kv.Key] = kv.Value.GetValue<int>();
                        if (o["floats"] is JsonObject f) foreach (var kv in f) floats[kv.Key] = kv.Value.GetValue<float>();
                        if (o["strings"] is JsonObject s) foreach (var kv in s) strings[kv.Key] = kv.Value == null ? "" : kv.Value.GetValue<string>();
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("PlayerPrefs: could not read " + file + ": " + e.Message);
                }
            }
        }

        static void Ensure()
        {
            if (ints == null) Open(null);
        }

        static void Write()
        {
            var root = new JsonObject();
            var i = new JsonObject();
            foreach (var kv in ints) i[kv.Key] = kv.Value;
            var f = new JsonObject();
            foreach (var kv in floats) f[kv.Key] = kv.Value;
            var s = new JsonObject();
            foreach (var kv in strings) s[kv.Key] = kv.Value;
            root["ints"] = i;
            root["floats"] = f;
            root["strings"] = s;
            try
            {
                string dir = Path.GetDirectoryName(file);
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                string tmp = file + ".tmp";
                File.WriteAllText(tmp, root.ToJsonString(new JsonSerializerOptions
                {
                    WriteIndented = true,
                    Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
                }));
                File.Move(tmp, file, true);
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: could not write " + file + ": " + e.Message);
            }
        }

        static void RemoveKey(string key)
        {
            ints.Remove(key);
            floats.Remove(key);
            strings.Remove(key);
        }

        public static void SetInt(string key, int value)
        {
            lock (sync) { Ensure(); RemoveKey(key); ints[key] = value; Write(); }
        }
        public static int GetInt(string key, int defaultValue)
        {
            lock (sync) { Ensure(); int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
        }
        public static int GetInt(string key) { return GetInt(key, 0); }

        public static void SetFloat(string key, float value)
        {
            lock (sync) { Ensure(); RemoveKey(key); floats[key] = value; Write(); }
        }
        public static float GetFloat(string key, float defaultValue)
        {
            lock (sync) { Ensure(); float v; return floats.TryGetValue(key, out v) ? v : defaultValue; }
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static void SetString(string key, string value)
        {
            lock (sync) { Ensure(); RemoveKey(key); strings[key] = value ?? ""; Write(); }
        }
        public static string GetString(string key, string defaultValue)
        {
            lock (sync) { Ensure(); string v; return strings.TryGetValue(key, out v) ? v : defaultValue; }
        }
        public static string GetString(string key) { return GetString(key, ""); }

        public static bool HasKey(string key)
        {
            lock (sync) { Ensure(); return ints.ContainsKey(key) || floats.ContainsKey(key) || strings.ContainsKey(key); }
        }
        public static void DeleteKey(string key)
        {
            lock (sync) { Ensure(); RemoveKey(key); Write(); }
        }
        public static void DeleteAll()
        {
            lock (sync) { Ensure(); ints.Clear(); floats.Clear(); strings.Clear(); Write(); }
        }
        public static void Save()
        {
            lock (sync) { Ensure(); Write(); }
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17,
    }

    public enum SystemLanguage
    {
        Afrikaans = 0,
        Arabic = 1,
        Basque = 2,
        Belarusian = 3,
        Bulgarian = 4,
        Catalan = 5,
        Chinese = 6,
        Czech = 7,
        Danish = 8,
        Dutch = 9,
        English = 10,
        Estonian = 11,
        Faroese = 12,
        Finnish = 13,
        French = 14,
        German = 15,
        Greek = 16,
        Hebrew = 17,
        Hungarian = 18,
        Icelandic = 19,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Latvian = 24,
        Lithuanian = 25,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Romanian = 29,
        Russian = 30,
        SerboCroatian = 31,
        Slovak = 32,
        Slovenian = 33,
        Spanish = 34,
        Swedish = 35,
        Thai = 36,
        Turkish = 37,
        Ukrainian = 38,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42,
    }

    public enum LightShadows
    {
        None = 0,
        Hard = 1,
        Soft = 2,
    }

    public static class Application
    {
        internal static int frameRate = -1;
        internal static bool background;

        public static RuntimePlatform platform { get { return UnityStandIn.Services.Platform; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform
        {
            get { RuntimePlatform p = platform; return p == RuntimePlatform.Android || p == RuntimePlatform.IPhonePlayer; }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                if (UnityStandIn.Services.Language.HasValue) return UnityStandIn.Services.Language.Value;
                return UnityStandIn.Services.LanguageOf(CultureInfo.CurrentUICulture);
            }
        }

        public static int targetFrameRate { get { return frameRate; } set { frameRate = value; } }
        public static bool runInBackground { get { return background; } set { background = value; } }

        public static string persistentDataPath
        {
            get
            {
                string dir = Path.Combine(Path.GetDirectoryName(PlayerPrefs.FilePath), "data");
                try { Directory.CreateDirectory(dir); } catch (Exception) { }
                return dir;
            }
        }
        public static string temporaryCachePath
        {
            get
            {
                string dir = Path.Combine(Path.GetTempPath(), "unity3d-BlackHole");
                try { Directory.CreateDirectory(dir); } catch (Exception) { }
                return dir;
            }
        }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "com.soul.blackhole"; } }
        public static string productName { get { return "BlackHole"; } }
        public static string companyName { get { return "Soul"; } }
        public static string unityVersion { get { return "2018.4.0f1"; } }

        public static void OpenURL(string url)
        {
            Debug.Log("[Application] OpenURL(" + url + ")");
        }

        public static void Quit()
        {
            Debug.Log("[Application] Quit()");
            UnityStandIn.Services.QuitRequested = true;
            Action handler = UnityStandIn.Services.OnQuit;
            if (handler != null) handler();
        }
    }

    public static class QualitySettings
    {
        static readonly string[] levelNames = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        internal const int DefaultLevel = 5;
        static int level = DefaultLevel;

        public static string[] names { get { return (string[])levelNames.Clone(); } }
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = Mathf.Clamp(index, 0, levelNames.Length - 1);
        }
        internal static void Reset() { level = DefaultLevel; }
    }

    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("[Handheld] Vibrate()"); }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1,
        TwoSided = 2,
        ShadowsOnly = 3,
    }
}

namespace UnityStandIn
{
    using UnityEngine;

    /// <summary>Settings and reset of the stand-in's services (never used by the game itself).</summary>
    public static class Services
    {
        static RuntimePlatform? platform;

        /// <summary>
        /// Points PlayerPrefs at prefsFile (null = the user's default file, or UNITY_PREFS_FILE) and
        /// loads what that file holds (pass a new path for a fresh store); reseeds Random; restores
        /// the platform, language, quality level, target frame rate and quit flag.
        /// </summary>
        public static void Reset(string prefsFile, int seed)
        {
            PlayerPrefs.Open(prefsFile);
            Random.InitState(seed);
            platform = null;
            Language = null;
            Application.frameRate = -1;
            Application.background = false;
            QualitySettings.Reset();
            QuitRequested = false;
        }

        /// <summary>Application.platform: LinuxPlayer unless UNITY_PLATFORM names another (e.g. Android) or this is set.</summary>
        public static RuntimePlatform Platform
        {
            get
            {
                if (platform.HasValue) return platform.Value;
                string env = Environment.GetEnvironmentVariable("UNITY_PLATFORM");
                RuntimePlatform p;
                if (!string.IsNullOrEmpty(env) && Enum.TryParse(env.Trim(), true, out p)) return p;
                return RuntimePlatform.LinuxPlayer;
            }
            set { platform = value; }
        }

        /// <summary>Overrides Application.systemLanguage when set; null follows the machine's culture.</summary>
        public static SystemLanguage? Language { get; set; }

        /// <summary>The file PlayerPrefs is kept in.</summary>
        public static string PrefsFile { get { return PlayerPrefs.FilePath; } }

        /// <summary>Set by Application.Quit().</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>Called by Application.Quit(), after QuitRequested is set.</summary>
        public static Action OnQuit { get; set; }

        public static SystemLanguage LanguageOf(CultureInfo culture)
        {
            if (culture == null || culture.Name.Length == 0) return SystemLanguage.English;
            string name = culture.Name.ToLowerInvariant();
            string two = culture.TwoLetterISOLanguageName.ToLowerInvariant();
            if (two == "zh")
            {
                if (name.Contains("hant") || name.EndsWith("-tw") || name.EndsWith("-hk") || name.EndsWith("-mo"))
                    return SystemLanguage.ChineseTraditional;
                return SystemLanguage.Chinese;
            }
            switch (two)
            {
                case "af": return SystemLanguage.Afrikaans;
                case "ar": return SystemLanguage.Arabic;
                case "eu": return SystemLanguage.Basque;
                case "be": return SystemLanguage.Belarusian;
                case "bg": return SystemLanguage.Bulgarian;
                case "ca": return SystemLanguage.Catalan;
                case "cs": return SystemLanguage.Czech;
                case "da": return SystemLanguage.Danish;
                case "nl": return SystemLanguage.Dutch;
                case "en": return SystemLanguage.English;
                case "et": return SystemLanguage.Estonian;
                case "fo": return SystemLanguage.Faroese;
                case "fi": return SystemLanguage.Finnish;
                case "fr": return SystemLanguage.French;
                case "de": return SystemLanguage.German;
                case "el": return SystemLanguage.Greek;
                case "he": return SystemLanguage.Hebrew;
                case "hu": return SystemLanguage.Hungarian;
                case "is": return SystemLanguage.Icelandic;
                case "id": return SystemLanguage.Indonesian;
                case "it": return SystemLanguage.Italian;
                case "ja": return SystemLanguage.Japanese;
                case "ko": return SystemLanguage.Korean;
                case "lv": return SystemLanguage.Latvian;
                case "lt": return SystemLanguage.Lithuanian;
                case "nb": case "nn": case "no": return SystemLanguage.Norwegian;
                case "pl": return SystemLanguage.Polish;
                case "pt": return SystemLanguage.Portuguese;
                case "ro": return SystemLanguage.Romanian;
                case "ru": return SystemLanguage.Russian;
                case "hr": case "sr": case "bs": return SystemLanguage.SerboCroatian;
                case "sk": return SystemLanguage.Slovak;
                case "sl": return SystemLanguage.Slovenian;
                case "es": return SystemLanguage.Spanish;
                case "sv": return SystemLanguage.Swedish;
                case "th": return SystemLanguage.Thai;
                case "tr": return SystemLanguage.Turkish;
                case "uk": return SystemLanguage.Ukrainian;
                case "vi": return SystemLanguage.Vietnamese;
                case "iv": return SystemLanguage.English;
            }
            return SystemLanguage.Unknown;
        }
    }
}

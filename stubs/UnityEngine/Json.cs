// Stand-in for the Unity engine (UnityEngine): JsonUtility, handed on to System.Text.Json with Unity's field rules.
#pragma warning disable SYSLIB0050 // Unity's own rule is the [Serializable] / [NonSerialized] flag
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    /// <summary>
    /// Serializes fields only, as Unity does: public instance fields and private ones marked
    /// [SerializeField]; not static, readonly, [NonSerialized] fields, nor properties, nor fields of
    /// types Unity cannot serialize (dictionaries, non-[Serializable] classes, interfaces).
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions compact = MakeOptions(false);
        static readonly JsonSerializerOptions pretty = MakeOptions(true);

        static JsonSerializerOptions MakeOptions(bool indented)
        {
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(UnityFieldsOnly);
            var o = new JsonSerializerOptions
            {
                IncludeFields = true,
                WriteIndented = indented,
                IndentSize = 4,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
                NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals,
                ReadCommentHandling = JsonCommentHandling.Skip,
                AllowTrailingCommas = true,
                TypeInfoResolver = resolver,
            };
            return o;
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            Type t = obj.GetType();
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || typeof(IEnumerable).IsAssignableFrom(t))
                throw new ArgumentException("JSON must represent an object type.");
            return JsonSerializer.Serialize(obj, t, prettyPrint ? pretty : compact);
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (type == null) throw new ArgumentNullException("type");
            if (string.IsNullOrWhiteSpace(json)) throw new ArgumentException("JSON parse error: The document is empty.");
            try
            {
                return JsonSerializer.Deserialize(json, type, compact);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            catch (NotSupportedException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        /// <summary>Sets the fields named in the JSON on an existing object; the others keep their values.</summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException("objectToOverwrite");
            if (string.IsNullOrWhiteSpace(json)) throw new ArgumentException("JSON parse error: The document is empty.");
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    FieldInfo f = FindField(objectToOverwrite.GetType(), p.Name);
                    if (f == null || !IsUnityField(f)) continue;
                    try { f.SetValue(objectToOverwrite, p.Value.Deserialize(f.FieldType, compact)); }
                    catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
                }
            }
        }

        static FieldInfo FindField(Type t, string name)
        {
            for (; t != null && t != typeof(object); t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }

        static bool HasAttribute(MemberInfo m, string name)
        {
            foreach (object a in m.GetCustomAttributes(true))
                if (a.GetType().Name == name) return true;
            return false;
        }

        static bool IsUnityField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral) return false;
            if ((f.Attributes & FieldAttributes.NotSerialized) != 0) return false;
            if (!f.IsPublic && !HasAttribute(f, "SerializeField") && !HasAttribute(f, "SerializeFieldAttribute")) return false;
            if (f.Name.Contains("<")) return false; // compiler-made backing field
            return IsSerializableType(f.FieldType, true);
        }

        static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (t.IsArray)
                return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
            if (t.IsInterface || t.IsAbstract || t.IsPointer) return false;
            // dictionaries, DateTime and the like: Unity leaves them out
            if (t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."))) return false;
            if (IsEngineObject(t)) return false; // Unity writes only an instance id; left out here
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        static bool IsEngineObject(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.FullName == "UnityEngine.Object") return true;
            return false;
        }

        static void UnityFieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            var keep = new List<JsonPropertyInfo>();
            foreach (JsonPropertyInfo p in info.Properties)
            {
                FieldInfo f = p.AttributeProvider as FieldInfo;
                if (f != null && IsUnityField(f)) keep.Add(p);
            }
            // private [SerializeField] fields, base classes included
            var seen = new HashSet<string>();
            foreach (JsonPropertyInfo p in keep) seen.Add(p.Name);
            for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsUnityField(f) || seen.Contains(f.Name)) continue;
                    seen.Add(f.Name);
                    FieldInfo field = f;
                    JsonPropertyInfo p = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
                    p.Get = o => field.GetValue(o);
                    p.Set = (o, v) => field.SetValue(o, v);
                    keep.Add(p);
                }
            }
            info.Properties.Clear();
            foreach (JsonPropertyInfo p in keep)
            {
                EmptyForNull(p);
                info.Properties.Add(p);
            }
        }

        // Unity has no null strings, lists or arrays in its data: they are written and read as empty.
        static void EmptyForNull(JsonPropertyInfo p)
        {
            Type t = p.PropertyType;
            Func<object> empty;
            if (t == typeof(string)) empty = () => "";
            else if (t.IsArray) empty = () => Array.CreateInstance(t.GetElementType(), 0);
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) empty = () => Activator.CreateInstance(t);
            else return;
            Func<object, object> get = p.Get;
            Action<object, object> set = p.Set;
            if (get != null) p.Get = o => get(o) ?? empty();
            if (set != null) p.Set = (o, v) => set(o, v ?? empty());
        }
    }
}

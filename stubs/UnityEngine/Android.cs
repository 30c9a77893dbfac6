// Stand-in for the Unity engine (UnityEngine): the Android Java bridge, which only logs each call to standard error.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// A plain stand-in for the device's Java bridge: every call writes one line to standard error
    /// ("[AndroidJava] com.x.Y.method(args)") and returns the type's default; asking for an
    /// AndroidJavaObject gives a new one named after the member, so chained calls keep logging.
    /// Constructors never throw.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
            : this(className, false)
        {
            Log("new " + this.className + "(" + FormatArgs(args) + ")");
        }

        internal AndroidJavaObject(string className, bool quiet)
        {
            this.className = className ?? "null";
        }

        internal string ClassName { get { return className; } }

        public void Call(string methodName, params object[] args)
        {
            Log(className + "." + methodName + "(" + FormatArgs(args) + ")");
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Log(className + "." + methodName + "(" + FormatArgs(args) + ")");
            return Result<ReturnType>(className + "." + methodName + "()");
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Log(className + "." + methodName + "(" + FormatArgs(args) + ")");
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            Log(className + "." + methodName + "(" + FormatArgs(args) + ")");
            return Result<ReturnType>(className + "." + methodName + "()");
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            Log(className + "." + fieldName);
            return Result<FieldType>(className + "." + fieldName);
        }

        public void Set<FieldType>(string fieldName, FieldType val)
        {
            Log(className + "." + fieldName + " = " + FormatArg(val));
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Log(className + "." + fieldName);
            return Result<FieldType>(className + "." + fieldName);
        }

        public void SetStatic<FieldType>(string fieldName, FieldType val)
        {
            Log(className + "." + fieldName + " = " + FormatArg(val));
        }

        public void Dispose()
        {
        }

        public override string ToString() { return className; }

        static T Result<T>(string name)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name, true);
            if (typeof(T) == typeof(AndroidJavaClass)) return (T)(object)new AndroidJavaClass(name, true);
            return default(T);
        }

        internal static void Log(string line)
        {
            Debug.Log("[AndroidJava] " + line);
        }

        static string FormatArgs(object[] args)
        {
            if (args == null || args.Length == 0) return "";
            var sb = new StringBuilder();
            for (int i = 0; i < args.Length; i++)
            {
                if (i > 0) sb.Append(", ");
                sb.Append(FormatArg(args[i]));
            }
            return sb.ToString();
        }

        static string FormatArg(object a)
        {
            if (a == null) return "null";
            if (a is string) return "\"" + a + "\"";
            if (a is bool) return (bool)a ? "true" : "false";
            if (a is IFormattable) return ((IFormattable)a).ToString(null, CultureInfo.InvariantCulture);
            if (a is AndroidJavaObject) return a.ToString();
            if (a is IEnumerable)
            {
                var sb = new StringBuilder("[");
                bool first = true;
                foreach (object e in (IEnumerable)a)
                {
                    if (!first) sb.Append(", ");
                    sb.Append(FormatArg(e));
                    first = false;
                }
                return sb.Append("]").ToString();
            }
            return a.ToString();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className, true)
        {
            Log("class " + ClassName);
        }

        internal AndroidJavaClass(string className, bool quiet)
            : base(className, quiet)
        {
        }
    }
}

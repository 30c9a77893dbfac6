// Stand-in for the Unity engine (UnityEngine): value types (Vector2, Vector3, Quaternion, Color, Rect) and Mathf.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Rad2Deg = 180f / (float)Math.PI;
        public static float Abs(float f) => Math.Abs(f);
        public static float Min(float a, float b) => a < b ? a : b;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    [Serializable]
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    [Serializable]
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 left => new Vector3(-1f, 0f, 0f);

        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        /// <summary>
        /// Internal here, so game code cannot call it, unlike Unity, whose Vector3.Cross is public.
        /// </summary>
        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 9.99999944E-11f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && x == v.x && y == v.y && z == v.z;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
    }

    [Serializable]
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        static Quaternion Axis(float degrees, float ax, float ay, float az)
        {
            double h = degrees * ((float)Math.PI / 180f) * 0.5;
            float s = (float)Math.Sin(h), c = (float)Math.Cos(h);
            return new Quaternion(ax * s, ay * s, az * s, c);
        }

        // Unity's order: about Z, then X, then Y.
        public static Quaternion Euler(Vector3 e) => Axis(e.y, 0, 1, 0) * Axis(e.x, 1, 0, 0) * Axis(e.z, 0, 0, 1);

        public Vector3 eulerAngles
        {
            get
            {
                float n = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
                double qx = x / n, qy = y / n, qz = z / n, qw = w / n;
                double sx = Math.Clamp(-2 * (qy * qz - qw * qx), -1, 1);
                double m00 = 1 - 2 * (qy * qy + qz * qz), m20 = 2 * (qx * qz - qw * qy);
                bool free = Math.Abs(sx) < 0.9999999;
                return new Vector3(Wrap(Math.Asin(sx)),
                    Wrap(free ? Math.Atan2(2 * (qx * qz + qw * qy), 1 - 2 * (qx * qx + qy * qy)) : Math.Atan2(-m20, m00)),
                    Wrap(free ? Math.Atan2(2 * (qx * qy + qw * qz), 1 - 2 * (qx * qx + qz * qz)) : 0));
            }
        }

        static float Wrap(double radians)
        {
            double d = radians * (180.0 / Math.PI) % 360.0;
            float f = (float)(d < 0 ? d + 360.0 : d);
            return f >= 360f || Math.Abs(f) < 1e-4f || Math.Abs(f - 360f) < 1e-4f ? 0f : f;
        }

        // With the world up: the turn about Y, then the tilt about X; no roll.
        public static Quaternion LookRotation(Vector3 f) => Euler(new Vector3(
            (float)(Math.Atan2(-f.y, Math.Sqrt(f.x * f.x + f.z * f.z)) * 180 / Math.PI), (float)(Math.Atan2(f.x, f.z) * 180 / Math.PI), 0f));

        static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        internal static Quaternion Inverse(Quaternion q)
        {
            float n = Dot(q, q);
            return n <= 0f ? identity : new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            if (Dot(a, b) < 0f) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            var q = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
            float m = (float)Math.Sqrt(Dot(q, q));
            return m < 1e-9f ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        public static Quaternion operator *(Quaternion l, Quaternion r) => new Quaternion(
            l.w * r.x + l.x * r.w + l.y * r.z - l.z * r.y,
            l.w * r.y + l.y * r.w + l.z * r.x - l.x * r.z,
            l.w * r.z + l.z * r.w + l.x * r.y - l.y * r.x,
            l.w * r.w - l.x * r.x - l.y * r.y - l.z * r.z);

        // v' = v + 2w(u x v) + 2u x (u x v), u = (x, y, z)
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            if (q.x == 0f && q.y == 0f && q.z == 0f) return v;
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2f;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    [Serializable]
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1f, 1f, 1f, 1f);
    }

    [Serializable]
    public struct Rect
    {
        public float width, height;
        /// <summary>
        /// This holds only a size: there is no x or y, and the constructor is internal, unlike
        /// Unity's public Rect(x, y, width, height).
        /// </summary>
        internal Rect(float width, float height) { this.width = width; this.height = height; }
    }
}

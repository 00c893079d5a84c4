// A plain stand-in for the Unity engine's maths types, not Unity itself: the members the game's scripts call,
// computed for real.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 forward => new Vector3(0, 0, 1);

        public Vector3 normalized {
            get {
                float length = MathF.Sqrt(x * x + y * y + z * z);
                return length > 1E-05f ? this / length : new Vector3();
            }
        }

        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        /// <summary>
        /// Unity's Vector3 == treats vectors closer than about 1e-5 as equal. This stub compares
        /// exactly, as its Equals does too.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Rect
    {
        public float width, height;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color HSVToRGB(float H, float S, float V)
        {
            float h = (H - MathF.Floor(H)) * 6, f = h - MathF.Floor(h);
            float p = V * (1 - S), q = V * (1 - S * f), t = V * (1 - S * (1 - f));
            switch ((int)h) {
                case 0: return new Color(V, t, p, 1);
                case 1: return new Color(q, V, p, 1);
                case 2: return new Color(p, V, t, 1);
                case 3: return new Color(p, q, V, 1);
                case 4: return new Color(t, p, V, 1);
                default: return new Color(V, p, q, 1);
            }
        }
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;

        public static float Sin(float f) => MathF.Sin(f);
        public static float Abs(float f) => MathF.Abs(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        // Both ends included.
        public static float Range(float min, float max) => min + (max - min) * (float)(random.Next() / (double)(int.MaxValue - 1));

        // max excluded.
        public static int Range(int min, int max) => random.Next(min, max);
    }
}

// A stand-in for the Unity engine, not Unity: the vector, colour and random types the game uses.
using System;

namespace UnityEngine {

    public struct Vector2 {
        public float x, y;

        public Vector2 (float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2 (0, 0);

        public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
        public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2 (a.x - b.x, a.y - b.y);
        public static Vector2 operator * (Vector2 a, float d) => new Vector2 (a.x * d, a.y * d);
        public static Vector2 operator / (Vector2 a, float d) => new Vector2 (a.x / d, a.y / d);
        public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
        public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);

        public override string ToString () => $"({x:F2}, {y:F2})";
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3 (0, 0, 0);
        public static Vector3 one => new Vector3 (1, 1, 1);
        public static Vector3 right => new Vector3 (1, 0, 0);
        public static Vector3 forward => new Vector3 (0, 0, 1);

        public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp (t, 0, 1);

        public override string ToString () => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion {
        public float x, y, z, w;

        public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion (0, 0, 0, 1);

        public static Quaternion AngleAxis (float angle, Vector3 axis) {
            var half = angle * Mathf.Deg2Rad / 2;
            var s = (float) Math.Sin (half) / (float) Math.Sqrt (axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            return new Quaternion (axis.x * s, axis.y * s, axis.z * s, (float) Math.Cos (half));
        }

        public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public struct Color {
        public float r, g, b, a;

        public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color clear => new Color (0, 0, 0, 0);
        public static Color white => new Color (1, 1, 1);
        public static Color black => new Color (0, 0, 0);
        public static Color red => new Color (1, 0, 0);
        public static Color green => new Color (0, 1, 0);
        public static Color blue => new Color (0, 0, 1);

        public static Color Lerp (Color a, Color b, float t) {
            t = Mathf.Clamp (t, 0, 1);
            return new Color (a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public override string ToString () => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public struct Bounds {
        public Vector3 size;
        public Bounds (Vector3 size) { this.size = size; }
    }

    public static class Mathf {
        public const float Deg2Rad = (float) Math.PI / 180, Rad2Deg = 180 / (float) Math.PI;
        public static float Max (float a, float b) => Math.Max (a, b);
        public static float Clamp (float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Atan2 (float y, float x) => (float) Math.Atan2 (y, x);
    }

    public static class Random {
        private static System.Random random = new System.Random ();

        /// <summary>
        /// A seed gives System.Random's sequence here, not the sequence Unity gives for the same
        /// seed.
        /// </summary>
        public static void InitState (int seed) => random = new System.Random (seed);

        /// <summary>max is excluded.</summary>
        public static int Range (int min, int max) => min < max ? random.Next (min, max) : min;

        /// <summary>Both ends are included.</summary>
        public static float Range (float min, float max) => min + (float) (random.Next () / (double) (int.MaxValue - 1)) * (max - min);
    }
}

// Stand-in for Unity: vectors, rotations, colours and random numbers. The arithmetic is handed on
// to System.Numerics; Euler angles follow Unity's order (z, then x, then y) and read back in 0..360.
using System;
using N = System.Numerics.Vector3;
using Q = System.Numerics.Quaternion;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new(0f, 0f, 0f);
        public static Vector3 one => new(1f, 1f, 1f);
        public static Vector3 up => new(0f, 1f, 0f);
        public static Vector3 forward => new(0f, 0f, 1f);

        public float magnitude => ((N)this).Length();
        public Vector3 normalized => magnitude > 1e-5f ? N.Normalize(this) : zero;

        public static implicit operator N(Vector3 v) => new(v.x, v.y, v.z);
        public static implicit operator Vector3(N v) => new(v.X, v.Y, v.Z);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => (N)a + (N)b;
        public static Vector3 operator -(Vector3 a, Vector3 b) => (N)a - (N)b;
        public static Vector3 operator -(Vector3 v) => -(N)v;
        public static Vector3 operator *(Vector3 v, float f) => (N)v * f;
        public static Vector3 operator *(float f, Vector3 v) => (N)v * f;
        public static Vector3 operator /(Vector3 v, float f) => (N)v / f;

        public static float Distance(Vector3 a, Vector3 b) => N.Distance(a, b);
        public static Vector3 Scale(Vector3 a, Vector3 b) => (N)a * b;
        internal static Vector3 Inverse(Vector3 v) => N.One / v;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => N.Lerp(a, b, Mathf.Clamp01(t));

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new(0f, 0f, 0f, 1f);

        public static implicit operator Q(Quaternion q) => new(q.x, q.y, q.z, q.w);
        public static implicit operator Quaternion(Q q) => new(q.X, q.Y, q.Z, q.W);

        public static Quaternion operator *(Quaternion a, Quaternion b) => (Q)a * (Q)b;
        public static Vector3 operator *(Quaternion q, Vector3 v) => N.Transform(v, q);

        public static Quaternion Euler(float x, float y, float z) => Q.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad);
        public static Quaternion AngleAxis(float angle, Vector3 axis) => Q.CreateFromAxisAngle(axis.normalized, angle * Mathf.Deg2Rad);
        public static Quaternion Inverse(Quaternion q) => Q.Inverse(q);

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            if (forward.magnitude < 1e-5f) return identity;

            N f = forward.normalized;
            N right = N.Cross(upwards, f);
            // Looking straight along the up axis: any right angle to it will do.
            if (right.Length() < 1e-5f) right = N.Cross(N.UnitZ, f);
            right = N.Normalize(right);
            N u = N.Cross(f, right);

            return Q.CreateFromRotationMatrix(new System.Numerics.Matrix4x4(
                right.X, right.Y, right.Z, 0f, u.X, u.Y, u.Z, 0f, f.X, f.Y, f.Z, 0f, 0f, 0f, 0f, 1f));
        }

        public Vector3 eulerAngles => new(
            Degrees(MathF.Asin(Math.Clamp(2f * (w * x - y * z), -1f, 1f))),
            Degrees(MathF.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y))),
            Degrees(MathF.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z))));

        private static float Degrees(float radians) => (radians * Mathf.Rad2Deg % 360f + 360f) % 360f;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new(1f, 1f, 1f);
        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Sqrt(float f) => MathF.Sqrt(f);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float Acos(float f) => MathF.Acos(f);
        public static float Round(float f) => MathF.Round(f);
        public static int RoundToInt(float f) => (int)MathF.Round(f);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        /// <summary>The shortest turn from current to target, from -180 to 180 degrees.</summary>
        public static float DeltaAngle(float current, float target) => ((target - current) % 360f + 540f) % 360f - 180f;
        /// <summary>
        /// Only int Min and Max exist here; Unity also has float and array overloads.
        /// </summary>
        public static int Min(int a, int b) => Math.Min(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
    }

    public static class Random
    {
        private static System.Random _random = new();

        public static void InitState(int seed) => _random = new System.Random(seed);

        /// <summary>
        /// NextDouble never returns 1, so this lies in [0, 1), unlike Unity's value, which includes
        /// 1.
        /// </summary>
        public static float value => (float)_random.NextDouble();

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int minInclusive, int maxExclusive) => minInclusive < maxExclusive ? _random.Next(minInclusive, maxExclusive) : minInclusive;

        /// <summary>
        /// Built on value, so maxInclusive is never reached here, unlike Unity, where the float
        /// Range can return the maximum.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + value * (maxInclusive - minInclusive);
    }
}

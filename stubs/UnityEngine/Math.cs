// Stand-in for the Unity engine (not Unity itself): vectors, rotations, colours and the maths
// helpers the game calls, handing the maths on to System.Numerics.
using System;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 right => new Vector2(1, 0);

        public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        internal Vector3(Numerics.Vector3 v) : this(v.X, v.Y, v.Z)
        {
        }

        internal Numerics.Vector3 Numeric => new Numerics.Vector3(x, y, z);

        internal Vector3 Reciprocal() => new Vector3(Numerics.Vector3.One / Numeric);

        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.Numeric * b.Numeric);

        public static float Distance(Vector3 a, Vector3 b) => Numerics.Vector3.Distance(a.Numeric, b.Numeric);

        /// <summary>
        /// A vector too short to have a direction normalizes to zero, as in Unity.
        /// </summary>
        public static Vector3 Normalize(Vector3 v)
        {
            var length = v.Numeric.Length();
            return length > 1e-5f ? new Vector3(v.Numeric / length) : zero;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.Numeric + b.Numeric);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.Numeric - b.Numeric);
        public static Vector3 operator -(Vector3 v) => new Vector3(-v.Numeric);
        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.Numeric * d);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        readonly Numerics.Quaternion m_Value;

        Quaternion(Numerics.Quaternion value)
        {
            m_Value = value;
        }

        public static Quaternion identity => new Quaternion(Numerics.Quaternion.Identity);

        /// <summary>
        /// Rotates about z, then x, then y, in degrees, as Unity does.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            const float toRadians = MathF.PI / 180;
            return new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(y * toRadians, x * toRadians, z * toRadians));
        }

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        public static Quaternion Inverse(Quaternion rotation) => new Quaternion(Numerics.Quaternion.Inverse(rotation.m_Value));

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.m_Value * b.m_Value);
        public static Vector3 operator *(Quaternion rotation, Vector3 point) => new Vector3(Numerics.Vector3.Transform(point.Numeric, rotation.m_Value));
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color red => new Color(1, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        public static implicit operator Color32(Color c) => new Color32((byte)MathF.Round(c.r * 255), (byte)MathF.Round(c.g * 255), (byte)MathF.Round(c.b * 255), (byte)MathF.Round(c.a * 255));
    }

    public record struct Color32(byte r, byte g, byte b, byte a);

    public static class Mathf
    {
        public static float Abs(float f) => MathF.Abs(f);

        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Random
    {
        static System.Random s_Random = new System.Random();

        public static void InitState(int seed) => s_Random = new System.Random(seed);

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)s_Random.NextDouble() * (maxInclusive - minInclusive);

        public static int Range(int minInclusive, int maxExclusive) => s_Random.Next(minInclusive, maxExclusive);
    }
}

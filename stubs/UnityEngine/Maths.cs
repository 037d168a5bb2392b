// Stand-in for Unity's engine: vectors, rotations and colours; the maths is handed on to System.Numerics.
using N = System.Numerics;

namespace UnityEngine;

public struct Vector3(float x, float y, float z)
{
    public float x = x;
    public float y = y;
    public float z = z;

    public static Vector3 zero => new Vector3(0.0f, 0.0f, 0.0f);
    public static Vector3 up => new Vector3(0.0f, 1.0f, 0.0f);
    public static Vector3 down => new Vector3(0.0f, -1.0f, 0.0f);
    public static Vector3 forward => new Vector3(0.0f, 0.0f, 1.0f);

    public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
    public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => (N.Vector3)a + (N.Vector3)b;
    public static Vector3 operator -(Vector3 a, Vector3 b) => (N.Vector3)a - (N.Vector3)b;
    public static Vector3 operator -(Vector3 a) => -(N.Vector3)a;
    public static Vector3 operator *(Vector3 a, float f) => (N.Vector3)a * f;
    public static Vector3 operator *(float f, Vector3 a) => (N.Vector3)a * f;

    // Too short to have a direction: zero
    public void Normalize()
    {
        N.Vector3 v = this;
        this = v.Length() > 1e-5f ? N.Vector3.Normalize(v) : N.Vector3.Zero;
    }

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    const float degree = System.MathF.PI / 180.0f;
    N.Quaternion q;

    public static Quaternion identity => new Quaternion { q = N.Quaternion.Identity };

    // Degrees, turned about z, then x, then y
    public static Quaternion Euler(float x, float y, float z) => new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(y * degree, x * degree, z * degree) };

    public static Quaternion Inverse(Quaternion a) => new Quaternion { q = N.Quaternion.Inverse(a.q) };
    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { q = a.q * b.q };
    public static Vector3 operator *(Quaternion a, Vector3 v) => N.Vector3.Transform(v, a.q);
}

public static class Mathf
{
    public static float Max(float a, float b) => System.MathF.Max(a, b);
    /// <summary>
    /// An empty list throws here, from Enumerable.Min, where Unity's Mathf.Min returns 0.
    /// </summary>
    public static float Min(params float[] values) => System.Linq.Enumerable.Min(values);
    /// <summary>
    /// Throws when min is greater than max, unlike Unity's Mathf.Clamp, which does not check.
    /// </summary>
    public static float Clamp(float value, float min, float max) => System.Math.Clamp(value, min, max);
    /// <summary>
    /// A fixed 1e-5 tolerance, where Unity's tolerance scales with the size of the numbers.
    /// </summary>
    public static bool Approximately(float a, float b) => System.MathF.Abs(a - b) < 1e-5f;
}

public struct Color
{
    public float r;
    public float a;

    public static Color red => new Color { r = 1.0f, a = 1.0f };
    public static Color black => new Color { a = 1.0f };
}

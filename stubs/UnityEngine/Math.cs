// Stand-in for the Unity engine's math types (not the real engine): vectors, rotations, colours
// and random numbers, as far as the game uses them.
using System;
using System.Globalization;

namespace UnityEngine {
  public struct Vector2 {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero { get { return new Vector2(0, 0); } }
    public static Vector2 up { get { return new Vector2(0, 1); } }
    public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
    public Vector2 normalized { get { float m = magnitude; return m > 0 ? this / m : zero; } }
    public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
    public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
    public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
    public static Vector2 operator *(float d, Vector2 a) { return a * d; }
    public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
    public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    /// <summary>
    /// Prints three components with z as 0.00, e.g. "(1.00, 2.00, 0.00)", while Unity's Vector2
    /// prints only x and y.
    /// </summary>
    public override string ToString() { return ((Vector3)this).ToString(); }
  }

  public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y) : this(x, y, 0) { }
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public static Vector3 one { get { return new Vector3(1, 1, 1); } }
    public static Vector3 up { get { return new Vector3(0, 1, 0); } }
    public static Vector3 down { get { return new Vector3(0, -1, 0); } }
    public static Vector3 right { get { return new Vector3(1, 0, 0); } }
    public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
    public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static Vector3 operator *(float d, Vector3 a) { return a * d; }
    public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
    public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
    public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
    /// <summary>
    /// t is not clamped here, so 1.5 goes past b, while Unity's Vector3.Lerp clamps t to 0..1.
    /// </summary>
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
    public override string ToString() {
      return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
    }
  }

  public struct Quaternion {
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

    public static Quaternion AngleAxis(float angle, Vector3 axis) {
      double half = angle * Math.PI / 360;
      float s = (float)Math.Sin(half);
      Vector3 n = axis / axis.magnitude;
      return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
    }

    /// <summary>Rotates about z, then x, then y, as the engine does.</summary>
    public static Quaternion Euler(float x, float y, float z) {
      return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
    }

    public static Quaternion Euler(Vector3 angles) { return Euler(angles.x, angles.y, angles.z); }

    public static Quaternion operator *(Quaternion a, Quaternion b) {
      return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
      t = Math.Clamp(t, 0f, 1f);
      if (a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
      var q = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
      float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
      return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
    }

    /// <summary>The angle about z in degrees, for rotations in the screen's plane.</summary>
    public float zAngle { get { return (float)(2 * Math.Atan2(z, w) * 180 / Math.PI); } }
  }

  public struct Color {
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color white { get { return new Color(1, 1, 1); } }
    public static Color red { get { return new Color(1, 0, 0); } }
    public static Color green { get { return new Color(0, 1, 0); } }
    public static Color blue { get { return new Color(0, 0, 1); } }
    /// <summary>
    /// No clamping of t in this stub, unlike Unity's Color.Lerp, which keeps t within 0..1.
    /// </summary>
    public static Color Lerp(Color x, Color y, float t) {
      return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
    }
    public override string ToString() {
      return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", r, g, b, a);
    }
  }

  public static class Random {
    private static readonly System.Random _random = new System.Random();
    public static int Range(int min, int max) { return max <= min ? min : _random.Next(min, max); }
    /// <summary>
    /// NextDouble stays below 1, so max itself never comes back, while Unity's float Range includes
    /// max.
    /// </summary>
    public static float Range(float min, float max) { return min + (float)_random.NextDouble() * (max - min); }
    public static Vector3 insideUnitSphere {
      get {
        Vector3 v;
        do { v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); } while (v.magnitude > 1);
        return v;
      }
    }
  }

  public static class Mathf {
    public static float Abs(float f) { return Math.Abs(f); }
    public static float Sign(float f) { return f >= 0 ? 1 : -1; }
  }
}

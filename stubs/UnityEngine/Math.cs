// Plain stand-in for Unity: vectors, quaternions, rects, colours.
using System;
namespace UnityEngine {
/// <summary>
/// Unity's Vector2 and Vector3 define == and != with a small tolerance; neither stub defines them,
/// so such comparisons do not compile.
/// </summary>
public struct Vector2 {
  public float x, y;
  public Vector2(float x, float y) { this.x = x; this.y = y; }
  public static readonly Vector2 zero = new(0, 0), one = new(1, 1);
  public float magnitude => Mathf.Sqrt(x * x + y * y);
  public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
  public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + (b - a) * Mathf.Clamp01(t);
  public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
  public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
  public static Vector2 operator *(Vector2 a, Vector2 b) => new(a.x * b.x, a.y * b.y);
  public static Vector2 operator -(Vector2 a) => new(-a.x, -a.y);
  public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
  public static Vector2 operator *(float d, Vector2 a) => a * d;
  public static Vector2 operator /(Vector2 a, float d) => new(a.x / d, a.y / d);
  public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
  public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
  public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2})");
}
public struct Vector3 {
  public float x, y, z;
  public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
  public static readonly Vector3 zero = new(0, 0, 0), one = new(1, 1, 1), up = new(0, 1, 0), down = new(0, -1, 0),
    right = new(1, 0, 0), left = new(-1, 0, 0), forward = new(0, 0, 1), back = new(0, 0, -1);
  public float magnitude => Mathf.Sqrt(Dot(this, this));
  public Vector3 normalized => Normalize(this);
  public void Normalize() => this = Normalize(this);
  public static Vector3 Normalize(Vector3 v) { float m = v.magnitude; return m > 1e-5f ? v / m : zero; }
  public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
  public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
  public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
  public static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
  public static float Angle(Vector3 a, Vector3 b) {
    float d = a.magnitude * b.magnitude;
    return d < 1e-15f ? 0 : (float)Math.Acos(Mathf.Clamp(Dot(a, b) / d, -1, 1)) * 180 / Mathf.PI;
  }
  public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
  public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
  public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
  public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
  public static Vector3 operator *(float d, Vector3 a) => a * d;
  public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
  public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
}
public struct Quaternion {
  public float x, y, z, w;
  public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
  public static readonly Quaternion identity = new(0, 0, 0, 1);
  public static Quaternion operator *(Quaternion a, Quaternion b) => new(
    a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
    a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
    a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
    a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
  public static Vector3 operator *(Quaternion q, Vector3 v) {
    var u = new Vector3(q.x, q.y, q.z);
    var t = 2 * Vector3.Cross(u, v);
    return v + q.w * t + Vector3.Cross(u, t);
  }
  public static Quaternion AngleAxis(float angle, Vector3 axis) {
    axis = axis.normalized;
    float h = angle * Mathf.PI / 360, s = Mathf.Sin(h);
    return axis.magnitude == 0 ? identity : new(axis.x * s, axis.y * s, axis.z * s, Mathf.Cos(h));
  }
  public static Quaternion Euler(float x, float y, float z) =>
    AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
  public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
  public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);
  public static Quaternion FromToRotation(Vector3 from, Vector3 to) {
    Vector3 a = from.normalized, b = to.normalized;
    float d = Vector3.Dot(a, b);
    if (d < -0.99999f) {
      var ax = Vector3.Cross(Vector3.right, a);
      return AngleAxis(180, ax.magnitude < 1e-5f ? Vector3.Cross(Vector3.up, a) : ax);
    }
    var c = Vector3.Cross(a, b);
    return Norm(new(c.x, c.y, c.z, 1 + d));
  }
  public void SetFromToRotation(Vector3 fromDirection, Vector3 toDirection) => this = FromToRotation(fromDirection, toDirection);
  public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
    var f = forward.normalized;
    if (f.magnitude == 0) return identity;
    var r = Vector3.Cross(upwards, f).normalized;
    if (r.magnitude == 0) return FromToRotation(Vector3.forward, f);
    var u = Vector3.Cross(f, r);
    float t = r.x + u.y + f.z, s;
    if (t > 0) { s = Mathf.Sqrt(t + 1) * 2; return new((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4); }
    if (r.x > u.y && r.x > f.z) { s = Mathf.Sqrt(1 + r.x - u.y - f.z) * 2; return new(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s); }
    if (u.y > f.z) { s = Mathf.Sqrt(1 + u.y - r.x - f.z) * 2; return new((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s); }
    s = Mathf.Sqrt(1 + f.z - r.x - u.y) * 2;
    return new((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
  }
  static Quaternion Norm(Quaternion q) {
    float m = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
    return new(q.x / m, q.y / m, q.z / m, q.w / m);
  }
  public override string ToString() => FormattableString.Invariant($"({x:F5}, {y:F5}, {z:F5}, {w:F5})");
}
public static class Mathf {
  public const float PI = (float)Math.PI;
  public static float Min(float a, float b) => a < b ? a : b;
  public static float Max(float a, float b) => a > b ? a : b;
  public static float Abs(float f) => Math.Abs(f);
  public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
  public static float Clamp01(float v) => Clamp(v, 0, 1);
  public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
  public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
  public static float Cos(float f) => (float)Math.Cos(f);
  public static float Sin(float f) => (float)Math.Sin(f);
  public static float Pow(float f, float p) => (float)Math.Pow(f, p);
  public static float Sqrt(float f) => (float)Math.Sqrt(f);
}
public struct Rect {
  public float x, y, width, height;
  public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
  public Vector2 min => new(x, y);
  public Vector2 max => new(x + width, y + height);
  public Vector2 size => new(width, height);
  public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
}
public struct Color {
  public float r, g, b, a;
  public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
  public static readonly Color red = new(1, 0, 0), green = new(0, 1, 0), blue = new(0, 0, 1), black = new(0, 0, 0), white = new(1, 1, 1), yellow = new(1, 0.92f, 0.016f);
}
}

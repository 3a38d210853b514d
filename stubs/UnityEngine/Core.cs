// Stand-in for Unity's core value types and services: Vector3, Quaternion, Color, Ray, Time, Random, Debug,
// PlayerPrefs, Input (keys, location), Resources and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        Vector3 d = target - current;
        float m = d.magnitude;
        return m <= maxDistanceDelta || m == 0 ? target : current + d / m * maxDistanceDelta;
    }
    public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    // Degrees; applied z, then x, then y (Unity's order).
    public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

    static Quaternion Axis(float ax, float ay, float az, float degrees)
    {
        double h = degrees * Math.PI / 360;
        float s = (float)Math.Sin(h);
        return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(h));
    }

    public Vector3 eulerAngles
    {
        get
        {
            float m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
            float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
            return new Vector3(Deg(Math.Asin(Math.Clamp(-m12, -1f, 1f))), Deg(Math.Atan2(m02, m22)), Deg(Math.Atan2(m10, m11)));
        }
    }

    static float Deg(double radians)
    {
        // Angles are rounded to four decimals here, while Unity returns them unrounded.
        double d = Math.Round(radians * 180 / Math.PI, 4) % 360;
        return (float)(d < 0 ? d + 360 : d);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b)
    {
        return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Vector3 u = new Vector3(q.x, q.y, q.z), t = Cross(u, v) * 2;
        return v + t * q.w + Cross(u, t);
    }

    static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color white => new Color(1, 1, 1);
    public static Color green => new Color(0, 1, 0);
}

public struct Ray
{
    public Vector3 origin, direction;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
}

public static class Time
{
    internal static double t;
    public static float time => (float)t;
    public static float deltaTime { get; internal set; }
    public static float timeScale = 1f;
}

public static class Random
{
    static readonly System.Random rng = new System.Random();
    public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
    /// <summary>
    /// NextDouble never reaches 1, so max itself is never returned, while Unity's float Range
    /// includes max.
    /// </summary>
    public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    public static Vector3 insideUnitSphere
    {
        get
        {
            Vector3 v;
            do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.magnitude > 1);
            return v;
        }
    }
}

public static class Debug
{
    public static void Log(object message) { Console.Out.WriteLine(message ?? "Null"); }
    public static void LogError(object message) { Console.Out.WriteLine("Error: " + (message ?? "Null")); }
    /// <summary>
    /// This prints the ray as text instead of drawing it in the Scene view as Unity does.
    /// </summary>
    public static void DrawRay(Vector3 start, Vector3 dir, Color color) { Console.Out.WriteLine("DrawRay " + start + " " + dir); }
}

public static class PlayerPrefs
{
    /// <summary>
    /// Values live only in this dictionary for the run, while Unity's PlayerPrefs persist between
    /// sessions.
    /// </summary>
    static readonly Dictionary<string, object> values = new Dictionary<string, object>();
    public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
    public static void SetInt(string key, int value) { values[key] = value; }
    public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
    public static void SetString(string key, string value) { values[key] = value; }
    public static bool HasKey(string key) => values.ContainsKey(key);
    public static void DeleteAll() { values.Clear(); }
}

public enum KeyCode { None, Space, Return, Escape, F, G }

public static class Input
{
    static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>(),
        down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
    public static readonly LocationService location = new LocationService();

    /// <summary>Host: held state; GetKeyDown/Up edges are computed at the next frame.</summary>
    public static void SetKey(KeyCode key, bool pressed) { if (pressed) held.Add(key); else held.Remove(key); }
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    public static bool GetKeyUp(KeyCode key) => up.Contains(key);

    internal static void Tick()
    {
        down.Clear(); up.Clear();
        foreach (KeyCode k in held) if (!last.Contains(k)) down.Add(k);
        foreach (KeyCode k in last) if (!held.Contains(k)) up.Add(k);
        last.Clear(); last.UnionWith(held);
    }

    internal static void Clear()
    {
        held.Clear(); last.Clear(); down.Clear(); up.Clear();
        location.Clear();
    }
}

public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

public struct LocationInfo { public float latitude, longitude; }

public class LocationService
{
    bool hasFix;
    LocationInfo fix;
    public bool isEnabledByUser => hasFix;
    public LocationServiceStatus status { get; private set; }
    public LocationInfo lastData => fix;
    /// <summary>
    /// Status jumps straight to Running or Failed, unlike Unity, which reports Initializing first.
    /// </summary>
    public void Start() { status = hasFix ? LocationServiceStatus.Running : LocationServiceStatus.Failed; }
    public void Stop() { status = LocationServiceStatus.Stopped; }

    /// <summary>Host: gives the device a fix; isEnabledByUser is true after this.</summary>
    public void SetFix(float latitude, float longitude) { hasFix = true; fix = new LocationInfo { latitude = latitude, longitude = longitude }; }
    internal void Clear() { hasFix = false; fix = default(LocationInfo); status = LocationServiceStatus.Stopped; }
}

public static class Resources
{
    /// <summary>
    /// This does nothing and returns void, while Unity's version unloads unused assets and returns
    /// an AsyncOperation.
    /// </summary>
    public static void UnloadUnusedAssets() { }
}

/// <summary>
/// Both attributes drop their arguments, while Unity's RangeAttribute keeps min and max.
/// </summary>
public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public sealed class HideInInspector : Attribute { }
public sealed class SerializeField : Attribute { }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class RequireComponent : Attribute
{
    public readonly Type type;
    public RequireComponent(Type type) { this.type = type; }
}

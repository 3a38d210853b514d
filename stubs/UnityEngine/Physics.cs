// Stand-in for Unity's physics, rendering and audio components: Physics.Raycast against BoxColliders, LayerMask,
// Rigidbody, Camera, LineRenderer, Material, Sprite, AudioClip, AudioSource.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public struct RaycastHit
{
    public Vector3 point;
    public float distance;
    public Collider collider;
    public Transform transform => collider != null ? collider.transform : null;
}

public class Collider : Component { }

/// <summary>Axis-aligned box at transform.position + center.</summary>
public class BoxCollider : Collider
{
    public Vector3 center;
    public Vector3 size = Vector3.one;
}

public static class Physics
{
    /// <summary>Nearest hit on an active BoxCollider whose layer is in layerMask.</summary>
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
    {
        hitInfo = default(RaycastHit);
        float best = maxDistance;
        bool any = false;
        foreach (GameObject g in Engine.objects)
        {
            if (!g.InScene || (layerMask & (1 << g.layer)) == 0) continue;
            foreach (Component c in g.comps)
            {
                if (!(c is BoxCollider b)) continue;
                Vector3 lo = g.t.position + b.center - b.size / 2, hi = lo + b.size;
                // t0 starts at 0, so a ray that starts inside a box hits it at distance 0, unlike
                // Unity, which ignores colliders that contain the ray origin.
                float t0 = 0, t1 = best;
                if (!Slab(ray.origin.x, ray.direction.x, lo.x, hi.x, ref t0, ref t1) || !Slab(ray.origin.y, ray.direction.y, lo.y, hi.y, ref t0, ref t1)
                    || !Slab(ray.origin.z, ray.direction.z, lo.z, hi.z, ref t0, ref t1)) continue;
                best = t0;
                any = true;
                hitInfo = new RaycastHit { point = ray.origin + ray.direction * t0, distance = t0, collider = b };
            }
        }
        return any;
    }

    static bool Slab(float o, float d, float lo, float hi, ref float t0, ref float t1)
    {
        if (Math.Abs(d) < 1e-8f) return o >= lo && o <= hi;
        float a = (lo - o) / d, b = (hi - o) / d;
        t0 = Math.Max(t0, Math.Min(a, b));
        t1 = Math.Min(t1, Math.Max(a, b));
        return t0 <= t1;
    }
}

public struct LayerMask
{
    static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "UI", 5 } };
    static int next = 8;

    /// <summary>Built-in "Default" 0 and "UI" 5; any other name gets the next free layer from 8 on.</summary>
    public static int NameToLayer(string layerName)
    {
        if (!layers.TryGetValue(layerName, out int l)) layers[layerName] = l = next++;
        return l;
    }

    public static int GetMask(params string[] layerNames)
    {
        int mask = 0;
        foreach (string n in layerNames) mask |= 1 << NameToLayer(n);
        return mask;
    }
}

public class Rigidbody : Component { }

public class Camera : Behaviour
{
    /// <summary>
    /// The position argument is ignored, and the ray always runs along the camera's forward axis,
    /// unlike Unity, which aims through the given viewport point.
    /// </summary>
    public Ray ViewportPointToRay(Vector3 position) => new Ray(transform.position, transform.forward);
}

public class Material : Object { public Material(string name = null) { this.name = name; } }
public class Sprite : Object { public Sprite(string name = null) { this.name = name; } }
public class AudioClip : Object { public AudioClip(string name = null) { this.name = name; } }

public class LineRenderer : Behaviour
{
    public Material material;
    public float startWidth, endWidth;
    Vector3[] points = new Vector3[2];

    public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    public void SetPosition(int index, Vector3 position)
    {
        if (index >= points.Length) Array.Resize(ref points, index + 1);
        points[index] = position;
    }
    public Vector3 GetPosition(int index) => index < points.Length ? points[index] : Vector3.zero;
}

/// <summary>Records what was played: isPlaying, oneShotCount.</summary>
public class AudioSource : Behaviour
{
    public AudioClip clip;
    public int oneShotCount;
    public bool isPlaying { get; private set; }
    /// <summary>
    /// isPlaying stays true until Stop, unlike Unity, where it turns false when the clip ends.
    /// </summary>
    public void Play() { isPlaying = true; }
    public void Stop() { isPlaying = false; }
    public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { oneShotCount++; }
}

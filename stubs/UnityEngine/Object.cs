// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    public virtual string name { get; set; }

    // A destroyed object compares equal to null, like in Unity.
    public static bool operator ==(Object a, Object b)
    {
        bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
        return an || bn ? an && bn : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o != null;
    public override bool Equals(object o) => ReferenceEquals(this, o);
    public override int GetHashCode() => base.GetHashCode();

    public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, false, default, default);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, true, position, rotation);

    /// <summary>
    /// With no delay, the object is destroyed at once and compares equal to null right away. Unity
    /// finishes the destruction only at the end of the current frame.
    /// </summary>
    public static void Destroy(Object obj, float t = 0f)
    {
        if (t > 0) Engine.destroys.Add(new KeyValuePair<Object, double>(obj, Time.t + t));
        else Engine.Destroy(obj);
    }

    public static void DontDestroyOnLoad(Object target)
    {
        // The root of a child's hierarchy is made persistent here, unlike Unity, which only warns
        // and does nothing when the target is not a root object.
        Transform r = target is GameObject g ? g.t : ((Component)target).transform;
        while ((object)r.p != null) r = r.p;
        r.go.persistent = true;
    }

    public static T FindObjectOfType<T>() where T : Object
    {
        T[] all = FindObjectsOfType<T>();
        return all.Length > 0 ? all[0] : null;
    }

    public static T[] FindObjectsOfType<T>() where T : Object
    {
        List<T> found = new List<T>();
        foreach (GameObject g in Engine.objects)
            if (g.InScene) foreach (Component c in g.comps) if (c is T x) found.Add(x);
        return found.ToArray();
    }
}

public sealed class GameObject : Object
{
    internal readonly List<Component> comps = new List<Component>();
    internal Transform t;
    internal bool active = true, asset, persistent;
    public string tag = "Untagged";
    public int layer;

    public GameObject() : this("New Game Object") { }
    public GameObject(string name)
    {
        this.name = name;
        Engine.objects.Add(this);
        Attach(t = new Transform());
    }

    /// <summary>An asset: in no scene, no lifecycle, not found by Find*, never destroyed by a load.</summary>
    public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

    public Transform transform => t;
    public GameObject gameObject => this;
    public bool activeSelf => active;
    public bool activeInHierarchy => active && ((object)t.p == null || t.p.go.activeInHierarchy);
    internal bool InScene => !asset && !destroyed && activeInHierarchy;

    public void SetActive(bool value)
    {
        if (active == value) return;
        bool parentOn = (object)t.p == null || t.p.go.activeInHierarchy;
        active = value;
        if (parentOn && value) Engine.Activate(this);
        else if (parentOn) Engine.Deactivate(this);
    }

    internal void Attach(Component c)
    {
        c.go = this;
        c.born = Engine.frame;
        comps.Add(c);
        Engine.comps.Add(c);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            if (GetComponent(r.type) == null) AddComponent(r.type);
        Component c = (Component)Activator.CreateInstance(type, true);
        Attach(c);
        if (!Engine.building && InScene) Engine.WakeComp(c);
        return c;
    }

    public T GetComponent<T>()
    {
        foreach (Component c in comps) if (c is T x) return x;
        return default;
    }

    public Component GetComponent(Type type) => comps.Find(type.IsInstanceOfType);

    /// <summary>Self first, then children, depth first.</summary>
    public T GetComponentInChildren<T>()
    {
        T x = GetComponent<T>();
        // Inactive children are searched too, unlike Unity, which by default returns a component
        // only from an active GameObject.
        for (int i = 0; x == null && i < t.kids.Count; i++) x = t.kids[i].go.GetComponentInChildren<T>();
        return x;
    }

    /// <summary>
    /// Only an exact name is matched, unlike Unity, which also accepts a hierarchy path with
    /// slashes.
    /// </summary>
    public static GameObject Find(string name) => Engine.objects.Find(g => g.name == name && g.InScene);
    /// <summary>
    /// Any tag string is accepted, unlike Unity, which throws for a tag that is not defined.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(g => g.tag == tag && g.InScene);
}

public class Component : Object
{
    internal GameObject go;
    internal bool awoken, started, live;
    internal int born;

    public GameObject gameObject => go;
    public Transform transform => go.t;
    public string tag { get => go.tag; set => go.tag = value; }
    public override string name { get => go.name; set => go.name = value; }
    public T GetComponent<T>() => go.GetComponent<T>();
    public Component GetComponent(Type type) => go.GetComponent(type);
    public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
}

public class Behaviour : Component
{
    internal bool en = true;
    public bool enabled
    {
        get => en;
        set
        {
            if (en == value) return;
            en = value;
            if (awoken && go.InScene) Engine.SetLive(this, value);
        }
    }
}

public class MonoBehaviour : Behaviour
{
    public static void print(object message) => Debug.Log(message);

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        Coroutine c = new Coroutine { owner = this, routine = routine };
        Engine.routines.Add(c);
        Engine.Step(c);
        return c;
    }

    /// <summary>Stops only that very enumerator instance.</summary>
    public void StopCoroutine(IEnumerator routine)
    {
        foreach (Coroutine c in Engine.routines) if ((object)c.owner == this && c.routine == routine) c.done = true;
    }

    public void StopAllCoroutines()
    {
        foreach (Coroutine c in Engine.routines) if ((object)c.owner == this) c.done = true;
    }

    public void Invoke(string methodName, float time) =>
        Engine.invokes.Add(new Engine.Invocation { owner = this, name = methodName, at = Time.t + time });

    public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => (object)i.owner == this && i.name == methodName);
}

/// <summary>Position is a plain stored world value: children do not follow their parent.</summary>
public class Transform : Component
{
    internal Transform p;
    internal readonly List<Transform> kids = new List<Transform>();
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;

    public Vector3 forward => rotation * Vector3.forward;
    public Transform parent { get => p; set => SetParent(value); }
    public int childCount => kids.Count;
    public Transform GetChild(int index) => kids[index];

    public void SetParent(Transform parent, bool worldPositionStays = true)
    {
        bool was = go.activeInHierarchy;
        p?.kids.Remove(this);
        p = parent;
        p?.kids.Add(this);
        if ((object)p != null && p.go.asset) Engine.MarkAsset(go);
        if (go.activeInHierarchy == was) return;
        if (was) Engine.Deactivate(go); else Engine.Activate(go);
    }
}

// Lifecycle, destruction and cloning.
public static partial class Engine
{
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<Component> comps = new List<Component>();
    static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
    static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>Calls a parameterless method by name whatever its access; an exception is logged.</summary>
    internal static object Call(object target, string name)
    {
        Type type = target.GetType();
        if (!methods.TryGetValue((type, name), out MethodInfo m))
        {
            for (Type k = type; k != null && m == null; k = k.BaseType) m = k.GetMethod(name, Members, null, Type.EmptyTypes, null);
            methods[(type, name)] = m;
        }
        try { return m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null); }
        catch (Exception e) { Fail(type.Name + "." + name, e); return null; }
    }

    internal static void Fail(string where, Exception e) =>
        Debug.LogError(where + ": " + e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim());

    internal static void SetLive(Behaviour b, bool on)
    {
        if (b.live == on) return;
        b.live = on;
        Call(b, on ? "OnEnable" : "OnDisable");
    }

    internal static void WakeComp(Component c)
    {
        if (!c.awoken)
        {
            c.awoken = true;
            if (c is Behaviour) Call(c, "Awake");
        }
        if (c is Behaviour b && b.en && !b.destroyed && b.go.InScene) SetLive(b, true);
    }

    /// <summary>g just became active in hierarchy: Awake/OnEnable at once, unless a scene builder runs.</summary>
    internal static void Activate(GameObject g)
    {
        if (building || g.asset) return;
        foreach (Component c in g.comps.ToArray()) if (!c.destroyed && g.InScene) WakeComp(c);
        foreach (Transform k in g.t.kids.ToArray()) if (k.go.active && g.InScene) Activate(k.go);
    }

    internal static void Deactivate(GameObject g)
    {
        if (g.asset) return;
        foreach (Component c in g.comps.ToArray())
        {
            if (c is Behaviour b) SetLive(b, false);
            foreach (Coroutine r in routines) if ((object)r.owner == c) r.done = true;
        }
        foreach (Transform k in g.t.kids.ToArray()) if (k.go.active) Deactivate(k.go);
    }

    /// <summary>After a scene builder returns: wake the active scene objects in creation order.</summary>
    static void WakePending()
    {
        foreach (GameObject g in objects.ToArray())
            foreach (Component c in g.comps.ToArray()) if (!c.destroyed && g.InScene) WakeComp(c);
    }

    internal static void MarkAsset(GameObject g)
    {
        g.asset = true;
        foreach (Transform k in g.t.kids) MarkAsset(k.go);
    }

    internal static void Destroy(Object o)
    {
        if ((object)o == null || o.destroyed) return;
        if (o is GameObject g)
        {
            g.t.p?.kids.Remove(g.t);
            Kill(g);
        }
        else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
        else if (o is Component c)
        {
            c.go.comps.Remove(c);
            Kill(c);
        }
        else o.destroyed = true;
    }

    static void Kill(GameObject g)
    {
        foreach (Transform k in g.t.kids.ToArray()) Kill(k.go);
        foreach (Component c in g.comps.ToArray()) Kill(c);
        g.destroyed = true;
        objects.Remove(g);
    }

    static void Kill(Component c)
    {
        // Only OnDisable is sent, unlike Unity, which also calls OnDestroy on a destroyed
        // behaviour.
        if (c is Behaviour b) SetLive(b, false);
        c.destroyed = true;
    }

    internal static T Clone<T>(T original, bool place, Vector3 position, Quaternion rotation) where T : Object
    {
        GameObject src = original as GameObject ?? ((Component)(object)original).go;
        Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        GameObject copy = CloneTree(src, null, map);
        foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
            if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map);
        copy.name = src.name + "(Clone)";
        if (place) { copy.t.position = position; copy.t.rotation = rotation; }
        if (copy.active) Activate(copy);
        return (T)map[original];
    }

    static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map)
    {
        GameObject g = new GameObject(s.name) { tag = s.tag, layer = s.layer, active = s.active };
        g.t.position = s.t.position;
        g.t.rotation = s.t.rotation;
        g.t.p = parent;
        parent?.kids.Add(g.t);
        map[s] = g;
        map[s.t] = g.t;
        foreach (Component c in s.comps)
            if (!(c is Transform)) g.Attach((Component)(map[c] = Activator.CreateInstance(c.GetType(), true)));
        foreach (Transform k in s.t.kids) CloneTree(k.go, g.t, map);
        return g;
    }

    // Fields of every class between the concrete type and the engine base classes (exclusive), plus enabled.
    static void CopyFields(Component s, object d, Dictionary<object, object> map)
    {
        for (Type t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(Members)) f.SetValue(d, Remap(f.GetValue(s), map));
        if (s is Behaviour b) ((Behaviour)d).en = b.en;
    }

    // References into the original hierarchy go to the copy; arrays, lists and [Serializable] data are copied.
    static object Remap(object v, Dictionary<object, object> map)
    {
        if (v == null || v is string || v is ValueType || v is Delegate) return v;
        if (map.TryGetValue(v, out object m)) return m;
        if (v is Object) return v;
        Type t = v.GetType();
        if (v is Array a && a.Rank == 1)
        {
            Array n = (Array)(map[v] = a.Clone());
            for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
            return n;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            IList n = (IList)(map[v] = Activator.CreateInstance(t));
            foreach (object x in (IList)v) n.Add(Remap(x, map));
            return n;
        }
        if (!t.IsDefined(typeof(SerializableAttribute), false) || (t.Namespace ?? "").StartsWith("System")) return v;
        object o = map[v] = memberwiseClone.Invoke(v, null);
        for (Type k = t; k != typeof(object); k = k.BaseType)
            foreach (FieldInfo f in k.GetFields(Members)) f.SetValue(o, Remap(f.GetValue(v), map));
        return o;
    }
}

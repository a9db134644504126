// A plain stand-in for the Unity engine, which can't run here: what the scripts in src/ call,
// and what the start in example/ needs to make and run a scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class SerializeField : Attribute { }

public enum KeyCode { Space, Mouse0 }

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 up => new(0, 1);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => default;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
}

// Kept as Euler angles.
public struct Quaternion
{
    public Vector3 eulerAngles;
    public static Quaternion identity => default;
    public static Quaternion Euler(float x, float y, float z) => new() { eulerAngles = new(x, y, z) };
}

public static class Time { public static float timeScale = 1, deltaTime; }

public static class Input { public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key); }

public static class Random
{
    public static float Range(float min, float max) => min + (float)System.Random.Shared.NextDouble() * (max - min);
}

public class Object
{
    public string name;

    public static T FindObjectOfType<T>() => Engine.Live().SelectMany(o => o.components).OfType<T>().FirstOrDefault();

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject copy = Copy(original);
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        Engine.roots.Add(copy);
        return copy;
    }

    static GameObject Copy(GameObject original)
    {
        var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
        copy.transform.localPosition = original.transform.localPosition;
        copy.components.AddRange(original.components.Select(c => c.CopyTo(copy)));
        foreach (Transform child in original.transform.children) Copy(child.gameObject).transform.parent = copy.transform;
        return copy;
    }

    /// <summary>
    /// Removes only a root, and at once; Unity destroys any object, with its children, once the
    /// frame's updates are done.
    /// </summary>
    public static void Destroy(GameObject obj) => Engine.roots.Remove(obj);
}

public class GameObject : Object
{
    public string tag;
    public bool activeSelf = true;
    public readonly Transform transform;
    internal readonly List<Component> components = new();

    public GameObject(string name) { this.name = name; transform = new() { gameObject = this }; }
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; components.Add(c); return c; }
}

public class Transform
{
    public GameObject gameObject;
    public Vector3 localPosition;
    public Quaternion rotation;
    internal readonly List<Transform> children = new();

    /// <summary>
    /// Keeps localPosition, so the world position moves with the parent, and the old parent keeps
    /// the child; Unity's setter keeps the world position and detaches from the old parent.
    /// </summary>
    public Transform parent { get; set { field = value; value.children.Add(this); } }

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value + parent.position * -1;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.tag == tag;

    internal Component CopyTo(GameObject owner) { var copy = (Component)MemberwiseClone(); copy.gameObject = owner; return copy; }
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public void InvokeRepeating(string methodName, float time, float repeatRate) =>
        Engine.invokes.Add(new() { target = this, method = methodName, left = time, rate = repeatRate });

    internal void Send(string method, params object[] args) =>
        GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
}

public class Camera : Behaviour
{
    public float orthographicSize = 5;
    public int pixelWidth = 1920, pixelHeight = 1080;

    /// <summary>
    /// The first camera found; Unity's main is the one tagged MainCamera.
    /// </summary>
    public static Camera main => FindObjectOfType<Camera>();

    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
        float height = 2 * orthographicSize, width = height * pixelWidth / pixelHeight;
        return transform.position + new Vector3((p.x / pixelWidth - 0.5f) * width, (p.y / pixelHeight - 0.5f) * height, p.z);
    }
}

public class Sprite : Object { }

public class SpriteRenderer : Component { public Sprite sprite; }

public class Material { public Vector2 mainTextureOffset; }

public class MeshRenderer : Component { public Material material = new(); }

// A box of this size, centred on its object's position.
public class Collider2D : Behaviour
{
    public Vector2 size;

    internal bool Overlaps(Collider2D other)
    {
        Vector3 a = transform.position, b = other.transform.position;
        return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y;
    }
}

// The scene, the build list that makes it, and its frames.
public static class Engine
{
    internal class Repeat { public MonoBehaviour target; public string method; public float left, rate; }

    public static readonly List<Func<GameObject[]>> scenes = new();
    public static List<GameObject> roots = new();
    internal static readonly List<Repeat> invokes = new();
    internal static HashSet<KeyCode> keys = new();
    static HashSet<(Collider2D, Collider2D)> touching = new();

    internal static void Load(int index) { invokes.Clear(); touching.Clear(); roots = scenes[index]().ToList(); }

    // Active objects, each before its children.
    internal static IEnumerable<GameObject> Live(IEnumerable<GameObject> objects = null) =>
        (objects ?? roots).Where(o => o.activeSelf).SelectMany(o => Live(o.transform.children.Select(t => t.gameObject)).Prepend(o));

    public static void Frame(float seconds, params KeyCode[] down)
    {
        keys = new(down);
        Time.deltaTime = seconds * Time.timeScale;
        List<MonoBehaviour> behaviours = Live().SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        foreach (MonoBehaviour b in behaviours.Where(b => b.enabled && !b.started)) { b.started = true; b.Send("Start"); }
        foreach (MonoBehaviour b in behaviours.Where(b => b.enabled && b.started)) b.Send("Update");
        foreach (Repeat r in invokes.Where(r => Live().Contains(r.target.gameObject)).ToList())
            for (r.left -= Time.deltaTime; r.left <= 0; r.left += r.rate) r.target.Send(r.method);
        List<Collider2D> colliders = Live().SelectMany(o => o.components).OfType<Collider2D>().ToList();
        var now = (from a in colliders from b in colliders.Skip(colliders.IndexOf(a) + 1) where a.Overlaps(b) select (a, b)).ToHashSet();
        foreach (var (a, b) in now.Except(touching)) { Enter(a, b); Enter(b, a); }
        touching = now;
    }

    // Once per entry, to every script on the collider's object, enabled or not.
    static void Enter(Collider2D collider, Collider2D other) =>
        collider.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Send("OnTriggerEnter2D", other));
}

// Stand-in for the Unity engine: objects, components, box physics, input and the player loop (Player), just
// enough for this project's code to run under .NET. What a player would see or hear prints one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool alive = true;
    internal static readonly List<GameObject> all = new();

    public static implicit operator bool(Object o) => o != null && o.alive;

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = Copy(original, null);
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        Debug.Log(copy.name + " appears at " + position);
        // Awake is sent to every script in the copy, inactive ones included, unlike Unity, which
        // sends it only to scripts on active objects.
        foreach (var script in copy.transform.GetComponentsInChildren<MonoBehaviour>(true)) script.Call("Awake");
        return copy;
    }

    static GameObject Copy(GameObject original, Transform parent)
    {
        var copy = new GameObject(original.name + (parent ? "" : "(Clone)")) { tag = original.tag, active = original.active };
        copy.comps.Clear();
        foreach (var c in original.comps.Select(k => (Component)k.MemberwiseClone()))
        {
            c.gameObject = copy;
            copy.comps.Add(c);
            if (c is MonoBehaviour m) m.started = false;
            if (c is Transform t) { copy.transform = t; t.children = new(); t.parent = parent; }
        }
        foreach (var child in original.transform.children) Copy(child.gameObject, copy.transform);
        return copy;
    }

    public static void Destroy(Object o)
    {
        // Destruction takes effect at once and sends no OnDestroy, unlike Unity, which destroys at
        // the end of the current frame.
        if (o is Component c) { c.alive = false; c.gameObject.comps.Remove(c); return; }
        var g = (GameObject)o;
        foreach (var x in g.Tree().ToList()) { x.alive = false; all.Remove(x); x.comps.ForEach(k => k.alive = false); }
        g.transform.parent = null;
    }

    public static void DestroyImmediate(Object o) => Destroy(o);
    public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).kept = true;
    public static T[] FindObjectsOfType<T>() => all.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    internal readonly List<Component> comps = new();
    internal bool active = true, kept;
    public string tag = "Untagged";
    public Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        all.Add(this);
    }

    public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
    internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

    public void SetActive(bool value)
    {
        if (active != value) Debug.Log(name + (value ? " shown" : " hidden"));
        active = value;
    }

    // A script's Awake runs at once on an active object; a Transform replaces the object's own.
    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        if (c is Transform t) { comps.Remove(transform); transform = t; }
        comps.Add(c);
        if (c is MonoBehaviour m && activeInHierarchy) m.Call("Awake");
        return c;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public bool CompareTag(string tag) => gameObject.tag == tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T[] GetComponentsInChildren<T>(bool includeInactive) =>
        gameObject.Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToArray();
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
    internal bool started;
    // Sends a message such as Awake or Update to the script, if it has that method.
    internal void Call(string message) =>
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
    /// <summary>
    /// This returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) => Player.Step(this, routine);
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    internal List<Transform> children = new();
    Transform up;
    public Vector3 forward => rotation * new Vector3(0, 0, 1);

    public Transform parent
    {
        get => up;
        set { up?.children.Remove(this); up = value; value?.children.Add(this); }
    }
}

public class RectTransform : Transform { public Vector3 localPosition; }

public record struct Vector3(float x, float y, float z)
{
    public float this[int i] => i == 0 ? x : i == 1 ? y : z;
    public Vector3 normalized => this * (1 / (float)Math.Sqrt(x * x + y * y + z * z));
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
}

public record struct Quaternion(float x, float y, float z, float w)
{
    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var u = new Vector3(q.x, q.y, q.z);
        var t = Vector3.Cross(u, v) * 2;
        return v + t * q.w + Vector3.Cross(u, t);
    }
}

public record struct Ray(Vector3 origin, Vector3 direction);

public struct RaycastHit { public Collider collider; public float distance; }

public class Collider : Component { public bool enabled = true; }

// A box of that size around its transform's position, not turned.
public class BoxCollider : Collider { public Vector3 size = new Vector3(1, 1, 1); }

public static class Physics
{
    public static bool Raycast(Ray ray, out RaycastHit hit)
    {
        hit = new RaycastHit { distance = float.MaxValue };
        foreach (var box in Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled))
        {
            Vector3 low = box.transform.position + box.size * -0.5f, high = box.transform.position + box.size * 0.5f;
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float t1 = (low[i] - ray.origin[i]) / ray.direction[i], t2 = (high[i] - ray.origin[i]) / ray.direction[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near <= far && near < hit.distance) hit = new RaycastHit { collider = box, distance = near };
        }
        return hit.collider != null;
    }
}

// Looks along its forward direction; a screen point is an offset in world units from its position.
public class Camera : Behaviour
{
    public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
    public Ray ScreenPointToRay(Vector3 point) => new Ray(transform.position + new Vector3(point.x, point.y, 0), transform.forward);
}

public class Renderer : Component { public bool enabled = true; }

public class Animator : Behaviour
{
    readonly Dictionary<string, int> integers = new();
    readonly HashSet<string> triggers = new();
    public int GetInteger(string name) => integers.TryGetValue(name, out var v) ? v : 0;
    // Whether the trigger has been set.
    public bool GetBool(string name) => triggers.Contains(name);
    public void SetInteger(string name, int value) { integers[name] = value; Debug.Log($"{gameObject.name} animator {name} = {value}"); }
    public void SetTrigger(string name) { triggers.Add(name); Debug.Log($"{gameObject.name} animator trigger {name}"); }
}

// Each clip, in place of its asset, moves the RectTransform to a local position.
public class Animation : Behaviour
{
    public readonly Dictionary<string, Vector3> clips = new();

    public void Play(string animation)
    {
        Debug.Log($"{gameObject.name} plays {animation}");
        GetComponent<RectTransform>().localPosition = clips[animation];
    }
}

public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool isPlaying { get; private set; }
    public void Play() { isPlaying = true; Debug.Log($"Sound {clip.name} playing"); }
    public void Stop() { isPlaying = false; Debug.Log($"Sound {clip.name} stopped"); }
    public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Debug.Log($"Sound {clip.name} played at volume {volumeScale:0.00}");
}

public class ParticleSystem : Component
{
    public void Play() => Debug.Log(gameObject.name + " particles started");
    public void Stop() => Debug.Log(gameObject.name + " particles stopped");
}

public enum ForceMode { Impulse }

public class Rigidbody : Component
{
    public float mass = 1;
    public Vector3 velocity;

    public void AddForce(Vector3 force, ForceMode mode)
    {
        velocity = velocity + force * (1 / mass);
        Debug.Log($"{gameObject.name} pushed by {force}, velocity {velocity}");
    }
}

public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

public class WaitForSeconds { internal readonly float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }

public class AsyncOperation { internal int scene; public float progress; public bool isDone; }

public enum KeyCode { None, Escape }

// A touch (Tap) or a key (Press) is down for the next frame only.
public static class Input
{
    internal static bool mouse;
    internal static KeyCode key;
    public static Vector3 mousePosition;
    public static bool GetMouseButtonDown(int button) => button == 0 && mouse;
    public static bool GetKeyDown(KeyCode k) => k != KeyCode.None && k == key;
    public static void Tap(float x, float y) => (mousePosition, mouse) = (new Vector3(x, y, 0), true);
    public static void Press(KeyCode k) => key = k;
}

public static class Time
{
    public static int frameCount;
    /// <summary>
    /// Every frame lasts a fixed 0.05 seconds, unlike Unity's measured frame time, so Time.time is
    /// frameCount × 0.05.
    /// </summary>
    public static float deltaTime = 0.05f;
    public static float time => frameCount * deltaTime;
}

public static class Random
{
    static readonly System.Random random = new();
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Mathf { public static float Clamp01(float value) => Math.Clamp(value, 0, 1); }

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

public static class Application
{
    public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "ar-cards");
    public static void LoadLevel(int index) => SceneManager.LoadScene(index);
    public static void OpenURL(string url) => Debug.Log("Open URL " + url);
}

// Stands in for the renderer too: the picture is a blank 1x1 PNG, saved under persistentDataPath.
public static class ScreenCapture
{
    public static void CaptureScreenshot(string filename)
    {
        var path = Path.Combine(Directory.CreateDirectory(Application.persistentDataPath).FullName, filename);
        File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGNgAAAAAgABSK+kcQAAAABJRU5ErkJggg=="));
        Debug.Log("Picture saved to " + path);
    }
}

// The player loop, run frame by frame by the start in place of the engine.
public static class Player
{
    static readonly List<(MonoBehaviour owner, IEnumerator body, float at)> routines = new();

    // Runs a coroutine to its next yield; it goes on after its WaitForSeconds or next frame.
    internal static void Step(MonoBehaviour owner, IEnumerator body)
    {
        bool more = false;
        Safely(() => more = body.MoveNext());
        if (more) routines.Add((owner, body, Time.time + (body.Current is WaitForSeconds w ? w.seconds : 0.01f)));
    }

    // As in Unity, an exception in a script is printed and the game goes on.
    static void Safely(Action call)
    {
        try { call(); }
        catch (Exception e) { Debug.Log(e.GetBaseException().Message); }
    }

    public static void Frame()
    {
        Time.frameCount++;
        var scripts = Object.FindObjectsOfType<MonoBehaviour>();
        foreach (var s in scripts.Where(s => s && s.enabled && !s.started)) { s.started = true; Safely(() => s.Call("Start")); }
        foreach (var s in scripts.Where(s => s && s.enabled)) Safely(() => s.Call("Update"));
        foreach (var r in routines.ToArray().Where(r => !r.owner || Time.time >= r.at - 0.001f))
        {
            routines.Remove(r);
            if (r.owner) Step(r.owner, r.body);
        }
        (Input.mouse, Input.key) = (false, KeyCode.None);
        SceneManager.EndFrame();
    }

    public static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Frame();
    }

    // Removes every object and coroutine.
    public static void Reset()
    {
        foreach (var g in Object.all.ToArray()) Object.Destroy(g);
        routines.Clear();
    }
}

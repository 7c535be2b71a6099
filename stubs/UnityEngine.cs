// Stand-in for the Unity engine: what the World Hope scripts call, and what the host needs to build scenes and run frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    public string name;

    public static GameObject Instantiate(GameObject original, Transform parent = null)
    {
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
        copy.components = original.components.Select(c => c.CopyTo(copy)).ToList();
        copy.transform.parent = parent;
        return copy;
    }

    public static void Destroy(Object obj)
    {
        PlayerLoop.destroyed.Add(obj);
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    internal Component CopyTo(GameObject owner)
    {
        var copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        return copy;
    }
}

public class Behaviour : Component { }

public class MonoBehaviour : Behaviour
{
    internal bool started;
}

public class GameObject : Object
{
    public string tag = "Untagged";
    internal List<Component> components = new List<Component>();

    // A prefab is made with inScene false: it stays out of the scene, and Instantiate puts copies of it in.
    public GameObject(string name, bool inScene = true)
    {
        this.name = name;
        AddComponent<Transform>();
        if (inScene) PlayerLoop.objects.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    /// <summary>
    /// A tag that no object carries, or that was never defined, gives null in this stub, unlike
    /// Unity, which throws for a tag that is not defined.
    /// </summary>
    public static GameObject FindWithTag(string tag) => PlayerLoop.objects.FirstOrDefault(o => o.tag == tag);
    public static GameObject[] FindGameObjectsWithTag(string tag) => PlayerLoop.objects.Where(o => o.tag == tag).ToArray();
}

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);
    // The own axes, in the parent's space.
    public Vector3 right = new Vector3(1, 0, 0), up = new Vector3(0, 1, 0), forward = new Vector3(0, 0, 1);

    public Vector3 position
    {
        get { return parent == null ? localPosition : parent.position + parent.ToWorld(localPosition); }
        set { localPosition = parent == null ? value : parent.ToLocal(value - parent.position); }
    }

    Vector3 ToWorld(Vector3 v)
    {
        var d = right * v.x + up * v.y + forward * v.z;
        return parent == null ? d : parent.ToWorld(d);
    }

    Vector3 ToLocal(Vector3 d)
    {
        if (parent != null) d = parent.ToLocal(d);
        return new Vector3(Vector3.Dot(d, right), Vector3.Dot(d, up), Vector3.Dot(d, forward));
    }

    public void Rotate(float x, float y, float z)
    {
        Turn(up, y);
        Turn(right, x);
        Turn(forward, z);
    }

    void Turn(Vector3 axis, float degrees)
    {
        float a = degrees * (float)Math.PI / 180, c = (float)Math.Cos(a), s = (float)Math.Sin(a);
        Vector3 turned(Vector3 v) => v * c + Vector3.Cross(axis, v) * s + axis * (Vector3.Dot(axis, v) * (1 - c));
        right = turned(right);
        up = turned(up);
        forward = turned(forward);
    }

    public void LookAt(Transform target)
    {
        forward = (target.position - position).normalized;
        right = Vector3.Cross(new Vector3(0, 1, 0), forward).normalized;
        up = Vector3.Cross(forward, right);
    }
}

public class RectTransform : Transform { }

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    public float magnitude => (float)Math.Sqrt(Dot(this, this));
    public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : this;
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
}

public static class Mathf
{
    public const float Infinity = float.PositiveInfinity;
    public static int RoundToInt(float f) => (int)Math.Round(f);
}

public static class Random
{
    static System.Random random = new System.Random();
    public static int Range(int min, int max) => random.Next(min, max);
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Time
{
    public static float deltaTime;
    public static int frameCount;
}

public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);
}

public static class Application
{
    public static bool quitCalled;
    public static void Quit() => quitCalled = true;
}

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

public struct Touch
{
    public TouchPhase phase;
    public Vector2 deltaPosition;
}

// The host sets the buttons, axes and touches of the frames it runs.
public static class Input
{
    public static Touch[] touches = new Touch[0];
    public static HashSet<string> buttons = new HashSet<string>();
    public static Dictionary<string, float> axes = new Dictionary<string, float>();
    public static int touchCount => touches.Length;
    /// <summary>
    /// A button that was never set gives false here, whereas Unity throws for a button that is not
    /// set up in its input settings.
    /// </summary>
    public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
}

public enum ForceMode { Force, Impulse }

public class Rigidbody : Component
{
    public Vector3 velocity;
    public float drag;

    /// <summary>
    /// There is no mass: ForceMode.Force adds force × deltaTime as if the mass were 1, and no
    /// gravity is applied. Unity divides by mass and applies Physics.gravity unless useGravity is
    /// off.
    /// </summary>
    public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
    {
        velocity += mode == ForceMode.Impulse ? force : force * Time.deltaTime;
    }

    public void AddForce(float x, float y, float z, ForceMode mode) => AddForce(new Vector3(x, y, z), mode);
}

// A sphere of radius × localScale.
public class Collider : Component
{
    public float radius = 0.5f;
    public bool isTrigger;
    internal float size => radius * transform.localScale.x;
}

public class AudioClip : Object { }

public class Material : Object { }

public class AudioSource : Component
{
    public AudioClip clip;
    public float volume = 1;
    public bool isPlaying;
    /// <summary>
    /// isPlaying stays true from the first Play on; in Unity it turns false when playback ends or
    /// stops.
    /// </summary>
    public void Play() => isPlaying = true;
}

public class MeshRenderer : Component
{
    public Material material;
}

public static class PlayerLoop
{
    public static List<GameObject> objects = new List<GameObject>();
    internal static List<Object> destroyed = new List<Object>();

    static void Send(MonoBehaviour script, string message, params object[] args)
    {
        script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
    }

    static List<MonoBehaviour> Scripts(IEnumerable<GameObject> owners) => owners.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

    // Runs one frame; returns whether it loaded a scene, whose scripts start in the next one.
    public static bool Frame(float step)
    {
        Time.deltaTime = step;
        Time.frameCount++;
        var live = objects.ToList();
        var scripts = Scripts(live);
        // No Awake or OnEnable is ever sent, unlike Unity, and FixedUpdate runs exactly once per
        // frame.
        foreach (var script in scripts) {
            if (!script.started) {
                script.started = true;
                Send(script, "Start");
            }
        }
        scripts.ForEach(s => Send(s, "FixedUpdate"));
        Physics(live, step);
        scripts.ForEach(s => Send(s, "Update"));
        objects.RemoveAll(destroyed.Contains);
        destroyed.Clear();
        return SceneManager.Switch();
    }

    static void Physics(List<GameObject> live, float step)
    {
        var colliders = live.Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToList();
        foreach (var body in colliders.Select(c => c.GetComponent<Rigidbody>()).Where(b => b != null)) {
            body.velocity = body.velocity * Math.Max(0, 1 - body.drag * step);
            body.transform.position += body.velocity * step;
        }
        foreach (var solid in colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody>() == null)) {
            foreach (var collider in colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody>() != null)) {
                var body = collider.GetComponent<Rigidbody>();
                var away = body.transform.position - solid.transform.position;
                float least = solid.size + collider.size;
                if (away.magnitude < least) {
                    var normal = away.normalized;
                    body.transform.position = solid.transform.position + normal * least;
                    body.velocity -= normal * Math.Min(0, Vector3.Dot(body.velocity, normal));
                }
            }
        }
        foreach (var trigger in colliders.Where(c => c.isTrigger)) {
            foreach (var other in colliders) {
                if (other != trigger && Vector3.Distance(trigger.transform.position, other.transform.position) < trigger.size + other.size) {
                    // The message is sent even when neither collider has a Rigidbody, whereas
                    // Unity requires at least one for trigger events.
                    Scripts(new[] { trigger.gameObject }).ForEach(s => Send(s, "OnTriggerStay", other));
                }
            }
        }
    }
}

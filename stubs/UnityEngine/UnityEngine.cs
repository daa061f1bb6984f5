// A plain stand-in for the Unity engine, not Unity: only the members that the game's scripts and the example call,
// and a frame loop (Engine) that runs them as Unity would. No rendering, no solid collisions, prefs kept in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The frame loop: one call of Frame is one frame of 1/50 s with the given keys held.
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new();
        public static readonly List<GameObject> objects = new();
        public static string scene;
        internal static string pending;
        internal static readonly List<GameObject> doomed = new();
        internal static readonly List<(MonoBehaviour b, string method, float at)> invokes = new();
        internal static readonly List<(IEnumerator e, float at)> routines = new();
        static HashSet<(Collider2D, Collider2D)> touching = new();

        public static void Load(string name)
        {
            objects.Clear(); invokes.Clear(); routines.Clear();
            pending = null;
            scene = name;
            scenes[name]();
        }

        public static void Frame(params KeyCode[] keys)
        {
            Input.last = Input.held;
            Input.held = new HashSet<KeyCode>(keys);
            Time.time += Time.deltaTime;
            var scripts = objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
            // Awake and Start run in the first frame after a script is added, not inside
            // AddComponent as in Unity.
            foreach (var b in scripts.Where(b => !b.awoken)) { b.awoken = true; Call(b, "Awake"); }
            foreach (var b in scripts.Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
            foreach (var b in scripts) Call(b, "Update");
            foreach (var i in invokes.Where(i => i.at <= Time.time).ToList()) { invokes.Remove(i); Call(i.b, i.method); }
            foreach (var r in routines.Where(r => r.at <= Time.time).ToList()) { routines.Remove(r); Step(r.e); }
            foreach (var b in scripts) Call(b, "FixedUpdate");
            Physics();
            objects.RemoveAll(doomed.Contains);
            doomed.Clear();
            if (pending != null) Load(pending);
        }

        static void Physics()
        {
            var live = objects.Where(o => o.activeSelf).ToList();
            foreach (var rb in live.Select(o => o.GetComponent<Rigidbody2D>()).Where(rb => rb != null))
            {
                rb.velocity.y -= 9.81f * rb.gravityScale * Time.deltaTime;
                rb.transform.position.x += rb.velocity.x * Time.deltaTime;
                rb.transform.position.y += rb.velocity.y * Time.deltaTime;
            }
            var cs = live.Select(o => o.GetComponent<Collider2D>()).Where(c => c != null && c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    Collider2D a = cs[i], b = cs[j];
                    if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) continue;
                    Vector3 pa = a.transform.position, pb = b.transform.position;
                    if (Math.Abs(pa.x - pb.x) * 2 >= a.size.x + b.size.x || Math.Abs(pa.y - pb.y) * 2 >= a.size.y + b.size.y) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    foreach (var m in a.gameObject.components.OfType<MonoBehaviour>()) Call(m, "OnTriggerEnter2D", b);
                    foreach (var m in b.gameObject.components.OfType<MonoBehaviour>()) Call(m, "OnTriggerEnter2D", a);
                }
            touching = now;
        }

        internal static void Step(IEnumerator e)
        {
            // Anything yielded other than WaitForSeconds gets a due time of now, so a coroutine
            // started earlier in the frame resumes in that same frame, unlike Unity, which waits
            // for the next frame.
            if (e.MoveNext()) routines.Add((e, Time.time + (e.Current is WaitForSeconds w ? w.seconds : 0)));
        }

        static void Call(MonoBehaviour b, string method, params object[] args) =>
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
    }

    public class Object
    {
        public string name;
        /// <summary>
        /// Destroying a component does nothing here, unlike Unity, which removes it.
        /// </summary>
        public static void Destroy(Object obj) { if (obj is GameObject o) Engine.doomed.Add(o); }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Transform : Component
    {
        public Vector3 position;
        /// <summary>
        /// Always the world x axis here; Unity turns it with the object's rotation.
        /// </summary>
        public Vector3 right => new Vector3(1, 0, 0);
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
        public void StartCoroutine(IEnumerator routine) => Engine.Step(routine);
        public void StopCoroutine(IEnumerator routine) => Engine.routines.RemoveAll(r => r.e == routine);
    }

    public record struct Vector2(float x, float y)
    {
        /// <summary>
        /// A zero vector gives NaN here, where Unity returns a zero vector.
        /// </summary>
        public Vector2 normalized => this * (1 / MathF.Sqrt(x * x + y * y));
        public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color red => new Color(1, 0, 0, 1);
    }

    public struct LayerMask { }
    public enum KeyCode { Space, RightArrow, Q }
    public enum ForceMode2D { Impulse }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Time
    {
        public static float time, deltaTime = 0.02f;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new(), last = new();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && last.Contains(key);
        public static bool anyKeyDown => held.Except(last).Any();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public static class Application
    {
        public static bool hasQuit;
        public static void Quit() => hasQuit = true;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new();
        public static void SetInt(string key, int value) => ints[key] = value;
        public static int GetInt(string key) => ints.GetValueOrDefault(key);
        /// <summary>
        /// Values live only in memory and are lost when the process ends; Unity's Save writes them
        /// to disk.
        /// </summary>
        public static void Save() { }
    }

    public class AudioSource : Behaviour
    {
        public void Play() => Console.WriteLine("sound: " + gameObject.name);
    }

    public class Material { public Color color = new Color(1, 1, 1, 1); }

    public class Renderer : Behaviour { public Material material = new Material(); }

    public class SpriteRenderer : Renderer { }

    public class Collider2D : Behaviour { public Vector2 size = new Vector2(1, 1); }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        /// <summary>
        /// The force goes straight into velocity whatever the mode, which matches Unity only for an
        /// impulse on a body of mass 1.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity = new Vector2(velocity.x + force.x, velocity.y + force.y);
    }

    // Animations are not played here.
    public class Animator : Behaviour { public void SetBool(string name, bool value) { } }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour { public string text = ""; }
}

// Stand-in for the game engine's runtime (UnityEngine): objects, components and the player loop
// (Engine.Frame) that runs Awake, Start, Update and coroutines, plus scene loading from the build
// list that the host registers. It keeps the engine rules of shared/DESIGN.md; physics is not
// simulated, so the host says which collider each wheel stands on and sends trigger and collision
// messages itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class HideInInspector : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1 };
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) => (object)o != null && !o.destroyed;

        // A destroyed object compares equal to null and converts to false.
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destruction takes effect at once in this stub. Unity waits until after the current
        /// frame's update loop before destroying the object.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c && Alive(c)) { c.destroyed = true; c.gameObject.components.Remove(c); }
        }

        /// <summary>
        /// Only the name, tag, active state, position and rotation are copied, and the clone has no
        /// components or children. Unity's Instantiate copies the whole object with its components
        /// and children.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            clone.SetActive(original.activeSelf);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Activating an object runs nothing at once here: its scripts' Awake and Start wait for
        /// the next Engine.Frame. Unity calls Awake during SetActive(true) for scripts not yet
        /// awoken.
        /// </summary>
        public void SetActive(bool value) => active = value;

        /// <summary>
        /// Awake is left to the next frame's loop, whereas Unity calls it inside AddComponent on an
        /// active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        // Itself, then its descendants in hierarchy order; inactive objects and what lies below them are skipped.
        public T[] GetComponentsInChildren<T>() where T : Component =>
            Engine.Tree(this).SelectMany(go => go.components.OfType<T>()).ToArray();

        /// <summary>
        /// A message that no script has is dropped silently here. Unity's default RequireReceiver
        /// option logs an error in that case.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Call(methodName, value);
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            foreach (var child in transform.children.ToList()) child.gameObject.DestroyTree();
            destroyed = true;
            foreach (var c in components) c.destroyed = true;
            transform.parent = null;
            Engine.roots.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                else Engine.roots.Remove(gameObject);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                else if (!gameObject.destroyed) Engine.roots.Add(gameObject);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            coroutine.Step();
            return coroutine;
        }

        // Calls one of the script's own messages (Awake, Start, Update, OnTriggerEnter, ...) if it has it.
        // A message that returns an IEnumerator runs as a coroutine.
        // As in the engine, an exception is written to the log and the loop goes on.
        internal void Call(string message, object value = null)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                if (method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value }) is IEnumerator routine)
                    StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        object wait;
        long frame;
        float resumeAt;
        bool finished;

        internal void Step()
        {
            try
            {
                if (!routine.MoveNext()) { finished = true; return; }
            }
            catch (Exception e) { Debug.LogError(e); finished = true; return; }
            wait = routine.Current;
            frame = Engine.frameCount;
            if (wait is WaitForSeconds w) resumeAt = Engine.scaledTime + w.seconds;
            Engine.coroutines.Add(this);
        }

        internal bool Ready => wait switch
        {
            WaitForSeconds _ => Engine.frameCount > frame && Engine.scaledTime >= resumeAt,
            WWW www => www.isDone,
            Coroutine other => other.finished,
            _ => Engine.frameCount > frame,
        };
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // The player loop and the build list. The host registers each scene's builder, then runs frames.
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(string name, Action build)> buildList = new List<(string, Action)>();
        internal static long frameCount;
        internal static float scaledTime;
        internal static int activeScene = -1, pendingScene = -1;

        public static void AddScene(string name, Action build)
        {
            buildList.RemoveAll(s => s.name == name);
            buildList.Add((name, build));
        }

        internal static int SceneIndex(string name) => buildList.FindIndex(s => s.name == name);
        internal static string SceneName(int index) => index >= 0 && index < buildList.Count ? buildList[index].name : null;

        // Active objects in hierarchy order, from root, skipping inactive ones and what lies below them.
        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            if (!root.activeInHierarchy) yield break;
            yield return root;
            foreach (var child in root.transform.children.ToList())
                foreach (var go in Tree(child.gameObject)) yield return go;
        }

        static List<MonoBehaviour> Behaviours() =>
            roots.ToList().SelectMany(Tree).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        public static void Frame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            scaledTime += Time.deltaTime;
            for (bool ran = true; ran;)
            {
                ran = false;
                foreach (var b in Behaviours().Where(b => !b.awoken))
                {
                    b.awoken = ran = true;
                    b.Call("Awake");
                }
                foreach (var b in Behaviours().Where(b => !b.started && Runs(b)))
                {
                    b.started = ran = true;
                    b.Call("Start");
                }
            }
            foreach (var b in Behaviours().Where(b => b.started && Runs(b))) b.Call("Update");
            foreach (var c in coroutines.ToList().Where(c => c.Ready))
            {
                coroutines.Remove(c);
                // Only a destroyed owner stops its coroutine here. Unity also stops every
                // coroutine of a script whose object is deactivated.
                if (!c.owner.destroyed) c.Step();
            }
            Input.held.ExceptWith(Input.released);
            Input.released.Clear();
            if (pendingScene >= 0) LoadPending();
        }

        static void LoadPending()
        {
            foreach (var go in roots.ToList()) go.DestroyTree();
            coroutines.Clear();
            activeScene = pendingScene;
            pendingScene = -1;
            buildList[activeScene].build();
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public enum KeyCode { None, Escape }

    // Keys are set by the host: held while down, released in the frame they come up.
    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => released.Contains(key);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this process's memory. Unity's PlayerPrefs keep them on disk between
        /// runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        // What the host sees of OpenURL and Quit.
        public static string openedURL;
        public static bool quitRequested;

        /// <summary>
        /// The platform is fixed here, whereas Unity reports the platform the game actually runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static int loadedLevel => Engine.activeScene;
        public static void LoadLevel(int index) => Engine.pendingScene = index;
        public static void LoadLevel(string name) => Engine.pendingScene = Engine.SceneIndex(name);
        public static void OpenURL(string url) => openedURL = url;
        public static void Quit() => quitRequested = true;
    }

    public enum ScreenOrientation { Portrait, LandscapeLeft }

    public static class Screen
    {
        public static ScreenOrientation orientation;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Texture2D : Object
    {
        public int width, height;

        // The size is read from the PNG header (IHDR width and height, big-endian).
        internal static Texture2D FromPng(byte[] png)
        {
            int Read(int at) => png.Length < at + 4 ? 0 : png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3];
            return new Texture2D { width = Read(16), height = Read(20) };
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        /// <summary>
        /// The rect and pivot are ignored and only the texture is kept. Unity's sprite takes its
        /// rect and pivot from these arguments.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public static class Resources
    {
        // Loads Resources/<path>.png from beside the build as a sprite; null when it is missing.
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (typeof(T) != typeof(Sprite) || !File.Exists(file)) return null;
            var texture = Texture2D.FromPng(File.ReadAllBytes(file));
            var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            sprite.name = path;
            return sprite as T;
        }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class Collider : Component { }

    public struct WheelHit
    {
        public Collider collider;
    }

    public class WheelCollider : Collider
    {
        // The collider that the wheel stands on, set by the host as the car moves.
        public Collider ground;

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = new WheelHit { collider = ground };
            return ground;
        }
    }

    public enum RigidbodyConstraints { None, FreezeAll }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
    }

    public class Collision
    {
        public GameObject gameObject;
    }
}

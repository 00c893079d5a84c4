// A plain stand-in for the Unity engine, not Unity itself: objects, components, the frame step,
// coroutines, keys and scenes, with only the members the game's scripts call and the host needs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;

        // Marks the object destroyed.
        public static void Destroy(Object obj)
        {
            // Unity's Destroy takes effect after the current Update loop and also destroys the
            // object's components and children. This stub marks only the given object, at once,
            // and leaves it in Engine.objects.
            if (obj)
                obj.destroyed = true;
        }

        // Clones the object and its components, and points each reference into the original at its clone.
        public static T Instantiate<T>(T original) where T : Object
        {
            // Unity's Instantiate also clones the object's children. This stub clones only the one
            // object's components, each by a shallow MemberwiseClone.
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var copy = new GameObject(source.name + "(Clone)") { active = source.active };
            var clones = new Dictionary<Object, Object> { [source] = copy };
            copy.components.Clear();
            foreach (Component c in source.components) {
                clones[c] = (Object)c.MemberwiseClone();
                copy.components.Add((Component)clones[c]);
            }
            foreach (Component c in copy.components)
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && clones.TryGetValue(o, out Object clone))
                            f.SetValue(c, clone);
            copy.transform = (Transform)clones[source.transform];
            return (T)clones[original];
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Run(new Coroutine { owner = this, routine = routine });

        public static void print(object message) => Debug.Log(message);
    }

    public class GameObject : Object
    {
        public Transform transform;
        public List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            if (component is Transform t) {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            return component;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;
        internal Transform parent;

        public Vector3 forward {
            get {
                float x = eulerAngles.x * Mathf.PI / 180, y = eulerAngles.y * Mathf.PI / 180;
                return new Vector3(MathF.Cos(x) * MathF.Sin(y), -MathF.Sin(x), MathF.Cos(x) * MathF.Cos(y));
            }
        }

        /// <summary>
        /// Unity's SetParent honours worldPositionStays and makes position follow the parent. This
        /// stub only records the parent, which is used by activeInHierarchy alone.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays) => this.parent = parent;
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Rect rect;
    }

    internal class Coroutine
    {
        public MonoBehaviour owner;
        public IEnumerator routine;
        public int frame;
        public float until;
    }

    // The engine's own work: the scene's objects, the registry of scene builders, keys and the frame step.
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string scene;
        static List<Coroutine> coroutines = new List<Coroutine>();
        static HashSet<(MonoBehaviour, string)> called = new HashSet<(MonoBehaviour, string)>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static int frame;

        // Presses a key for the next frame.
        public static void Press(KeyCode key) => pressed.Add(key);

        /// <summary>
        /// Unity's LoadScene finishes loading in the next frame. Here the old scene is cleared and
        /// the new one built at once, even when it is called from inside Step.
        /// </summary>
        public static void Load(string name)
        {
            foreach (GameObject o in objects) {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            coroutines.Clear();
            called.Clear();
            scene = name;
            scenes[name]();
        }

        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            (down, pressed) = (pressed, new HashSet<KeyCode>());
            // Unity calls Awake when an object loads or is instantiated, even when its script is
            // disabled. This stub calls Awake at the first Step in which the object is active and
            // the behaviour enabled.
            foreach (string message in new[] { "Awake", "Start", "Update" })
                foreach (GameObject o in objects.ToArray())
                    foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
                        if (o.activeInHierarchy && b.enabled && (message == "Update" || called.Add((b, message)))) {
                            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                            if (m?.Invoke(b, null) is IEnumerator routine)
                                b.StartCoroutine(routine);
                        }
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(c);
                else if (c.frame < frame && c.until <= Time.time)
                    Run(c);
        }

        // Runs a coroutine up to its next yield: null waits a frame, WaitForSeconds its time.
        internal static void Run(Coroutine c)
        {
            coroutines.Remove(c);
            if (!c.routine.MoveNext())
                return;
            c.frame = frame;
            c.until = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
            coroutines.Add(c);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { Space, Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);
    }

    public static class Application
    {
        public static bool isPlaying { get; private set; } = true;

        public static void Quit() => isPlaying = false;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
    }
}

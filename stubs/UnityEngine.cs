// Stand-in for the Unity engine (namespace UnityEngine), which can't be had here: only the members
// that the scripts in src/ call, doing what each means, plus the host's part in Host (stepping a
// frame, unloading the scene). No rendering and no physics beyond what the scripts ask for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        // As in Unity, a destroyed object equals null and is false in a condition.
        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Destruction happens during the call here, with OnDisable and OnDestroy run at once;
        /// Unity puts it off until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject) gameObject.Kill();
            else if (obj is Component component && component) component.Kill();
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            all.Add(this);
        }

        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => all.Find(g => g.name == name && g.activeInHierarchy);

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject primitive = new GameObject(type.ToString());
            primitive.AddComponent<MeshFilter>();
            primitive.AddComponent<MeshRenderer>();
            primitive.AddComponent<Collider>();
            return primitive;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Exists(required.type.IsInstanceOfType)) AddComponent(required.type);
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            // The engine's serializer never leaves a public list field null.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>) && field.GetValue(component) == null)
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
            components.Add(component);
            if (activeInHierarchy) component.SetLive(true);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>(GetComponents<T>());
            foreach (Transform child in transform)
                if (child.gameObject.activeInHierarchy) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Activate(value);
        }

        void Activate(bool on)
        {
            foreach (Component c in components.ToArray()) c.SetLive(on);
            foreach (Transform child in transform)
                if (child.gameObject.activeSelf) child.gameObject.Activate(on);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component c in components.ToArray()) received |= c.Call(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal void Kill()
        {
            if (destroyed) return;
            foreach (Transform child in transform) child.gameObject.Kill();
            foreach (Component c in components.ToArray()) c.Kill();
            destroyed = true;
            transform.parent = null;
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        internal bool awoken, live, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // Calls a script's message method by name, private or public, as the engine does.
        internal bool Call(string method, object value = null)
        {
            for (Type type = GetType(); type != null; type = type.BaseType)
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == method)
                    {
                        m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
                        return true;
                    }
            return false;
        }

        internal void SetLive(bool on)
        {
            if (live == on || destroyed) return;
            live = on;
            if (on && !awoken)
            {
                awoken = true;
                Call("Awake");
            }
            Call(on ? "OnEnable" : "OnDisable");
        }

        internal void Kill()
        {
            SetLive(false);
            if (awoken) Call("OnDestroy");
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal static List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();

        public void Invoke(string methodName, float time) => invokes.Add((this, methodName, Time.time + time));
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// position is a plain field, so children don't move with their parent as they do in Unity.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform root => parent == null ? this : parent.root;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    /// <summary>
    /// The host's part of the engine: steps frames and unloads the scene.
    /// </summary>
    public static class Host
    {
        public static void Step(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            ForEachLive(c =>
            {
                if (!c.started)
                {
                    c.started = true;
                    c.Call("Start");
                }
            });
            // FixedUpdate runs once per step with the frame's deltaTime, where Unity runs it on a
            // fixed timestep zero or more times per frame.
            ForEachLive(c => c.Call("FixedUpdate"));
            ForEachLive(c =>
            {
                // Bodies move only by their velocity, with no gravity or collisions, whereas Unity
                // applies gravity to a Rigidbody by default.
                if (c is Rigidbody body) body.transform.position += body.velocity * Time.deltaTime;
            });
            ForEachLive(c => c.Call("Update"));
            foreach (var invoke in MonoBehaviour.invokes.FindAll(i => i.time <= Time.time))
            {
                MonoBehaviour.invokes.Remove(invoke);
                if (invoke.target) invoke.target.Call(invoke.method);
            }
        }

        public static void Unload()
        {
            foreach (GameObject g in GameObject.all.ToArray()) Object.Destroy(g);
            MonoBehaviour.invokes.Clear();
        }

        static void ForEachLive(Action<Component> action)
        {
            foreach (GameObject g in GameObject.all.ToArray())
                foreach (Component c in g.components.ToArray())
                    if (c.live) action(c);
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum PrimitiveType { Cube }
    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class RequireComponent : Attribute
    {
        internal Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    public class Camera : Component
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (GameObject g in GameObject.all)
                    if (g.activeInHierarchy && g.CompareTag("MainCamera") && g.GetComponent<Camera>() is Camera camera) return camera;
                return null;
            }
        }

        // Perspective projection: x and y in pixels from the bottom left, z the depth in front.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float focal = Screen.height / 2f / MathF.Tan(fieldOfView * MathF.PI / 360f);
            return new Vector3(Screen.width / 2f + local.x * focal / local.z, Screen.height / 2f + local.y * focal / local.z, local.z);
        }
    }

    public class Collider : Component { }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float height = 2f;
        public float radius = 0.5f;

        // No solid colliders exist here, so the whole motion is taken.
        public void Move(Vector3 motion) => transform.position += motion;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Renderer : Component
    {
        Material instance;
        public bool enabled = true;
        public Material material => instance ??= new Material();
    }

    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { }

    public class Material : Object
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        /// <summary>
        /// Only "_Color" counts as present; in Unity the answer depends on the material's shader.
        /// </summary>
        public bool HasProperty(string name) => name == "_Color";
    }

    public struct RaycastHit { }

    public static class Physics
    {
        // The stand-in world has no solid colliders, so nothing is ever hit.
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            return false;
        }
    }

    public static class Time
    {
        public static float deltaTime, time;
        public static float timeScale = 1f;
        public static int frameCount;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values unless the host assigns them; Unity reports the device's.
        /// </summary>
        public static int width = 1280, height = 720;
        public static float dpi = 96f;
    }

    public static class Application
    {
        /// <summary>
        /// LinuxPlayer unless the host assigns it; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory for the run only; Unity's PlayerPrefs are saved on the device.
        /// </summary>
        static readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static float GetFloat(string key) => values.GetValueOrDefault(key);
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        /// <summary>
        /// An axis never set gives 0 here, where Unity throws for an axis not set up in its input
        /// settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        /// <summary>Host side: the value the device gives for an axis, such as "Mouse X".</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();
        public static int Range(int min, int max) => generator.Next(min, max);
    }
}

// Stand-in for the game engine's core: scene objects, components, messages, coroutines, time, input and
// logging. It draws nothing; it keeps the scene's state, and EngineStandIn.Host runs its frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EngineStandIn;

namespace UnityEngine
{
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SerializeField : Attribute { }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class ExecuteAlways : Attribute { }
    /// <summary>
    /// These attributes are bare markers here and nothing reads them, so RequireComponent adds no
    /// component, unlike Unity, which adds the required component when the script is added.
    /// </summary>
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object equals null and tests false, as in the engine.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = !a, bGone = !b;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        internal virtual Object Copy() => (Object)MemberwiseClone();

        /// <summary>
        /// Any Object, a component too, is copied here by a shallow field copy that joins no scene,
        /// unlike Unity, which clones a component's whole GameObject and returns the matching
        /// component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)original.Copy();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Host.Clone(original, position, rotation, parent);
        }

        /// <summary>
        /// Destruction is immediate in this stub: the object tests as null at once and leaves the
        /// host's lists, whereas Unity finishes destroying it after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj) Host.Destroy(obj);
        }

        public static T FindFirstObjectByType<T>() where T : Object
        {
            return Host.Live().SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Host.Attach(this, transform);
            Host.Register(this);
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
            }
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            Host.Attach(this, component);
            // Before the first Host.Frame no Awake is sent here, while Unity sends Awake from
            // AddComponent at once when the object is active.
            if (Host.started && activeInHierarchy) Host.Wake(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool CompareTag(string tagName) => tag == tagName;

        public void SetActive(bool value)
        {
            if (active == value) return;
            List<GameObject> before = Host.Subtree(this).Where(g => g.activeInHierarchy).ToList();
            active = value;
            Host.ActiveChanged(this, before);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, enabledSent, started;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public string tag { get => owner.tag; set => owner.tag = value; }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>()
        {
            return Host.Subtree(owner).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
        public bool CompareTag(string tagName) => owner.CompareTag(tagName);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                // Turning a behaviour off here sends no OnDisable, unlike Unity; only the flag is
                // cleared so that OnEnable can be sent again.
                if (!value) enabledSent = false;
                else if (Host.started && gameObject.activeInHierarchy) Host.Wake(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Host.StopCoroutines(this);
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// The new instance gets no Awake or OnEnable here, which Unity's CreateInstance sends.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt = -1;
        internal int frame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        // Parents add their position only: their rotation and scale are not applied.
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        /// <summary>
        /// Only the position is taken off; Unity also undoes this transform's rotation and scale.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 point) => point - position;
    }

    /// <summary>A UI rectangle in screen pixels, centred on its position.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        // Bottom-left, top-left, top-right, bottom-right.
        public void GetWorldCorners(Vector3[] corners)
        {
            Vector3 p = position;
            float w = sizeDelta.x / 2, h = sizeDelta.y / 2;
            corners[0] = p + new Vector3(-w, -h);
            corners[1] = p + new Vector3(-w, h);
            corners[2] = p + new Vector3(w, h);
            corners[3] = p + new Vector3(w, -h);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime => Host.FixedStep;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values until Host.SetScreen changes them, where Unity reports the real window or
        /// screen size.
        /// </summary>
        public static int width { get; internal set; } = 1600;
        public static int height { get; internal set; } = 1000;
    }

    public enum KeyCode { None, LeftShift }

    public static class Input
    {
        internal static bool held, heldBefore;
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only button 0 is tracked; any other button reads as never pressed in this stub, unlike
        /// Unity.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !heldBefore;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && heldBefore;
        /// <summary>
        /// An axis never set gives 0 here, whereas Unity throws for an axis name that is not set up
        /// in its input settings.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
    }

    public static class Random
    {
        internal static System.Random source = new System.Random();

        public static void InitState(int seed) { source = new System.Random(seed); }

        // The int form leaves out max; the float form may return either end.
        public static int Range(int min, int max) => max <= min ? min : source.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * (float)source.NextDouble();

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = source.NextDouble() * 2 * Math.PI, radius = Math.Sqrt(source.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}

namespace EngineStandIn
{
    using UnityEngine;

    /// <summary>
    /// The host's side of the engine stand-in: it holds the scene, runs one frame at a time and takes
    /// the screen size and the player's input. Not part of the engine's API.
    /// </summary>
    public static class Host
    {
        public const float FrameTime = 1f / 60f;
        public const float FixedStep = 0.02f;

        static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static bool started;
        static double now, fixedNow;
        static int frameCount;

        public static IEnumerable<GameObject> Objects => objects.ToList();

        /// <summary>Empties the scene and sets time and input back, as a fresh start of the program.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) g.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            started = false;
            now = fixedNow = 0;
            frameCount = 0;
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0;
            Input.held = Input.heldBefore = false;
            Input.mousePosition = Vector3.zero;
            Input.axes.Clear();
            Input.keys.Clear();
        }

        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
        public static void SetMouse(Vector2 position, bool held) { Input.mousePosition = position; Input.held = held; }
        public static void SetAxis(string axisName, float value) { Input.axes[axisName] = value; }
        public static void SetKey(KeyCode key, bool held) { if (held) Input.keys.Add(key); else Input.keys.Remove(key); }

        /// <summary>Runs one frame: Awake and OnEnable at the first, Start, fixed steps with physics, Update, coroutines.</summary>
        public static void Frame()
        {
            if (!started)
            {
                started = true;
                foreach (Component c in components.ToList())
                {
                    if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
                }
            }

            now += FrameTime;
            Time.time = (float)now;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime;

            foreach (MonoBehaviour b in Running())
            {
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }

            while (fixedNow + FixedStep <= now + 1e-6)
            {
                fixedNow += FixedStep;
                Time.time = (float)fixedNow;
                Time.deltaTime = FixedStep;
                foreach (MonoBehaviour b in Running()) if (b.started && Runs(b)) Send(b, "FixedUpdate");
                Physics2DStep.Step(FixedStep);
            }
            Time.time = (float)now;
            Time.deltaTime = FrameTime;

            foreach (MonoBehaviour b in Running()) if (b.started && Runs(b)) Send(b, "Update");

            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.owner.destroyed) continue;
                bool ready = co.resumeAt < 0 ? frameCount > co.frame : now + 1e-6 >= co.resumeAt;
                if (ready) Advance(co);
            }
            coroutines.RemoveAll(co => co.done || co.owner.destroyed);

            Input.heldBefore = Input.held;
            frameCount++;
        }

        static List<MonoBehaviour> Running() => components.OfType<MonoBehaviour>().ToList();
        static bool Runs(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        /// <summary>The objects that are active in the hierarchy, in the order created.</summary>
        public static IEnumerable<GameObject> Live() => objects.Where(g => g.activeInHierarchy).ToList();

        internal static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
                foreach (GameObject g in Subtree(child.gameObject)) yield return g;
        }

        internal static void Register(GameObject g) => objects.Add(g);

        internal static void Attach(GameObject g, Component c)
        {
            c.owner = g;
            g.components.Add(c);
            components.Add(c);
        }

        /// <summary>Awake the first time the object is active, then OnEnable while it is enabled.</summary>
        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.enabledSent && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                c.enabledSent = true;
                Send(c, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject root, List<GameObject> before)
        {
            if (!started) return;
            foreach (GameObject g in Subtree(root).ToList())
            {
                bool was = before.Contains(g), isNow = g.activeInHierarchy;
                foreach (Component c in g.components.ToList())
                {
                    if (!was && isNow) Wake(c);
                    else if (was && !isNow)
                    {
                        c.enabledSent = false;
                        if (c is MonoBehaviour m) StopCoroutines(m);
                    }
                }
            }
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            if (!(c is MonoBehaviour) || c.destroyed) return;
            Type type = c.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                messages[(type, message)] = method;
            }
            // Exceptions from a message go straight out of Host.Frame and stop the rest of that
            // frame, while Unity logs them and carries on with the next script.
            method?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void SendToObject(GameObject g, string message, object argument)
        {
            foreach (Component c in g.components.ToList()) Send(c, message, argument);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines) if (co.owner == (object)owner) co.done = true;
        }

        // Runs the routine to its next yield: null waits a frame, WaitForSeconds waits game time.
        static void Advance(Coroutine co)
        {
            bool more = co.routine.MoveNext();
            if (co.done) return;
            if (!more)
            {
                co.done = true;
                return;
            }
            co.resumeAt = co.routine.Current is WaitForSeconds wait ? now + wait.seconds : -1;
            co.frame = frameCount;
        }

        internal static void Destroy(Object obj)
        {
            if (obj is GameObject g)
            {
                foreach (GameObject d in Subtree(g).ToList())
                {
                    foreach (Component c in d.components.ToList()) Destroy(c);
                    d.destroyed = true;
                    objects.Remove(d);
                }
                g.transform.parentTransform?.children.Remove(g.transform);
                g.transform.parentTransform = null;
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour m)
                {
                    StopCoroutines(m);
                    if (c.awoken) Send(c, "OnDestroy");
                }
                c.destroyed = true;
                c.owner.components.Remove(c);
                components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        /// <summary>
        /// Copies a prefab's hierarchy and components; fields that point inside the original point at
        /// the matching copies. Public and [SerializeField] fields are copied, as the engine does.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(original, parent, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.localRotation = rotation;
            if (started)
            {
                foreach (GameObject g in Subtree(copy).Where(g => g.activeInHierarchy).ToList())
                    foreach (Component c in g.components.ToList()) Wake(c);
            }
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            Transform from = original.transform;
            GameObject copy = from is RectTransform ? new GameObject(original.name, typeof(RectTransform)) : new GameObject(original.name);
            copy.active = original.active;
            copy.tag = original.tag;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = from.localPosition;
            copy.transform.localScale = from.localScale;
            copy.transform.localRotation = from.localRotation;
            if (from is RectTransform rect) ((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
            map[original] = copy;
            map[from] = copy.transform;
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(copy, n);
                map[c] = n;
            }
            foreach (Transform child in from.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engine = f.DeclaringType.Assembly == typeof(Host).Assembly;
                    if (f.IsNotSerialized || !(f.IsPublic || engine || f.IsDefined(typeof(SerializeField)))) continue;
                    object value = f.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
                    f.SetValue(to, value);
                }
            }
        }
    }
}

// Stand-in for Unity (not Unity's code): a plain object model, life cycle and frame loop that let the
// project's scripts run without the engine. Host is the part that the example, as the player, drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a is null || a.destroyed ? null : a, b is null || b.destroyed ? null : b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original is Component c ? c.gameObject : original as GameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Clone(source, map);
            foreach (var (from, to) in map)
            {
                CopyFields(from, to, map);
            }
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            return (T)map[original];
        }

        public static void Destroy(Object obj)
        {
            Host.pending.Add(obj);
        }

        private static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Skip(1))
            {
                var added = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(added);
                map[component] = added;
            }
            foreach (var child in source.transform.children)
            {
                Clone(child.gameObject, map).transform.Move(copy.transform);
            }
            return copy;
        }

        // Serialized fields ([SerializeField] or public) are copied; references into the copied
        // hierarchy point at the copies. Listeners and other run-time state are not fields that copy.
        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            object Mapped(object value) => value is Object o && map.TryGetValue(o, out var copy) ? copy : value;
            for (var type = from.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        var value = field.GetValue(from);
                        if (value is IList list)
                        {
                            var copy = value is Array a ? Array.CreateInstance(a.GetType().GetElementType(), a.Length) : (IList)Activator.CreateInstance(value.GetType());
                            for (int i = 0; i < list.Count; i++)
                            {
                                if (copy is Array) { copy[i] = Mapped(list[i]); } else { copy.Add(Mapped(list[i])); }
                            }
                            field.SetValue(to, copy);
                        }
                        else if (value == null || value is Object || value is string || value.GetType().IsValueType)
                        {
                            field.SetValue(to, Mapped(value));
                        }
                    }
                }
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new RectTransform());
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } internal set { active = value; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
            Wake();
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            Attach(component);
            Wake();
            return component;
        }

        public T GetComponent<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default;
            }
            var own = GetComponent<T>();
            return own != null ? own : transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
        }

        // Awake runs once for each behaviour whose object is active in the hierarchy.
        internal void Wake()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Host.behaviours.Add(behaviour);
                    Host.Call(behaviour, "Awake");
                }
            }
            foreach (var child in transform.children.ToList())
            {
                child.gameObject.Wake();
            }
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            transform.children.ForEach(c => c.gameObject.MarkDestroyed());
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        [SerializeField] private Vector3 m_LocalPosition;

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Move(p);
            gameObject.Wake();
        }

        public void SetAsFirstSibling()
        {
            parentTransform?.children.Remove(this);
            parentTransform?.children.Insert(0, this);
        }

        internal void Move(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_SizeDelta;

        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        // Runs to the first yield at once, as in Unity; the host resumes it in later frames.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine, frame = Host.frameCount };
            if (Host.Step(coroutine))
            {
                Host.coroutines.Add(coroutine);
            }
            return coroutine;
        }
    }

    public class AsyncOperation
    {
        internal System.Threading.Tasks.Task task;

        public bool isDone { get { return task == null || task.IsCompleted; } }
    }

    /// <summary>
    /// The host's side of the stand-in: runs frames (Start, Update, coroutines, OnGUI, then the
    /// destroys of the frame) and feeds the keys and the mouse wheel that Input reads.
    /// </summary>
    public static class Host
    {
        public const float FrameTime = 1f / 60f;
        public static int frameCount;
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pending = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>True while a coroutine waits on an operation that has not finished.</summary>
        public static bool Waiting
        {
            get { return coroutines.Any(c => c.routine.Current is AsyncOperation op && !op.isDone); }
        }

        public static void Frame()
        {
            frameCount++;
            foreach (var b in behaviours.ToList().Where(Running))
            {
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (var b in behaviours.ToList().Where(b => b.started && Running(b)))
            {
                Call(b, "Update");
            }
            foreach (var c in coroutines.ToList())
            {
                bool ready = c.routine.Current is AsyncOperation op ? op.isDone : c.frame < frameCount;
                if (!Running(c.owner) || (ready && !Step(c)))
                {
                    coroutines.Remove(c);
                }
            }
            foreach (var b in behaviours.ToList().Where(b => b.started && Running(b)))
            {
                Call(b, "OnGUI");
            }
            foreach (var obj in pending.ToList())
            {
                var go = (GameObject)obj;
                go.transform.Move(null);
                go.MarkDestroyed();
            }
            pending.Clear();
            behaviours.RemoveAll(b => b.destroyed);
            Input.down.Clear();
            Input.wheel = 0;
        }

        /// <summary>Presses KEY (a KeyCode or key name) for the next frame, which it runs.</summary>
        public static void Key(string key)
        {
            Hold(key, FrameTime);
        }

        /// <summary>Holds KEY for SECONDS of frames: pressed in the first, held in each.</summary>
        public static void Hold(string key, float seconds)
        {
            key = key.ToLowerInvariant();
            Input.down.Add(key);
            for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FrameTime)); i++)
            {
                Input.held.Add(key);
                Frame();
            }
            Input.held.Clear();
        }

        public static void Wheel(float delta)
        {
            Input.wheel = delta;
            Frame();
        }

        internal static bool Running(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static bool Step(Coroutine c)
        {
            c.frame = frameCount;
            try
            {
                return c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return false;
            }
        }

        // An exception from a message is logged and the frame goes on.
        internal static void Call(MonoBehaviour b, string message)
        {
            if (!methods.TryGetValue((b.GetType(), message), out var method))
            {
                for (var type = b.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                methods[(b.GetType(), message)] = method;
            }
            try
            {
                method?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }
    }

    public enum KeyCode
    {
        Space,
        D,
        Q,
        S,
        W,
    }

    public static class Input
    {
        internal static readonly HashSet<string> down = new HashSet<string>();
        internal static readonly HashSet<string> held = new HashSet<string>();
        internal static float wheel;

        public static bool GetKeyDown(string name)
        {
            return down.Contains(name.ToLowerInvariant());
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetKeyDown(key.ToString());
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key.ToString().ToLowerInvariant());
        }

        public static float GetAxis(string axisName)
        {
            return axisName == "Mouse ScrollWheel" ? wheel : 0f;
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return Host.FrameTime; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return Math.Min(Math.Max(value, min), max);
        }

        public static float Clamp01(float value)
        {
            return Clamp(value, 0f, 1f);
        }
    }

    public static class GUIUtility
    {
        /// <summary>The host's clipboard, kept in memory.</summary>
        public static string systemCopyBuffer { get; set; } = "";
    }

    public static class Application
    {
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1f, 1f, 1f); } }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public class Texture : Object
    {
    }

    /// <summary>Nothing is drawn here, so the pixels are not kept.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }

        public void SetPixel(int x, int y, Color color)
        {
        }

        public void Apply()
        {
        }
    }

    /// <summary>There are no clips: a clip played ends at once.</summary>
    public class Animation : Behaviour
    {
        public bool isPlaying { get { return false; } }

        public bool Play(string animation)
        {
            return false;
        }
    }
}

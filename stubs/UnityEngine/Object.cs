// Stand-in for the Unity engine (UnityEngine), not the engine itself: objects, components,
// transforms and behaviours with Unity's activation rules, run by the host one frame at a time
// (Engine.Step), as the Unity player would run a loaded scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>
        /// The copy keeps the original's name, where Unity appends "(Clone)"; as with Unity's
        /// overload, the local position, scale and rotation are kept under the new parent.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent) => original.Copy(parent);

        /// <summary>Removes the object and its children from the world: nothing of theirs runs again.</summary>
        public static void Destroy(GameObject obj)
        {
            // Takes effect at once and sends neither OnDisable nor OnDestroy; Unity delays
            // destruction to the end of the frame and sends both.
            obj.destroyed = true;
            Engine.all.RemoveAll(c => !c.gameObject.Alive);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        internal bool Alive => !destroyed && (transform.parent == null || transform.parent.gameObject.Alive);
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            // Only activation is reported: switching off sends no OnDisable, which Unity sends to
            // each enabled behaviour.
            if (!was && activeInHierarchy) Engine.Enable(this);
        }

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.all.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy) Engine.Wake(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name);
            copy.activeSelf = false;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.localRotation = transform.localRotation;
            // Each component is a shallow MemberwiseClone, so fields pointing at objects inside
            // the original hierarchy still point at the originals; Unity's Instantiate repoints
            // them to the matching copies.
            foreach (var component in components.Where(c => !(c is Transform))) copy.Attach(component.Clone());
            foreach (var child in transform.children.ToArray()) child.gameObject.Copy(copy.transform);
            copy.SetActive(activeSelf);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    /// <summary>A 2D stand-in: rotation is kept per object but not composed down the hierarchy.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 scale = parent.lossyScale, offset = value - parent.position;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        public void SetParent(Transform value, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            if (worldPositionStays) position = world;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;
        internal List<Routine> routines = new List<Routine>();
        internal List<Invocation> invocations = new List<Invocation>();

        public void StartCoroutine(IEnumerator routine)
        {
            var running = new Routine { enumerator = routine };
            routines.Add(running);
            running.Advance();
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            invocations.Add(new Invocation { method = methodName, at = Time.time + time, rate = repeatRate });
        public bool IsInvoking(string methodName) => invocations.Exists(i => i.method == methodName);
        public void CancelInvoke(string methodName) => invocations.RemoveAll(i => i.method == methodName);
        public static void print(object message) => Console.WriteLine(message);

        internal override Component Clone()
        {
            var copy = (MonoBehaviour)base.Clone();
            copy.awake = copy.started = false;
            copy.routines = new List<Routine>();
            copy.invocations = new List<Invocation>();
            return copy;
        }

        internal class Routine
        {
            internal IEnumerator enumerator;
            internal float at;
            internal int frame;
            internal bool done;

            internal void Advance()
            {
                done = !enumerator.MoveNext();
                frame = Engine.frame;
                at = enumerator.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            }
        }

        internal class Invocation
        {
            internal string method;
            internal float at, rate;
        }
    }

    /// <summary>The host's side: what the Unity player does each frame, and the keys it reads.</summary>
    public static class Engine
    {
        internal static readonly List<Component> all = new List<Component>();
        internal static int frame;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void Press(KeyCode key) => Input.pressed.Add(key);

        public static void Step(float delta)
        {
            frame++;
            Input.down = Input.pressed;
            Input.pressed = new HashSet<KeyCode>();
            Time.deltaTime = delta * Time.timeScale;
            Time.time += Time.deltaTime;
            var behaviours = all.OfType<MonoBehaviour>().ToArray();
            foreach (var b in behaviours.Where(b => !b.started && Running(b)))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (var b in behaviours.Where(b => b.started && Running(b))) Send(b, "Update");
            foreach (var b in behaviours.Where(b => b.gameObject.Alive))
            {
                foreach (var routine in b.routines.ToArray())
                {
                    if (!b.gameObject.activeInHierarchy) routine.done = true;
                    else if (frame > routine.frame && Time.time >= routine.at) routine.Advance();
                }
                b.routines.RemoveAll(r => r.done);
                foreach (var invocation in b.invocations.ToArray().Where(i => Time.time >= i.at))
                {
                    if (invocation.rate > 0) invocation.at += invocation.rate;
                    else b.invocations.Remove(invocation);
                    Send(b, invocation.method);
                }
            }
            // Triggers are checked after Update and coroutines, whereas Unity runs 2D physics and
            // OnTriggerEnter2D before Update in the frame.
            Contacts();
        }

        static bool Running(MonoBehaviour b) => b.awake && b.gameObject.activeInHierarchy;

        /// <summary>
        /// Any two overlapping active circles trigger, with no Rigidbody2D or isTrigger needed as
        /// in Unity, and separating sends no OnTriggerExit2D.
        /// </summary>
        static void Contacts()
        {
            var colliders = all.OfType<CircleCollider2D>().Where(c => c.gameObject.activeInHierarchy).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    Vector3 d = a.transform.position - b.transform.position;
                    float reach = a.radius * a.transform.lossyScale.x + b.radius * b.transform.lossyScale.x;
                    if (d.x * d.x + d.y * d.y >= reach * reach) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Trigger(a, b);
                    Trigger(b, a);
                }
            touching = now;
        }

        static void Trigger(Collider2D self, Collider2D other)
        {
            foreach (var b in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
                if (self.gameObject.activeInHierarchy && other.gameObject.activeInHierarchy) Send(b, "OnTriggerEnter2D", other);
        }

        internal static void Enable(GameObject obj)
        {
            foreach (var b in obj.components.OfType<MonoBehaviour>().ToArray())
                if (obj.activeInHierarchy) Wake(b);
            foreach (var child in obj.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) Enable(child.gameObject);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awake)
            {
                b.awake = true;
                Send(b, "Awake");
            }
            if (b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                // As the Unity player does, a script's exception is logged and the frame goes on.
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }
}

// Stand-in for Unity: Object, GameObject, Component, Behaviour, MonoBehaviour; plain .NET objects with Unity's null semantics, activation and messages found by name through reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { None = 0, HideAndDontSave = 61 }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    /// <summary>
    /// The header text is dropped here, while Unity keeps it in the attribute's header field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;
        [NonSerialized] internal bool destroyed;
        string objName = "";

        public virtual string name { get => objName; set => objName = value ?? ""; }
        public HideFlags hideFlags { get; set; }

        internal static bool Alive(Object o) => (object)o != null && !o.destroyed;
        // A destroyed object equals null, but two different destroyed objects are not equal.
        public static bool operator ==(Object a, Object b)
        {
            if (b is null) return !Alive(a);
            if (a is null) return !Alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !Alive(this);
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            Loop.ScheduleDestroy(obj, Time.time + Math.Max(0f, t));
        }
        /// <summary>
        /// This does nothing here, while Unity moves the object to a scene that is kept when
        /// another scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object => FindAll<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindAll<T>().ToArray();
        static IEnumerable<T> FindAll<T>() where T : Object
        {
            foreach (GameObject go in GameObject.Live.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (go is T g) yield return g;
                foreach (Component c in go.components.ToArray())
                    if (c is T t && !c.destroyed) yield return t;
            }
        }

        // Copies of GameObjects (with their hierarchy) or of a component's GameObject; the overloads the game uses.
        public static T Instantiate<T>(T original) where T : Object
        {
            Transform src = original is GameObject g ? g.transform : (original as Component)?.transform;
            return Cloner.Instantiate(original, null, src != null, src?.position ?? Vector3.zero, src?.rotation ?? Quaternion.identity);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Cloner.Instantiate(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Cloner.Instantiate(original, parent, true, position, rotation);
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> Live = new List<GameObject>();
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool live;
        bool active = true;
        string objTag = "Untagged";

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool makeLive)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            if (makeLive) MakeLive();
        }
        internal void MakeLive() { live = true; Live.Add(this); }

        public Transform transform => (Transform)components[0];
        public string tag { get => objTag; set => objTag = value ?? "Untagged"; }
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            List<GameObject> tree = Subtree(this, true);
            bool[] before = tree.Select(g => g.activeInHierarchy).ToArray();
            active = value;
            for (int i = 0; i < tree.Count; i++)
            {
                GameObject g = tree[i];
                if (g.destroyed || !g.live || before[i] == g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray()) c.Refresh();
                if (!g.activeInHierarchy) Loop.StopCoroutinesOf(g);
            }
        }

        internal static List<GameObject> Subtree(GameObject root, bool includeInactive)
        {
            var list = new List<GameObject>();
            void Walk(GameObject g)
            {
                list.Add(g);
                foreach (Transform t in g.transform.children.ToArray())
                    if (includeInactive || t.gameObject.activeSelf) Walk(t.gameObject);
            }
            Walk(root);
            return list;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        internal Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            if ((type == typeof(RectTransform) || typeof(UI.Graphic).IsAssignableFrom(type)) && !(transform is RectTransform))
                transform.ReplaceWith(new RectTransform());
            if (type == typeof(RectTransform)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (live) { c.Registered(); c.Refresh(); }
            return c;
        }

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        // Self included, inactive children (and their children) left out.
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Subtree(this, false).SelectMany(g => g.GetComponents<T>()).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectRef;
        public GameObject gameObject { get => gameObjectRef; internal set => gameObjectRef = value; }
        public Transform transform => gameObjectRef.transform;
        public override string name { get => gameObjectRef != null ? gameObjectRef.name : base.name; set { if (gameObjectRef != null) gameObjectRef.name = value; else base.name = value; } }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        // Live-state bookkeeping; Behaviours add Awake/OnEnable/OnDisable on top.
        internal virtual void Registered() { }
        internal virtual void Refresh() { }
        internal virtual void Destroyed() { destroyed = true; }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        [NonSerialized] internal bool awoken, running, started;

        public bool enabled
        {
            get => isEnabled;
            set { if (isEnabled == value) return; isEnabled = value; Refresh(); }
        }

        internal override void Refresh()
        {
            GameObject g = gameObject;
            if (destroyed || g == null || !g.live || g.destroyed) return;
            bool active = g.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                Messages.Send(this, "Awake");
                if (destroyed || !g.activeInHierarchy) return;
            }
            bool shouldRun = active && isEnabled;
            if (shouldRun && !running) { running = true; Messages.Send(this, "OnEnable"); }
            else if (!shouldRun && running) { running = false; Messages.Send(this, "OnDisable"); }
        }

        internal override void Destroyed()
        {
            if (running) { running = false; Messages.Send(this, "OnDisable"); }
            if (awoken) Messages.Send(this, "OnDestroy");
            destroyed = true;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal override void Registered() => Loop.Behaviours.Add(this);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!gameObject.activeInHierarchy || !gameObject.live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Loop.Start(this, routine);
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopAllCoroutines() => Loop.StopCoroutinesOf(this);
    }

    // Finds and calls the script messages (Awake, Update, OnTriggerEnter ...) by name, private ones included.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> Cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string message)
        {
            if (Cache.TryGetValue((type, message), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == message && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            Cache[(type, message)] = found;
            return found;
        }

        internal static bool Has(Component c, string message) => c is MonoBehaviour && Find(c.GetType(), message) != null;

        internal static void Send(Component c, string message, object arg = null)
        {
            if (!(c is MonoBehaviour mb)) return;
            MethodInfo m = Find(c.GetType(), message);
            if (m == null) return;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) return;
                object result = m.Invoke(c, ps.Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine && message == "Start") mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }
    }
}

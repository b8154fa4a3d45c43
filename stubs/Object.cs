// Stand-in of Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour);
// not Unity itself. Engine.cs runs the messages.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed, destroyAsked;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : _name; }
            set { if (this is Component c) c.gameObject.name = value; else _name = value; }
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static void Destroy(Object o) { if (!IsNull(o)) Engine.AskDestroy(o); }
        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            // Unity warns and keeps nothing when given an object that is not a root or a component
            // on one. This stub instead marks that object's root as kept.
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return Engine.Instantiate(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Instantiate(original, position, rotation);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true, keptOnLoad, prefab;
        public bool activeSelf { get { return selfActive; } }
        public Transform transform { get; internal set; }
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool noTransform)
        {
            this.name = name;
            Engine.objects.Add(this);
            if (!noTransform) AddComponent<Transform>();
        }

        internal bool isPrefab { get { return transform.root.gameObject.prefab; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isPrefab) return false;
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject.selfActive) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            // Turning an object off calls nothing here, whereas Unity sends OnDisable to its
            // enabled scripts.
            if (value) Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            if (c is Transform t)
            {
                Transform old = transform;
                transform = t;
                if (old != null) { t.CopyPose(old); components.Remove(old); old.ReplaceWith(t); }
            }
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> l = new List<T>();
            foreach (Component c in components) if (!c.destroyed && c is T t) l.Add(t);
            return l.ToArray();
        }
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>()
        {
            List<T> l = new List<T>();
            Collect(this, l);
            return l.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> l)
        {
            if (!go.activeSelf) return;
            l.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, l);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            // The name is compared whole, so a name with slashes is not walked as a hierarchy
            // path, as Unity does.
            foreach (GameObject go in Engine.Live()) if (go.name == name) return go;
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that no object carries gives null here, while Unity throws when the tag is not
            // defined in its tag list.
            foreach (GameObject go in Engine.Live()) if (go.tag == tag) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> l = new List<GameObject>();
            foreach (GameObject go in Engine.Live()) if (go.tag == tag) l.Add(go);
            return l.ToArray();
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            // Setting this only stores the flag. Unity calls OnEnable or OnDisable on the change,
            // and this stub calls neither.
            set { _enabled = value; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object waitFor;
        internal int resumeFrame;
        internal double resumeTime;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}

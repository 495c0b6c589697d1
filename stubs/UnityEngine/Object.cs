// Stand-in for the Unity engine (UnityEngine.dll): a plain object model that lets the game's scripts run
// outside Unity. Objects, components, activation, messages and Instantiate; see Engine.cs for the loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        private string _name;

        public virtual string name { get { return this._name; } set { this._name = value; } }

        private static bool IsNull(Object o)
        {
            return (object)o == null || o._destroyed;
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            if (IsNull(x) || IsNull(y))
            {
                return IsNull(x) && IsNull(y);
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is Object && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            // Returns the bare name; Unity's ToString adds the type in brackets after the name.
            return this.name;
        }

        public static void Destroy(Object obj)
        {
            if (obj) { Engine.destroyQueue.Add(obj); }
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            go.transform.root.gameObject._keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy) { continue; }
                if (go is T) { return (T)(Object)go; }
                foreach (Component c in go._components)
                {
                    if (c is T) { return (T)(Object)c; }
                }
            }
            return null;
        }

        public static Object Instantiate(Object original)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            GameObject copy = Engine.Clone(source);
            if (original is Component)
            {
                return copy._components[source._components.IndexOf((Component)original)];
            }
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original);
            GameObject go = copy is Component ? ((Component)copy).gameObject : (GameObject)copy;
            // Only the position is applied and the rotation argument is ignored, whereas Unity
            // also sets the copy's rotation.
            go.transform.position = position;
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _asset;
        internal bool _keep;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Transform t = new Transform();
            t._go = this;
            this._components.Add(t);
            Engine.roots.Add(t);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)this._components[0]; } }
        public bool activeSelf { get { return this._activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform t = this.transform;
                for (; t._parent != null; t = t._parent)
                {
                    if (!t._go._activeSelf) { return false; }
                }
                return t._go._activeSelf && !t._go._asset && !this._destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (value == this._activeSelf) { return; }
            bool was = this.activeInHierarchy;
            this._activeSelf = value;
            Engine.ActiveChanged(this, was);
        }

        public bool CompareTag(string tag)
        {
            // Plain string comparison: a tag that is not defined just gives false here, while
            // Unity reports an error for a tag missing from its tag list.
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c._go = this;
            this._components.Add(c);
            if (this.activeInHierarchy && c is MonoBehaviour && Engine.building == 0)
            {
                Engine.Enable((MonoBehaviour)(Component)c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in this._components)
            {
                if (c is T) { return (T)(object)c; }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in this._components)
            {
                if (c is T) { found.Add((T)(object)c); }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            // The object's own component is returned even when the object is inactive; Unity
            // returns a component only from an active object unless includeInactive is set.
            T own = this.GetComponent<T>();
            if (own != null) { return own; }
            foreach (Transform child in this.transform._children)
            {
                if (!includeInactive && !child._go._activeSelf) { continue; }
                T found = child._go.GetComponentInChildren<T>(includeInactive);
                if (found != null) { return found; }
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!this.activeInHierarchy) { return; }
            foreach (Component c in this._components.ToArray())
            {
                if (c is MonoBehaviour) { Engine.Invoke(c, methodName, value); }
            }
        }

        public void SendMessageUpwards(string methodName, object value = null)
        {
            for (Transform t = this.transform; t != null; t = t._parent)
            {
                t._go.SendMessage(methodName, value);
            }
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (go.activeInHierarchy && go.tag == tag) { found.Add(go); }
            }
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject _go;

        public GameObject gameObject { get { return this._go; } }
        public Transform transform { get { return this._go.transform; } }
        public override string name { get { return this._go.name; } set { this._go.name = value; } }
        public string tag { get { return this._go.tag; } set { this._go.tag = value; } }

        public T GetComponent<T>() { return this._go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return this._go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return this._go.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return this._go.GetComponentInChildren<T>(includeInactive); }
        public bool CompareTag(string tag) { return this._go.CompareTag(tag); }
        public void SendMessageUpwards(string methodName, object value = null) { this._go.SendMessageUpwards(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get { return this._enabled; }
            set
            {
                if (value == this._enabled) { return; }
                this._enabled = value;
                MonoBehaviour mono = this as MonoBehaviour;
                if (mono != null && this._go.activeInHierarchy && Engine.building == 0)
                {
                    if (value) { Engine.Enable(mono); } else { Engine.Disable(mono); }
                }
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal int frame;
        internal float until;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awake;
        internal bool _live;
        internal bool _started;
        internal readonly List<Coroutine> _routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.stack.Push(routine);
            this._routines.Add(co);
            Engine.Resume(this, co);
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in this._routines) { co.done = true; }
            this._routines.Clear();
        }
    }

    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _local;
        internal Vector3 _scale = Vector3.one;

        public Vector3 localPosition { get { return this._local; } set { this._local = value; } }
        public Vector3 localScale { get { return this._scale; } set { this._scale = value; } }
        public int childCount { get { return this._children.Count; } }
        public Transform GetChild(int index) { return this._children[index]; }

        public Vector3 position
        {
            // World position is the sum of the parents' local offsets, with no parent rotation or
            // scale applied, unlike Unity, whose transforms combine all three.
            get { return this._parent == null ? this._local : this._parent.position + this._local; }
            set { this._local = this._parent == null ? value : value - this._parent.position; }
        }

        public Transform root
        {
            get { return this._parent == null ? this : this._parent.root; }
        }

        public Transform parent
        {
            get { return this._parent; }
            set
            {
                bool was = this._go.activeInHierarchy;
                Vector3 world = this.position;
                if (this._parent != null) { this._parent._children.Remove(this); } else { Engine.roots.Remove(this); }
                this._parent = value;
                if (value != null) { value._children.Add(this); } else if (!this._go._asset) { Engine.roots.Add(this); }
                this.position = world;
                Engine.ActiveChanged(this._go, was);
            }
        }
    }
}

// Stand-in for the Unity engine's player loop: message dispatch by name, activation, Instantiate as a deep
// copy, Destroy at the end of the frame, coroutines and scene loading. Driven only through StandIn.Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<string> errors = new List<string>();
        internal static string pendingScene;
        internal static int building;
        internal static int frame;
        private static readonly Dictionary<string, MethodInfo[]> _methods = new Dictionary<string, MethodInfo[]>();

        internal static List<GameObject> AllObjects()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (Transform root in roots.ToArray()) { Collect(root, all); }
            return all;
        }

        private static void Collect(Transform t, List<GameObject> all)
        {
            if (t._destroyed) { return; }
            all.Add(t._go);
            foreach (Transform child in t._children) { Collect(child, all); }
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in AllObjects())
            {
                foreach (Component c in go._components)
                {
                    MonoBehaviour m = c as MonoBehaviour;
                    if (m != null && m._live) { live.Add(m); }
                }
            }
            return live;
        }

        private static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo[] found;
            if (!_methods.TryGetValue(key, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                {
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (mi.Name == name && mi.GetParameters().Length <= 1)
                        {
                            list.Add(mi);
                        }
                    }
                    if (list.Count > 0) { break; }
                }
                found = list.ToArray();
                _methods[key] = found;
            }
            return found;
        }

        /// <summary>Calls a message method by name; with an argument a one-parameter form is preferred.</summary>
        internal static void Invoke(Component target, string name, object arg)
        {
            MethodInfo[] found = Methods(target.GetType(), name);
            MethodInfo chosen = null;
            foreach (MethodInfo mi in found)
            {
                ParameterInfo[] ps = mi.GetParameters();
                if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(arg)) { chosen = mi; break; }
                if (ps.Length == 0 || (ps.Length == 1 && ps[0].IsOptional)) { chosen = chosen ?? mi; }
            }
            if (chosen == null) { return; }
            ParameterInfo[] chosenParameters = chosen.GetParameters();
            object[] args = chosenParameters.Length == 0 ? new object[0]
                : new object[] { chosenParameters[0].ParameterType.IsInstanceOfType(arg) ? arg : chosenParameters[0].DefaultValue };
            try
            {
                chosen.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
        }

        internal static void Enable(MonoBehaviour m)
        {
            if (!m._awake)
            {
                m._awake = true;
                Invoke(m, "Awake", null);
            }
            if (!m._live && !m._destroyed && m._enabled && m._go.activeInHierarchy)
            {
                m._live = true;
                Invoke(m, "OnEnable", null);
            }
        }

        internal static void Disable(MonoBehaviour m)
        {
            if (m._live)
            {
                m._live = false;
                Invoke(m, "OnDisable", null);
            }
        }

        /// <summary>Wakes children before their parent, so a parent's Awake finds its children ready.</summary>
        internal static void WakeTree(GameObject go)
        {
            foreach (Transform child in go.transform._children.ToArray())
            {
                if (child._go.activeInHierarchy) { WakeTree(child._go); }
            }
            foreach (Component c in go._components.ToArray())
            {
                if (!go.activeInHierarchy) { return; }
                if (c is MonoBehaviour) { Enable((MonoBehaviour)c); }
            }
        }

        private static void DisableTree(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                MonoBehaviour m = c as MonoBehaviour;
                if (m != null)
                {
                    m.StopAllCoroutines();
                    Disable(m);
                }
            }
            foreach (Transform child in go.transform._children.ToArray()) { DisableTree(child._go); }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (now && !was && building == 0) { WakeTree(go); }
            if (!now && was) { DisableTree(go); }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) { return; }
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                if (go.activeInHierarchy) { DisableTree(go); }
                Transform t = go.transform;
                if (t._parent != null) { t._parent._children.Remove(t); } else { roots.Remove(t); }
                MarkDestroyed(go);
            }
            else if (comp != null && !(comp is Transform))
            {
                MonoBehaviour m = comp as MonoBehaviour;
                // A Transform passed alone falls through every branch and is silently ignored,
                // whereas Unity refuses it with an error in the log.
                if (m != null)
                {
                    m.StopAllCoroutines();
                    Disable(m);
                    if (m._awake) { Invoke(m, "OnDestroy", null); }
                }
                comp._go._components.Remove(comp);
                comp._destroyed = true;
            }
            else if (comp == null)
            {
                obj._destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                MonoBehaviour m = c as MonoBehaviour;
                if (m != null && m._awake) { Invoke(m, "OnDestroy", null); }
                c._destroyed = true;
            }
            go._destroyed = true;
            foreach (Transform child in go.transform._children.ToArray()) { MarkDestroyed(child._go); }
        }

        internal static void Resume(MonoBehaviour owner, Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    moved = false;
                    co.stack.Clear();
                }
                if (!moved)
                {
                    if (co.stack.Count > 0) { co.stack.Pop(); }
                    if (co.stack.Count == 0)
                    {
                        co.done = true;
                        owner._routines.Remove(co);
                    }
                    continue;
                }
                if (top.Current is IEnumerator)
                {
                    co.stack.Push((IEnumerator)top.Current);
                    continue;
                }
                co.waiting = top.Current;
                co.frame = frame;
                if (co.waiting is WaitForSeconds) { co.until = Time.time + ((WaitForSeconds)co.waiting).seconds; }
                return;
            }
        }

        private static bool Ready(Coroutine co)
        {
            if (co.frame >= frame) { return false; }
            if (co.waiting is Coroutine) { return ((Coroutine)co.waiting).done; }
            if (co.waiting is WaitForSeconds) { return Time.time >= co.until; }
            // Any other yielded value is treated like null and resumes after a later frame's
            // Update. Unity waits for some yield instructions, such as WaitForEndOfFrame, at their
            // own point in the frame.
            return true;
        }

        internal static GameObject Clone(GameObject source)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> originals = new List<Component>();
            building++;
            GameObject copy = CloneObjects(source, null, map, originals);
            foreach (Component old in originals)
            {
                Component made = (Component)map[old];
                if (old is Behaviour) { ((Behaviour)made)._enabled = ((Behaviour)old)._enabled; }
                CopyFields(old, made, map);
            }
            building--;
            if (building == 0 && copy.activeInHierarchy) { WakeTree(copy); }
            return copy;
        }

        private static GameObject CloneObjects(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> originals)
        {
            GameObject dst = new GameObject(parent == null ? src.name + "(Clone)" : src.name);
            dst.tag = src.tag;
            dst._activeSelf = src._activeSelf;
            Transform t = dst.transform;
            t._local = src.transform._local;
            t._scale = src.transform._scale;
            map[src] = dst;
            map[src.transform] = t;
            if (parent != null)
            {
                roots.Remove(t);
                t._parent = parent;
                parent._children.Add(t);
            }
            for (int i = 1; i < src._components.Count; i++)
            {
                Component c = src._components[i];
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n._go = dst;
                dst._components.Add(n);
                map[c] = n;
                originals.Add(c);
            }
            foreach (Transform child in src.transform._children) { CloneObjects(child._go, t, map, originals); }
            return dst;
        }

        /// <summary>Copies a field value as Unity's serializer would: lists, arrays and the project's own
        /// serializable classes deeply, references into the copied tree re-pointed at the copy.</summary>
        private static object Copy(object value, Dictionary<object, object> map)
        {
            if (value == null) { return null; }
            object mapped;
            if (map.TryGetValue(value, out mapped)) { return mapped; }
            Type type = value.GetType();
            if (value is Object || value is string || value is Delegate || type.IsValueType) { return value; }
            if (type.IsArray)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(type.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) { dst.SetValue(Copy(src.GetValue(i), map), i); }
                return dst;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) { list.Add(Copy(item, map)); }
                return list;
            }
            if (type.Assembly == typeof(Engine).Assembly && type.IsDefined(typeof(SerializableAttribute), false))
            {
                object made = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = made;
                CopyFields(value, made, map);
                return made;
            }
            // Any other reference, a Dictionary for example, is shared between the copy and the
            // original here. Unity does not serialize dictionaries, so its clone gets its own
            // dictionary from the field initializer.
            return value;
        }

        /// <summary>Copies the fields a type declares below the engine's own base classes.</summary>
        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every field a type declares is copied, private and non-serialized ones
                    // included. Unity's Instantiate copies only serialized fields and leaves the
                    // rest at the new object's initializer values.
                    f.SetValue(to, Copy(f.GetValue(from), map));
                }
            }
        }

        internal static void Frame(float dt)
        {
            frame++;
            Time.Advance(dt);
            List<MonoBehaviour> fresh;
            do
            {
                fresh = LiveBehaviours().FindAll(delegate (MonoBehaviour m) { return !m._started; });
                foreach (MonoBehaviour m in fresh)
                {
                    if (m._live && !m._started)
                    {
                        m._started = true;
                        Invoke(m, "Start", null);
                    }
                }
            } while (fresh.Count > 0);
            // FixedUpdate runs exactly once per frame here, whatever dt is. Unity runs it zero or
            // more times a frame to keep a fixed timestep.
            Call("FixedUpdate");
            Call("Update");
            foreach (MonoBehaviour m in LiveBehaviours())
            {
                foreach (Coroutine co in m._routines.ToArray())
                {
                    if (!co.done && m._go.activeInHierarchy && Ready(co)) { Resume(m, co); }
                }
            }
            Call("LateUpdate");
            Input.EndFrame();
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadNow(name);
            }
        }

        private static void Call(string message)
        {
            foreach (MonoBehaviour m in LiveBehaviours())
            {
                if (m._live && m._started) { Invoke(m, message, null); }
            }
        }

        internal static void LoadNow(string name)
        {
            foreach (Transform root in roots.ToArray())
            {
                if (!root._go._keep) { DestroyNow(root._go); }
            }
            destroyQueue.Clear();
            Application.loadedLevelName = name;
            Time.timeSinceLevelLoad = 0f;
            building++;
            scenes[name]();
            building--;
            foreach (Transform root in roots.ToArray())
            {
                if (root._go.activeInHierarchy) { WakeTree(root._go); }
            }
        }
    }
}

// The engine stand-in's own host controls (not Unity API): what the Unity player and the device do around
// the scripts. The example program and the tests drive the engine only through this class.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
    public static class Host
    {
        public const float FrameTime = 1f / 30f;

        public static bool QuitRequested { get { return Application.quitRequested; } }
        public static List<string> Errors { get { return Engine.errors; } }
        public static SystemLanguage Language { set { Application.systemLanguage = value; } }

        /// <summary>Clears the scene, time, input, prefs and errors (a fresh start of the player).</summary>
        public static void Reset()
        {
            foreach (Transform root in Engine.roots.ToArray()) { Engine.DestroyNow(root.gameObject); }
            Engine.roots.Clear();
            Engine.destroyQueue.Clear();
            Engine.errors.Clear();
            Engine.scenes.Clear();
            Engine.pendingScene = null;
            Time.Reset();
            Input.EndFrame();
            PlayerPrefs.DeleteAll();
            Application.systemLanguage = SystemLanguage.English;
            Application.quitRequested = false;
        }

        public static void RegisterScene(string name, Action build)
        {
            Engine.scenes[name] = build;
        }

        /// <summary>Loads a registered scene now: objects not kept by DontDestroyOnLoad go, the scene is built,
        /// then its active objects wake.</summary>
        public static void LoadScene(string name)
        {
            Engine.LoadNow(name);
        }

        /// <summary>Makes an object tree an asset (a prefab): out of the scene, never woken.</summary>
        public static T Prefab<T>(T obj) where T : UnityEngine.Object
        {
            GameObject go = obj is Component ? ((Component)(UnityEngine.Object)obj).gameObject : (GameObject)(UnityEngine.Object)obj;
            go._asset = true;
            Engine.roots.Remove(go.transform);
            return obj;
        }

        public static void Step()
        {
            Engine.Frame(FrameTime);
        }

        public static void Run(float seconds)
        {
            for (float t = 0f; t < seconds; t += FrameTime) { Step(); }
        }

        public static void PressKey(KeyCode key)
        {
            Input.keysDown.Add(key);
            Step();
        }

        /// <summary>A finger pressed at from, moved to to over a few frames, then lifted.</summary>
        public static void Drag(Vector3 from, Vector3 to)
        {
            Input.mousePosition = from;
            Input.mouseDown = true;
            Step();
            for (int i = 1; i <= 4; i++)
            {
                Input.mousePosition = from + (to - from) * (i / 4f);
                Step();
            }
            Input.mouseUp = true;
            Step();
        }

        /// <summary>What NGUI's camera does on a tap: OnClick to an active object whose collider is on.</summary>
        public static bool Click(GameObject target)
        {
            BoxCollider2D box = target.GetComponent<BoxCollider2D>();
            if (!target.activeInHierarchy || box == null || !box.enabled) { return false; }
            target.SendMessage("OnClick");
            Step();
            return true;
        }

        /// <summary>What the physics engine does when other enters target's enabled trigger.</summary>
        public static bool Trigger(GameObject target, Collider2D other)
        {
            Collider2D box = target.GetComponent<Collider2D>();
            if (!target.activeInHierarchy || box == null || !box.enabled) { return false; }
            target.SendMessage("OnTriggerEnter2D", other);
            return true;
        }

        public static List<GameObject> Objects()
        {
            return Engine.AllObjects();
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.AllObjects())
            {
                if (go.name == name) { return go; }
            }
            return null;
        }

        /// <summary>The native side's UnitySendMessage: the words of arg are read as the method's parameters
        /// (the last one takes the rest); what each receiver returns is handed back. A native message carries
        /// only strings, numbers, enum names and bytes: for any other parameter, or a word that does not
        /// parse, nothing is called and null is returned.</summary>
        public static List<object> Send(GameObject target, string method, string arg)
        {
            string[] words = string.IsNullOrEmpty(arg) ? new string[0] : arg.Split(' ');
            List<Func<object>> calls = new List<Func<object>>();
            foreach (Component c in target.GetComponents<MonoBehaviour>())
            {
                MethodInfo chosen = null;
                foreach (MethodInfo mi in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    int count = mi.GetParameters().Length;
                    if (mi.Name == method && count <= Math.Max(words.Length, 1) && (chosen == null || count > chosen.GetParameters().Length)) { chosen = mi; }
                }
                if (chosen == null) { continue; }
                ParameterInfo[] ps = chosen.GetParameters();
                object[] args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    string word = i >= words.Length ? null : (i == ps.Length - 1 ? string.Join(" ", words, i, words.Length - i) : words[i]);
                    if (!Parse(ps[i].ParameterType, word, out args[i])) { return null; }
                }
                calls.Add(delegate { return chosen.Invoke(c, args); });
            }
            List<object> results = new List<object>();
            foreach (Func<object> call in calls)
            {
                try
                {
                    results.Add(call());
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException.ToString());
                }
            }
            return results;
        }

        private static bool Parse(Type type, string arg, out object value)
        {
            value = null;
            bool number = !type.IsEnum && Type.GetTypeCode(type) >= TypeCode.SByte && Type.GetTypeCode(type) <= TypeCode.Decimal;
            if (!number && !type.IsEnum && type != typeof(string) && type != typeof(byte[])) { return false; }
            if (arg == null) { value = type.IsValueType ? Activator.CreateInstance(type) : null; return true; }
            if (type == typeof(string)) { value = arg; }
            if (type == typeof(byte[])) { value = System.Text.Encoding.UTF8.GetBytes(arg); }
            if (type.IsEnum)
            {
                foreach (string name in Enum.GetNames(type))
                {
                    if (string.Equals(name, arg, StringComparison.OrdinalIgnoreCase)) { value = Enum.Parse(type, name); }
                }
                return value != null;
            }
            if (number)
            {
                try
                {
                    value = Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (FormatException)
                {
                    return false;
                }
                catch (OverflowException)
                {
                    return false;
                }
            }
            return true;
        }
    }
}

// Stand-in for the Unity 4 player loop: the scene's objects, messages, frames, coroutines, scene
// loading, Instantiate, and the Application, Time, Input, Screen and Debug classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the host uses to build scenes, run frames and read what happened.</summary>
    public static class Engine
    {
        static List<GameObject> objects = new List<GameObject>();
        static HashSet<Component> started = new HashSet<Component>();
        static List<Component> pendingAwake;
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static int levelToLoad = -1;

        /// <summary>Builds scene n; set by the host (the build settings' scene list).</summary>
        public static Action<int> BuildScene;
        public static int SceneCount;
        /// <summary>Lines for the host to print: scene loads, logs, opened URLs, quit.</summary>
        public static Action<string> Output = Console.WriteLine;
        public static bool QuitRequested { get; internal set; }

        public static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed && g.inScene).ToList(); }

        internal static void Register(GameObject g) { objects.Add(g); }

        internal static void Added(Component c)
        {
            if (pendingAwake != null)
                pendingAwake.Add(c);
            else if (c.gameObject.inScene)
                Call(c, "Awake");
        }

        /// <summary>Builds the object tree in build outside the scene, as an asset that Instantiate copies.</summary>
        public static T Prefab<T>(Func<T> build)
        {
            int first = objects.Count;
            T result = build();
            foreach (GameObject g in objects.Skip(first).ToList())
            {
                g.inScene = false;
                objects.Remove(g);
            }
            pendingAwake?.RemoveAll(c => !c.gameObject.inScene);
            return result;
        }

        /// <summary>Unloads every scene object (OnDisable) and builds scene n, then wakes it.</summary>
        public static void LoadScene(int n)
        {
            foreach (GameObject g in SceneObjects().Where(g => g.transform.parent == null))
                DestroyTree(g.transform);
            objects.Clear();
            coroutines.Clear();
            started.Clear();
            Application.loadedLevel = n;
            Output("scene: " + n);
            pendingAwake = new List<Component>();
            BuildScene(n);
            List<Component> woken = pendingAwake;
            pendingAwake = null;
            foreach (Component c in woken)
                Call(c, "Awake");
        }

        /// <summary>One frame: Starts, FixedUpdate, physics, Update, coroutines, OnGUI, then a pending level load.</summary>
        public static void Frame()
        {
            foreach (Behaviour b in Live())
            {
                if (started.Add(b))
                    Call(b, "Start");
            }
            // FixedUpdate runs exactly once per frame here; Unity runs it zero or more times per
            // frame, depending on the fixed timestep.
            Broadcast("FixedUpdate");
            Physics.Step();
            Broadcast("Update");
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!co.owner || !co.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(co);
                else if (Time.time + 1e-4f >= co.resumeAt)
                    Step(co);
            }
            GUI.BeginFrame();
            Broadcast("OnGUI");
            GUI.EndFrame();
            Input.EndFrame();
            Time.time += Time.deltaTime;
            if (levelToLoad >= 0)
            {
                int n = levelToLoad;
                levelToLoad = -1;
                LoadScene(n);
            }
        }

        static IEnumerable<Behaviour> Live()
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.enabled).ToList();
        }

        static void Broadcast(string method)
        {
            foreach (Behaviour b in Live())
            {
                if (started.Contains(b) && b && b.enabled && b.gameObject.activeInHierarchy)
                    Call(b, method);
            }
        }

        internal static void Step(Coroutine co)
        {
            if (!co.routine.MoveNext())
            {
                coroutines.Remove(co);
                return;
            }
            var wait = co.routine.Current as WaitForSeconds;
            co.resumeAt = Time.time + (wait == null ? Time.deltaTime : wait.seconds);
        }

        /// <summary>Calls a message by name, private or public; one written with no parameter is still called.</summary>
        internal static void Call(Component c, string method, object arg = null)
        {
            if (!(c is MonoBehaviour) || c.destroyed)
                return;
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                if (m == null)
                    continue;
                try
                {
                    m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                }
                catch (TargetInvocationException e)
                {
                    Output("log: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + c.GetType().Name + "." + method + ")");
                }
                return;
            }
        }

        internal static void Disable(Component c)
        {
            if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy)
                Call(c, "OnDisable");
        }

        internal static void DestroyTree(Transform t)
        {
            foreach (Transform child in t)
                DestroyTree(child);
            foreach (Component c in t.gameObject.components.ToList())
            {
                Disable(c);
                c.destroyed = true;
            }
            t.gameObject.destroyed = true;
            if (t.parent != null && !t.parent.destroyed)
                t.parent.children.Remove(t);
        }

        /// <summary>Sends a message to every live behaviour (OnApplicationQuit).</summary>
        internal static void Tell(string method)
        {
            foreach (Behaviour b in Live())
                Call(b, method);
        }

        /// <summary>Copies a GameObject tree with its components; references inside the copy point at the copies.</summary>
        internal static Object Clone(GameObject source, Object original)
        {
            var map = new Dictionary<Object, Object>();
            var copies = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(source.transform, null, map, copies);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = source.transform.position;
            root.transform.localRotation = source.transform.rotation;
            foreach (var pair in copies)
            {
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(pair.Key);
                        f.SetValue(pair.Value, v is Object o && map.ContainsKey(o) ? map[o] : v);
                    }
                }
            }
            foreach (var pair in copies)
                Call(pair.Value, "Awake");
            return map[original];
        }

        static GameObject CloneTree(Transform t, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> copies)
        {
            var g = new GameObject(t.name) { tag = t.gameObject.tag, layer = t.gameObject.layer, activeSelf = t.gameObject.activeSelf };
            map[t.gameObject] = g;
            map[t] = g.transform;
            if (parent != null)
            {
                g.transform.parent = parent;
                g.transform.localPosition = t.localPosition;
                g.transform.localRotation = t.localRotation;
            }
            g.transform.localScale = t.localScale;
            foreach (Component c in t.gameObject.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = g;
                g.components.Add(copy);
                map[c] = copy;
                copies.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in t)
                CloneTree(child, g.transform, map, copies);
            return g;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 every frame; in Unity, deltaTime varies with the real frame time.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Output("log: " + message); }
        public static void LogWarning(object message) { Engine.Output("log: " + message); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1024 by 768; Unity reports the real resolution.
        /// </summary>
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
        public static bool lockCursor;
    }

    /// <summary>
    /// Only Escape exists here; Unity's KeyCode has many more keys.
    /// </summary>
    public enum KeyCode { Escape }

    /// <summary>Input as the host feeds it: a key or mouse button is down for one frame, up the next.</summary>
    public static class Input
    {
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        static HashSet<int> buttonsDown = new HashSet<int>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }

        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        public static void ReleaseKey(KeyCode key) { keysUp.Add(key); }
        public static void PressMouseButton(int button) { buttonsDown.Add(button); }
        public static void SetAxis(string name, float value) { axes[name] = value; }

        internal static void EndFrame()
        {
            keysDown.Clear();
            keysUp.Clear();
            buttonsDown.Clear();
        }
    }

    /// <summary>A standalone player: the web-build values keep these defaults unless a test sets them.</summary>
    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        /// <summary>
        /// These can be set here; in Unity they are read-only.
        /// </summary>
        public static bool isWebPlayer { get; set; }
        public static string srcValue { get; set; } = "";
        public static string absoluteURL { get; set; } = "";
        public static bool genuineCheckAvailable { get; set; } = true;
        public static bool genuine { get; set; }

        /// <summary>Takes effect when the frame ends; a level outside the build settings is refused.</summary>
        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= Engine.SceneCount)
                Debug.Log("Level " + index + " couldn't be loaded because it is not in the build settings.");
            else
                Engine.levelToLoad = index;
        }

        public static void Quit()
        {
            if (Engine.QuitRequested)
                return;
            // Here Quit only sends OnApplicationQuit, sets a flag and prints a line; Unity's
            // player closes.
            Engine.Tell("OnApplicationQuit");
            Engine.QuitRequested = true;
            Engine.Output("quit");
        }

        /// <summary>
        /// Prints the URL instead of opening it as Unity would.
        /// </summary>
        public static void OpenURL(string url) { Engine.Output("open URL: " + url); }
    }
}

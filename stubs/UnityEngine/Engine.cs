// Stand-in for the Unity engine: the player loop (lifecycle, Invoke, coroutines, Destroy), scene
// loading, Time, PlayerPrefs, Application and Debug. Engine is the host's side: it registers the
// scenes, advances time frame by frame and lists the live objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class PendingInvoke
        {
            internal MonoBehaviour target;
            internal string method;
            internal float at;
        }

        const float Epsilon = 0.0001f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static string pendingScene;
        internal static bool loading;
        static int frame;

        /// <summary>The name of the scene loaded last.</summary>
        public static string sceneName { get; private set; }

        /// <summary>Every live object, in creation order.</summary>
        public static GameObject[] Objects { get { return objects.ToArray(); } }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Drops every object, even those kept across loads, and restarts time (for tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            pendingScene = null;
            Time.timeScale = 1f;
            Time.time = 0f;
        }

        /// <summary>Advances game time by seconds, in frames of 1/50 s.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds * 50f); i++)
                Frame(0.02f);
        }

        public static void Frame(float dt)
        {
            if (pendingScene != null)
                LoadNow();
            frame++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                behaviours.AddRange(go.GetComponents<MonoBehaviour>());
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.enabledState && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            // FixedUpdate runs once per frame here, unless time is stopped. Unity runs it on a
            // fixed timestep, which can mean zero or several calls in one frame.
            if (Time.timeScale > 0f)
                behaviours.ForEach(b => { if (b.enabledState) Call(b, "FixedUpdate"); });
            behaviours.ForEach(b => { if (b.enabledState) Call(b, "Update"); });

            foreach (PendingInvoke i in invokes.ToArray())
            {
                if (i.at <= Time.time + Epsilon && invokes.Remove(i) && i.target)
                    Call(i.target, i.method);
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.stopped && frame >= c.resumeFrame && c.resumeAt <= Time.time + Epsilon)
                    Step(c);
            }
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (d.Value <= Time.time + Epsilon && destroys.Remove(d))
                    DestroyNow(d.Key);
            }
        }

        internal static void Step(Coroutine c)
        {
            try
            {
                if (!c.stopped && c.routine.MoveNext())
                {
                    WaitForSeconds wait = c.routine.Current as WaitForSeconds;
                    c.resumeFrame = frame + 1;
                    c.resumeAt = Time.time + (wait == null ? 0f : wait.seconds);
                    if (!c.stopped)
                        return;
                }
            }
            catch (Exception e)
            {
                Report(e, c.owner.GetType().Name + " coroutine");
            }
            coroutines.Remove(c);
        }

        internal static void Call(MonoBehaviour b, string method)
        {
            string key = b.GetType().FullName + "." + method;
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null || b.destroyed)
                return;
            try
            {
                m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException, key);
            }
        }

        static void Report(Exception e, string where)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " (in " + where + ")");
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (!b.awoken && b.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (!b.enabledState && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.enabledState = true;
                Call(b, "OnEnable");
            }
        }

        internal static void Disable(MonoBehaviour b)
        {
            if (!b.enabledState)
                return;
            b.enabledState = false;
            Call(b, "OnDisable");
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == b)
                    c.stopped = true;
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                    Disable(b);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            GameObject root = (GameObject)obj;
            List<GameObject> tree = new List<GameObject>();
            root.transform.Collect(tree);
            foreach (GameObject go in tree)
            {
                foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
                    Disable(b);
            }
            root.transform.Attach(null);
            foreach (GameObject go in tree)
            {
                go.destroyed = true;
                go.components.ForEach(x => x.destroyed = true);
                objects.Remove(go);
            }
        }

        internal static void RequestScene(string name)
        {
            pendingScene = name;
        }

        static void LoadNow()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.kept)
                    DestroyNow(go);
            }
            int first = objects.Count;
            loading = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                loading = false;
            }
            sceneName = name;
            foreach (GameObject go in objects.GetRange(first, objects.Count - first))
            {
                foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
                    Enable(b);
            }
            Console.WriteLine("Loaded scene " + name);
        }

        /// <summary>Clones the whole hierarchy; references inside it point at the clones.</summary>
        internal static GameObject Clone(GameObject original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasLoading = loading;
            loading = true;
            GameObject root = CloneTree(original, parent, map);
            root.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component) || pair.Key is Transform)
                    continue;
                for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                {
                    // Every field is copied through reflection, including private fields that are
                    // not serialized, unlike Unity's Instantiate, which copies only serialized
                    // fields.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                }
            }
            loading = wasLoading;
            if (position.HasValue)
                root.transform.position = position.Value;
            if (rotation.HasValue)
                root.transform.rotation = rotation.Value;
            if (!loading && root.activeInHierarchy)
            {
                foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>())
                    Enable(b);
            }
            return root;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.SetActive(source.activeSelf);
            go.transform.Attach(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.rotation = source.transform.rotation;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.GetRange(1, source.components.Count - 1))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            // References that are not Unity objects, such as lists, are shared between the
            // original and the clone, unlike Unity, whose serialization copies serialized values
            // into the clone.
            return value;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float time;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live only in memory for this process, unlike Unity, which stores them on disk so
        /// they persist between runs.
        /// </summary>
        static readonly SortedDictionary<string, object> prefs = new SortedDictionary<string, object>();

        /// <summary>Every saved key and value, for the host's listing.</summary>
        public static IEnumerable<KeyValuePair<string, object>> All { get { return prefs; } }

        public static bool HasKey(string key)
        {
            return prefs.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return prefs.TryGetValue(key, out object v) && v is int i ? i : 0;
        }

        public static void SetInt(string key, int value)
        {
            prefs[key] = value;
        }

        public static float GetFloat(string key)
        {
            return prefs.TryGetValue(key, out object v) && v is float f ? f : 0f;
        }

        public static void SetFloat(string key, float value)
        {
            prefs[key] = value;
        }

        public static void DeleteAll()
        {
            prefs.Clear();
        }
    }

    public static class Application
    {
        public static string identifier = "com.example.shooter";

        public static event Action quitting;

        /// <summary>
        /// Only prints the URL, unlike Unity, which opens it in the browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }

        /// <summary>
        /// Prints a line and raises quitting, but the program keeps running, unlike a Unity player,
        /// which exits.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            quitting?.Invoke();
        }

        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Empty body in this stub, unlike Unity, which draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>As in Unity, the scene is swapped in at the start of the next frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }
    }
}

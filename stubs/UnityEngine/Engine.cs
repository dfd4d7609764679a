// Stand-in for the Unity engine (a host program that no registry serves): the frame loop, the
// messages, coroutines, Instantiate and Destroy, scenes, resources, time, input, Application, Debug
// and PlayerPrefs. Engine is the host's side: the player registers scenes and assets here and
// drives the frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Where the log, sounds, URLs and services print.</summary>
        public static TextWriter Output = Console.Out;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;
        /// <summary>Runs after the coroutines and before LateUpdate each frame; tweens hook here.</summary>
        public static event Action<float> Tick;

        internal static bool buildingAsset;
        static bool loadingScene;
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static int pendingScene = -1;
        internal static int activeScene = -1;
        internal static readonly HashSet<KeyCode> keysNextFrame = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static void Print(string line) { Output.WriteLine(line); }

        /// <summary>Builds an asset: its objects stay outside the scene and get no messages.</summary>
        public static T BuildAsset<T>(Func<T> build)
        {
            bool was = buildingAsset;
            buildingAsset = true;
            try { return build(); }
            finally { buildingAsset = was; }
        }

        public static void RegisterAsset(string path, Object asset) { assets[path] = asset; }
        public static void RegisterScene(int buildIndex, Action build) { scenes[buildIndex] = build; }

        /// <summary>Unloads the scene and forgets every scene and asset; the clock goes on.</summary>
        public static void Reset()
        {
            UnloadScene();
            activeScene = -1;
            scenes.Clear(); assets.Clear(); keysNextFrame.Clear(); keysDown.Clear();
            pendingScene = -1; QuitRequested = false;
            Social.Reset();
        }

        /// <summary>Loads a scene at once, as the engine does with build index 0 at launch.</summary>
        public static void LoadFirstScene(int buildIndex)
        {
            pendingScene = buildIndex;
            LoadPendingScene();
        }

        internal static void RequestScene(int buildIndex)
        {
            if (!scenes.ContainsKey(buildIndex))
            {
                Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded because it is not in the build settings.");
                return;
            }
            pendingScene = buildIndex;
        }

        public static void PressKey(KeyCode key) { keysNextFrame.Add(key); }

        /// <summary>Runs whole frames of 1/60 s until the given game time has passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.timeAsDouble += Time.deltaTime;
            keysDown.Clear();
            keysDown.UnionWith(keysNextFrame);
            keysNextFrame.Clear();

            RunStarts();
            foreach (MonoBehaviour mb in Live()) Send(mb, "Update");
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || !Alive(co.owner)) { co.done = true; continue; }
                if (Time.timeAsDouble + 1e-6 >= co.resumeAt) co.Step();
            }
            coroutines.RemoveAll(c => c.done);
            Guard(() => Tick?.Invoke(Time.deltaTime));
            foreach (MonoBehaviour mb in Live()) Send(mb, "LateUpdate");

            DestroyPending();
            if (pendingScene >= 0) LoadPendingScene();
        }

        static bool Alive(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.gameObject.inScene && mb.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> Live()
        {
            return behaviours.Where(mb => mb.started && mb.enabled && Alive(mb)).ToList();
        }

        static void RunStarts()
        {
            while (true)
            {
                List<MonoBehaviour> waiting = behaviours.Where(mb => mb.awoken && !mb.started && mb.enabled && Alive(mb)).ToList();
                if (waiting.Count == 0) return;
                foreach (MonoBehaviour mb in waiting)
                {
                    if (mb.started || !Alive(mb)) continue;
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
        }

        /// <summary>
        /// Only Awake, Start, Update, LateUpdate and OnDestroy are ever sent. Unity also sends
        /// OnEnable, OnDisable, FixedUpdate and other messages.
        /// </summary>
        static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = Message(mb.GetType(), message);
            // A Start declared as IEnumerator is invoked and its iterator is dropped, so none of
            // its body runs. Unity runs such a Start as a coroutine.
            if (m != null) Guard(() => m.Invoke(mb, null));
        }

        static MethodInfo Message(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (found != null) break;
            }
            messages[(type, name)] = found;
            return found;
        }

        /// <summary>An exception from a script is printed, as in Unity's console, and the loop goes on.</summary>
        internal static void Guard(Action action)
        {
            try { action(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Awake for each component of active scene objects under go that has not woken yet.</summary>
        internal static void Wake(GameObject go)
        {
            if (loadingScene || !go.inScene || !go.activeInHierarchy) return;
            WakeTree(go);
        }

        static void WakeTree(GameObject go)
        {
            if (!go.active || go.destroyed) return;
            foreach (Component c in go.components.ToList())
            {
                if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed)
                {
                    mb.awoken = true;
                    Send(mb, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToList()) WakeTree(child.gameObject);
        }

        internal static void StopCoroutines(GameObject go)
        {
            foreach (Coroutine co in coroutines) if (!Alive(co.owner)) co.done = true;
        }

        internal static IEnumerable<GameObject> ActiveSceneObjects()
        {
            foreach (GameObject root in Roots())
                foreach (GameObject go in Tree(root))
                    if (!go.destroyed && go.activeInHierarchy) yield return go;
        }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }

        internal static GameObject[] Roots()
        {
            return roots.Where(r => !r.destroyed && r.transform.parent == null).ToArray();
        }

        internal static void AddRoot(GameObject go)
        {
            if (go.inScene && !roots.Contains(go)) roots.Add(go);
        }

        internal static void Destroy(Object obj)
        {
            if ((object)obj != null) toDestroy.Add(obj);
        }

        static void DestroyPending()
        {
            while (toDestroy.Count > 0)
            {
                Object obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (obj.destroyed) continue;
                if (obj is GameObject go)
                {
                    go.transform.SetParent(null);
                    foreach (GameObject g in Tree(go).ToList()) DestroyObject(g);
                    roots.Remove(go);
                }
                else if (obj is Component c)
                {
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                }
                else obj.destroyed = true;
            }
        }

        static void DestroyObject(GameObject go)
        {
            foreach (Component c in go.components.ToList()) DestroyComponent(c);
            go.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken) Send(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        static void LoadPendingScene()
        {
            int index = pendingScene;
            pendingScene = -1;
            UnloadScene();
            activeScene = index;

            loadingScene = true;
            try { Guard(scenes[index]); }
            finally { loadingScene = false; }
            foreach (GameObject root in Roots()) Wake(root);
        }

        static void UnloadScene()
        {
            foreach (GameObject root in Roots())
                foreach (GameObject g in Tree(root).ToList()) DestroyObject(g);
            foreach (GameObject g in roots) g.destroyed = true;
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            if (activeScene >= 0) Guard(() => SceneManager.sceneUnloaded?.Invoke(new Scene(activeScene)));
        }

        /// <summary>Copies the hierarchy with its components' serialized fields, pointing references
        /// inside it at the copies, then puts the copy in the scene and wakes it.</summary>
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is Component comp ? comp.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            if (position.HasValue) copy.transform.localPosition = position.Value;
            if (rotation.HasValue) copy.transform.localRotation = rotation.Value;
            AddRoot(copy);
            Wake(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public fields marked NonSerialized, and fields of types Unity does not
                    // serialize such as Dictionary, are copied too. Unity leaves those at their
                    // initial values in the clone.
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly;
                    if (serialized) f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case Array a:
                    Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                    return copy;
                case UnityEvent e: return e.Copy(target => target is Object o2 && map.TryGetValue(o2, out Object m2) ? m2 : target);
                // Lists, plain class instances and other references are shared with the original
                // here. Unity serializes a serializable List or class into a new copy for the
                // clone.
                default: return value;
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// This is a fixed 1/60 s every frame. Unity's deltaTime is the measured frame time, scaled
        /// by timeScale.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        public static double timeAsDouble { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        /// <summary>Set by the host; Android unless told otherwise.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        /// <summary>
        /// The URL is only printed, and nothing is opened, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("[url] " + url); }

        public static void Quit()
        {
            Engine.Print("[quit] Application.Quit");
            // Run stops at this flag. Unity ignores Quit in the editor and closes the player
            // otherwise.
            Engine.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print("[log] " + message); }
        public static void LogError(object message) { Engine.Print("[error] " + message); }
        /// <summary>
        /// Only the exception's first stack line is printed. Unity's console keeps the full trace.
        /// </summary>
        public static void LogException(Exception e) { Engine.Print("[error] " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim()); }
    }

    public static class Resources
    {
        /// <summary>The asset the host registered under that path, or null.</summary>
        public static Object Load(string path)
        {
            return Engine.assets.TryGetValue(path, out Object asset) ? asset : null;
        }
    }

    /// <summary>Kept in a file, so they last between launches.</summary>
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, int> values;

        /// <summary>The file; GAME_PLAYERPREFS names it, else PlayerPrefs.txt in the working folder.</summary>
        public static string FilePath
        {
            get { return file ?? (file = Environment.GetEnvironmentVariable("GAME_PLAYERPREFS") ?? "PlayerPrefs.txt"); }
            set { file = value; values = null; }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, int>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.LastIndexOf('\t');
                        if (tab > 0 && int.TryParse(line.Substring(tab + 1), out int v)) values[line.Substring(0, tab)] = v;
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out int v) ? v : defaultValue; }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Each SetInt rewrites the whole file at once. Unity keeps changes in memory and
            // writes them on PlayerPrefs.Save or when the application quits.
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(int buildIndex) { this.buildIndex = buildIndex; }

        public int buildIndex { get; }

        public GameObject[] GetRootGameObjects() { return Engine.Roots(); }
    }

    public class AsyncOperation
    {
    }

    public static class SceneManager
    {
        /// <summary>
        /// This is a plain field that callers may assign outright. In Unity sceneUnloaded is an
        /// event, so only += and -= compile outside SceneManager.
        /// </summary>
        public static UnityAction<Scene> sceneUnloaded;

        /// <summary>At the end of the frame the scene's objects go and the host builds that scene.</summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.RequestScene(sceneBuildIndex);
            // The operation is returned empty, with no isDone, progress or completed. Unity's
            // operation reports the load's progress.
            return new AsyncOperation();
        }

        public static Scene GetActiveScene() { return new Scene(Engine.activeScene); }
    }
}

// Stand-in for UnityEngine (Unity's engine API): the player loop (life cycle, frames, destroys, scene loads) and the host side that drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // What the start program and the tests use to play Unity's part.
    public static class UnityHost
    {
        public static Action<string> Log;            // Debug.Log and caught exceptions
        public static Action<string> SceneLoaded;    // scene name, after its load completes
        public static Action<string, string> TextSet; // (object name, text) when a UI Text's text is set
        static int seed;

        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            Input.Reset();
            Random.Seed(seed);
            PlayerPrefs.Load();
        }
        public static void RegisterScene(string name, Action build) => Engine.RegisterScene(name, build);
        public static void LoadFirstScene(string name) { Engine.Load(name, LoadSceneMode.Single); }
        public static void Step(float dt) => Engine.Frame(dt);
        public static void SetKey(KeyCode key, bool down) => Input.SetKey(key, down);
        public static void SetTouches(Touch[] touches) => Input.SetTouches(touches);
        public static void SetMouse(Vector3 position, bool leftDown) => Input.SetMouse(position, leftDown);
        public static void ConnectPad(string name) => Input.ConnectPad(name);
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
        public static void SetDataPath(string persistentDataPath)
        {
            System.IO.Directory.CreateDirectory(persistentDataPath);
            Application.persistentDataPath = persistentDataPath;
            PlayerPrefs.Load();
        }
        public static void SetSeed(int value) { seed = value; Random.Seed(value); }
        // An object outside every scene (no messages, not found by Find); typeof(RectTransform) among the types gives it a RectTransform.
        public static GameObject CreatePrefab(string name, params Type[] components) => new GameObject(name, components, null);
        public static void RegisterResource(string path, Object asset) => Resources.registered[path] = asset;

        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Log?.Invoke("Exception: " + e);
        }
    }

    internal sealed class SceneData
    {
        internal readonly string name;
        internal readonly int buildIndex;
        internal bool loaded = true;
        internal SceneData(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    // The engine's state and player loop.
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<(string name, LoadSceneMode mode)> loads = new List<(string, LoadSceneMode)>();
        static readonly List<SceneData> unloads = new List<SceneData>();
        static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static SceneData activeScene = new SceneData("", -1), keepScene;
        static bool building;

        static Engine() { scenes.Add(activeScene); }

        internal static void Reset()
        {
            foreach (GameObject g in objects) if (g.sceneData != null) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.Clear(); toDestroy.Clear(); loads.Clear(); unloads.Clear(); deferred.Clear();
            scenes.Clear();
            activeScene = new SceneData("", -1); keepScene = null;
            scenes.Add(activeScene);
            building = false;
        }

        internal static void RegisterScene(string name, Action build)
        {
            builders[name] = build;
            if (!sceneNames.Contains(name)) sceneNames.Add(name);
        }

        internal static IEnumerable<GameObject> Live()
        {
            for (int i = 0; i < objects.Count; i++) if (objects[i].InScene) yield return objects[i];
        }

        // ---- messages ----
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && (m == null || mi.GetParameters().Length < m.GetParameters().Length)) m = mi;
            return methods[(type, name)] = m;
        }

        // Calls a message by reflection; exceptions are reported and swallowed, as Unity does.
        internal static object Call(MonoBehaviour b, string name, object[] args)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] actual = null;
            if (ps.Length > 0)
            {
                actual = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                    actual[i] = args != null && i < args.Length ? args[i] : ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
            }
            try { return m.Invoke(b, actual); }
            catch (Exception e) { UnityHost.Report(e); return null; }
        }

        // ---- life cycle ----
        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour b)) return;
            behaviours.Add(b);
            if (b.gameObject.InScene && b.gameObject.activeInHierarchy) Wake(b);
        }

        internal static void ComponentWake(MonoBehaviour b) => Wake(b);

        static void Wake(MonoBehaviour b)
        {
            if (building && !b.awoken) { if (!deferred.Contains(b)) deferred.Add(b); return; }
            if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
            if (b.enabled && !b.enabledState && !b.destroyed && b.gameObject.activeInHierarchy) { b.enabledState = true; Call(b, "OnEnable", null); }
        }

        static void Sleep(MonoBehaviour b)
        {
            if (b.enabledState) { b.enabledState = false; Call(b, "OnDisable", null); }
        }

        internal static void ActivationChanged(GameObject g, bool was)
        {
            bool now = g.activeInHierarchy;
            if (was != now && g.InScene) Propagate(g, now);
        }

        static void Propagate(GameObject g, bool now)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed)
                {
                    if (now) Wake(b);
                    else { Sleep(b); StopCoroutines(b); }
                }
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.activeSelf) Propagate(child.gameObject, now);
        }

        static void StopCoroutines(MonoBehaviour b) { foreach (Coroutine c in coroutines) if (c.owner == b) c.done = true; }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour b) || !b.gameObject.InScene || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b); else Sleep(b);
        }

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.awoken && b.enabled && b.gameObject.InScene && b.gameObject.activeInHierarchy;

        // ---- the frame ----
        internal static void Frame(float dt)
        {
            Input.BeginFrame();
            Time.Advance(dt);
            MonoBehaviour[] all = behaviours.ToArray();
            foreach (MonoBehaviour b in all)
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    if (Call(b, "Start", null) is IEnumerator e) b.StartCoroutine(e);
                }
            foreach (MonoBehaviour b in all) if (b.started && Runs(b)) Call(b, "Update", null);

            foreach (Coroutine c in coroutines.ToArray()) if (c.Ready) c.Step();

            all = behaviours.ToArray();
            foreach (MonoBehaviour b in all) if (b.started && Runs(b)) Call(b, "LateUpdate", null);

            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            while (toDestroy.Count > 0 || loads.Count > 0 || unloads.Count > 0)
            {
                Object[] list = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
                foreach (SceneData s in unloads.ToArray()) { unloads.Remove(s); Unload(s); }
                if (loads.Count > 0)
                {
                    var l = loads[0];
                    loads.RemoveAt(0);
                    Load(l.name, l.mode);
                }
            }
            Sweep();
        }

        static void Sweep()
        {
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
        }

        // ---- destroy ----
        internal static void Destroy(Object obj)
        {
            if ((object)obj == null || obj.destroyed || obj.destroyPending) return;
            obj.destroyPending = true;
            toDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (obj is GameObject g)
            {
                g.transform.parent?.children.Remove(g.transform);
                DestroyTree(g);
            }
            else if (obj is Transform) Debug.Log("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && b.gameObject.InScene) { Sleep(b); if (b.awoken) Call(b, "OnDestroy", null); }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject g)
        {
            bool messages = g.InScene;
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour b && messages && !b.destroyed) { Sleep(b); if (b.awoken) Call(b, "OnDestroy", null); }
            foreach (Transform child in g.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in g.components) c.destroyed = true;
            g.destroyed = true;
        }

        // ---- scenes ----
        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target is Component c ? c.gameObject : target as GameObject;
            if (g == null) return;
            if (g.transform.parent != null) { Debug.Log("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            if (!g.InScene) return;
            if (keepScene == null) { keepScene = new SceneData("DontDestroyOnLoad", -1); scenes.Add(keepScene); }
            MoveToScene(g, keepScene);
        }

        internal static void MoveToScene(GameObject g, SceneData s)
        {
            g.sceneData = s;
            foreach (Transform child in g.transform.children) MoveToScene(child.gameObject, s);
        }

        internal static void QueueLoad(string name, LoadSceneMode mode) => loads.Add((name, mode));
        internal static void QueueUnload(SceneData s) { if (s != null && !unloads.Contains(s)) unloads.Add(s); }

        /// <summary>
        /// If this is the only loaded scene, the unload still goes ahead and the active scene falls
        /// back to the DontDestroyOnLoad scene or null, unlike Unity, which refuses to unload the
        /// last loaded scene.
        /// </summary>
        static void Unload(SceneData s)
        {
            foreach (GameObject g in objects.ToArray())
                if (g.sceneData == s && !g.destroyed && g.transform.parent == null) DestroyNow(g);
            s.loaded = false;
            scenes.Remove(s);
            if (activeScene == s) activeScene = scenes.Find(x => x != keepScene) ?? scenes.Find(x => true);
        }

        internal static void Load(string name, LoadSceneMode mode)
        {
            if (!builders.TryGetValue(name, out Action build))
            {
                Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (mode == LoadSceneMode.Single)
                foreach (SceneData old in scenes.ToArray()) if (old != keepScene) Unload(old);
            var scene = new SceneData(name, sceneNames.IndexOf(name));
            scenes.Add(scene);
            activeScene = scene;
            building = true;
            try { build(); }
            catch (Exception e) { UnityHost.Report(e); }
            finally { building = false; }
            MonoBehaviour[] woken = deferred.ToArray();
            deferred.Clear();
            foreach (MonoBehaviour b in woken)
                if (!b.destroyed && b.gameObject.InScene && b.gameObject.activeInHierarchy) Wake(b);
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Runs(b)) Call(b, "OnLevelWasLoaded", new object[] { scene.buildIndex });
            UnityHost.SceneLoaded?.Invoke(name);
        }

        // ---- lookup ----
        // An active object by name, or by a path "a/b" (a leading "/" means from a root).
        internal static GameObject Find(string path)
        {
            bool rooted = path.StartsWith("/");
            string[] parts = path.TrimStart('/').Split('/');
            foreach (GameObject g in objects)
            {
                if (!g.InScene || g.name != parts[parts.Length - 1] || !g.activeInHierarchy) continue;
                Transform t = g.transform.parent;
                int i = parts.Length - 2;
                for (; i >= 0 && t != null && t.name == parts[i]; i--) t = t.parent;
                if (i < 0 && (!rooted || t == null)) return g;
            }
            return null;
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject g in Live())
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }
    }
}

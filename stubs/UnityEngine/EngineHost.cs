// Stand-in for the Unity engine: the host side (frame loop, messages, coroutines, Invoke, destroy, scenes, prefab assets).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Plays the engine's part for the example and the tests: steps frames, clears the world, makes prefab assets,
    /// registers resources and scene builders, sets input and the save folder.
    /// </summary>
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static int frame;
        internal static bool inFrame;
        internal static string pendingScene;
        static double fixedAccumulator;
        /// <summary>The time that timers compare with: a little ahead, so float steps that add up to a delay meet it.</summary>
        static double Now => Time.timeAsDouble + 1e-5;

        internal sealed class InvokeCall
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;
        }

        public static string PersistentDataPath { get; set; } = System.IO.Path.GetTempPath();
        public static List<string> OpenedUrls { get; } = new List<string>();

        public static void Reset()
        {
            // Unlike a Unity scene unload, objects are only flagged as destroyed: no OnDisable or
            // OnDestroy is sent, and pending coroutines and invokes are simply cleared below.
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear();
            resources.Clear(); scenes.Clear(); OpenedUrls.Clear();
            pendingScene = null; inFrame = false; frame = 0; fixedAccumulator = 0;
            Input.Clear();
            Physics2D.Reset();
            Time.Reset();
            SceneManager.Reset();
            SetScreen(1920, 1080, 96f);
        }

        public static void Run(float seconds, float dt = 1f / 60f)
        {
            // Steps are rounded: Run(1) at the default 1/60 s makes 60 frames, while Run(0.005f)
            // makes none.
            int steps = (int)Math.Round(seconds / dt);
            for (int i = 0; i < steps; i++) Step(dt);
        }

        public static void Step(float dt = 1f / 60f)
        {
            if (pendingScene != null) LoadPendingScene();
            frame++;
            inFrame = true;
            Time.BeginFrame(dt);
            foreach (var b in Behaviours())
                if (!b.started && Alive(b)) { b.started = true; Message(b, "Start"); }
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.BeginFixed();
                foreach (var b in Behaviours()) if (b.started && Alive(b)) Message(b, "FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                Time.EndFixed();
            }
            foreach (var b in Behaviours()) if (b.started && Alive(b)) Message(b, "Update");
            RunCoroutines();
            RunInvokes();
            foreach (var b in Behaviours()) if (b.started && Alive(b)) Message(b, "LateUpdate");
            RunDestroys();
            inFrame = false;
            // A scene requested during the frame is built before Step returns, and its new
            // behaviours get Start at the next Step.
            if (pendingScene != null) LoadPendingScene();
            Input.EndFrame();
        }

        /// <summary>Sends OnApplicationPause(paused) as the engine does when the app goes to or comes from the background.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (var b in Behaviours()) if (Alive(b)) Message(b, "OnApplicationPause", paused, true);
        }

        public static GameObject Prefab(string name, Transform parent = null)
        {
            var go = new GameObject(name, typeof(Transform), true) { asset = parent == null };
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public static void RegisterResource(string path, Object asset) => resources[path] = asset;
        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void SetButton(string name, bool down) => Input.Set(name, down);
        public static void SetKey(KeyCode key, bool down) => Input.Set(key, down);
        public static void SetScreen(int width, int height, float dpi) { Screen.width = width; Screen.height = height; Screen.dpi = dpi; }

        internal static IEnumerable<T> Live<T>() where T : Component
        {
            foreach (GameObject go in objects.ToArray())
                if (go.InScene && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is T t && !c.destroyed) yield return t;
        }

        static IEnumerable<MonoBehaviour> Behaviours() => Live<MonoBehaviour>();
        static bool Alive(Behaviour b) => !b.destroyed && b.enabledFlag && b.gameObject.activeInHierarchy && !b.gameObject.IsAsset;

        // ---- messages ----

        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methodCache.TryGetValue((type, name, args), out var m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethod);
            return methodCache[(type, name, args)] = m;
        }

        /// <summary>
        /// Calls a message by name (private ones too). With hasArg: a method taking the one argument, or none;
        /// a null argument prefers the parameterless method.
        /// </summary>
        internal static bool Message(Behaviour b, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m0 = FindMethod(b.GetType(), name, 0), m1 = hasArg ? FindMethod(b.GetType(), name, 1) : null;
            Type p = m1?.GetParameters()[0].ParameterType;
            bool fits = m1 != null && (arg == null ? !p.IsValueType : p.IsInstanceOfType(arg));
            // For example, OnApplicationPause(true) calls a method taking a bool if one exists,
            // else the parameterless one. A null argument tries the parameterless method first and
            // never fits a value-type parameter.
            MethodInfo m = arg == null ? m0 ?? (fits ? m1 : null) : fits ? m1 : m0;
            if (m == null) return false;
            try
            {
                object r = m.Invoke(b, m == m1 ? new[] { arg } : null);
                if (r is IEnumerator e && b is MonoBehaviour mb) StartCoroutine(mb, e, null);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            return true;
        }

        /// <summary>True when o is destroyed or due to be destroyed now (itself, its GameObject or an ancestor).</summary>
        internal static bool IsDying(Object o)
        {
            if (!o) return true;
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            foreach (var d in destroyQueue)
            {
                if (d.due > Now) continue;
                if (ReferenceEquals(d.obj, o)) return true;
                if (d.obj is GameObject dg && go != null)
                    for (Transform t = go.transform; t != null; t = t.parent)
                        if (ReferenceEquals(t.gameObject, dg)) return true;
            }
            return false;
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy || go.IsAsset || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                ActivateComponent(c);
            }
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        internal static void ActivateComponent(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed) return;
            if (!b.awake) { b.awake = true; Message(b, "Awake"); }
            if (b.enabledFlag && !b.onEnabled && !b.destroyed && b.gameObject.activeInHierarchy) { b.onEnabled = true; Message(b, "OnEnable"); }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && b.onEnabled) { b.onEnabled = false; Message(b, "OnDisable"); }
                if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        // ---- destroy ----

        static void RunDestroys()
        {
            while (true)
            {
                var due = destroyQueue.Where(d => d.due <= Now).ToList();
                if (due.Count == 0) return;
                destroyQueue.RemoveAll(d => d.due <= Now);
                foreach (var d in due) DestroyNow(d.obj, true);
            }
        }

        internal static void DestroyNow(Object obj, bool messages)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                Subtree(go, all);
                if (messages && !go.IsAsset)
                {
                    if (go.activeInHierarchy) Deactivate(go);
                    foreach (GameObject g in all)
                        foreach (Component c in g.components.ToArray())
                            if (c is MonoBehaviour mb && mb.awake && !mb.destroyed) Message(mb, "OnDestroy");
                }
                go.transform.Detach();
                foreach (GameObject g in all)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) Forget(c);
                    objects.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                if (messages && c is Behaviour b && !c.gameObject.IsAsset)
                {
                    if (b.onEnabled) { b.onEnabled = false; Message(b, "OnDisable"); }
                    if (b.awake) Message(b, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                Forget(c);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) { StopCoroutines(mb, x => true); invokes.RemoveAll(i => ReferenceEquals(i.owner, mb)); }
        }

        static void Subtree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.children) Subtree(child.gameObject, all);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy || owner.gameObject.IsAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, method = method };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            // Coroutines are flagged done before they leave the list, so one stopped inside its
            // own MoveNext is not rescheduled by Advance.
            foreach (var co in coroutines.Where(c => ReferenceEquals(c.owner, owner) && which(c)).ToList()) co.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>Runs the coroutine to its next yield: null, a number or anything else waits a frame; WaitForSeconds waits scaled time.</summary>
        static void Advance(Coroutine co)
        {
            bool moved;
            try { moved = co.routine.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); moved = false; }
            if (co.done) return;
            if (!moved) { co.done = true; coroutines.Remove(co); return; }
            co.resumeFrame = frame + 1;
            // Unlike Unity, a yielded Coroutine is not waited on until it finishes: like null or
            // any other value, it resumes on the next frame.
            co.waitUntil = co.routine.Current is WaitForSeconds w ? Time.timeAsDouble + w.seconds : double.NegativeInfinity;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && frame >= co.resumeFrame && Now >= co.waitUntil) Advance(co);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            if (FindMethod(owner.GetType(), method, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            invokes.Add(new InvokeCall { owner = owner, method = method, due = Time.timeAsDouble + time, rate = rate });
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in invokes.OrderBy(i => i.due).ToList())
            {
                // A call that an earlier call in this pass cancelled, or whose owner it destroyed,
                // is skipped. A repeating call is rescheduled before it runs, so a rate shorter
                // than a frame catches up by only one call per frame.
                if (call.due > Now || !invokes.Contains(call) || call.owner.destroyed) continue;
                if (call.rate > 0) call.due += call.rate; else invokes.Remove(call);
                Message(call.owner, call.method);
            }
        }

        // ---- scenes ----

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.Where(g => g.InScene && g.transform.parent == null && !g.dontDestroyOnLoad).ToList())
                DestroyNow(go, true);
            destroyQueue.RemoveAll(d => !d.obj);
            SceneManager.SetActive(name);
            Time.LevelLoaded();
            scenes[name]();
            SceneManager.RaiseLoaded();
        }
    }
}

// Stand-in for the Unity engine: the player loop and the host's side of it (not a Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string pendingLevel;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static int building;

        // Length of one rendered frame, in unscaled seconds.
        public static float FrameTime { get; set; } = 1f / 60f;

        // Set by Application.Quit.
        public static bool QuitRequested { get; internal set; }
        // The exceptions thrown by scripts' messages and coroutines, in order.
        public static readonly List<Exception> Errors = new List<Exception>();

        // Every live object of the scene (and those kept by DontDestroyOnLoad); assets are not in it.
        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // Destroys every object not kept by DontDestroyOnLoad, then builds the scene. Awake/OnEnable of what the
        // builder makes wait until it returns, as for deserialised scene objects; Start comes before the first update.
        public static void LoadScene(string name)
        {
            Action build;
            // An unregistered name throws here, and the exception also leaves Frame when the load
            // came from LoadLevel; Unity instead logs an error and keeps the current scene.
            if (!scenes.TryGetValue(name, out build)) throw new ArgumentException("Scene '" + name + "' is not registered.");
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            Application.loadedLevelName = name;
            building++;
            try { build(); }
            finally { building--; }
            WakeAll(new List<GameObject>(objects));
            FlushDestroys();
        }

        // One rendered frame: the fixed steps due (with triggers), Start, Update, coroutines, OnAnimatorIK,
        // LateUpdate, OnGUI, then destructions and a pending LoadLevel.
        public static void Frame()
        {
            try
            {
                Time.BeginFrame(FrameTime);
                RunStarts();
                while (Time.timeScale > 0f && Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-9)
                {
                    Time.fixedNow += Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    RunStarts();
                    Each("FixedUpdate");
                    Physics.Step();
                    Time.inFixedStep = false;
                }
                RunStarts();
                Each("Update");
                RunCoroutines();
                // Animators update in scaled time, so no IK pass while the game is paused.
                foreach (MonoBehaviour mb in Time.timeScale > 0f ? Behaviours() : new List<MonoBehaviour>())
                {
                    Animator animator = mb.gameObject.GetComponent<Animator>();
                    // Each script on an object with an enabled Animator gets one call with layer
                    // 0, and no IK Pass setting is checked; Unity calls it only for layers whose
                    // IK Pass is on, once per such layer.
                    if (mb.live && mb.started && animator != null && animator.enabled) Call(mb, "OnAnimatorIK", typeof(int), 0);
                }
                Each("LateUpdate");
                // Called once per frame here; Unity calls OnGUI several times a frame, once per
                // GUI event such as layout and repaint.
                Each("OnGUI");
                FlushDestroys();
                if (pendingLevel != null)
                {
                    string level = pendingLevel;
                    pendingLevel = null;
                    LoadScene(level);
                }
            }
            finally
            {
                Time.inFixedStep = false;
                Input.EndFrame();
            }
        }

        // Frames until that much unscaled time has passed.
        public static void Run(float seconds)
        {
            for (double t = 0; t < seconds - 1e-6; t += FrameTime) Frame();
        }

        // For tests: drops every object (without messages), assets, listeners, input and time.
        public static void Reset()
        {
            foreach (GameObject go in objects) Drop(go);
            objects.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            pendingLevel = null;
            QuitRequested = false;
            Errors.Clear();
            Application.loadedLevelName = null;
            Resources.Clear();
            Animator.ClearListeners();
            Animation.ClearListeners();
            AudioSource.ClearListeners();
            Input.Reset();
            Time.Reset();
            Physics.Reset();
        }

        static void Drop(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
        }

        internal static void MakeAsset(Object asset)
        {
            GameObject root = asset as GameObject;
            if (asset is Component) root = ((Component)asset).gameObject;
            if (ReferenceEquals(root, null)) return;
            foreach (GameObject go in Subtree(root))
            {
                go.isAsset = true;
                objects.Remove(go);
            }
        }

        static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(root.transform, list);
            return list;
        }

        static void AddSubtree(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform child in t.children) AddSubtree(child, list);
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }

        // Brings the scripts of an object's hierarchy in line with its activity: Awake once when first active,
        // then OnEnable/OnDisable. Waits while a scene builder runs.
        internal static void Wake(GameObject root)
        {
            if (building == 0) WakeAll(Subtree(root));
        }

        static void WakeAll(List<GameObject> list)
        {
            foreach (GameObject go in list)
            {
                if (go.destroyed || go.isAsset) continue;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (!ReferenceEquals(mb, null) && !mb.awoken && !mb.destroyed && go.activeInHierarchy)
                    {
                        mb.awoken = true;
                        Call(mb, "Awake");
                    }
                }
            }
            foreach (GameObject go in list)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour) Refresh((MonoBehaviour)c);
        }

        internal static void Refresh(MonoBehaviour mb)
        {
            if (building > 0) return;
            GameObject go = mb.gameObject;
            bool live = mb.awoken && mb.enabled && !mb.destroyed && !go.isAsset && go.activeInHierarchy;
            if (live == mb.live) return;
            mb.live = live;
            if (!live && !go.activeInHierarchy) StopCoroutines(mb);
            Call(mb, live ? "OnEnable" : "OnDisable");
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.live || mb.started) continue;
                mb.started = true;
                Call(mb, "Start");
            }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.live && mb.started) Call(mb, message);
        }

        internal static void SendMessage(GameObject go, string message, Collider other)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Call((MonoBehaviour)c, message, typeof(Collider), other);
        }

        static void Call(MonoBehaviour mb, string message, Type argType = null, object arg = null)
        {
            MethodInfo method = FindMessage(mb.GetType(), message, argType);
            if (method == null) return;
            // As Unity does, a script's exception is logged (here kept in Errors) and the frame goes on.
            try { method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, argType == null ? null : new object[] { arg }, null); }
            catch (Exception e) { Errors.Add(e); }
        }

        static MethodInfo FindMessage(Type type, string message, Type argType)
        {
            Dictionary<string, MethodInfo> found;
            if (!messages.TryGetValue(type, out found)) messages[type] = found = new Dictionary<string, MethodInfo>();
            MethodInfo method;
            if (found.TryGetValue(message, out method)) return method;
            Type[] args = argType == null ? Type.EmptyTypes : new Type[] { argType };
            for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
            found[message] = method;
            return method;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine, frame = Time.frameCount };
            if (routine.MoveNext()) coroutines.Add(coroutine);
            else coroutine.done = true;
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == owner) c.done = true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.frame >= Time.frameCount) continue;
                c.frame = Time.frameCount;
                // The yielded value is never read, so every yield resumes one frame later; Unity
                // waits on a yielded Coroutine or WaitForSeconds until it finishes.
                try { if (!c.routine.MoveNext()) c.done = true; }
                catch (Exception e) { Errors.Add(e); c.done = true; }
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Destroy(Object obj)
        {
            // Assets are queued and destroyed like scene objects here; Unity refuses Destroy on an
            // asset and logs an error instead.
            if (obj != null) pendingDestroy.Add(obj);
        }

        static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in list) DestroyNow(obj);
            }
        }

        // OnDisable for the scripts that were enabled, then OnDestroy for those that had woken.
        static void DestroyNow(Object obj)
        {
            // A Transform is skipped silently here; Unity also refuses to destroy one, but it logs
            // an error.
            if (obj.destroyed || obj is Transform) return;
            GameObject root = obj as GameObject;
            if (ReferenceEquals(root, null))
            {
                MonoBehaviour mb = obj as MonoBehaviour;
                if (!ReferenceEquals(mb, null)) Disable(mb);
                if (!ReferenceEquals(mb, null) && mb.awoken) Call(mb, "OnDestroy");
                obj.destroyed = true;
                Component c = obj as Component;
                if (!ReferenceEquals(c, null)) c.gameObject.components.Remove(c);
                return;
            }
            List<GameObject> list = Subtree(root);
            foreach (GameObject go in list)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour) Disable((MonoBehaviour)c);
            foreach (GameObject go in list)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Call((MonoBehaviour)c, "OnDestroy");
            root.transform.Detach();
            foreach (GameObject go in list) Drop(go);
            objects.RemoveAll(go => go.destroyed);
        }

        static void Disable(MonoBehaviour mb)
        {
            StopCoroutines(mb);
            if (!mb.live) return;
            mb.live = false;
            Call(mb, "OnDisable");
        }
    }
}

// Stand-in for the Unity player's object world: every scene object, the lifecycle messages in Unity's order,
// destruction at the end of the frame, scene loading and the frame loop that the console player drives.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEngineInternal
{
    public static class World
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Queue<Action> mainThreadQueue = new Queue<Action>();
        static readonly Dictionary<string, List<GameObject>> bundleScenes = new Dictionary<string, List<GameObject>>();
        static string pendingLevel;
        static AsyncOperation pendingLevelOperation;

        /// <summary>The device's processors and memory (MB) that SystemInfo reports; 0 for this machine's.</summary>
        public static int DeviceProcessors, DeviceMemory;

        /// <summary>The player's scene table: builds the contents of the named scene.</summary>
        public static Action<string> SceneBuilder;

        /// <summary>Set when the game quits (Application.Quit): the player runs no more frames and ends.</summary>
        public static bool Quitted;

        /// <summary>Forgets every object and all engine state: a fresh start of the player.</summary>
        public static void Reset(string dataPath, string persistentDataPath)
        {
            foreach (var g in objects)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            objects.Clear();
            pendingDestroy.Clear();
            lock (mainThreadQueue) mainThreadQueue.Clear();
            pendingLevel = null;
            pendingLevelOperation = null;
            bundleScenes.Clear();
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext());
            Quitted = false;
            Scheduler.Clear();
            Messages.ClearCache();
            Time.Reset();
            Input.Reset();
            Application.Reset(dataPath, persistentDataPath);
            Resources.ClearCache();
            PlayerPrefs.Load();
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        /// <summary>The main thread's context, as a worker's posts (a BackgroundWorker's progress and completion) run at
        /// the start of the next frame.</summary>
        sealed class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) { QueueOnMainThread(() => d(state)); }
            public override SynchronizationContext CreateCopy() { return this; }
        }

        /// <summary>Runs an action on the main thread at the start of the next frame (native messages).</summary>
        public static void QueueOnMainThread(Action action) { lock (mainThreadQueue) mainThreadQueue.Enqueue(action); }

        public static List<GameObject> Roots { get { return objects.FindAll(g => g.transform.parent == null); } }

        // ---- lifecycle ----
        internal static void ComponentAdded(Component c)
        {
            var go = c.gameObject;
            if (go.isAsset) return;
            if (go.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Messages.Call(c, "Awake");
            }
            var b = c as Behaviour;
            if (b != null && b.enabled && !b.onEnableCalled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                b.onEnableCalled = true;
                Messages.Call(c, "OnEnable");
            }
        }

        static void Sleep(Component c)
        {
            var b = c as Behaviour;
            if (b != null && b.onEnableCalled)
            {
                b.onEnableCalled = false;
                Messages.Call(c, "OnDisable");
            }
            var m = c as MonoBehaviour;
            if (m != null) Scheduler.Stop(m, co => true);
        }

        internal static void ActivationChanged(GameObject go, bool wasActive) { ActivationChanged(go, wasActive, true); }

        internal static void ActivationChanged(GameObject go, bool wasActive, bool recurse)
        {
            if (go.isAsset || go.destroyed) return;
            bool isActive = go.activeInHierarchy;
            if (isActive == wasActive) return;
            var all = new List<GameObject>();
            if (recurse) go.Collect(all); else all.Add(go);
            foreach (var g in all)
            {
                if (isActive && !g.activeInHierarchy) continue;
                foreach (var c in g.components.ToArray())
                {
                    if (c.destroyed) continue;
                    if (isActive) Wake(c); else Sleep(c);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject.isAsset || !b.awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b);
            else if (b.onEnableCalled)
            {
                b.onEnableCalled = false;
                Messages.Call(b, "OnDisable");
            }
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            var c = obj as Component;
            if (go != null)
            {
                var all = new List<GameObject>();
                go.Collect(all);
                foreach (var g in all)
                    foreach (var comp in g.components.ToArray()) DestroyComponent(comp);
                var parent = go.transform.parent;
                if (parent != null) parent.children.Remove(go.transform);
                foreach (var g in all)
                {
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (c != null)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (!c.gameObject.isAsset)
            {
                Sleep(c);
                if (c.awoken) Messages.Call(c, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- lookups ----
        internal static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                var rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (var root in Roots)
                {
                    if (root.name != rootName || !root.activeInHierarchy) continue;
                    var t = slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return objects.Find(g => g.name == name && g.activeInHierarchy);
        }

        internal static List<Object> FindObjectsOfType(Type type)
        {
            var result = new List<Object>();
            foreach (var g in objects.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) result.Add(g);
                foreach (var c in g.components) if (type.IsInstanceOfType(c) && !c.destroyed) result.Add(c);
            }
            return result;
        }

        internal static Object Clone(Object original)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The thing you want to instantiate is null.");
            var go = original as GameObject;
            var comp = original as Component;
            if (go == null && comp == null) return original.CloneAsset();
            return Cloner.Clone(go ?? comp.gameObject, original);
        }

        // ---- scenes ----
        /// <summary>A loaded scene bundle's scene: its root objects are built when the scene loads.</summary>
        internal static void AddBundleScene(string name, List<GameObject> roots) { bundleScenes[name] = roots; }

        internal static AsyncOperation RequestLevel(string name)
        {
            pendingLevel = name;
            pendingLevelOperation = new AsyncOperation();
            return pendingLevelOperation;
        }

        static void LoadPendingLevel()
        {
            var name = pendingLevel;
            var operation = pendingLevelOperation;
            pendingLevel = null;
            pendingLevelOperation = null;
            foreach (var root in Roots)
                if (!root.dontDestroyOnLoad && !root.destroyed) DestroyNow(root);
            Application.loadedLevelName = name;
            List<GameObject> sceneRoots;
            if (bundleScenes.TryGetValue(name, out sceneRoots))
                foreach (var root in sceneRoots) Object.Instantiate(root).name = root.name;
            else if (SceneBuilder != null) SceneBuilder(name);
            operation.Finish();
        }

        /// <summary>Loads a scene at once, as the player does with its first scene.</summary>
        public static void LoadLevelNow(string name)
        {
            RequestLevel(name);
            LoadPendingLevel();
        }

        // ---- the frame loop ----
        public static void Frame()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            while (true)
            {
                Action action;
                lock (mainThreadQueue)
                {
                    if (mainThreadQueue.Count == 0) break;
                    action = mainThreadQueue.Dequeue();
                }
                Messages.Guard(action);
            }

            while (Time.NextFixedStep())
            {
                // Unity runs a newly enabled behaviour's Start before its first FixedUpdate, but
                // here FixedUpdate only reaches behaviours that have already started, and Start
                // runs after the fixed steps, so a behaviour that wakes this frame misses this
                // frame's FixedUpdate calls.
                ForEachBehaviour(m => m.started, "FixedUpdate");
                Physics.Step();
            }

            foreach (var m in LiveBehaviours())
            {
                if (m.started || !m.enabled || m.destroyed || !m.gameObject.activeInHierarchy) continue;
                m.started = true;
                Messages.Call(m, "Start");
            }
            ForEachBehaviour(m => m.started, "Update");
            Scheduler.Resume(Scheduler.Phase.Update);
            ForEachBehaviour(m => m.started, "LateUpdate");
            if (pendingLevel != null && pendingLevelOperation.ReadyToActivate()) LoadPendingLevel();
            Scheduler.Resume(Scheduler.Phase.EndOfFrame);

            foreach (var entry in pendingDestroy.ToArray())
            {
                if (entry.Value > Time.time) continue;
                pendingDestroy.Remove(entry);
                if (!entry.Key.destroyed) DestroyNow(entry.Key);
            }
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var g in objects.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                foreach (var c in g.components)
                {
                    var m = c as MonoBehaviour;
                    if (m != null && m.awoken) list.Add(m);
                }
            }
            return list;
        }

        static void ForEachBehaviour(Predicate<MonoBehaviour> when, string message)
        {
            foreach (var m in LiveBehaviours())
                if (when(m) && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Messages.Call(m, message);
        }
    }
}

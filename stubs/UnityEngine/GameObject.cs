// Stand-in for Unity 4's GameObject: components, activation (with Awake/OnEnable/OnDisable as Unity runs them),
// lookups by name and type, messages, and the legacy shortcut properties.
using System;
using System.Collections.Generic;
using UnityEngineInternal;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        /// <summary>A template loaded by Resources (a prefab): not in the scene, runs no lifecycle.</summary>
        internal bool isAsset;
        int layerValue;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            components.Add(new Transform { gameObjectRef = this });
            if (!asset) World.Register(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        /// <summary>
        /// The stub stores any value, including out-of-range ones such as -1, whereas Unity logs an
        /// error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get { return layerValue; } set { layerValue = value; } }
        public string tag { get; set; } = "Untagged";
        public bool isStatic { get; set; }

        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get
            {
                if (isAsset || destroyed || !activeSelfValue) return false;
                var parent = transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool wasActive = activeInHierarchy;
            activeSelfValue = value;
            World.ActivationChanged(this, wasActive);
        }

        [Obsolete]
        public void SetActiveRecursively(bool state)
        {
            var all = new List<GameObject>();
            Collect(all);
            var before = all.ConvertAll(g => g.activeInHierarchy);
            foreach (var g in all) g.activeSelfValue = state;
            for (int i = 0; i < all.Count; i++) World.ActivationChanged(all[i], before[i], false);
        }

        internal void Collect(List<GameObject> into)
        {
            into.Add(this);
            foreach (var child in transform.children) child.gameObject.Collect(into);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return transform;
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObjectRef = this;
            Cloner.ApplySerializedDefaults(c);
            components.Add(c);
            World.ComponentAdded(c);
            return c;
        }

        [Obsolete]
        public Component AddComponent(string className)
        {
            var type = TypeFinder.Find(className, typeof(Component));
            return type == null ? null : AddComponent(type);
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in components) if (c.GetType().Name == type && !c.destroyed) return c;
            return null;
        }
        public Component[] GetComponents(Type type)
        {
            return components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            var found = GetComponentsInChildren<T>(false);
            return found.Length > 0 ? found[0] : null;
        }
        public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            var result = new List<T>();
            CollectComponents(includeInactive, result);
            return result.ToArray();
        }

        void CollectComponents<T>(bool includeInactive, List<T> into) where T : Component
        {
            if (!includeInactive && !activeSelfValue) return;
            foreach (var c in components) if (c is T && !c.destroyed) into.Add((T)c);
            foreach (var child in transform.children) child.gameObject.CollectComponents(includeInactive, into);
        }

        // ---- lookups ----
        public static GameObject Find(string name) { return World.Find(name); }

        // ---- messages ----
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = Messages.Send(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            var all = new List<GameObject>();
            Collect(all);
            foreach (var g in all) if (g.activeInHierarchy) received |= Messages.Send(g, methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        // ---- legacy shortcuts ----
        [Obsolete] public Camera camera { get { return GetComponent<Camera>(); } }
        [Obsolete] public Renderer renderer { get { return GetComponent<Renderer>(); } }

        internal override Object CloneAsset() { return World.Clone(this); }
    }
}

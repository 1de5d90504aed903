// Stand-in for Unity 4's Component, Behaviour and MonoBehaviour: the lifecycle state the world drives and
// coroutines (also started by method name).
using System;
using System.Collections;
using UnityEngineInternal;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectRef;
        internal bool awoken;

        public GameObject gameObject { get { return gameObjectRef; } }
        public Transform transform { get { return gameObjectRef.transform; } }
        public override string name { get { return gameObjectRef.name; } set { gameObjectRef.name = value; } }

        public T GetComponent<T>() where T : Component { return gameObjectRef.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return gameObjectRef.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return gameObjectRef.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return gameObjectRef.GetComponentsInChildren<T>(includeInactive); }

        /// <summary>
        /// Unity 4 does not mark these obsolete and also offers collider, audio, camera, light and
        /// more; only three exist here.
        /// </summary>
        [Obsolete] public Renderer renderer { get { return GetComponent<Renderer>(); } }
        [Obsolete] public Animation animation { get { return GetComponent<Animation>(); } }
        [Obsolete] public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        internal bool onEnableCalled;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                World.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutineNamed(routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var method = Messages.FindMethod(GetType(), methodName);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var args = method.GetParameters().Length == 0 ? null : new[] { value };
            return StartCoroutineNamed((IEnumerator)method.Invoke(this, args), methodName);
        }

        Coroutine StartCoroutineNamed(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!gameObjectRef.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Scheduler.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) { Scheduler.Stop(this, c => c.methodName == methodName); }
    }
}

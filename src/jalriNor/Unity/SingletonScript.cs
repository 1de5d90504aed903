/*
 * MonoBehaviour singleton: Instance finds the object "_" + type name (or creates it) and its component
 * (or adds it). Awake keeps the first instance; a later one destroys its game object or itself, and
 * the kept one survives scene loads when IsDontDestroy is set.
 */
using UnityEngine;

namespace jalriNor.Unity
{
    public abstract class SingletonScript<T> : MonoBehaviour where T : SingletonScript<T>
    {
        protected static T sInstance;

        public bool IsDontDestroy;

        public bool IsDestroyGameObject;

        public static T Instance
        {
            get
            {
                if (sInstance == null)
                {
                    GameObject go = GameObject.Find("_" + typeof(T).Name);
                    if (go == null)
                    {
                        go = new GameObject("_" + typeof(T).Name);
                    }
                    T instance = go.GetComponent<T>();
                    if (instance == null)
                    {
                        instance = go.AddComponent<T>();
                    }
                    sInstance = instance;
                }
                return sInstance;
            }
        }

        public virtual void Awake()
        {
            if (sInstance == null || sInstance == this)
            {
                sInstance = (T)this;
            }
            else if (IsDestroyGameObject)
            {
                Destroy(gameObject);
            }
            else
            {
                Destroy(this);
            }
            if (IsDontDestroy)
            {
                DontDestroyOnLoad(gameObject);
            }
        }
    }
}

/*
 * Wraps loading from Unity's Resources folder with synchronous load, instantiate and unload
 * helpers, plus a callback-based loader chosen by path prefix. Paths with the remote prefix go to
 * RemoteObjectLoader and all others to LocalObjectLoader. Only the callback API understands
 * prefixes; Load and Instantiate hand the path to Resources.Load as is. The component-instantiate
 * helpers clone the loaded original and copy its parent, position and rotation onto the clone.
 */
using UnityEngine;

namespace jalriNor.Unity.Res
{
    public class ResManager
    {
        public const string PREFIX_LOCAL = "l://";

        public const string PREFIX_REMOTE = "r://";

        /// <summary>
        /// Base for callback loaders; each keeps the path it was built from and delivers an asset
        /// of type T to onLoaded.
        /// </summary>
        public abstract class AbsObjectLoader
        {
            public string path;

            public AbsObjectLoader()
            {

            }


            public AbsObjectLoader(string path)
            {
                this.path = path;
            }


            public abstract void Load<T>(System.Action<T> onLoaded)
                where T : UnityEngine.Object;

        }


        public class LocalObjectLoader : AbsObjectLoader
        {

            public LocalObjectLoader(string path)
                : base(path)
            {
                this.path = path.Replace(PREFIX_LOCAL, string.Empty);
            }

            public override void Load<T>(System.Action<T> onLoaded)
            {
                // Loading is synchronous, so onLoaded runs before Load returns. It is not called
                // when nothing is found, and an asset of the wrong type makes the cast throw.
                Object obj = Resources.Load(path);
                if (obj != null)
                {
                    onLoaded((T)obj);
                }
            }
        }

        public class RemoteObjectLoader : AbsObjectLoader
        {

            public string assetBundleName;

            public string objName;

            public RemoteObjectLoader(string path)
                : base(path)
            {
                string[] args = path.Replace(PREFIX_REMOTE, string.Empty).Split(new char[] { '.' });
                assetBundleName = args[0];
                objName = args[1];
            }
            public override void Load<T>(System.Action<T> onLoaded)
            {

            }
        }

        public static Object Load(string path)
        {
            return Resources.Load(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            // The as cast returns null both when nothing is found and when the asset is of another
            // type.
            return Resources.Load(path) as T;
        }

        public static void LoadAsync(string path, System.Action<Object> onLoaded)
        {
            NewObjectLoader(path).Load<Object>(onLoaded);
        }

        public static void LoadAsync<T>(string path, System.Action<T> onLoaded) where T : Object
        {
            NewObjectLoader(path).Load<T>(onLoaded);
        }

        public static void InstantiateAsync(string path, System.Action<Object> onLoaded)
        {
            // The clone is made and passed on only when the load produced something; a null
            // onLoaded just leaves the clone unused.
            LoadAsync(path, obj =>
                {
                    if (obj != null)
                    {
                        Object newObj = Object.Instantiate(obj);
                        if (onLoaded != null)
                        {
                            onLoaded(newObj);
                        }
                    }
                });
        }

        public static void InstantiateAsync<T>(string path, System.Action<T> onLoaded) where T : Object
        {
            LoadAsync<T>(path, obj =>
                {
                    if (obj != null)
                    {
                        Object newObj = Object.Instantiate(obj);
                        if (onLoaded != null)
                        {
                            onLoaded(newObj as T);
                        }
                    }
                });
        }

        public static T LoadComponent<T>(string path) where T : Component
        {
            GameObject go = Resources.Load(path) as GameObject;
            if (go != null)
            {
                return go.GetComponent<T>();
            }
            return null;
        }

        public static void Unload(Object assetToUnload)
        {
            Resources.UnloadAsset(assetToUnload);
        }

        public static void UnloadUnusedAssets()
        {
            Resources.UnloadUnusedAssets();
        }


        public static Object Instantiate(string path)
        {
            return Object.Instantiate(Load(path));
        }

        public static T Instantiate<T>(string path) where T : Object
        {
            return Object.Instantiate(Load(path)) as T;
        }

        public static T InstantiateComponent<T>(string path) where T : Component
        {
            GameObject orig = Load<GameObject>(path);
            return InstantiateComponent<T>(orig);
        }

        public static T InstantiateComponent<T>(GameObject orig) where T : Component
        {
            // Only parent, position and rotation are copied from the original onto the clone.
            GameObject go = Object.Instantiate(orig) as GameObject;
            go.transform.parent = orig.transform.parent;
            go.transform.position = orig.transform.position;
            go.transform.rotation = orig.transform.rotation;
            return go.GetComponent<T>();
        }


        public static Component InstantiateComponent(string path, System.Type type)
        {
            GameObject orig = Load<GameObject>(path);
            return InstantiateComponent(orig, type);
        }

        public static Component InstantiateComponent(GameObject orig, System.Type type)
        {
            GameObject go = Object.Instantiate(orig) as GameObject;
            go.transform.parent = orig.transform.parent;
            go.transform.position = orig.transform.position;
            go.transform.rotation = orig.transform.rotation;
            return go.GetComponent(type);
        }

        public static AbsObjectLoader NewObjectLoader(string path)
        {
            AbsObjectLoader loader = null;
            // The remote prefix is searched for anywhere in the path, not only at its start.
            if (path.Contains(PREFIX_REMOTE))
            {
                loader = new RemoteObjectLoader(path);
            }
            else
            {
                loader = new LocalObjectLoader(path);
            }
            return loader;
        }
    }
}

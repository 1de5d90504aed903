using System;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Legion.Routers.Action;

namespace jalriNor.Legion.Routers.Common
{
    public class ResourcesProvider : AbsProvider
    {
        public const string PROVIDER_RESOURCES = "PROVIDER_RESOURCES";
        public const string ACTION_RESOURCES_INSERT = "ACTION_RESOURCES_INSERT";

        public const string PREFIX_LOCAL = "l://";
        public const string PREFIX_REMOTE = "r://";

        public ResourcesProvider() {}

        /// <summary>
        /// The provider's work is its static load and instantiate helpers; it routes no action.
        /// </summary>
        protected override void RegisterActions() {}

        #region resources api

        public static UnityEngine.Object Load(string path) {
            return Resources.Load(path);
        }

        /// <summary>
        /// The as cast gives null both when nothing is at the path and when the asset is not a T.
        /// </summary>
        public static T Load<T>(string path) where T : UnityEngine.Object
        {
            return Resources.Load(path) as T;
        }

        /// <summary>
        /// With a local path the callback runs before LoadAsync returns, because LocalObjectLoader
        /// loads synchronously.
        /// </summary>
        public static void LoadAsync(string path, Action<UnityEngine.Object> onLoaded) {
            AbsObjectLoader loader = NewObjectLoader(path);
            loader.Load<UnityEngine.Object>(onLoaded);
        }

        public static void LoadAsync<T>(string path, Action<T> onLoaded) where T : UnityEngine.Object {
            AbsObjectLoader loader = NewObjectLoader(path);
            loader.Load<T>(onLoaded);
        }

        public static void InstantiateAsync(string path, Action<UnityEngine.Object> onLoaded) {
            InstantiateAsync<UnityEngine.Object>(path, onLoaded);
        }

        /// <summary>
        /// The callback gets a clone of the loaded asset, not the asset itself; a missing asset
        /// passes null through.
        /// </summary>
        public static void InstantiateAsync<T>(string path, Action<T> onLoaded) where T : UnityEngine.Object {
            LoadAsync<T>(path, obj => { 
                if (obj != null) {
                    T cloneObj = UnityEngine.Object.Instantiate(obj) as T;
                    if (onLoaded != null) {
                        onLoaded.Invoke(cloneObj);
                    }
                }
                else {
                    onLoaded.Invoke(null);
                }
            });
        }

        /// <summary>
        /// Loads the asset as a GameObject, clones it and returns the T component found on the
        /// clone, which is null if the clone has none.
        /// </summary>
        public static void InstantiateCompAsync<T>(string path, Action<T> onLoaded) where T : UnityEngine.Component {
            LoadAsync<GameObject>(path, obj => {
                if (obj != null) {
                    GameObject cloneObj = UnityEngine.Object.Instantiate(obj) as GameObject;
                    if (onLoaded != null) {
                        onLoaded.Invoke(cloneObj.GetComponent<T>());
                    }
                }
                else {
                    onLoaded.Invoke(null);
                }
            });
        }

        /// <summary>
        /// Reads the component from the loaded prefab itself rather than from a copy.
        /// </summary>
        public static T LoadComponent<T>(string path) where T : UnityEngine.Component {
            GameObject go = Resources.Load(path) as GameObject;
            if (go != null) {
                return go.GetComponent<T>();
            }
            return null;
        }

        public static void Unload(UnityEngine.Object assetToUnload) {
			Resources.UnloadAsset(assetToUnload);
		}

		public static void UnloadUnusedAssets() {
			Resources.UnloadUnusedAssets();
		}

        public static UnityEngine.Object Instantiate(String path) {
			return GameObject.Instantiate(Load(path));
		}
		
		public static T Instantiate<T>(string path) where T : UnityEngine.Object {
			return GameObject.Instantiate(Load(path)) as T;
		}

		public static T InstantiateComponent<T>(string path) where T : UnityEngine.Component {
			GameObject orig = Load<GameObject>(path);
			return InstantiateComponent<T>(orig);
		}

		/// <summary>
		/// The clone goes under the original's parent with the original's world position and
		/// rotation. A prefab asset has no parent, so it yields a root object at the prefab's
		/// stored position.
		/// </summary>
		public static T InstantiateComponent<T>(GameObject orig) where T : UnityEngine.Component {
            GameObject obj = GameObject.Instantiate(orig) as GameObject;
			obj.transform.parent = orig.transform.parent;
			obj.transform.position = orig.transform.position;
			obj.transform.rotation = orig.transform.rotation;
			return obj.GetComponent<T>();
		}

		public static Component InstantiateComponent(string path, Type type) {
			GameObject orig = Load<GameObject>(path);
			return InstantiateComponent(orig, type);
		}

		public static Component InstantiateComponent(GameObject orig, Type type) {
            GameObject obj = GameObject.Instantiate(orig) as GameObject;
			obj.transform.parent = orig.transform.parent;
			obj.transform.position = orig.transform.position;
			obj.transform.rotation = orig.transform.rotation;
			return obj.GetComponent(type);
		}

        #endregion

        #region object loader

        public static AbsObjectLoader NewObjectLoader(string path) {
            AbsObjectLoader loader = null;
            if (path.Contains(PREFIX_REMOTE)) {
                loader = new RemoteObjectLoader(path);
            }
            else {
                loader = new LocalObjectLoader(path);
            }
            return loader;
        }

        public abstract class AbsObjectLoader {
            public string path;
            
            public AbsObjectLoader() {}

            public AbsObjectLoader(string path) {
                this.path = path;
            }
            
            public abstract void Load<T>(Action<T> onLoaded) where T : UnityEngine.Object;
        }

        public class LocalObjectLoader : AbsObjectLoader {

            public LocalObjectLoader(string path) : base(path) {
                this.path = path.Replace(PREFIX_LOCAL, string.Empty);
            }

            /// <summary>
            /// When T is a component type and the asset is a GameObject, the callback gets that
            /// component; for example, T = AudioSource on a prefab yields its AudioSource or null.
            /// Otherwise the asset is cast directly, which throws if it is not a T.
            /// </summary>
            public override void Load<T>(Action<T> onLoaded) {
                UnityEngine.Object obj = UnityEngine.Resources.Load(path);
                if (obj != null) {
                    if (typeof(T) != typeof(GameObject) && obj is GameObject) {
                        onLoaded.Invoke(((GameObject) obj).GetComponent(typeof(T)) as T);
                    }
                    else {
                        onLoaded.Invoke((T) obj);
                    }
                }
                else {
                    onLoaded.Invoke(null);
                }
            }
        }

        public class RemoteObjectLoader : AbsObjectLoader {
            public string assetBundleName;
            public string objName;

            public RemoteObjectLoader(string path) : base(path) {
                string[] args = path.Replace(PREFIX_REMOTE, string.Empty).Split('.');
                assetBundleName = args[0];
                objName = args[1];
            }

            public override void Load<T>(Action<T> onLoaded) {
                // The bundle is requested by object name, and the callback gets null when the
                // loaded data carries no bundle.
                AssetBundleLoader.Instance.LoadByName<T>(this.objName, (assetBundleEvent, assetBundleData) => {
                    onLoaded.Invoke(assetBundleData.assetBundle == null ? null : assetBundleData.assetBundle.Load(objName, typeof(T)) as T);
                });
            }
        }

        #endregion
    }
}

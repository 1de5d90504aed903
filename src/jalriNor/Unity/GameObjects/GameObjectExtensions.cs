/*
 * Helpers for scene objects: get-or-add for components, find-or-create for objects by name or
 * under a parent, name lookup cached in a caller's list, conversion between objects and
 * slash-separated hierarchy paths, and delayed destruction through the Handler singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using jalriNor.Devs;

namespace jalriNor.Unity.GameObjects {
    public static class GameObjectExtensions {
        public static Component GetComponentOrNew(this GameObject gameObject, string typeName) {
            Component comp = gameObject.GetComponent(typeName);
            if (comp == null) {
                comp = gameObject.AddComponent(typeName);
            }
            return comp;
        }

        public static Component GetComponentOrNew(this GameObject gameObject, Type type) {
            Component comp = gameObject.GetComponent(type);
            if (comp == null) {
                comp = gameObject.AddComponent(type);
            }
            return comp;
        }

        /// <summary>
        /// Each overload returns the existing component when there is one and adds one only when
        /// none is found, so repeated calls do not stack duplicates.
        /// </summary>
        public static T GetComponentOrNew<T>(this GameObject gameObject) where T : Component {
            T comp = gameObject.GetComponent<T>();
            if (comp == null) {
                comp = gameObject.AddComponent<T>();
            }
            return comp;
        }

        /// <summary>
        /// Uses the passed object, otherwise searches by name, otherwise creates an empty object
        /// with that name, so the result is never null. GameObject.Find sees only active objects,
        /// so an inactive namesake leads to a new object.
        /// </summary>
        public static GameObject FindOrNew(string name, GameObject gameObject) {
            if (gameObject == null) {
                gameObject = GameObject.Find(name);
            }
            if (gameObject == null) {
                gameObject = new GameObject(name);
            }
            return gameObject;
        }

        /// <summary>
        /// path is relative to parent, which must be non-null. On a miss, a child named name (not
        /// path) is created, so name should equal the last segment of path for a later call to find
        /// it.
        /// </summary>
        public static GameObject FindOrNew(string name, string path, GameObject parent) {
            GameObject result = null;
            if (parent.transform.Find(path) == null) {
                result = new GameObject(name);
                result.transform.parent = parent.transform;
            } else {
                result = parent.transform.Find(path).gameObject;
            }
            return result;
        }

        public static GameObject FindOrNew(string name) {
            return FindOrNew(name, null);
        }

        /// <summary>
        /// Linear search of list by name. On a miss it falls back to GameObject.Find and appends
        /// the result, so later calls hit the list; a null result is also added and then skipped.
        /// </summary>
        public static GameObject GetGameObject(string name, List<GameObject> list) {
            GameObject result = null;
            foreach (GameObject go in list) {
                try {
                    // The null test also catches destroyed objects, because UnityEngine.Object
                    // overrides equality.
                    if (go == null || string.IsNullOrEmpty(go.name)) {
                        continue;
                    }
                    if (go.name.Equals(name)) {
                        result = go;
                        break;
                    }
                } catch (Exception e) {
                    // A failing entry is logged and the search continues with the next one.
                    Logger.E(e);
                }
            }
            if (result == null) {
                result = GameObject.Find(name);
                list.Add(result);
            }
            return result;
        }
        
        /// <summary>
        /// Walks up the parents, prepending each name, so Weapon under Player under World gives
        /// World/Player/Weapon.
        /// </summary>
        public static string GetFullPath(this GameObject go) {
            string path = go.name;
            while(go.transform.parent != null) {
                go = go.transform.parent.gameObject;
                path = go.name + "/" + path;
            }
            return path;
        }
        
        /// <summary>
        /// Inverse of GetFullPath: the first segment is found with GameObject.Find and the rest
        /// with Transform.Find below it. Both must exist when there is more than one segment,
        /// because each result is dereferenced.
        /// </summary>
        public static GameObject FindByPath(string path) {
            string[] names = path.Split(new char[]{'/'});
            GameObject root = GameObject.Find(names[0]);
            if (names.Length > 1) {
                // Drops the first name and its slash, so World/Player/Weapon becomes
                // Player/Weapon.
                string subPath = path.Substring(names[0].Length + 1);
                root = root.transform.Find(subPath).gameObject;
            }
            
            return root;
        }
        
        /// <summary>
        /// Schedules Destroy after delay seconds through the Handler singleton; the null check
        /// skips objects already destroyed in the meantime.
        /// </summary>
        public static void DestroyDelay(this GameObject go, float delay) {
            SingletonScript<Handler>.Instance.HandleDelay(delegate() {
                if (go != null) {
                    UnityEngine.Object.Destroy(go);
                }
            }, delay, true);
        }
    }
}

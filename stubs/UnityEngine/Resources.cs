// Stand-in for Unity's Resources: Resources/<path>.prefab is a view (a GameObject template, see ViewLoader),
// Resources/<path>.txt a TextAsset; anything else, and art, is a blank placeholder of the asked type named after
// the path, or, asked for any type, of the kind of the placeholder file there (.mat a material, .png a texture).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngineInternal;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly object sync = new object();

        internal static void ClearCache() { lock (sync) cache.Clear(); }

        static string FilePath(string path, string extension)
        {
            return Path.Combine(Application.dataPath, "Resources", path + extension);
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            lock (sync)
            {
                var key = path + "|" + systemTypeInstance.FullName;
                Object asset;
                if (cache.TryGetValue(key, out asset) && asset) return asset;
                asset = LoadFile(path, systemTypeInstance);
                cache[key] = asset;
                return asset;
            }
        }

        static Object LoadFile(string path, Type type)
        {
            var prefab = FilePath(path, ".prefab");
            var text = FilePath(path, ".txt");
            if (File.Exists(prefab) && (type == typeof(Object) || typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type)))
            {
                var go = ViewLoader.Load(prefab);
                return type == typeof(Object) || type == typeof(GameObject) ? (Object)go : go.GetComponent(type);
            }
            if (File.Exists(text) && (type == typeof(Object) || type == typeof(TextAsset)))
                return new TextAsset(File.ReadAllText(text)) { name = Path.GetFileName(path) };
            return Placeholder(path, type == typeof(Object) ? Kind(path) : type);
        }

        static readonly Dictionary<string, Type> kinds = new Dictionary<string, Type>
        {
            { ".mat", typeof(Material) }, { ".png", typeof(Texture2D) },
        };

        /// <summary>The asset kind of the placeholder file at the path; a model (GameObject) where there is none.</summary>
        static Type Kind(string path)
        {
            var file = FilePath(path, "");
            var dir = Path.GetDirectoryName(file);
            if (Directory.Exists(dir))
                foreach (var f in Directory.GetFiles(dir, Path.GetFileName(file) + ".*"))
                {
                    Type kind;
                    if (kinds.TryGetValue(Path.GetExtension(f).ToLowerInvariant(), out kind)) return kind;
                }
            return typeof(GameObject);
        }

        /// <summary>A blank stand-in for art (a model, texture, material, sound...) of the asked type.</summary>
        internal static Object Placeholder(string path, Type type)
        {
            var name = Path.GetFileName(path);
            if (type == typeof(GameObject)) return new GameObject(name, true);
            if (typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(name, true);
                return go.AddComponent(type);
            }
            var asset = type == typeof(Mesh) ? Mesh.Blank() : (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset() : this("") { }
        internal TextAsset(string text) { content = text; }
        public string text { get { return content; } }
    }
}

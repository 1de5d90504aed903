// Stand-in for Unity 4's rendering, asset and download types: renderers, materials, shaders, textures (real pixels), meshes, lights, particles, lightmaps, scriptable objects, WWW and asset bundles; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngineInternal;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials;
        [SerializeField] bool m_CastShadows = true;
        [SerializeField] bool m_ReceiveShadows = true;
        [SerializeField] int m_LightmapIndex = 255;
        [SerializeField] Vector4 m_LightmapTilingOffset = new Vector4(1f, 1f, 0f, 0f);
        bool[] instanced = new bool[0];

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool castShadows { get { return m_CastShadows; } set { m_CastShadows = value; } }
        public bool receiveShadows { get { return m_ReceiveShadows; } set { m_ReceiveShadows = value; } }
        public int lightmapIndex { get { return m_LightmapIndex; } set { m_LightmapIndex = value; } }
        public Vector4 lightmapTilingOffset { get { return m_LightmapTilingOffset; } set { m_LightmapTilingOffset = value; } }

        // A renderer is art: until materials are assigned it holds one blank material.
        Material[] Slots()
        {
            if (m_Materials == null || m_Materials.Length == 0) m_Materials = new[] { new Material { name = "Default-Diffuse" } };
            if (instanced.Length != m_Materials.Length) Array.Resize(ref instanced, m_Materials.Length);
            return m_Materials;
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])Slots().Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); instanced = new bool[m_Materials.Length]; }
        }

        public Material sharedMaterial
        {
            get { var m = Slots(); return m.Length > 0 ? m[0] : null; }
            set { Slots(); m_Materials[0] = value; instanced[0] = false; }
        }

        public Material[] materials
        {
            get
            {
                var m = Slots();
                for (int i = 0; i < m.Length; i++) Instance(i);
                return (Material[])m.Clone();
            }
        }

        public Material material
        {
            get { return Slots().Length > 0 ? Instance(0) : null; }
            set { Slots(); m_Materials[0] = value; instanced[0] = true; }
        }

        Material Instance(int i)
        {
            if (!instanced[i] && m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
            instanced[i] = true;
            return m_Materials[i];
        }

        public Bounds bounds
        {
            get
            {
                // Bounds come only from a MeshFilter on the same object, so a renderer without one
                // gets a unit cube around its transform. This includes a SkinnedMeshRenderer with
                // its own sharedMesh. In Unity, a renderer's bounds come from what it draws.
                var filter = GetComponent<MeshFilter>();
                var mesh = filter == null ? null : filter.sharedMesh;
                var local = mesh != null && mesh.vertexData.Length > 0 ? mesh.bounds : new Bounds(Vector3.zero, Vector3.one);
                return TransformBounds(transform.localToWorldMatrix, local);
            }
        }

        internal static Bounds TransformBounds(Matrix4x4 m, Bounds b)
        {
            var result = new Bounds(m.MultiplyPoint3x4(b.center), Vector3.zero);
            var e = b.extents;
            for (int i = 0; i < 8; i++)
                result.Encapsulate(m.MultiplyPoint3x4(b.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
            return result;
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] Mesh m_Mesh;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
    }

    public class Material : Object
    {
        Shader shaderValue;
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        // A blank stand-in for an art material: a diffuse shader and a blank main texture.
        internal Material()
        {
            shaderValue = Shader.Find("Diffuse");
            textures["_MainTex"] = new Texture2D();
        }

        public Material(Material source)
        {
            name = source.name;
            shaderValue = source.shaderValue;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
            scales = new Dictionary<string, Vector2>(source.scales);
        }

        public Shader shader { get { return shaderValue; } set { shaderValue = value; } }
        public Texture mainTexture { get { Texture t; return textures.TryGetValue("_MainTex", out t) ? t : null; } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return Get(offsets, "_MainTex", Vector2.zero); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return Get(scales, "_MainTex", Vector2.one); } set { scales["_MainTex"] = value; } }

        static T Get<T>(Dictionary<string, T> values, string key, T fallback) { T v; return values.TryGetValue(key, out v) ? v : fallback; }

        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }

        internal override Object CloneAsset() { return new Material(this) { name = name + "(Clone)" }; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        Shader() { }

        public static Shader Find(string name)
        {
            lock (shaders)
            {
                Shader s;
                // An unknown name creates and caches a new shader, so Find never returns null
                // here; Unity returns null for a shader it doesn't have.
                if (!shaders.TryGetValue(name, out s) || !s) shaders[name] = s = new Shader { name = name };
                return s;
            }
        }
    }

    public class Texture : Object
    {
        internal int w, h;
        internal Texture() { }
        public int width { get { return w; } }
        public int height { get { return h; } }
    }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture2D : Texture
    {
        Color[] pixels;

        internal Texture2D() : this(4, 4) { for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white; }
        public Texture2D(int width, int height) { Allocate(width, height); }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        void Allocate(int width, int height)
        {
            w = Math.Max(0, width);
            h = Math.Max(0, height);
            pixels = new Color[w * h];
        }

        public Color GetPixel(int x, int y)
        {
            // Coordinates always wrap around: x = -1 on a texture 4 wide reads column 3. Unity
            // clamps or repeats according to the texture's wrap mode.
            if (pixels.Length == 0) return Color.clear;
            x = ((x % w) + w) % w;
            y = ((y % h) + h) % h;
            return pixels[y * w + x];
        }

        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color; }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }

        // A block partly outside the texture reads clear there (Unity reports an error).
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var result = new Color[Math.Max(0, blockWidth) * Math.Max(0, blockHeight)];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    if (x + i >= 0 && y + j >= 0 && x + i < w && y + j < h) result[j * blockWidth + i] = pixels[(y + j) * w + x + i];
            return result;
        }

        public void SetPixels(Color[] colors) { SetPixels(0, 0, w, h, colors); }

        // Only the part of the block inside the texture and covered by the array is written (Unity reports an error otherwise).
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                {
                    int k = j * blockWidth + i;
                    if (k < colors.Length && x + i >= 0 && y + j >= 0 && x + i < w && y + j < h) pixels[(y + j) * w + x + i] = colors[k];
                }
        }

        /// <summary>
        /// Does nothing here, because reads come straight from the pixel array; Unity uploads the
        /// changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        public bool Resize(int width, int height)
        {
            // Every pixel becomes clear after a resize; Unity leaves the contents undefined.
            Allocate(width, height);
            return true;
        }

        // Shelf packing into the smallest power-of-two square that holds every texture (scaled down by halves when
        // even maximumAtlasSize is too small); this texture becomes the atlas; the rects are in UV space.
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
        {
            var rects = new Rect[textures.Length];
            var order = new List<int>();
            for (int i = 0; i < textures.Length; i++) order.Add(i);
            order.Sort((a, b) => Height(textures[b]).CompareTo(Height(textures[a])));
            int size = 1, scale = 1;
            var places = new int[textures.Length, 4];
            while (!Shelve(textures, order, padding, size, scale, places))
            {
                if (size < maximumAtlasSize) size = Math.Min(size * 2, maximumAtlasSize);
                else if (scale < 1 << 16) scale *= 2;
                else break;
            }
            Allocate(size, size);
            for (int i = 0; i < textures.Length; i++)
            {
                int px = places[i, 0], py = places[i, 1], pw = places[i, 2], ph = places[i, 3];
                for (int y = 0; y < ph; y++)
                    for (int x = 0; x < pw; x++)
                    {
                        var src = textures[i];
                        SetPixel(px + x, py + y, src.GetPixel(x * src.w / pw, y * src.h / ph));
                    }
                rects[i] = new Rect((float)px / size, (float)py / size, (float)pw / size, (float)ph / size);
            }
            return rects;
        }

        static int Height(Texture2D t) { return t == null ? 0 : t.h; }

        static bool Shelve(Texture2D[] textures, List<int> order, int padding, int size, int scale, int[,] places)
        {
            int x = 0, y = 0, shelf = 0;
            foreach (int i in order)
            {
                var t = textures[i];
                int tw = t == null ? 0 : Math.Max(1, (t.w + scale - 1) / scale), th = t == null ? 0 : Math.Max(1, (t.h + scale - 1) / scale);
                if (tw > size || th > size) return false;
                if (x + tw > size) { x = 0; y += shelf + padding; shelf = 0; }
                if (y + th > size) return false;
                places[i, 0] = x; places[i, 1] = y; places[i, 2] = tw; places[i, 3] = th;
                x += tw + padding;
                shelf = Math.Max(shelf, th);
            }
            return true;
        }

        internal override Object CloneAsset()
        {
            var copy = (Texture2D)base.CloneAsset();
            copy.pixels = (Color[])pixels.Clone();
            return copy;
        }
    }

    public class RenderTexture : Texture
    {
        RenderTexture() : this(256, 256, 0) { }
        /// <summary>
        /// The depth argument is ignored and no surface exists, so Release has nothing to free.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { w = width; h = height; }
        public void Release() { }
    }

    public class Mesh : Object
    {
        internal Vector3[] vertexData = new Vector3[0];
        int[] triangleData = new int[0];
        Vector2[] uvData = new Vector2[0];

        // A blank stand-in for a model's mesh: a unit quad facing -z, with its uv over the whole texture.
        internal static Mesh Blank()
        {
            return new Mesh
            {
                vertexData = new[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) },
                triangleData = new[] { 0, 2, 1, 2, 3, 1 },
                uvData = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) },
            };
        }

        public Vector3[] vertices { get { return (Vector3[])vertexData.Clone(); } }
        public int[] triangles { get { return (int[])triangleData.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])uvData.Clone(); } set { uvData = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }

        public Bounds bounds
        {
            get
            {
                if (vertexData.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
                var b = new Bounds(vertexData[0], Vector3.zero);
                foreach (var v in vertexData) b.Encapsulate(v);
                return b;
            }
        }

        public void CombineMeshes(CombineInstance[] combine)
        {
            var verts = new List<Vector3>();
            var tris = new List<int>();
            var uvs = new List<Vector2>();
            foreach (var c in combine)
            {
                if (c.mesh == null) continue;
                foreach (var t in c.mesh.triangleData) tris.Add(verts.Count + t);
                foreach (var v in c.mesh.vertexData) verts.Add(c.transform.MultiplyPoint3x4(v));
                for (int i = 0; i < c.mesh.vertexData.Length; i++) uvs.Add(i < c.mesh.uvData.Length ? c.mesh.uvData[i] : Vector2.zero);
            }
            vertexData = verts.ToArray();
            triangleData = tris.ToArray();
            uvData = uvs.ToArray();
        }

        internal override Object CloneAsset()
        {
            var copy = (Mesh)base.CloneAsset();
            copy.vertexData = (Vector3[])vertexData.Clone();
            copy.triangleData = (int[])triangleData.Clone();
            copy.uvData = (Vector2[])uvData.Clone();
            return copy;
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        bool instanced;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; instanced = false; } }

        // As in Unity: the first read gives this filter its own copy of the shared mesh (or a new empty mesh).
        public Mesh mesh
        {
            get
            {
                if (!instanced || m_Mesh == null)
                {
                    m_Mesh = m_Mesh == null ? new Mesh() : (Mesh)m_Mesh.CloneAsset();
                    m_Mesh.name = m_Mesh.name == null ? "" : m_Mesh.name.Replace("(Clone)", " Instance");
                    instanced = true;
                }
                return m_Mesh;
            }
            set { m_Mesh = value; instanced = true; }
        }
    }

    public class Light : Behaviour { }

    public class ParticleSystem : Component
    {
        [SerializeField] bool m_EnableEmission = true;
        [SerializeField] float m_StartDelay;
        float playbackTime;

        public bool enableEmission { get { return m_EnableEmission; } set { m_EnableEmission = value; } }
        public float startDelay { get { return m_StartDelay; } set { m_StartDelay = value; } }
        public float time { get { return playbackTime; } }

        /// <summary>
        /// Play, Stop and Clear do nothing, and time never advances with frames; only Simulate
        /// moves it. In Unity a playing system advances on its own.
        /// </summary>
        public void Play() { }
        public void Stop() { }
        public void Clear() { }

        // Fast-forwards the playback time, as Unity does.
        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (var p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
                p.playbackTime = (restart ? 0f : p.playbackTime) + t;
        }
    }

    public class ParticleEmitter : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_Emit = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool emit { get { return m_Emit; } set { m_Emit = value; } }
    }

    public sealed class LightmapData
    {
        public Texture2D lightmapFar { get; set; }
        public Texture2D lightmapNear { get; set; }
    }

    public static class LightmapSettings
    {
        static LightmapData[] maps = new LightmapData[0];
        public static LightmapData[] lightmaps { get { return maps; } set { maps = value ?? new LightmapData[0]; } }
    }

    public static class StaticBatchingUtility
    {
        /// <summary>
        /// Leaves the objects unchanged; Unity merges the static meshes under the root into
        /// batches.
        /// </summary>
        public static void Combine(GameObject staticBatchRoot) { }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Cloner.ApplySerializedDefaults(so);
            foreach (var message in new[] { "Awake", "OnEnable" })
            {
                var method = Messages.FindMethod(type, message);
                if (method == null || method.GetParameters().Length != 0) continue;
                try { method.Invoke(so, null); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
            return so;
        }
    }

    public sealed class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly string requestUrl;
        volatile bool done;
        byte[] data = new byte[0];
        string errorText;
        AssetBundle bundle;

        public WWW(string url)
        {
            requestUrl = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                // A local file is read at construction, so isDone is already true when the
                // constructor returns; Unity loads it in the background like a download.
                var path = Uri.UnescapeDataString(url.Substring(7));
                try { data = File.ReadAllBytes(path); }
                catch (Exception) { errorText = "Couldn't open file " + path; }
                done = true;
            }
            else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                Task.Run(Download);
            else
            {
                errorText = "<url> malformed";
                done = true;
            }
        }

        async Task Download()
        {
            try
            {
                using (var response = await client.GetAsync(requestUrl))
                {
                    var body = await response.Content.ReadAsByteArrayAsync();
                    if (response.IsSuccessStatusCode) data = body;
                    else errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { errorText = e.Message; }
            finally { done = true; }
        }

        public bool isDone { get { return done; } }

        /// <summary>The bundle the downloaded bytes hold; null, with an error logged, when they hold none.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (!done || errorText != null) return null;
                if (ReferenceEquals(bundle, null))
                {
                    bundle = AssetBundle.FromBytes(data, Path.GetFileNameWithoutExtension(new Uri(requestUrl).AbsolutePath));
                    if (bundle == null) Debug.LogError("The asset bundle '" + requestUrl + "' can't be loaded because it was not built with the right version or build target.");
                }
                return bundle;
            }
        }
    }

    /// <summary>Stand-in for an asset bundle. A bundle file is text: the line "AssetBundle" (or "AssetBundle scene NAME"
    /// for a scene bundle), then views in the prefab format, one root each asset (or each root object of the scene).</summary>
    public class AssetBundle : Object
    {
        const string Signature = "AssetBundle";
        readonly List<GameObject> assets;

        AssetBundle(List<GameObject> assets) { this.assets = assets; }

        internal static AssetBundle FromBytes(byte[] data, string name)
        {
            var lines = Encoding.UTF8.GetString(data).Split('\n');
            var header = lines[0].Trim().Split(' ');
            if (header[0] != Signature || (header.Length != 1 && (header.Length != 3 || header[1] != "scene"))) return null;
            var bundle = new AssetBundle(ViewLoader.LoadRoots(lines.Skip(1), name)) { name = name };
            if (header.Length == 3) World.AddBundleScene(header[2], bundle.assets);
            return bundle;
        }

        public Object Load(string name) { return Load(name, typeof(Object)); }

        public Object Load(string name, Type type)
        {
            var go = assets.Find(a => a && a.name == name);
            if (go == null) return null;
            return type == typeof(Object) || type == typeof(GameObject) ? (Object)go : go.GetComponent(type);
        }

        public Object[] LoadAll() { return assets.FindAll(a => a).ToArray(); }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (var asset in assets) DestroyImmediate(asset);
            destroyed = true;
        }
    }
}

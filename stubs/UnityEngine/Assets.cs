// Stand-in for the Unity engine (UnityEngine): assets read from folders. Resources.Load reads
// <dataPath>/Resources/<path>.<ext> (or a prefab the host built, Host.RegisterPrefab), an AssetBundle is a folder
// whose files are its assets. A text file
// gives a TextAsset; an image gives a blank Sprite/Texture2D and a sound a silent AudioClip (nothing is
// decoded; a WAV file's header gives the clip's length); an asset that has no file is null, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] data;

        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }

        public string text
        {
            get
            {
                int start = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, start, data.Length - start);
            }
        }

        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            AssetFiles.CallMessage(so, "Awake");
            AssetFiles.CallMessage(so, "OnEnable");
            return so;
        }
    }

    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        public static Texture2D whiteTexture { get { return new Texture2D(4, 4); } }

        public void SetPixel(int x, int y, Color color) { }
        public Color GetPixel(int x, int y) { return Color.clear; }
        public void Apply() { }
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
    }

    public enum SpriteMeshType { FullRect, Tight }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
        {
            return Create(texture, rect, pivot, pixelsPerUnit);
        }
    }

    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
        public int samples { get { return 0; } }
        public int channels { get { return 2; } }
        public int frequency { get { return 44100; } }
        public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
        public bool LoadAudioData() { return true; }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static int PropertyToID(string name) { return name.GetHashCode(); }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; properties = new Dictionary<string, object>(source.properties); }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public int renderQueue { get; set; }

        public void SetFloat(string name, float value) { properties[name] = value; }
        public float GetFloat(string name) { return properties.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        public void SetInt(string name, int value) { properties[name] = value; }
        public int GetInt(string name) { return properties.TryGetValue(name, out object v) && v is int i ? i : 0; }
        public void SetColor(string name, Color value) { properties[name] = value; }
        public Color GetColor(string name) { return properties.TryGetValue(name, out object v) && v is Color c ? c : Color.clear; }
        public void SetTexture(string name, Texture value) { properties[name] = value; }
        public Texture GetTexture(string name) { return properties.TryGetValue(name, out object v) ? v as Texture : null; }
        public void SetTextureOffset(string name, Vector2 value) { properties[name + "_ST"] = value; }
        public void SetVector(string name, Vector4 value) { properties[name] = value; }
        public bool HasProperty(string name) { return properties.ContainsKey(name); }
        public void EnableKeyword(string keyword) { }
        public void DisableKeyword(string keyword) { }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
        public Object[] allAssets { get { return asset == null ? new Object[0] : new[] { asset }; } }
    }

    public static class Resources
    {
        private static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && Host.LoadPrefab(path) is GameObject prefab) return prefab;
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir)) return null;
            string stem = Path.GetFileName(path);
            foreach (string file in Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == stem).OrderBy(f => f))
            {
                Object asset = AssetFiles.Load(file, systemTypeInstance);
                if (asset != null) return asset;
            }
            return null;
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var request = new ResourceRequest { asset = Load(path, type) };
            request.Finish();
            return request;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f).Select(f => AssetFiles.Load(f, typeof(T))).OfType<T>().ToArray();
        }

        public static Object[] FindObjectsOfTypeAll(Type type) { return Object.FindObjectsOfType(type); }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Object.FindObjectsOfType<T>(); }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Finish();
            return op;
        }

        public static void UnloadAsset(Object assetToUnload) { }
    }

    public class AssetBundle : Object
    {
        private readonly string folder;

        private AssetBundle(string folder) { this.folder = folder; name = Path.GetFileName(folder); }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!Directory.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle(path);
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var request = new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };
            request.Finish();
            return request;
        }

        private string Find(string assetName)
        {
            string wanted = assetName.Replace('\\', '/');
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f))
            {
                string relative = Path.GetRelativePath(folder, file).Replace('\\', '/');
                string fileName = Path.GetFileName(file);
                if (string.Equals(relative, wanted, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(fileName, Path.GetFileName(wanted), StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileNameWithoutExtension(file), Path.GetFileName(wanted), StringComparison.OrdinalIgnoreCase))
                    return file;
            }
            return null;
        }

        public bool Contains(string assetName) { return Find(assetName) != null; }

        public T LoadAsset<T>(string assetName) where T : Object { return (T)LoadAsset(assetName, typeof(T)); }

        public Object LoadAsset(string assetName) { return LoadAsset(assetName, typeof(Object)); }

        public Object LoadAsset(string assetName, Type type)
        {
            string file = Find(assetName);
            return file == null ? null : AssetFiles.Load(file, type);
        }

        public AssetBundleRequest LoadAssetAsync(string assetName) { return LoadAssetAsync(assetName, typeof(Object)); }

        public AssetBundleRequest LoadAssetAsync<T>(string assetName) where T : Object { return LoadAssetAsync(assetName, typeof(T)); }

        public AssetBundleRequest LoadAssetAsync(string assetName, Type type)
        {
            var request = new AssetBundleRequest { asset = LoadAsset(assetName, type) };
            request.Finish();
            return request;
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f).Select(f => AssetFiles.Load(f, typeof(T))).OfType<T>().ToArray();
        }

        public string[] GetAllAssetNames()
        {
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Select(f => Path.GetRelativePath(folder, f).Replace('\\', '/').ToLowerInvariant()).ToArray();
        }

        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    internal static class AssetFiles
    {
        private static readonly string[] images = { ".png", ".jpg", ".jpeg", ".psd", ".tga" };
        private static readonly string[] sounds = { ".wav", ".ogg", ".mp3" };

        /// <summary>The asset of the wanted type that the file gives, or null.</summary>
        internal static Object Load(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset = null;
            if (images.Contains(ext))
            {
                var texture = new Texture2D(4, 4) { name = name };
                if (type.IsAssignableFrom(typeof(Sprite))) asset = Sprite.Create(texture, new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
                else if (type.IsAssignableFrom(typeof(Texture2D))) asset = texture;
            }
            else if (sounds.Contains(ext))
            {
                if (type.IsAssignableFrom(typeof(AudioClip))) asset = new AudioClip { length = ext == ".wav" ? WavLength(File.ReadAllBytes(file)) : 0f };
            }
            else if (ext != ".meta" && type.IsAssignableFrom(typeof(TextAsset)))
            {
                asset = new TextAsset(File.ReadAllBytes(file));
            }
            if (asset != null) asset.name = name;
            return asset;
        }

        /// <summary>A canonical WAV file's length in seconds: its data size over its byte rate.</summary>
        private static float WavLength(byte[] wav)
        {
            return wav.Length < 44 ? 0f : BitConverter.ToInt32(wav, 40) / (float)BitConverter.ToInt32(wav, 28);
        }

        internal static void CallMessage(object target, string message)
        {
            var m = target.GetType().GetMethod(message, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m != null) m.Invoke(target, null);
        }
    }
}

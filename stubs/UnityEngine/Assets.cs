// Stand-in for Unity's assets: Resources.Load reads text assets from the Resources/ folder and
// gives prefab nodes for the prefabs that are not written; art (textures, clips, fonts, materials)
// is a blank placeholder named after its path; AssetBundle loads from a file's bytes; WWW fetches
// http://127.0.0.1 and file:// URLs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(_bytes).TrimStart('\uFEFF'); }
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    /// <summary>A blank placeholder: one second of silence.</summary>
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class Font : Object
    {
    }

    public class Material : Object
    {
        public int renderQueue { get; set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
        private static string _rootPath;

        static Resources()
        {
            EngineLoop.OnReset += () => _cache.Clear();
        }

        /// <summary>The folder that Resources.Load reads: Resources/ beside the program, else the nearest one above the working folder.</summary>
        public static string RootPath
        {
            get
            {
                if (_rootPath == null)
                {
                    _rootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
                    for (var dir = new DirectoryInfo(Directory.GetCurrentDirectory()); !Directory.Exists(_rootPath) && dir != null; dir = dir.Parent)
                    {
                        string candidate = Path.Combine(dir.FullName, "Resources");
                        if (Directory.Exists(candidate)) _rootPath = candidate;
                    }
                }
                return _rootPath;
            }
            set { _rootPath = value; }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.Name + ":" + path;
            if (_cache.TryGetValue(key, out Object cached) && cached) return cached;
            Object asset = Create(path, systemTypeInstance);
            if (asset != null) _cache[key] = asset;
            return asset;
        }

        private static Object Create(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string file = FindFile(path);
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = name };
                if (type == typeof(TextAsset)) return null;
            }
            // Unity's Resources.Load gives null for a path with no asset; here a load as Object or
            // GameObject that finds no text file gives a prefab node.
            if (type == typeof(Object) || type == typeof(GameObject)) return PrefabNode(name);
            // Any other type with a public parameterless constructor gets a blank instance named
            // after the path, where Unity gives null.
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            var placeholder = (Object)Activator.CreateInstance(type);
            placeholder.name = name;
            return placeholder;
        }

        private static string FindFile(string path)
        {
            string full = Path.Combine(RootPath, path);
            if (File.Exists(full)) return full;
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
            {
                return f;
            }
            return null;
        }

        /// <summary>An asset game object standing in for an unwritten prefab.</summary>
        internal static GameObject PrefabNode(string name)
        {
            var go = new GameObject(name);
            go._isAsset = true;
            go._isPrefabNode = true;
            PrefabData.Apply(go);
            return go;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Unlike Unity, nothing is unloaded: the call only returns a new AsyncOperation.
            return new AsyncOperation();
        }

    }

    /// <summary>A bundle file's bytes are its main asset's name in UTF-8; the main asset is a prefab node of that name.</summary>
    public class AssetBundle : Object
    {
        private Object _mainAsset;

        public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
        {
            string text = new UTF8Encoding(false).GetString(binary).Trim();
            var bundle = new AssetBundle { name = text };
            bundle._mainAsset = Resources.PrefabNode(text);
            return bundle;
        }

        public Object mainAsset
        {
            get { return _mainAsset; }
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects && _mainAsset) DestroyImmediate(_mainAsset);
            _destroyed = true;
        }
    }

    /// <summary>Fetches on a worker thread; the coroutine that yields it resumes when isDone.</summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private volatile bool _isDone;
        private byte[] _bytes;
        private string _error;
        private AssetBundle _assetBundle;

        public WWW(string url)
        {
            this.url = url;
            Task.Run(() => Fetch(url));
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return _isDone; }
        }

        public float progress
        {
            // Unity reports partial download progress; this only jumps from 0 to 1 when the fetch
            // ends.
            get { return _isDone ? 1f : 0f; }
        }

        public string error
        {
            get { return _error; }
        }

        public byte[] bytes
        {
            get { return _bytes ?? new byte[0]; }
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (_assetBundle == null && _error == null && _bytes != null) _assetBundle = AssetBundle.CreateFromMemoryImmediate(_bytes);
                return _assetBundle;
            }
        }

        private void Fetch(string address)
        {
            try
            {
                if (address.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = Uri.UnescapeDataString(address.Substring("file://".Length));
                    if (File.Exists(path)) _bytes = File.ReadAllBytes(path);
                    else _error = "Couldn't open file " + path;
                }
                else
                {
                    using (HttpResponseMessage response = _client.GetAsync(address).GetAwaiter().GetResult())
                    {
                        if (response.IsSuccessStatusCode) _bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                        else _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                _error = e.Message;
            }
            _isDone = true;
        }

        /// <summary>
        /// Unity's Dispose aborts an unfinished download; here it does nothing and the fetch runs
        /// on.
        /// </summary>
        public void Dispose() { }
    }
}

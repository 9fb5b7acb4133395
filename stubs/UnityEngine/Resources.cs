// Stand-in for the Unity engine: Resources (text files from src/Resources, ScriptableObjects from JSON,
// prefabs from the host's builders, blank art), TextAsset and ScriptableObject.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static int buildingAsset;

        /// <summary>The folder of the data files: Resources beside the program.</summary>
        public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        /// <summary>Registers the builder of the prefab at a Resources path (the host's prefab builders).</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; foreach (var key in cache.Keys.Where(k => k.EndsWith(":" + path)).ToList()) cache.Remove(key); }

        /// <summary>Builds a prefab asset: its objects are not in any scene and get no messages.</summary>
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            buildingAsset++;
            try { return build(); } finally { buildingAsset--; }
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (cache.TryGetValue(key, out var hit) && hit) return hit;
            Object result = Find(path, type);
            if (result != null) cache[key] = result;
            return result;
        }

        static Object Find(string path, Type type)
        {
            if ((type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) && prefabBuilders.TryGetValue(path, out var build))
            {
                GameObject prefab = BuildAsset(build);
                prefab.name = Path.GetFileName(path);
                return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : prefab;
            }
            string file = FindFile(path);
            if (typeof(ScriptableObject).IsAssignableFrom(type) && file != null)
            {
                var so = ScriptableObject.CreateInstance(type);
                JsonConvert.PopulateObject(File.ReadAllText(file), so);
                so.name = Path.GetFileName(path);
                return so;
            }
            if ((type == typeof(Object) || type == typeof(TextAsset)) && file != null)
                return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            // Any path asked for as one of these art types gives a new blank object named after
            // the path, even when no such asset exists, unlike Unity, which returns null for a
            // missing asset.
            if (typeof(Texture).IsAssignableFrom(type) || type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Material)
                || type == typeof(Font) || type == typeof(Shader))
            {
                var art = (Object)Activator.CreateInstance(type, true);
                art.name = Path.GetFileName(path);
                return art;
            }
            return null;
        }

        static string FindFile(string path)
        {
            string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string stem = Path.GetFileName(path);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == stem);
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        /// <summary>
        /// The asset is loaded right away, during the call, whereas Unity's LoadAsync finishes
        /// loading over later frames.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type) }; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public override string ToString() { return text; }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// This only constructs the object, whereas Unity's CreateInstance also calls its Awake and
        /// OnEnable.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }
}

// Stand-in for UnityEngine.Resources and JsonUtility: registered prefabs, text files from the game's Resources folder, blank art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) => registered.TryGetValue(path, out Object o) ? o : LoadText(path);

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out Object o))
            {
                if (type.IsInstanceOfType(o)) return o;
                if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
                return null;
            }
            if (type == typeof(TextAsset) || type == typeof(Object)) return LoadText(path);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return null;
            // Any other type gets a blank object named after the path, cached per path and type,
            // even when no such asset exists, unlike Unity, which returns null for a missing
            // asset.
            if (!placeholders.TryGetValue((path, type), out o) || o == null)
            {
                o = (Object)Activator.CreateInstance(type, true);
                o.name = path;
                placeholders[(path, type)] = o;
            }
            return o;
        }

        static TextAsset LoadText(string path)
        {
            string file = Path.Combine(Application.dataPath, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}

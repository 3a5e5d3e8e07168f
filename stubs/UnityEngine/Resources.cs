// Stand-in for Unity's Resources, TextAsset and art assets (Unity engine, not available here).
// Load(path): a prefab the host registered (Engine.NewPrefab), else a TextAsset from the files copied from
// src/Assets/Resources/, else for art types (Load<T>) a blank placeholder named after the path, else null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset(string text) { m_Bytes = System.Text.Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public string text => System.Text.Encoding.UTF8.GetString(m_Bytes);
        public byte[] bytes => m_Bytes;
    }

    public class Texture : Object { }

    public class AudioClip : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Folder of the data files copied to the build output.</summary>
        public static string Folder => Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");

        internal static void RegisterPrefab(string path, GameObject prefab) => s_Prefabs[path] = prefab;

        internal static void Clear() => s_Prefabs.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            if (s_Prefabs.TryGetValue(path, out var prefab) && type.IsInstanceOfType(prefab)) return prefab;
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = FindFile(path);
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            // Unity's Resources.Load gives null for a path with no asset; here any other art type
            // yields a new blank instance named after the last path segment.
            if (type != typeof(Object) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject) && type != typeof(TextAsset))
            {
                var art = (Object)Activator.CreateInstance(type, true);
                art.name = path.Substring(path.LastIndexOf('/') + 1);
                return art;
            }
            return null;
        }

        static string FindFile(string path)
        {
            string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string stem = Path.GetFileName(path);
            return Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), stem, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Always empty, unlike Unity, which returns every loaded object of the type.
        /// </summary>
        public static Object[] FindObjectsOfTypeAll(Type type) => (Object[])Array.CreateInstance(type, 0);

        /// <summary>
        /// Unloads nothing; the operation is already done.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation(true);
    }
}

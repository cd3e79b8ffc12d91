// Stand-in of the Unity engine for running the game's scripts outside the engine: Resources and TextAsset.
// Text and bytes come from the folder "Resources" beside the running program; a prefab, sprite, texture or
// other asset that has no file there is a blank placeholder of the asked type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;
        private string m_Text;

        public TextAsset() : this(new byte[0]) { }
        public TextAsset(string text) { m_Text = text ?? ""; m_Bytes = Encoding.UTF8.GetBytes(m_Text); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }
        public string text
        {
            get
            {
                if (m_Text == null)
                {
                    int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                    m_Text = Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
                }
                return m_Text;
            }
        }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        // The folder that holds the loadable files; the host may set it.
        public static string Folder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        // As in the engine, the path is matched without regard to case, and without the file's extension.
        private static string FindFile(string path)
        {
            string dir = Folder;
            string[] parts = path.Replace('\\', '/').Trim('/').Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                string next = null;
                if (Directory.Exists(dir))
                    foreach (string d in Directory.GetDirectories(dir))
                        if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) { next = d; break; }
                if (next == null) return null;
                dir = next;
            }
            if (!Directory.Exists(dir)) return null;
            string name = parts[parts.Length - 1], found = null;
            foreach (string f in Directory.GetFiles(dir))
            {
                if (Path.GetFileNameWithoutExtension(f) == name) return f;
                if (found == null && string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) found = f;
            }
            return found;
        }

        private static Object Make(string path, Type type, string file)
        {
            string name = file != null ? Path.GetFileNameWithoutExtension(file) : Path.GetFileName(path);
            if (PrefabFile.IsPrefab(file) && (type == typeof(Object) || type == typeof(GameObject))) return PrefabFile.Load(file);
            if (PrefabFile.IsPrefab(file) && typeof(Component).IsAssignableFrom(type)) return PrefabFile.Load(file).GetComponent(type);
            if (file != null && (type == typeof(Object) || type == typeof(TextAsset)))
                return new TextAsset(File.ReadAllBytes(file)) { name = name };
            if (type == typeof(TextAsset)) return null;
            if (type == typeof(Object) || type == typeof(GameObject)) return GameObject.CreateAsset(name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = GameObject.CreateAsset(name);
                return type == typeof(Transform) ? prefab.transform : prefab.AddComponent(type);
            }
            if (type.IsAbstract) return null;
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            if (file != null && asset is Texture2D) ((Texture2D)asset).LoadImage(File.ReadAllBytes(file));
            Sprite sprite = asset as Sprite;
            if (sprite != null)
            {
                Texture2D texture = new Texture2D(2, 2) { name = name };
                if (file != null) texture.LoadImage(File.ReadAllBytes(file));
                sprite.texture = texture;
                sprite.rect = new Rect(0f, 0f, texture.width, texture.height);
                sprite.pivot = new Vector2(texture.width / 2f, texture.height / 2f);
            }
            return asset;
        }

        internal static void ClearLoaded() { s_Loaded.Clear(); }

        // The Resources path (no extension) of the first file named name in any folder, or null.
        internal static string PathOfName(string name)
        {
            if (string.IsNullOrEmpty(name) || !Directory.Exists(Folder)) return null;
            foreach (string f in Directory.GetFiles(Folder, name + ".*", SearchOption.AllDirectories))
            {
                if (Path.GetFileNameWithoutExtension(f) != name) continue;
                string rel = Path.GetRelativePath(Folder, f);
                return Path.Combine(Path.GetDirectoryName(rel), name).Replace('\\', '/');
            }
            return null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            string key = systemTypeInstance.FullName + ":" + path;
            Object o;
            if (s_Loaded.TryGetValue(key, out o) && o != null) return o;
            o = Make(path, systemTypeInstance, FindFile(path));
            if (o != null) s_Loaded[key] = o;
            return o;
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object { return Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o); }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> list = new List<Object>();
            string dir = Path.Combine(Folder, path ?? "");
            if (Directory.Exists(dir) && (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset)))
            {
                foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                {
                    string rel = Path.GetRelativePath(Folder, f);
                    string noExt = Path.Combine(Path.GetDirectoryName(rel), Path.GetFileNameWithoutExtension(rel)).Replace('\\', '/');
                    Object o = Load(noExt, typeof(TextAsset));
                    if (o != null) list.Add(o);
                }
            }
            else if (File.Exists(FindFile(path ?? "") ?? "") || systemTypeInstance != typeof(TextAsset) && systemTypeInstance != typeof(Object))
            {
                Object o = Load(path, systemTypeInstance);
                if (o != null) list.Add(o);
            }
            return list.ToArray();
        }

        // An editor asset path ("Assets/.../Resources/x.prefab"): loaded as Resources.Load would load it.
        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            if (string.IsNullOrEmpty(assetPath)) return null;
            string p = assetPath.Replace('\\', '/');
            int r = p.LastIndexOf("/Resources/", StringComparison.Ordinal);
            if (r >= 0) p = p.Substring(r + "/Resources/".Length);
            string dir = Path.GetDirectoryName(p);
            p = string.IsNullOrEmpty(dir) ? Path.GetFileNameWithoutExtension(p) : dir.Replace('\\', '/') + "/" + Path.GetFileNameWithoutExtension(p);
            return Load(p, type ?? typeof(Object));
        }
        public static T LoadAssetAtPath<T>(string assetPath) where T : Object { return LoadAssetAtPath(assetPath, typeof(T)) as T; }
        /// <summary>
        /// Frees nothing and is already done in this stub, unlike Unity, which unloads unused
        /// assets in the background.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_IsDone = true }; }
        /// <summary>
        /// This stub only drops the cached entries, so a later Load makes a new object, unlike
        /// Unity, which frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (KeyValuePair<string, Object> p in new List<KeyValuePair<string, Object>>(s_Loaded))
                if (ReferenceEquals(p.Value, assetToUnload)) s_Loaded.Remove(p.Key);
        }
        public static Object[] FindObjectsOfTypeAll(Type type) { return Object.FindObjectsOfType(type); }
    }
}

// Engine stand-in: assets on disk. Resources and asset bundles are folders; a text asset is a file of
// that name (any extension); anything else that is not on disk comes back as a blank placeholder, and a
// "<name>.parts" file gives the blank placeholder the parts that the art holds and blank art cannot guess.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_Bytes = new byte[0];
        public TextAsset() { }
        internal TextAsset(string name, byte[] bytes) { this.name = name; m_Bytes = bytes; }
        public byte[] bytes { get { return m_Bytes; } }
        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
        public override string ToString() { return text; }
    }

    /// <summary>A folder of assets: what Resources and asset bundles read from.</summary>
    internal sealed class AssetFolder
    {
        readonly string m_Folder;
        readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();
        internal AssetFolder(string folder) { m_Folder = folder; }

        internal string FindFile(string name)
        {
            if (!Directory.Exists(m_Folder) || string.IsNullOrEmpty(name)) return null;
            string rel = name.Replace('\\', '/');
            string direct = Path.Combine(m_Folder, rel);
            if (File.Exists(direct)) return direct;
            string dir = Path.GetDirectoryName(direct), file = Path.GetFileName(direct);
            if (Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir))
                    if (string.Equals(Path.GetFileNameWithoutExtension(f), file, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileName(f), file, StringComparison.OrdinalIgnoreCase))
                        return f;
            string leaf = Path.GetFileNameWithoutExtension(rel);
            foreach (string f in Directory.GetFiles(m_Folder, "*", SearchOption.AllDirectories))
                if (string.Equals(Path.GetFileNameWithoutExtension(f), leaf, StringComparison.OrdinalIgnoreCase)) return f;
            return null;
        }

        /// <summary>A text asset from its file, else (for art) a blank placeholder; a missing text asset is null.</summary>
        internal Object Load(string name, Type type)
        {
            if (type == null) type = typeof(Object);
            string key = name + "|" + type.FullName;
            lock (m_Loaded)
            {
                if (m_Loaded.TryGetValue(key, out Object o) && o) return o;
                string file = FindFile(name);
                string leaf = Path.GetFileNameWithoutExtension(name.Replace('\\', '/'));
                if (file != null && file.EndsWith(".parts", StringComparison.OrdinalIgnoreCase) && (type == typeof(Object) || type == typeof(GameObject)))
                    o = Placeholder.Shaped(leaf, File.ReadAllLines(file));
                else if (file != null && (type == typeof(TextAsset) || type == typeof(Object)))
                    o = new TextAsset(leaf, File.ReadAllBytes(file));
                else if (type == typeof(TextAsset))
                    o = null;
                else
                    o = Placeholder.Make(leaf, type);
                if (o != null) m_Loaded[key] = o;
                return o;
            }
        }

        internal string[] Names()
        {
            if (!Directory.Exists(m_Folder)) return new string[0];
            return Array.ConvertAll(Directory.GetFiles(m_Folder, "*", SearchOption.AllDirectories), f => Path.GetRelativePath(m_Folder, f).Replace('\\', '/').ToLowerInvariant());
        }
    }

    public static class Resources
    {
        static AssetFolder s_Folder;
        static string s_Path;
        static AssetFolder Folder
        {
            get
            {
                string path = Application.dataPath + "/Resources";
                if (s_Folder == null || s_Path != path) { s_Path = path; s_Folder = new AssetFolder(path); }
                return s_Folder;
            }
        }
        /// <summary>
        /// Unity's Resources.Load gives null when nothing is found at the path; here a missing
        /// asset of any type but TextAsset comes back from AssetFolder.Load as a blank placeholder
        /// instead.
        /// </summary>
        public static Object Load(string path) { return Folder.Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance) { return Folder.Load(path, systemTypeInstance); }
        public static T Load<T>(string path) where T : Object { return (T)Folder.Load(path, typeof(T)); }
        /// <summary>
        /// This unloads nothing and hands back a new AsyncOperation, whereas Unity's call frees the
        /// assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle { get; internal set; } }
    public sealed class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
        public Object[] allAssets { get; internal set; }
    }

    public struct Hash128
    {
        internal bool m_Valid;
        public bool isValid { get { return m_Valid; } }
    }

    public class AssetBundleManifest : Object
    {
        /// <summary>
        /// GetAllAssetBundles is always empty here, so every hash is invalid and no bundle has
        /// dependencies, unlike Unity's manifest, which lists the bundles it was built with.
        /// </summary>
        public Hash128 GetAssetBundleHash(string assetBundleName) { return new Hash128 { m_Valid = System.Array.IndexOf(GetAllAssetBundles(), assetBundleName) >= 0 }; }
        public string[] GetAllAssetBundles() { return new string[0]; }
        public string[] GetAllDependencies(string assetBundleName) { return new string[0]; }
    }

    /// <summary>An asset bundle: a folder on disk (a missing folder gives a bundle of placeholders).</summary>
    public sealed class AssetBundle : Object
    {
        readonly AssetFolder m_Folder;
        AssetBundle(string path) { name = Path.GetFileName(path.TrimEnd('/', '\\')); m_Folder = new AssetFolder(path); }

        public static AssetBundle LoadFromFile(string path) { return new AssetBundle(path); }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) }; }
        internal static AssetBundle FromUrl(string url) { return new AssetBundle(WWW.LocalPath(url)); }
        public string[] GetAllAssetNames() { return m_Folder.Names(); }

        public Object LoadAsset(string name) { return m_Folder.Load(name, typeof(Object)); }
        public Object LoadAsset(string name, Type type) { return m_Folder.Load(name, type); }
        public T LoadAsset<T>(string name) where T : Object { return (T)m_Folder.Load(name, typeof(T)); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            Object o = LoadAsset(name, type);
            return new AssetBundleRequest { asset = o, allAssets = o != null ? new[] { o } : new Object[0] };
        }
        public Object[] LoadAllAssets() { return Array.ConvertAll(GetAllAssetNames(), n => LoadAsset(n)); }
        public T[] LoadAllAssets<T>() where T : Object { return Array.ConvertAll(GetAllAssetNames(), n => LoadAsset<T>(n)); }
        /// <summary>
        /// An empty body: Unity frees the bundle here and, when the argument is true, the objects
        /// loaded from it, while this stub keeps its folder and cached assets as they were.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}

/*
 * Keeps a process-wide registry of asset bundles. It decides where each bundle is read from,
 * starts one single loader per bundle and per manifest-listed dependency, reference-counts them,
 * and unloads them when the count reaches zero. All requests share static state: registered
 * entries, in-flight names, recorded errors, per-bundle dependency lists and the queue of pending
 * AssetBundleLoaders. Initialize must run first, since it creates the persistent object whose
 * Update drives the queue. Finished single loaders report back through
 * ProcessFinishedSingleLoader.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One bundle's registry entry; the reference count starts at 1 for the request that created it,
/// and isdone must be true before GetLoadedAssetBundle hands the entry out.
/// </summary>
public class XLoadedAssetBundle
{
	public AssetBundle m_AssetBundle;
    public int m_ReferencedCount;
    public bool isdone;

    internal event System.Action unload;

    /// <summary>
    /// Unload(false) releases the bundle while keeping objects already loaded from it, then
    /// subscribers to unload are told.
    /// </summary>
    internal void OnUnload()
    {
        if (m_AssetBundle != null)
        {
            m_AssetBundle.Unload(false);
        }
        if (unload != null)
        {
            unload();
        }
    }
	
	public XLoadedAssetBundle(AssetBundle assetBundle)
	{
		m_AssetBundle = assetBundle;
		m_ReferencedCount = 1;
	}
}

public class AssetBundleLoaderManager : MonoBehaviour
{
	static string m_BaseDownloadingURL = "";
	static AssetBundleManifest m_AssetBundleManifest = null;
	/// <summary>
	/// Entries are added as soon as a load starts, with a null bundle, so presence here means
	/// requested, not ready.
	/// </summary>
	static Dictionary<string, XLoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<string, XLoadedAssetBundle>();
	static Dictionary<string, string> m_DownloadingErrors = new Dictionary<string, string>();
    static List<string> m_DownloadingBundles = new List<string>();
    static List<AssetBundleLoader> mAssetBundleLoaders = new List<AssetBundleLoader>();
	static Dictionary<string, string[]> m_Dependencies = new Dictionary<string, string[]>();

    public static LoadAssetBundleType loadAssetBundleType = LoadAssetBundleType.WWW;

    public static string BaseDownloadingURL
    {
        get
        {
            return m_BaseDownloadingURL;
        }
        set
        {
            m_BaseDownloadingURL = value;
        }
    }

    public static AssetBundleManifest AssetBundleManifestObject
    {
        set
        {
            m_AssetBundleManifest = value;
        }
    }

    /// <summary>
    /// LoadFromFile reads plain file paths under StreamingAssets; any other mode gets a jar:file
    /// URL that points inside the application's data archive.
    /// </summary>
    static string GetStreamingAssetsPath()
    {
        if (loadAssetBundleType == LoadAssetBundleType.LoadFromFile)
        {
            return Application.streamingAssetsPath + "/";
        }
        else
        {
            return "jar:file://" + Application.dataPath + "!/assets/";
        }
    }

    public static void SetAssetBundleDownLoadURL()
    {
        BaseDownloadingURL = GetStreamingAssetsPath() + AssetBundleUtility.GetPlatformName() + "/";
    }

    /// <summary>
    /// Unlike GetLoadedAssetBundle, this returns the entry even while it is still loading or has no
    /// bundle yet.
    /// </summary>
    public static XLoadedAssetBundle GetLoadingAssetBundle(string assetBundleName)
    {
        XLoadedAssetBundle assetBundle = null;
        m_LoadedAssetBundles.TryGetValue(assetBundleName, out assetBundle);
        return assetBundle;
    }

    public static XLoadedAssetBundle GetLoadedAssetBundle(string assetBundleName)
    {
        string error;
        return GetLoadedAssetBundle(assetBundleName, out error);
    }

    /// <summary>
    /// Returns null if this bundle or any recorded dependency has a download error, is absent, or
    /// is not yet done, so a non-null result means the whole set is usable.
    /// </summary>
    public static XLoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
    {
        if (m_DownloadingErrors.TryGetValue(assetBundleName, out error))
            return null;

        XLoadedAssetBundle bundle = null;
        m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
        if (bundle == null || !bundle.isdone)
            return null;

		string[] dependencies = null;
		if (!m_Dependencies.TryGetValue(assetBundleName, out dependencies))
			return bundle;
		
		foreach (var dependency in dependencies)
		{
			if (m_DownloadingErrors.TryGetValue(dependency, out error))
				return null;

            XLoadedAssetBundle dependentBundle;
			m_LoadedAssetBundles.TryGetValue(dependency, out dependentBundle);
            if (dependentBundle == null || !dependentBundle.isdone)
				return null;
		}

        return bundle;
    }

    public static bool IsAssetBundleDownloaded(string assetBundleName)
    {
        return m_LoadedAssetBundles.ContainsKey(assetBundleName);
    }

    public static bool HasAssetBundle(string assetbundleName)
    {
        return m_AssetBundleManifest.GetAssetBundleHash(assetbundleName).isValid;
    }

    public static AssetBundleLoader Initialize()
    {
        return Initialize(AssetBundleUtility.GetPlatformName());
    }

    public static AssetBundleLoader Initialize(string manifestAssetBundleName, AssetBundleLoader.OnLoaded onLoaded = null)
    {
        SetAssetBundleDownLoadURL();
		
		// DontDestroyOnLoad keeps this object, and so its Update loop, alive across scene changes.
		var go = new GameObject("AssetBundleLoaderManager", typeof(AssetBundleLoaderManager));
		DontDestroyOnLoad(go);

        AssetBundleLoader mainLoader = new AssetBundleLoader(manifestAssetBundleName, typeof(AssetBundleManifest));
        // Set before LoadAssetBundle so that PushSingleLoader copies the asset name onto the main
        // single loader.
        mainLoader.assetName = "AssetBundleManifest";
        mainLoader.onLoaded = onLoaded;

        LoadAssetBundle(manifestAssetBundleName, mainLoader);

        return mainLoader;
    }

    /// <summary>
    /// Dependencies are requested only when this call started a new load; an already registered
    /// bundle just gains a reference.
    /// </summary>
    protected static void LoadAssetBundle(string assetBundleName, AssetBundleLoader mainLoader)
    {
        bool isAlreadyProcessed = LoadAssetBundleInternal(assetBundleName, mainLoader);
        if (!isAlreadyProcessed)
            LoadDependencies(assetBundleName, mainLoader);
    }

    /// <summary>
    /// A copy in the local cache wins over bundled data; in WWW mode the cache is addressed through
    /// its URL form, otherwise as a plain path.
    /// </summary>
    protected static string GetAssetBundleBaseDownloadingURL(string bundleName)
    {
        string filepath = ContextManager.cacheRootPath + bundleName;
        if (FileTools.IsExistFile(filepath))
        {
            if (loadAssetBundleType == LoadAssetBundleType.WWW)
                return ContextManager.cacheRootPathWWW;
            else
                return ContextManager.cacheRootPath;
        }

        return m_BaseDownloadingURL;
    }

    /// <summary>
    /// Returns true when the bundle is already registered, after counting one more reference, and
    /// false when it started a new load.
    /// </summary>
    protected static bool LoadAssetBundleInternal(string assetBundleName, AssetBundleLoader mainLoader)
    {
        XLoadedAssetBundle bundle = null;
        m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);

        if (bundle != null)
        {
            bundle.m_ReferencedCount++;

            // The requesting loader still gets a single loader for its own bundle, made without a
            // URL, so that its callback fires and GetAsset answers; it is queued after the loader
            // that registered the bundle, so it reads the bundle once that one has it.
            if (assetBundleName == mainLoader.assetBundleName)
            {
                mainLoader.PushSingleLoader(new AssetBundleSingleLoader(assetBundleName, null));
                if (!mAssetBundleLoaders.Contains(mainLoader))
                    mAssetBundleLoaders.Add(mainLoader);
            }

            return true;
        }

        if (m_DownloadingBundles.Contains(assetBundleName))
        {
            if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
                m_LoadedAssetBundles[assetBundleName].m_ReferencedCount++;

            return true;
        }

        // The separator is added only if missing; for example, base "cache" and bundle "ui" give
        // "cache/ui".
        string baseDownloadingURL = GetAssetBundleBaseDownloadingURL(assetBundleName);
        if (!baseDownloadingURL.EndsWith("/"))
            baseDownloadingURL += "/";
        string url = baseDownloadingURL + assetBundleName;
        
        mainLoader.PushSingleLoader(new AssetBundleSingleLoader(assetBundleName, url));

        if (!mAssetBundleLoaders.Contains(mainLoader))
            mAssetBundleLoaders.Add(mainLoader);

        // The placeholder entry makes later requests for the same bundle count a reference instead
        // of starting a second download.
        XLoadedAssetBundle loadedAssetBundle = new XLoadedAssetBundle(null);
        m_LoadedAssetBundles.Add(assetBundleName, loadedAssetBundle);
        m_DownloadingBundles.Add(assetBundleName);

        return false;
    }

    protected static void LoadDependencies(string assetBundleName, AssetBundleLoader mainLoader)
    {
        if (m_AssetBundleManifest == null)
        {
            GLogger.LogError("Please initialize AssetBundleManifest by calling AssetBundleManager.Initialize()");
            return;
        }

        // GetAllDependencies returns the full recursive list, so dependencies of dependencies are
        // loaded here without recursion; a bundle with none gets no m_Dependencies entry.
        string[] dependencies = m_AssetBundleManifest.GetAllDependencies(assetBundleName);
        if (dependencies.Length == 0)
            return;

        m_Dependencies.Add(assetBundleName, dependencies);
        for (int i = 0; i < dependencies.Length; i++)
            LoadAssetBundleInternal(dependencies[i], mainLoader);
    }

    public static void ReferenceAssetBundle(string assetBundleName)
    {
        string error;
        XLoadedAssetBundle bundle = GetLoadedAssetBundle(assetBundleName, out error);
        if (bundle == null)
            return;

        bundle.m_ReferencedCount++;
    }

    /// <summary>
    /// Releases the bundle first, then one reference on each dependency recorded when it was
    /// loaded.
    /// </summary>
    public static void UnloadAssetBundle(string assetBundleName)
    {
        XLoadedAssetBundle bundle = GetLoadedAssetBundle(assetBundleName);
        UnloadAssetBundleInternal(assetBundleName);
        if (bundle != null && bundle.m_ReferencedCount > 0)
            return;
        UnloadDependencies(assetBundleName);
    }

    protected static void UnloadDependencies(string assetBundleName)
    {
        string[] dependencies = null;
        if (!m_Dependencies.TryGetValue(assetBundleName, out dependencies))
            return;

        foreach (var dependency in dependencies)
        {
            UnloadAssetBundleInternal(dependency);
        }

        m_Dependencies.Remove(assetBundleName);
    }

    protected static void UnloadAssetBundleInternal(string assetBundleName)
    {
        string error;
        // Bundles that are still loading or have failed are skipped, so their counts are not
        // decremented.
        XLoadedAssetBundle bundle = GetLoadedAssetBundle(assetBundleName, out error);
        if (bundle == null)
            return;

        // The entry is unloaded and removed only when its count reaches zero and it is not a
        // common bundle; for example, a bundle requested twice stays until the second unload.
        // Common bundles stay registered at zero.
        if (--bundle.m_ReferencedCount == 0 && !AssetBundleURL.IsCommonAssetbundle(assetBundleName))
        {
            bundle.OnUnload();
            m_LoadedAssetBundles.Remove(assetBundleName);
        }
    }

    /// <summary>
    /// The i--, i++ step leaves i unchanged, so the loop always looks at index 0. Finished loaders
    /// are notified and removed one after another, and the first unfinished one is updated and ends
    /// this frame's pass, so queued loaders progress in order.
    /// </summary>
    private void Update()
    {
        for (int i = 0; i < mAssetBundleLoaders.Count; i--, i++)
        {
            AssetBundleLoader loader = mAssetBundleLoaders[i];
            if (!loader.IsDone())
            {
                loader.Update();
                break;
            }

            loader.OnFinished();
            mAssetBundleLoaders.RemoveAt(i);
        }
    }

    /// <summary>
    /// On error the placeholder entry is dropped and the message is recorded, replacing any earlier
    /// one for that name; from then on GetLoadedAssetBundle returns null for that bundle and for
    /// bundles depending on it. Either way, the name leaves the in-flight list.
    /// </summary>
    public static void ProcessFinishedSingleLoader(AssetBundleSingleLoader operation)
    {
        if (operation.error != null)
        {
            if (m_LoadedAssetBundles.ContainsKey(operation.assetBundleName))
                m_LoadedAssetBundles.Remove(operation.assetBundleName);

            string error = string.Format("Failed downloading bundle {0} from {1}: {2}", operation.assetBundleName, operation.m_Url, operation.error);
            if (m_DownloadingErrors.ContainsKey(operation.assetBundleName))
                m_DownloadingErrors[operation.assetBundleName] = error;
            else
                m_DownloadingErrors.Add(operation.assetBundleName, error);
        }

        m_DownloadingBundles.Remove(operation.assetBundleName);
    }

    public static AssetBundleLoader LoadAssetAsync(string assetBundleName, System.Type type, AssetBundleLoader.OnLoaded onLoaded = null)
    {
        AssetBundleLoader mainLoader = new AssetBundleLoader(assetBundleName, type);
        mainLoader.onLoaded = onLoaded;
        LoadAssetBundle(assetBundleName, mainLoader);
        return mainLoader;
    }

    /// <summary>
    /// The level name and additive flag are only stored on the loader here; the bundle is requested
    /// like any other.
    /// </summary>
    public static AssetBundleLoader LoadLevelAsync(string assetBundleName, string levelName, bool isAdditive, AssetBundleLoader.OnLoaded onLoaded = null)
    {
        AssetBundleLoader mainLoader = new AssetBundleLoader(assetBundleName, typeof(UnityEngine.Object));
        mainLoader.levelName = levelName;
        mainLoader.isAdditive = isAdditive;
        mainLoader.onLoaded = onLoaded;
        LoadAssetBundle(assetBundleName, mainLoader);
        return mainLoader;
    }
}

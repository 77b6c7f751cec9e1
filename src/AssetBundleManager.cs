/*
 * Process-wide registry of loaded asset bundles, driven by operations. Initialize creates the
 * persistent object whose Update advances every operation in progress, and starts loading the
 * manifest bundle (named like the folder the bundles were built into: the platform name, or
 * "StreamingAssets" where the platform has none). LoadAssetAsync and LoadLevelAsync register the
 * bundle and the dependencies the manifest lists, start one load-from-file operation per bundle
 * not yet registered, and return the operation that yields the asset (or loads the scene) once
 * all of them are in; every operation started for the request is also added to the caller's
 * progress list. A bundle is read from the local cache (ContextManager.cacheRootPath) when a
 * copy is there, else from StreamingAssets/<platform> (or from Resources when
 * assetBundleFromType says so); in the engine stand-in a bundle is a folder. Entries are
 * reference-counted: a new load counts one, every further request or ReferenceAssetBundle adds
 * one, UnloadAssetBundle takes one from the bundle and from each of its dependencies, and a
 * bundle at zero is unloaded unless it is common (AssetBundleURL.IsCommonAssetbundle). A failed
 * load is recorded, and from then on the bundle and the bundles depending on it are reported as
 * not loaded.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AssetBundleManager : MonoBehaviour
{
    public static AssetBundleFromType assetBundleFromType = AssetBundleFromType.StreamingAssets;

    static AssetBundleManifest m_AssetBundleManifest = null;
    /// <summary>
    /// An entry is added, with no bundle yet, as soon as the load starts; isdone tells when the
    /// bundle is in.
    /// </summary>
    static Dictionary<string, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();
    static Dictionary<string, string> m_DownloadingErrors = new Dictionary<string, string>();
    static List<string> m_DownloadingBundles = new List<string>();
    static List<AssetBundleLoadOperation> m_InProgressOperations = new List<AssetBundleLoadOperation>();
    static Dictionary<string, string[]> m_Dependencies = new Dictionary<string, string[]>();

    public static AssetBundleManifest AssetBundleManifestObject
    {
        set
        {
            m_AssetBundleManifest = value;
        }
    }

    static string GetBaseDownloadingPath()
    {
        if (assetBundleFromType == AssetBundleFromType.Resources)
        {
            return Application.dataPath + "/Resources/";
        }
        string platform = AssetBundleUtility.GetPlatformName();
        if (string.IsNullOrEmpty(platform))
        {
            return Application.streamingAssetsPath + "/";
        }
        return Application.streamingAssetsPath + "/" + platform + "/";
    }

    static string GetAssetBundlePath(string assetBundleName)
    {
        string cached = ContextManager.cacheRootPath + assetBundleName;
        if (Directory.Exists(cached))
        {
            return cached;
        }
        return GetBaseDownloadingPath() + assetBundleName;
    }

    /// <summary>
    /// Whether the bundle is there to be loaded (in the cache or where the bundles ship).
    /// </summary>
    public static bool HasAssetBundle(string assetBundleName)
    {
        return Directory.Exists(GetAssetBundlePath(assetBundleName));
    }

    /// <summary>
    /// Unlike GetLoadedAssetBundle, this returns the entry while the bundle is still loading.
    /// </summary>
    public static LoadedAssetBundle GetLoadingAssetBundle(string assetBundleName)
    {
        LoadedAssetBundle bundle = null;
        m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
        return bundle;
    }

    public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName)
    {
        string error;
        return GetLoadedAssetBundle(assetBundleName, out error);
    }

    /// <summary>
    /// Null (with the error, if any) unless the bundle and every dependency are loaded.
    /// </summary>
    public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
    {
        if (m_DownloadingErrors.TryGetValue(assetBundleName, out error))
        {
            return null;
        }

        LoadedAssetBundle bundle = null;
        m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
        if (bundle == null || !bundle.isdone)
        {
            return null;
        }

        string[] dependencies = null;
        if (!m_Dependencies.TryGetValue(assetBundleName, out dependencies))
        {
            return bundle;
        }

        foreach (string dependency in dependencies)
        {
            if (m_DownloadingErrors.TryGetValue(dependency, out error))
            {
                return null;
            }

            LoadedAssetBundle dependentBundle = null;
            m_LoadedAssetBundles.TryGetValue(dependency, out dependentBundle);
            if (dependentBundle == null || !dependentBundle.isdone)
            {
                return null;
            }
        }

        return bundle;
    }

    public static AssetBundleLoadManifestOperation Initialize()
    {
        GameObject go = new GameObject("AssetBundleManager", typeof(AssetBundleManager));
        DontDestroyOnLoad(go);

        string manifestAssetBundleName = Path.GetFileName(AssetBundleUtility.AssetBundlesOutputPath.TrimEnd('/'));
        LoadAssetBundleInternal(manifestAssetBundleName, null);

        AssetBundleLoadManifestOperation operation = new AssetBundleLoadManifestOperation(manifestAssetBundleName, "AssetBundleManifest", typeof(AssetBundleManifest));
        m_InProgressOperations.Add(operation);
        return operation;
    }

    static void LoadAssetBundle(string assetBundleName, List<AssetBundleLoadOperation> progressOperations)
    {
        if (m_AssetBundleManifest == null)
        {
            Debug.LogError("Please initialize AssetBundleManifest by calling AssetBundleManager.Initialize()");
            return;
        }

        if (!LoadAssetBundleInternal(assetBundleName, progressOperations))
        {
            LoadDependencies(assetBundleName, progressOperations);
        }
    }

    /// <summary>
    /// True when the bundle was already registered (it gains a reference), false when this call
    /// started its load.
    /// </summary>
    static bool LoadAssetBundleInternal(string assetBundleName, List<AssetBundleLoadOperation> progressOperations)
    {
        LoadedAssetBundle bundle = null;
        m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
        if (bundle != null)
        {
            bundle.m_ReferencedCount++;
            return true;
        }

        if (m_DownloadingBundles.Contains(assetBundleName))
        {
            return true;
        }

        m_LoadedAssetBundles.Add(assetBundleName, new LoadedAssetBundle(null));
        m_DownloadingBundles.Add(assetBundleName);

        AssetBundleLoadFromFileOperation operation = new AssetBundleLoadFromFileOperation(assetBundleName, GetAssetBundlePath(assetBundleName));
        m_InProgressOperations.Add(operation);
        if (progressOperations != null)
        {
            progressOperations.Add(operation);
        }
        return false;
    }

    /// <summary>
    /// The manifest gives every dependency, direct or not, so one pass loads them all.
    /// </summary>
    static void LoadDependencies(string assetBundleName, List<AssetBundleLoadOperation> progressOperations)
    {
        string[] dependencies = m_AssetBundleManifest.GetAllDependencies(assetBundleName);
        if (dependencies.Length == 0)
        {
            return;
        }

        m_Dependencies[assetBundleName] = dependencies;
        for (int i = 0; i < dependencies.Length; i++)
        {
            LoadAssetBundleInternal(dependencies[i], progressOperations);
        }
    }

    public static void ReferenceAssetBundle(string assetBundleName)
    {
        LoadedAssetBundle bundle = GetLoadedAssetBundle(assetBundleName);
        if (bundle != null)
        {
            bundle.m_ReferencedCount++;
        }
    }

    public static void UnloadAssetBundle(string assetBundleName)
    {
        LoadedAssetBundle bundle = GetLoadedAssetBundle(assetBundleName);
        UnloadAssetBundleInternal(assetBundleName);
        if (bundle != null && bundle.m_ReferencedCount > 0)
        {
            return;
        }
        UnloadDependencies(assetBundleName);
    }

    static void UnloadDependencies(string assetBundleName)
    {
        string[] dependencies = null;
        if (!m_Dependencies.TryGetValue(assetBundleName, out dependencies))
        {
            return;
        }

        foreach (string dependency in dependencies)
        {
            UnloadAssetBundleInternal(dependency);
        }
        m_Dependencies.Remove(assetBundleName);
    }

    /// <summary>
    /// Bundles still loading, or failed, keep their count.
    /// </summary>
    static void UnloadAssetBundleInternal(string assetBundleName)
    {
        LoadedAssetBundle bundle = GetLoadedAssetBundle(assetBundleName);
        if (bundle == null)
        {
            return;
        }

        if (--bundle.m_ReferencedCount == 0 && !AssetBundleURL.IsCommonAssetbundle(assetBundleName))
        {
            bundle.OnUnload();
            m_LoadedAssetBundles.Remove(assetBundleName);
        }
    }

    void Update()
    {
        for (int i = 0; i < m_InProgressOperations.Count;)
        {
            AssetBundleLoadOperation operation = m_InProgressOperations[i];
            if (operation.Update())
            {
                i++;
            }
            else
            {
                m_InProgressOperations.RemoveAt(i);
                ProcessFinishedOperation(operation);
            }
        }
    }

    /// <summary>
    /// A failed load drops the bundle's entry and records the error, replacing an earlier one;
    /// either way the bundle is no longer in flight.
    /// </summary>
    static void ProcessFinishedOperation(AssetBundleLoadOperation operation)
    {
        AssetBundleDownloadOperation download = operation as AssetBundleDownloadOperation;
        if (download == null)
        {
            return;
        }

        if (download.error != null)
        {
            m_LoadedAssetBundles.Remove(download.assetBundleName);
            m_DownloadingErrors[download.assetBundleName] = string.Format("Failed downloading bundle {0} from {1}: {2}", download.assetBundleName, download.GetSourceURL(), download.error);
        }
        m_DownloadingBundles.Remove(download.assetBundleName);
    }

    public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, System.Type type, List<AssetBundleLoadOperation> progressOperations)
    {
        LoadAssetBundle(assetBundleName, progressOperations);
        AssetBundleLoadAssetOperation operation = new AssetBundleLoadAssetOperationFull(assetBundleName, assetName, type);
        m_InProgressOperations.Add(operation);
        progressOperations.Add(operation);
        return operation;
    }

    public static AssetBundleLoadOperation LoadLevelAsync(string assetBundleName, string levelName, bool isAdditive, List<AssetBundleLoadOperation> progressOperations)
    {
        LoadAssetBundle(assetBundleName, progressOperations);
        AssetBundleLoadOperation operation = new LoadLevelOperation(assetBundleName, levelName, isAdditive);
        m_InProgressOperations.Add(operation);
        progressOperations.Add(operation);
        return operation;
    }

    /// <summary>
    /// Loads the scene levelName (added to the current one, or replacing it) once the bundle that
    /// holds it and the bundle's dependencies are in; done at once if one of them failed.
    /// </summary>
    class LoadLevelOperation : AssetBundleLoadOperation
    {
        string m_AssetBundleName;
        string m_LevelName;
        bool m_IsAdditive;
        string m_DownloadingError;
        AsyncOperation m_Request;

        public LoadLevelOperation(string assetBundleName, string levelName, bool isAdditive)
        {
            m_AssetBundleName = assetBundleName;
            m_LevelName = levelName;
            m_IsAdditive = isAdditive;
        }

        public override bool Update()
        {
            if (m_Request != null)
            {
                return false;
            }

            LoadedAssetBundle bundle = GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
            if (bundle != null)
            {
                m_Request = SceneManager.LoadSceneAsync(m_LevelName, m_IsAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
                return false;
            }
            return true;
        }

        public override bool IsDone()
        {
            if (m_Request == null && m_DownloadingError != null)
            {
                Debug.LogError(m_DownloadingError);
                return true;
            }
            return m_Request != null && m_Request.isDone;
        }
    }
}

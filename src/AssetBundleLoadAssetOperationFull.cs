/*
 * Loads one named asset from a bundle once AssetBundleManager reports the bundle (and every
 * bundle it depends on) as loaded. Update waits for that, then starts the asset request and
 * returns false, which tells the manager to stop updating it. IsDone is true when the asset
 * request has finished, or at once when the bundle or a dependency failed to load (the error is
 * logged). GetAsset hands out the requested asset; LoadAsset reads any other asset of the same
 * bundle by name.
 */
using UnityEngine;

public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
{
    protected string m_AssetBundleName;
    protected string m_AssetName;
    protected string m_DownloadingError;
    protected System.Type m_Type;
    protected AssetBundleRequest m_Request = null;

    public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, System.Type type)
    {
        m_AssetBundleName = bundleName;
        m_AssetName = assetName;
        m_Type = type;
    }

    public string assetBundleName
    {
        get
        {
            return m_AssetBundleName;
        }
    }

    public string assetName
    {
        get
        {
            return m_AssetName;
        }
    }

    /// <summary>
    /// The requested asset as a T; when it was loaded as another type, the bundle's asset of that
    /// name and type.
    /// </summary>
    public override T GetAsset<T>()
    {
        if (m_Request != null && m_Request.isDone)
        {
            T asset = m_Request.asset as T;
            return asset != null ? asset : LoadAsset<T>(m_AssetName);
        }
        return null;
    }

    /// <summary>
    /// Null while the bundle is not loaded.
    /// </summary>
    public T LoadAsset<T>(string name) where T : UnityEngine.Object
    {
        LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
        if (bundle == null)
        {
            return null;
        }
        return bundle.m_AssetBundle.LoadAsset<T>(name);
    }

    public override bool Update()
    {
        if (m_Request != null)
        {
            return false;
        }

        LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
        if (bundle != null)
        {
            m_Request = bundle.m_AssetBundle.LoadAssetAsync(m_AssetName, m_Type);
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

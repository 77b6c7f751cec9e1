/*
 * Loads one asset bundle from a URL and then one asset from it, advanced by repeated Update calls.
 * The first Update starts the WWW download. Once the download finishes, the bundle is stored on
 * the manager's loading record and an async asset load is started. When that load completes,
 * OnFinished disposes the WWW and reports this loader to AssetBundleLoaderManager. A download
 * error ends the sequence early: it is kept in error, which makes IsDone true.
 */
using UnityEngine;
using System;

public class AssetBundleSingleLoader
{
    protected WWW m_WWW;
    public string m_Url;
    public string assetBundleName;
    public string assetName;
    public Type assetType;
    protected bool m_startWWWload;
    protected AssetBundleRequest request = null;
    public string error;

    /// <summary>
    /// The asset name is the last path segment of the bundle name, so "ui/main" loads asset "main",
    /// typed as any UnityEngine.Object.
    /// </summary>
    public AssetBundleSingleLoader(string assetBundleName, string url)
    {
        this.assetBundleName = assetBundleName;
        m_Url = url;
        var list = assetBundleName.Split('/');
        this.assetName = list[list.Length - 1];
        this.assetType = typeof(UnityEngine.Object);
    }

    /// <summary>
    /// Guarded by m_startWWWload so the download is only created once, however often Update calls
    /// this. A loader without a URL downloads nothing: it reads its asset from the bundle already
    /// registered under its name, and ends with an error when there is none.
    /// </summary>
    protected void Load()
    {
        if (m_startWWWload == false)
        {
            if (m_Url == null)
            {
                XLoadedAssetBundle loadedAssetBundle = AssetBundleLoaderManager.GetLoadingAssetBundle(this.assetBundleName);
                if (loadedAssetBundle != null)
                    LoadAsset(loadedAssetBundle.m_AssetBundle);
                else
                    this.error = "AssetBundle " + this.assetBundleName + " is not loaded";
            }
            else
                m_WWW = new WWW(m_Url);
            m_startWWWload = true;
        }
    }

    public T GetAsset<T>() where T : UnityEngine.Object
    {
        if (request != null && request.isDone)
        {
            return request.asset as T;
        }
        return null;
    }

    /// <summary>
    /// A null bundle leaves request null, so IsDone and GetAsset keep reporting not ready.
    /// </summary>
    protected void LoadAsset(AssetBundle bundle)
    {
        if (bundle != null)
        {
            // The manager's loading record for this bundle must already exist, because it is
            // dereferenced without a check.
            XLoadedAssetBundle loadedAssetBundle = AssetBundleLoaderManager.GetLoadingAssetBundle(this.assetBundleName);
            loadedAssetBundle.m_AssetBundle = bundle;
            loadedAssetBundle.isdone = true;
            this.request = bundle.LoadAssetAsync(this.assetName, this.assetType);
        }
    }

    /// <summary>
    /// True once a download error is recorded or the asset request has finished; never true before
    /// the download has started.
    /// </summary>
    public bool IsDone()
    {
        if (m_startWWWload)
        {
            if (!string.IsNullOrEmpty(this.error))
            {
                return true;
            }
            else
            {
                if (this.request != null && this.request.isDone)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void OnFinished()
    {
        m_WWW.Dispose();
        m_WWW = null;
        AssetBundleLoaderManager.ProcessFinishedSingleLoader(this);
    }

    /// <summary>
    /// Download and asset load each count for half. Until the asset load starts, the result is half
    /// the download progress, so 0.6 gives 0.3.
    /// </summary>
    public float Progress()
    {
        if (m_startWWWload)
        {
            if (IsDone())
            {
                return 1;
            }
            else
            {
                if (m_WWW != null && request == null)
                {
                    return m_WWW.progress * 0.5f;
                }
                else
                {
                    if (request != null)
                    {
                        return 0.5f + request.progress * 0.5f;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns true on the call that finishes the loader, either with the asset loaded or with an
    /// error; later calls keep returning true once the request is done.
    /// </summary>
    public bool Update()
    {
        if (m_startWWWload)
        {
            if (this.request != null && this.request.isDone)
            {
                // The m_WWW null check makes OnFinished run only once, since OnFinished clears
                // m_WWW.
                if (m_WWW != null)
                {
                    OnFinished();
                }

                return true;
            }
            else if (!string.IsNullOrEmpty(this.error))
            {
                return true;
            }
            else if (this.request == null && m_WWW.isDone)
            {
                if (!string.IsNullOrEmpty(m_WWW.error))
                {
                    this.error = m_WWW.error;
                    GLogger.LogError(m_Url + " Load AssetBundle Error : " + m_WWW.error);
                    OnFinished();
                    return true;
                }

                // Returns false even after starting the asset load; completion is reported on a
                // later Update, when the request is done.
                LoadAsset(m_WWW.assetBundle);
                return false;
            }
        }
        else
        {
            Load();
        }
        return false;
    }
}

/*
 * Groups the per-bundle loaders needed for one request, the main bundle plus its dependencies, so
 * callers can poll them together, read averaged progress and fetch the main asset.
 * AssetBundleLoaderManager creates these and pushes the single loaders in. It drives Update until
 * IsDone is true, then calls OnFinished to fire the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleLoader
{
    public delegate void OnLoaded(AssetBundleLoader loader);

    public string assetBundleName;
    public Type assetType;
    public string levelName;
    public bool isAdditive;
    public string assetName;
    public List<AssetBundleSingleLoader> assetBundleLoaders;
    public AssetBundleSingleLoader mainAssetLoader;
    public OnLoaded onLoaded;


    public AssetBundleLoader(string assetBundleName, Type mType)
    {
        this.assetBundleName = assetBundleName;
        this.assetType = mType;

        assetBundleLoaders = new List<AssetBundleSingleLoader>();
    }

    /// <summary>
    /// The loader whose bundle name matches the requested one becomes the main loader and inherits
    /// the requested type and asset name, so assetName must be set before the matching loader is
    /// pushed.
    /// </summary>
    public void PushSingleLoader(AssetBundleSingleLoader loader)
    {
        assetBundleLoaders.Add(loader);

        if (loader.assetBundleName == assetBundleName)
        {
            mainAssetLoader = loader;
            if (assetType != null)
            {
                mainAssetLoader.assetType = assetType;
            }
            if (assetName != null)
            {
                mainAssetLoader.assetName = assetName;
            }
        }
    }

    /// <summary>
    /// Stops at the first single loader whose Update returns false, so later loaders are not
    /// updated in that call.
    /// </summary>
    public bool Update()
    {
        for (int i = 0; i < assetBundleLoaders.Count; i++)
        {
            AssetBundleSingleLoader loader = assetBundleLoaders[i];

            if (!loader.Update())
            {
                return false;
            }
        }

        return true;
    }

    public bool IsDone()
    {
        for (int i = 0; i < assetBundleLoaders.Count; i++)
        {
            AssetBundleSingleLoader loader = assetBundleLoaders[i];

            if (!loader.IsDone())
            {
                return false;
            }
        }
        return true;
    }

    public T GetAsset<T>() where T : UnityEngine.Object
    {
        if (mainAssetLoader != null)
            return mainAssetLoader.GetAsset<T>();
        else
            return null;
    }

    /// <summary>
    /// Reads straight from the bundle registered under assetBundleName rather than through
    /// mainAssetLoader, and returns null when no loaded bundle is found.
    /// </summary>
    public T LoadAsset<T>(string assetName) where T : UnityEngine.Object
    {
        string error;
        LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(assetBundleName, out error);
        if (bundle != null)
        {
            return bundle.m_AssetBundle.LoadAsset<T>(assetName);
        }

        return null;
    }

    public void OnFinished()
    {
        if (onLoaded != null)
            onLoaded(this);
    }

    /// <summary>
    /// Averages the single loaders' progress; for example, loaders at 1.0 and 0.5 give 0.75. With
    /// no loaders it returns 0.
    /// </summary>
    public float Progress()
    {
        float progress = 0;
        if (assetBundleLoaders.Count > 0)
        {
            for (int i = 0; i < assetBundleLoaders.Count; i++)
            {
                AssetBundleSingleLoader loader = assetBundleLoaders[i];

                progress += loader.Progress();
            }

            return progress / assetBundleLoaders.Count;
        }
        return 0;
    }

}

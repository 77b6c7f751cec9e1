/*
 * Wraps an asynchronous load of an asset bundle from a local file as a download operation. The
 * constructor starts the load at once. The base class checks downloadIsDone and then calls
 * FinishDownload, which either sets an error or places the loaded bundle in the manager's entry
 * for this name.
 */
using System;
using UnityEngine;

/// <summary>
/// 用FromFile读取的AssetBundle加载对象
/// </summary>
public class AssetBundleLoadFromFileOperation : AssetBundleDownloadOperation
{
    AssetBundleCreateRequest assetBundleRequestFile;
    string m_Url;

    public AssetBundleLoadFromFileOperation(string assetBundleName, string url) : base(assetBundleName)
    {
        m_Url = url;
        assetBundleRequestFile = AssetBundle.LoadFromFileAsync(m_Url);
    }

    /// <summary>
    /// A null request counts as done, which is its state after FinishDownload clears it.
    /// </summary>
    protected override bool downloadIsDone { get { return (null == assetBundleRequestFile) || assetBundleRequestFile.isDone; } }

    protected override void FinishDownload()
    {
        try
        {
            AssetBundle assetBundle = assetBundleRequestFile.assetBundle;

            if (assetBundle == null)
                error = string.Format("{0} is not a valid asset bundle.", m_Url);
            else
            {
                // Fills the entry the manager already holds for this bundle name instead of
                // creating a new one.
                base.assetBundle = AssetBundleManager.GetLoadingAssetBundle(assetBundleName);
                base.assetBundle.m_AssetBundle = assetBundleRequestFile.assetBundle;
                base.assetBundle.isdone = true;
            }

            assetBundleRequestFile = null;
        }
        catch (Exception e)
        {
            GLogger.LogException(e);
        }
    }

    public override float Progress()
    {
        if (IsDone())
        {
            return 1f;
        }
        if (assetBundleRequestFile.isDone)
        {
            return 1f;
        }
        else
        {
            return assetBundleRequestFile.progress;
        }
    }

    public override string GetSourceURL()
    {
        return m_Url;
    }
}

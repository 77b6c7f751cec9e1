/*
 * Polls a manifest load each frame; once its request finishes, the loaded AssetBundleManifest is
 * handed to AssetBundleManager, and Update returns false to stop further polling.
 */
using UnityEngine;

public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
{
	public abstract T GetAsset<T>() where T : UnityEngine.Object;
}

public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
{
	public AssetBundleLoadManifestOperation (string bundleName, string assetName, System.Type type) 
		: base (bundleName, assetName, type)
	{
		
	}
	
	public override bool Update ()
	{
		base.Update();

		if (m_Request != null && m_Request.isDone)
		{
			AssetBundleManager.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
			return false;
		}
		else
			return true;
	}
}

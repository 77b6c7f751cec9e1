/*
 * Maps the running platform to the folder name used for asset bundles under
 * Assets/StreamingAssets. AssetBundlesOutputPath is computed once, in the static initializer.
 */
using UnityEngine;

public class AssetBundleUtility
{
	public static string AssetBundlesOutputPath = GetAssetBundlesOutputPath();

	protected static string GetAssetBundlesOutputPath ()
	{
		return "Assets/StreamingAssets/" + GetPlatformName ();
	}

	public static string GetPlatformName ()
	{
		return GetPlatformForAssetBundles (Application.platform);
	}

	private static string GetPlatformForAssetBundles (RuntimePlatform platform)
	{
		switch (platform) {
		case RuntimePlatform.Android:
			return "Android";
		case RuntimePlatform.IPhonePlayer:
			return "iOS";
		case RuntimePlatform.WebGLPlayer:
			return "WebGL";
		case RuntimePlatform.WindowsWebPlayer:
		case RuntimePlatform.OSXWebPlayer:
			return "WebPlayer";
		case RuntimePlatform.WindowsPlayer:
			return "Windows";
		case RuntimePlatform.OSXPlayer:
			return "OSX";
		default:
			// Any other platform gives null, and concatenating null adds nothing, so the output
			// path becomes just "Assets/StreamingAssets/".
			return null;
		}
	}
}

/*
 * Pooled record of one load request: which bundles to load, an optional asset name and type,
 * callbacks and caller args. AssetLoaderMgr fills operations and progressOperations while it works
 * through the bundles. Reset empties the record for reuse from ObjectPool.
 */
using System.Collections.Generic;

public class AssetLoader : IPoolObject
{
	public static AssetLoader Creator ()
	{
		return new AssetLoader ();
	}

	public List<string> assetBundleNames = new List<string> ();
	public AssetLoaderMgr.OnAssetBundleLoadComplete onAssetBundleLoadComplete;
	public AssetLoaderMgr.OnAssetBundleLoadItemComplete onAssetBundleLoadItemComplete;
	public string sceneName;
	public string assetName;
	public System.Type assetType;

	public List<AssetBundleLoadOperation> operations = new List<AssetBundleLoadOperation> ();

	public Dictionary<string, List<AssetBundleLoadOperation>> progressOperations = new Dictionary<string, List<AssetBundleLoadOperation>> ();

	public object args;

	protected bool isFinished = false;

	/// <summary>
	/// Returns false until an operation has been recorded for every bundle name.
	/// </summary>
	public bool IsDone()
	{
		if(operations.Count == assetBundleNames.Count)
		{
			bool isDone = true;
			for(int i = 0;i<operations.Count;++i)
			{
				isDone &= operations[i].IsDone();
			}
			return isDone;
		}
		return false;
	}

	public void Reset ()
	{
		onAssetBundleLoadComplete = null;
		onAssetBundleLoadItemComplete = null;
		assetBundleNames.Clear ();
		sceneName = null;
		assetName = null;
		assetType = null;
		operations.Clear();
		progressOperations.Clear ();
		args = null;
		isFinished = false;
	}

	/// <summary>
	/// Each bundle contributes the average progress of its operations that opt in through
	/// CaculateProgress, and the sum is divided by the bundle count. Example: with two bundles,
	/// where the first has operations at 1.0 and 0.5 and the second has no entry yet, the result is
	/// (0.75 + 0) / 2 = 0.375.
	/// </summary>
	public float Progress()
	{
		if(isFinished)
		{
			return 1;
		}
		float progress = 0;
		int num = assetBundleNames.Count;
		for(int i = 0; i < assetBundleNames.Count; ++i)
		{
			if(progressOperations.ContainsKey(assetBundleNames[i]))
			{
				var list = progressOperations[assetBundleNames[i]];
				int caculateProgressNum = 0;
				float itemProgress = 0;
				for(int j = 0;j<list.Count;++j)
				{
					if(list[j].CaculateProgress())
					{
						caculateProgressNum++;
						itemProgress+=list[j].Progress();
					}
				}
				if(caculateProgressNum >0)
					progress += (itemProgress/caculateProgressNum);
			}
		}
		return progress/num;
	}

	//卸载assetBundle，会判断运行时依赖问题
	public void UnloadAssetBundles()
	{
		// Setting isFinished first makes Progress report 1 from now on, even though the operations
		// are being disposed.
		isFinished = true;
		for(int i = 0; i < assetBundleNames.Count; ++i)
		{
			if(progressOperations.ContainsKey(assetBundleNames[i]))
			{
				var list = progressOperations[assetBundleNames[i]];
				for(int j = 0; j < list.Count; ++j)
				{
					list[j].Dispose();
				}
			}
		}
		// Unloading by name is done only after every operation has been disposed.
		for(int i = 0; i < assetBundleNames.Count; ++i)
		{
			AssetBundleManager.UnloadAssetBundle(assetBundleNames[i]);
		}
	}
}

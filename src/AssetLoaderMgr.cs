/*
 * Singleton component that queues AssetLoader requests and runs each one as a coroutine. Start
 * initializes AssetBundleManager, then sets isInitialized and raises onAssetLoaderManagerInited.
 * The LoadAssetBundle methods take a reset AssetLoader from ObjectPool, fill it and queue it.
 * Update moves queued loaders into BeginLoadAssetBundle. That coroutine loads each bundle in
 * order, reports each item and then the whole request, waits a frame, unloads the bundles and
 * returns the loader to the pool. mCurrentLoaderCount counts the coroutines still running.
 */
using System.Collections;
using System.Collections.Generic;

public class AssetLoaderMgr : SingletonMonoBehaviour<AssetLoaderMgr>
{
	private bool mInitialized = false;
	public delegate void OnAssetBundleLoadComplete (bool succ, object args,AssetBundleLoadOperation operation);
	public delegate void OnAssetBundleLoadItemComplete (bool succ, object args,AssetBundleLoadOperation operation);
	public delegate void OnAssetLoaderManagerInited();

	public OnAssetLoaderManagerInited onAssetLoaderManagerInited;

	uint mCurrentLoaderCount = 0;
	uint mMaxLoaderCount = 1;
	List<AssetLoader> mAssetLoaders = new List<AssetLoader> ();

	IEnumerator Start ()
	{
		yield return StartCoroutine (Initialize ());
		mInitialized = true;
		if (onAssetLoaderManagerInited != null) {
			onAssetLoaderManagerInited();
		}
	}

	protected IEnumerator Initialize ()
	{
		var request = AssetBundleManager.Initialize ();
		// A null request means there is nothing to wait for, and initialization ends at once.
		if (request != null)
			yield return StartCoroutine (request);
	}

	public bool isInitialized { get { return mInitialized; } }

	public AssetLoader LoadAssetBundle (string assetBundleName, OnAssetBundleLoadComplete onAssetBundleLoadComplete, object args = null)
	{
		// A null asset name makes BeginLoadAssetBundle pick the asset from the bundle name's last
		// path segment.
		return LoadAssetBundle (assetBundleName, null, null, onAssetBundleLoadComplete, args);
	}

	public AssetLoader LoadAssetBundle (string assetBundleName, string assetName, System.Type assetType, OnAssetBundleLoadComplete onAssetBundleLoadComplete, object args = null)
	{
		AssetLoader assetLoader = ObjectPool.GetResetObject<AssetLoader> ();
		assetLoader.assetBundleNames.Add (assetBundleName);
		assetLoader.assetName = assetName;
		assetLoader.assetType = assetType;
		assetLoader.args = args;
		assetLoader.onAssetBundleLoadComplete = onAssetBundleLoadComplete;
		mAssetLoaders.Add (assetLoader);
		return assetLoader;
	}

	/// <summary>
	/// Only this overload sets an item callback, which reports each bundle as it finishes.
	/// </summary>
	public AssetLoader LoadAssetBundles (List<string> assetbundles, OnAssetBundleLoadComplete onAssetBundleLoadComplete, OnAssetBundleLoadItemComplete onAssetBundleLoadItemComplete, object args)
	{
		AssetLoader assetLoader = ObjectPool.GetResetObject<AssetLoader> ();
		assetLoader.assetBundleNames.AddRange(assetbundles);
		assetLoader.onAssetBundleLoadComplete = onAssetBundleLoadComplete;
		assetLoader.onAssetBundleLoadItemComplete = onAssetBundleLoadItemComplete;
		assetLoader.args = args;
		mAssetLoaders.Add (assetLoader);
		return assetLoader;
	}

	public void Update ()
	{
		if (CanLoadAssetBundle ()) {
			AssetLoader assetLoader;
			// RemoveAt followed by i-- keeps the index at 0, so queued loaders are taken out and
			// started within this one call while a loader slot is free.
			for (int i = 0; i < mAssetLoaders.Count && CanLoadAssetBundle (); i++) {
				assetLoader = mAssetLoaders [i];
				mAssetLoaders.RemoveAt (i);
				i--;
				StartCoroutine (BeginLoadAssetBundle (assetLoader));
			}
		}
	}

	protected bool CanLoadAssetBundle ()
	{
		return mCurrentLoaderCount < mMaxLoaderCount;
	}

	protected IEnumerator BeginLoadAssetBundle (AssetLoader assetLoader)
	{
		// The counter goes up on the coroutine's first step, which runs inside StartCoroutine.
		mCurrentLoaderCount++;

		bool succ = true;
		for (int i = 0; i < assetLoader.assetBundleNames.Count; i++) {
			string assetBundleName = assetLoader.assetBundleNames [i];
			AssetBundleLoadOperation request = null;
			// This per-bundle list is passed to AssetBundleManager. AssetLoader.Progress reads it
			// later, and UnloadAssetBundles disposes its contents.
			assetLoader.progressOperations[assetBundleName] = new List<AssetBundleLoadOperation> ();
			// With no asset name, the last path segment picks the target: "maps/town" loads level
			// "town" if it equals sceneName, otherwise asset "town" of any Object type.
			if (string.IsNullOrEmpty (assetLoader.assetName)) {
				if (assetBundleName == assetLoader.sceneName) {
					var list = assetBundleName.Split ('/');
					request = AssetBundleManager.LoadLevelAsync (assetBundleName, list [list.Length - 1], false, assetLoader.progressOperations[assetBundleName]);
				} else {
					var list = assetBundleName.Split ('/');
					request = AssetBundleManager.LoadAssetAsync (assetBundleName, list [list.Length - 1], typeof(UnityEngine.Object),assetLoader.progressOperations[assetBundleName]);
				}
			} else {
				request = AssetBundleManager.LoadAssetAsync (assetBundleName, assetLoader.assetName, assetLoader.assetType, assetLoader.progressOperations[assetBundleName]);
			}
			// A bundle that yields no operation marks the whole request as failed and is reported
			// with a null operation. The loop then carries on with the remaining bundles.
			if (request == null) {
				succ = false;
				if (assetLoader.onAssetBundleLoadItemComplete != null) {
					assetLoader.onAssetBundleLoadItemComplete (false, assetLoader.args,null);
				}
			} else {
				
				assetLoader.operations.Add(request);
				// Yields the operation to Unity's coroutine scheduler before this bundle's result
				// is read.
				yield return request;
				succ = succ && request.IsDone();
				if (assetLoader.onAssetBundleLoadItemComplete != null) {
					assetLoader.onAssetBundleLoadItemComplete (request.IsDone (), assetLoader.args,request);
				}
			}
		}
		if (assetLoader.onAssetBundleLoadComplete != null) {
			// The completion callback receives only the first operation, or null if no operation
			// was created.
			assetLoader.onAssetBundleLoadComplete (succ, assetLoader.args,assetLoader.operations.Count >0?assetLoader.operations[0]:null);
		}
		// Yielding a non-null value waits one frame, so unloading happens on the frame after the
		// completion callback.
		yield return 1;
		assetLoader.UnloadAssetBundles();
		ObjectPool.DisposeObject (assetLoader);
		// The slot is freed only after the loader has gone back to the pool.
		mCurrentLoaderCount--;
	}
}

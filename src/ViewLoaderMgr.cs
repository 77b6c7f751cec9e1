/*
 * Loads interface screens one at a time from asset bundles. Load<T> first checks the item already
 * loading and any bundle that is already loaded; otherwise it queues the request. LoadNextViewItem
 * takes the head of the queue, optionally shows the wait indicator and hands the URL to
 * AssetLoaderMgr. DownLoadComplete hides the indicator, instantiates the prefab with controller T
 * attached, calls back after a timer delay and then starts the next item. _isLoading and
 * currentItem track the single load in progress.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ViewLoaderMgr : Singleton<ViewLoaderMgr>
{
	public class ViewLoadItem{
		public Action<GameObject> _callBack;
		public string _url;
		public Type uiController;
		public bool isShowLoading = true;
	}
	protected List<ViewLoadItem> loadItemList = new List<ViewLoadItem>();

	private bool _isLoading;

	private ViewLoadItem currentItem;

	public void Load<T>(string url,Action<GameObject> callBack , bool isShowLoading = true){
		if(IsLoading(url)){
			// Only the item currently loading is matched. Its callback and controller type are
			// replaced, and a URL still waiting in the queue is added again.
			if(currentItem != null){
				currentItem._callBack = callBack;
				currentItem.uiController = typeof(T);
			}
			return;
		}
		string path;
		LoadedAssetBundle assetBundle = AssetBundleManager.GetLoadedAssetBundle(url,out path);
		// An already loaded bundle is served synchronously: the callback receives the prefab asset
		// itself, with no instance and no controller component.
		if(assetBundle !=null){
			var list = url.Split('/');
			var ui = assetBundle.m_AssetBundle.LoadAsset<GameObject>(list[list.Length - 1]);
			callBack(ui);
			return;
		}
			
		ViewLoadItem item = new ViewLoadItem();
		item._callBack = callBack;
		item._url = url;
		item.isShowLoading = isShowLoading;
		item.uiController = typeof(T);
		loadItemList.Add(item);

		if (! _isLoading) {
			LoadNextViewItem ();
		}
	}

	public bool IsLoading(string url){
		return currentItem != null && currentItem._url == url; 
	}

	void LoadNextViewItem(){
		if(loadItemList.Count >0){
			_isLoading = true;
			ViewLoadItem item = loadItemList [0];
			loadItemList.RemoveAt (0);
			currentItem = item;
			if(currentItem.isShowLoading)
				GameUI.ShowWaitLoading (LanguageMgr.Get("正在加载游戏数据"));
			SingletonMonoBehaviour<AssetLoaderMgr>.Instance.LoadAssetBundle (currentItem._url, DownLoadComplete,item);
		}else{
			// Clearing currentItem here makes IsLoading false once the queue is empty.
			currentItem = null;
			_isLoading = false;
		}
	}

	void DownLoadComplete (bool succ, object userData,AssetBundleLoadOperation op)
	{	
		GameUI.HideWaitLoading ();
		ViewLoadItem item = userData as ViewLoadItem;

		// A failed load, or one without an AssetBundleLoadAssetOperationFull holding the prefab,
		// makes no panel: its callback is skipped and the queue moves on.
		if(item._callBack != null && succ && op is AssetBundleLoadAssetOperationFull){
			var request = op as AssetBundleLoadAssetOperationFull;
			GameObject panel = GameObject.Instantiate(request.GetAsset<GameObject>());
			panel.name = item.uiController.Name;
			panel.AddComponent(item.uiController);
			// The callback and the next load are both deferred through timer 0 with a delay of
			// 100, so the queue does not move on until the callback has run; a view asked for
			// meanwhile waits in the queue, since _isLoading stays set until the queue is empty.
			Engine.TimerManager.@get(0).setTimeout(delegate(uint id) {
				item._callBack(panel);
				LoadNextViewItem ();
			},100);
		}else{
			LoadNextViewItem ();
		}
	}

}

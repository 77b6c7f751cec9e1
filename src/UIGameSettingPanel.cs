/*
 * Shows the servers from ServerListMgr as copies of a template row under a content object and lets
 * the player pick one. A pick saves the choice, sets it as the current server, reports it to
 * FNSdk, starts connecting through LoginController and closes the panel. Awake looks up the
 * template, the content object and the close button through PropsProxy, then fills the list.
 * InitServerList does nothing until Awake has run, because the template and content object are
 * only found there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIGameSettingPanel : BaseUI
{
	private GameObject serverItem;

	private GameObject Content;

	private List<GameObject> items = new List<GameObject>();

	protected bool mAwakeInit;

	/// <summary>
	/// mAwakeInit is set before InitServerList is called so that this first fill is not skipped.
	/// </summary>
	private void Awake()
	{
		PropsProxy component = base.GetComponent<PropsProxy>();
		Button button = component.Get<Button>("UpdateRoleInfoBtn");
		this.serverItem = component.GetGameObject("ServerItem");
		this.Content = component.GetGameObject("Content");
		Extensions.AddListener(button, new UnityAction(this.OnCloseRoleInfo));
		this.mAwakeInit = true;
		this.InitServerList();
	}

	/// <summary>
	/// Destroys the previous rows first so repeated calls don't stack items. It then clones one row
	/// per server with OnChangeServer as its handler and sets the content's anchoredPosition to
	/// zero.
	/// </summary>
	public void ShowServerList(ServerData[] serverList)
	{
		for (int i = 0; i < this.items.Count; i++)
		{
			UnityEngine.Object.Destroy(this.items[i]);
		}
		this.items.Clear();
		for (int j = 0; j < serverList.Length; j++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.serverItem);
			UIServerItem uIServerItem = gameObject.AddComponent<UIServerItem>();
			uIServerItem.SetItem(serverList[j], new Action<ServerData>(this.OnChangeServer));
			GameUtility.AddChild(this.Content, gameObject, true);
			this.items.Add(gameObject);
		}
		this.Content.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
	}

	private void OnCloseRoleInfo()
	{
		base.CloseUI(false);
	}

	private void OnChangeServer(ServerData serverData)
	{
		SingletonMonoBehaviour<HttpServerListRequest>.Instance.SaveSelectServer(serverData.id);
		Singleton<ServerListMgr>.Instance.currentSelectedServer = serverData;
		FNSdk.current.LogSelectServer(string.Empty, string.Empty, serverData.id.ToString());
		BaseController<LoginController>.Instance.BeginConnect();
		base.CloseUI(false);
	}

	/// <summary>
	/// value is used as an index into ServerListMgr.serverList; unlike OnChangeServer, this leaves
	/// the panel open.
	/// </summary>
	private void OnSelectServerChange(int value)
	{
		int num = value;
		ServerData serverData = Singleton<ServerListMgr>.Instance.serverList[num];
		SingletonMonoBehaviour<HttpServerListRequest>.Instance.SaveSelectServer(serverData.id);
		Singleton<ServerListMgr>.Instance.currentSelectedServer = serverData;
		FNSdk.current.LogSelectServer(string.Empty, string.Empty, serverData.id.ToString());
		BaseController<LoginController>.Instance.BeginConnect();
	}

	public void InitServerList()
	{
		if (this.mAwakeInit)
		{
			ServerData[] array = Singleton<ServerListMgr>.Instance.serverList;
			this.ShowServerList(array);
		}
	}
}

/*
 * One row of a server list. SetItem shows a server's name and stores the server with a callback;
 * pressing the row's button passes that stored server back through the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIServerItem : MonoBehaviour {

	public Text mServerName;
	public Button changeServerBtn;
	
	public Action<ServerData> callBack;
	ServerData mData;

	void Awake()
	{
        var props = GetComponent<PropsProxy>();
        mServerName = props.Get<Text>("NameText");
        changeServerBtn = props.Get<Button>("Button");
        changeServerBtn.onClick.AddListener(OnChangeServer);
	}

	void OnChangeServer()
	{
        // A row without a callback ignores clicks.
        if (callBack != null) callBack(mData);
	}

	public void SetItem(ServerData serverData, Action<ServerData> callBack)
	{
		this.callBack = callBack;
		mData = serverData;
		mServerName.text = serverData.name;
		
	}
}

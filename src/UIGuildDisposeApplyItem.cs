/*
 * Lists the pending join requests for the guild and gives an OK button that closes the panel. Each
 * row is a UIGuildDisposeApplyListItem. The list is fetched on every enable and redrawn from
 * GuildDataMgr.reqList when the update event fires.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UIGuildDisposeApplyItem : MonoBehaviour 
{
	GUIDataGridII GuildApplyList;
	Button OKBtn;
	
	void Awake()
	{
		var proxy = this.GetComponent<PropsProxy>();
		GuildApplyList = proxy.Get<GUIDataGridII>("GuildApplyList");
		GuildApplyList.tableItemRenderer = typeof(UIGuildDisposeApplyListItem);

		OKBtn = proxy.Get<Button>("OKBtn");
		OKBtn.AddListener(OnOKBtnClick);
	}
	
	void OnEnable()
	{
		// The listener is added before the request, so an update dispatched in reply still redraws
		// the list. UpdateUI then shows the cached reqList until that reply arrives.
		GameDispatcher.AddEventListener(GuildDataMgr.GUILD_GUILD_REQ_LIST_UPDATE, OnReqListUpdate);

		BaseController<GuildController>.Instance.RequestGuildReqList();
		UpdateUI();
	}

	void OnDisable()
	{
		GameDispatcher.RemoveEventListener(GuildDataMgr.GUILD_GUILD_REQ_LIST_UPDATE, OnReqListUpdate);
	}
	
	void OnReqListUpdate()
	{
		UpdateUI();
	}
	
	void UpdateUI()
	{
		GuildApplyList.dataProvider = GuildDataMgr.Instance.reqList.ToArray();
	}
	
	void OnOKBtnClick()
	{
		BaseController<GuildController>.Instance.CloseGuildPanelItemPanel();
	}
}

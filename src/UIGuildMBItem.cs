/*
 * Shows the current guild's member list in a grid and refreshes it on GUILD_MB_LIST_UPDATE while
 * the object is enabled. The OK button closes this sub-panel through GuildController.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using System.Collections.Generic;

public class UIGuildMBItem : MonoBehaviour
{
	GUIDataGridII GuildApplyList;

	Button OKBtn;

	void Awake ()
	{
		PropsProxy proxy = GetComponent<PropsProxy>();
		GuildApplyList = proxy.Get<GUIDataGridII>("GuildApplyList");
		// Each grid row is built as a UIGuildMBListItem and receives one p_guild_mb.
		GuildApplyList.tableItemRenderer = typeof(UIGuildMBListItem);
		OKBtn = proxy.Get<Button>("OKBtn");
		OKBtn.AddListener(OnOKBtnClick);
	}

	void OnEnable ()
	{
		// The listener is added on enable and removed on disable, so a hidden list is not redrawn;
		// the UpdateUI call that follows catches up on any changes missed while it was hidden.
		GameDispatcher.AddEventListener(GameEvent.GUILD_MB_LIST_UPDATE, OnMBListUpdate);
		UpdateUI();
	}

	void OnDisable ()
	{
		GameDispatcher.RemoveEventListener(GameEvent.GUILD_MB_LIST_UPDATE, OnMBListUpdate);
	}

	void OnMBListUpdate ()
	{
		UpdateUI();
	}

	void UpdateUI ()
	{
		List<p_guild_mb> mbs = Singleton<GuildDataMgr>.Instance.guildInfo.mbs;
		// Sort works in place, so the shared member list in GuildDataMgr keeps this order
		// afterwards; the grid receives an array copy of it.
		mbs.Sort(Singleton<GuildDataMgr>.Instance.MbsManageSortCompare);
		GuildApplyList.dataProvider = mbs.ToArray();
	}

	void OnOKBtnClick ()
	{
		BaseController<GuildController>.Instance.CloseGuildPanelItemPanel();
	}
}

/*
 * Shows the current guild's details and member list, plus the leader tools: settings, member
 * management, the apply list, leaving and the welfare draw. OnEnable draws everything once. While
 * the component is enabled, three guild events redraw it through UpdateUI. Each button either
 * opens a panel through GameDispatcher or sends a GuildController request. Whether the tools are
 * enabled depends on the guild state and the hot flags. Whether they are shown at all depends on
 * the role's rank.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIGuildDetailInfoItem : MonoBehaviour 
{
	GUIDataGridII GuildInfoMBList;
	UIGuildInfoItem GuildInfoItem;
	Button SettingBtn;
	Button MBBtn;
	Button ApplyListBtn;
	Button QuitBtn;
	Button WelfareBtn;
	
	void Awake()
	{
		var proxy = this.GetComponent<PropsProxy>();
		GuildInfoMBList = proxy.Get<GUIDataGridII>("GuildApplyList");
		// Member rows use the same renderer as the home page member list.
		GuildInfoMBList.tableItemRenderer = typeof(UIGuildHomeListItem);

		GuildInfoItem = proxy.GetGameObject("GuildInfoItem").AddComponent<UIGuildInfoItem>();

		SettingBtn = proxy.Get<Button>("SettingBtn");
		SettingBtn.AddListener(OnSettingBtnClick);

		MBBtn = proxy.Get<Button>("MBBtn");
		MBBtn.AddListener(OnMBListBtnClick);

		ApplyListBtn = proxy.Get<Button>("ApplyListBtn");
		
		GameObject go = ApplyListBtn.gameObject;
		// Each of these buttons must have a "SocityPoint" child, or point.gameObject throws. Both
		// children are registered under GUILD_GROUP, with separate keys for join requests and
		// welfare.
		Transform point = go.transform.FindChild("SocityPoint");
		HotPointMgr.Instance.RegisterHotPoint( HotPointMgr.GUILD_GROUP, HotPointMgr.GUILD_GROUP_REQ, point.gameObject);
		ApplyListBtn.AddListener(OnApplyListBtnClick);

		QuitBtn = proxy.Get<Button>("QuitBtn");
		QuitBtn.AddListener(OnQuitBtnClick);

		WelfareBtn = proxy.Get<Button>("WelfareBtn");
		WelfareBtn.AddListener(OnWelfareBtnClick);
		
		GameObject go1 = WelfareBtn.gameObject;
		Transform point1 = go1.transform.FindChild("SocityPoint");
		HotPointMgr.Instance.RegisterHotPoint( HotPointMgr.GUILD_GROUP, HotPointMgr.GUILD_GROUP_WELFARE, point1.gameObject);
	}
	
	void OnEnable()
	{
		GameDispatcher.AddEventListener(GameEvent.GUILD_INFO_SET, OnGuildInfoUpdate);
		GameDispatcher.AddEventListener(GameEvent.GUILD_INFO_UPDATE, OnGuildInfoUpdate);
		GameDispatcher.AddEventListener(GuildDataMgr.GUILD_HOT_UPDATE, OnGuildInfoUpdate);

		// All three events lead to the same full redraw, because OnGuildInfoUpdate just calls
		// UpdateUI.
		UpdateUI();
	}

	void OnDisable()
	{
		GameDispatcher.RemoveEventListener(GameEvent.GUILD_INFO_SET, OnGuildInfoUpdate);
		GameDispatcher.RemoveEventListener(GameEvent.GUILD_INFO_UPDATE, OnGuildInfoUpdate);
		GameDispatcher.RemoveEventListener(GuildDataMgr.GUILD_HOT_UPDATE, OnGuildInfoUpdate);
	}
	
	void OnGuildInfoUpdate()
	{
		UpdateUI();
	}

	public void UpdateUI()
	{
		// With no guild info, nothing is touched and the widgets keep what they last showed.
		if (GuildDataMgr.Instance.guildInfo != null)
		{
            // The welfare button is enabled only when the bit with value 8 is set in hot. For
            // example, hot 12 (8+4) enables it and hot 4 disables it.
            if ((GuildDataMgr.Instance.hot & 8u) == 8u)
            {
                WelfareBtn.SetEnabled( true);
            }
            else
            {
                WelfareBtn.SetEnabled(false);
            }

			List<Game.p_guild_mb> list = GuildDataMgr.Instance.guildInfo.mbs;
			// The sort is done in place on guildInfo.mbs, so the shared list's order changes for
			// every reader. ToArray hands the grid its own snapshot.
			list.Sort(GuildDataMgr.Instance.MbsSortCompare);
			GuildInfoMBList.dataProvider = list.ToArray();
			
			GuildInfoItem.SetDetailData(GuildDataMgr.Instance.guildInfo);

			// Four buttons are enabled only while state is 0. Welfare is left out of this; it
			// follows the hot bit alone.
			SettingBtn.SetEnabled(GuildDataMgr.Instance.guildInfo.state == 0);
			MBBtn.SetEnabled(GuildDataMgr.Instance.guildInfo.state == 0);
			ApplyListBtn.SetEnabled(GuildDataMgr.Instance.guildInfo.state == 0);
			QuitBtn.SetEnabled(GuildDataMgr.Instance.guildInfo.state == 0);
			
			// Showing a button is separate from enabling it. Only a leader or vice leader sees
			// these four buttons, whatever their enabled state.
			if (GuildDataMgr.Instance.IsLeaderOrViciLeader(Global.Instance.role.id))
			{
				GameUtility.SetActiveSelf(MBBtn.gameObject, true);
				GameUtility.SetActiveSelf(SettingBtn.gameObject, true);
				GameUtility.SetActiveSelf(ApplyListBtn.gameObject, true);
				GameUtility.SetActiveSelf(WelfareBtn.gameObject, true);
			}
			else
			{
				GameUtility.SetActiveSelf(MBBtn.gameObject, false);
				GameUtility.SetActiveSelf(SettingBtn.gameObject, false);
				GameUtility.SetActiveSelf(ApplyListBtn.gameObject, false);
				GameUtility.SetActiveSelf(WelfareBtn.gameObject, false);
			}
		}
	}
	
	void OnApplyListBtnClick()
	{
		GameDispatcher.Dispatch(GameEvent.SHOW_GUILD_APPLY_PANEL);
	}

	void OnSettingBtnClick()
	{
		GameDispatcher.Dispatch(GameEvent.SHOW_GUILD_SETTING_PANEL);
	}

	void OnMBListBtnClick()
	{
		GameDispatcher.Dispatch(GameEvent.SHOW_GUILD_MB_LIST_PANEL);
	}

	void OnQuitBtnClick()
	{
		// The guild_op_leave_intvl setting is inserted into the warning text as a number of hours.
		// RequestGuildDel is sent only on OK.
		GameUI.Alert(string.Format("退出公会后您的周活跃度会被清0，且{0}小时内不能申请加入其他公会。是否确定退出公会?", Global.Instance.GetETC("guild_op_leave_intvl")), "退出公会", UIAlert.CANCEL|UIAlert.OK,
			delegate(int flag, object args) {
			if (flag == UIAlert.OK)
			{
				BaseController<GuildController>.Instance.RequestGuildDel();
			}
		}, "退出", "取消");
	}

	void OnWelfareBtnClick()
	{
		// The bonus draw is sent at once, with no confirmation.
		BaseController<GuildController>.Instance.RequestGuildBonusDraw();
    }
}

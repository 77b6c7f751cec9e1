/*
 * Shows the guild home page: the sorted member list, the guild info block, this week's activity
 * and the member count against the level cap. It redraws on enable and on the guild info set and
 * update events, which are heard only while the component is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIGuildHomeItem : MonoBehaviour  
{
	GUIDataGridII GuildHomeMBList;
	UIGuildInfoItem GuildInfoItem;
	Button ShopBtn;
	Text TotalActiveText;
	Text NumText;
	
	void Awake()
	{
		var proxy = this.GetComponent<PropsProxy>();
		GuildHomeMBList = proxy.Get<GUIDataGridII>("GuildHomeMBList");
		GuildHomeMBList.tableItemRenderer = typeof(UIGuildHomeListItem);
		
		GuildInfoItem = proxy.GetGameObject("GuildInfoItem").AddComponent<UIGuildInfoItem>();
		
		ShopBtn = proxy.Get<Button>("ShopBtn");
		// The shop button is hidden in Awake and is not shown again anywhere in this class.
		GameUtility.SetActiveSelf(ShopBtn.gameObject, false);
		
		TotalActiveText = proxy.Get<Text>("TotalActiveText");
		NumText = proxy.Get<Text>("NumText");
	}
	
	void OnEnable()
	{
		GameDispatcher.AddEventListener(GameEvent.GUILD_INFO_SET, OnGuildInfoUpdate);
		GameDispatcher.AddEventListener(GameEvent.GUILD_INFO_UPDATE, OnGuildInfoUpdate);

		UpdateUI();
	}
	
	void OnDisable()
	{
		GameDispatcher.RemoveEventListener(GameEvent.GUILD_INFO_SET, OnGuildInfoUpdate);
		GameDispatcher.RemoveEventListener(GameEvent.GUILD_INFO_UPDATE, OnGuildInfoUpdate);
	}

	void OnGuildInfoUpdate()
	{
		UpdateUI();
	}

	public void UpdateUI()
	{
		// Nothing is drawn when there is no guild or the state is 1.
		if (GuildDataMgr.Instance.guildInfo != null && GuildDataMgr.Instance.guildInfo.state != 1)
		{
			List<Game.p_guild_mb> list = GuildDataMgr.Instance.guildInfo.mbs;
			// The sort is done in place on the shared mbs list, as in the detail page.
			list.Sort(GuildDataMgr.Instance.MbsSortCompare);
			GuildHomeMBList.dataProvider = list.ToArray();

			GuildInfoItem.SetDetailData(GuildDataMgr.Instance.guildInfo);

			TotalActiveText.text = string.Format("本周活跃：{0}", GuildDataMgr.Instance.guildInfo.weekly_ln);
			// The cap is the role value of the level config for the guild's level. For example, 12
			// members at a level whose role is 30 gives "成员：12/30".
			NumText.text = string.Format("成员：{0}/{1}", GuildDataMgr.Instance.guildInfo.mbs.Count, GuildDataMgr.Instance.GetLvConfigs(GuildDataMgr.Instance.guildInfo.lv).role);


		}
	}
}

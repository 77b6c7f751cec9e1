/*
 * Holds the server's event list and the f_party config. The config is loaded on the first lookup.
 * UpdateParty replaces the whole list and UpdatePartyItem swaps one event by id. Both then re-run
 * every check, which lights or clears hot points in NOTICE_GROUP and refreshes that group's "all"
 * point, and then dispatch PARTY_DATA_UPDATE. CheckPartyCommit combines the config's visibility
 * rules (time and conditions) with server state: an event counts only when it is open and one of
 * its items has state 3.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;

public class PartyDataMgr : Singleton<PartyDataMgr>
{
	/// <summary>
	/// Null until the first config lookup calls InitConfig.
	/// </summary>
	private Dictionary<int ,PartyData> partyDatas;
	/// <summary>
	/// Starts empty, so lookups made before the first list reply return null.
	/// </summary>
	private List<p_party> partys;

	/// <summary>
	/// Event ids matched against both p_party.id from the server and the config key.
	/// </summary>
	public static int LOGIN_AWARD_ID = 1;
	public static int VIP_DAY_AWAKE_ID = 2;
	public static int PUZZIE_ID = 3;
	public static int LOGIN_SEVEN = 4;
	public static int LOGIN_SEVEN_II = 5;
	public static int DRAGONDAYS = 6;
	public static int DRAGONDAYS_ITEM = 7;

	public PartyDataMgr()
	{
		partys = new List<p_party>();
	}

	private void InitConfig()
	{
		if(this.partyDatas == null)
		{
			this.partyDatas = XMLReader.ReadBinaryConfigs<int, PartyData>("f_party");
		}
	}

	public void UpdateParty(List<p_party> value)
	{
		// The given list reference is stored as it is; later swaps by UpdatePartyItem change that
		// same list.
		partys = value;

		// Each check reads the list just stored; PARTY_DATA_UPDATE is sent only after all hot
		// points are set.
		CheckLoginAwakeData ();
		CheckVipDayAwakeData ();
		CheckPuzzieData ();
		CheckLoginSevenData (LOGIN_SEVEN);
		CheckLoginSevenData (LOGIN_SEVEN_II);
		CheckDragonData ();
		GameDispatcher.Dispatch ("PARTY_DATA_UPDATE");
	}

	public void UpdatePartyItem(p_party item)
	{
		// An event whose id is not in the list is not added, but every check still runs.
		for(int i=0;i<partys.Count;i++)
		{
			if (partys [i].id == item.id) {
				partys[i] = item;
				break;
			}
		}

		CheckLoginAwakeData ();
		CheckVipDayAwakeData ();
		CheckPuzzieData ();
		CheckLoginSevenData (LOGIN_SEVEN);
		CheckLoginSevenData (LOGIN_SEVEN_II);
		CheckDragonData ();
		GameDispatcher.Dispatch ("PARTY_DATA_UPDATE");
	}

	public void CheckDragonData()
	{
		// Either of the two dragon ids with an item in state 3 lights the dragon point.
		if (CheckPartyCommit (DRAGONDAYS) || CheckPartyCommit(DRAGONDAYS_ITEM)) {
			Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.NOTICE_GROUP,HotPointMgr.NOTICE_GROUP_DRAGON);
		}
		else
		{
			Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.NOTICE_GROUP,HotPointMgr.NOTICE_GROUP_DRAGON);
		}

		// The group's "all" point mirrors whether any point in the group is lit, so it is
		// refreshed after each change.
		if(Singleton<HotPointMgr>.Instance.HasGroupHot(HotPointMgr.NOTICE_GROUP))
		{
			Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.NOTICE_GROUP,"all");
		}
		else
		{
			Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.NOTICE_GROUP,"all");
		}
	}

	public void CheckPuzzieData()
	{
		p_party pParty = GetParty(PUZZIE_ID);
		if (pParty != null) {
			// The Count guard keeps an event with no items from indexing items[0].
			if (pParty.items.Count > 0 && pParty.items [0].state == 3) {
				Singleton<HotPointMgr>.Instance.ActiveHotPoint (HotPointMgr.NOTICE_GROUP, HotPointMgr.NOTICE_GROUP_PUZZIE_AWARD);
			} else {
				Singleton<HotPointMgr>.Instance.DeActiveHotPoint (HotPointMgr.NOTICE_GROUP, HotPointMgr.NOTICE_GROUP_PUZZIE_AWARD);
			}

			if(Singleton<HotPointMgr>.Instance.HasGroupHot(HotPointMgr.NOTICE_GROUP))
			{
				Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.NOTICE_GROUP,"all");
			}
			else
			{
				Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.NOTICE_GROUP,"all");
			}
		}
	}

	/// <summary>
	/// Used for both LOGIN_SEVEN ids, which share one hot point key.
	/// </summary>
	public void CheckLoginSevenData(int id)
	{
		p_party pParty = GetParty(id);
		if (pParty != null) {
			if (IsLoginSevenClaimable (LOGIN_SEVEN) || IsLoginSevenClaimable (LOGIN_SEVEN_II)) {
				Singleton<HotPointMgr>.Instance.ActiveHotPoint (HotPointMgr.NOTICE_GROUP, HotPointMgr.NOTICE_GROUP_LOGIN_SEVEN);
			} else {
				Singleton<HotPointMgr>.Instance.DeActiveHotPoint (HotPointMgr.NOTICE_GROUP, HotPointMgr.NOTICE_GROUP_LOGIN_SEVEN);
			}

			if(Singleton<HotPointMgr>.Instance.HasGroupHot(HotPointMgr.NOTICE_GROUP))
			{
				Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.NOTICE_GROUP,"all");
			}
			else
			{
				Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.NOTICE_GROUP,"all");
			}
		}
	}

	private bool IsLoginSevenClaimable(int id)
	{
		p_party p = GetParty(id);
		return p != null && p.items.Count > 0 && p.items [0].state == 3;
	}

	//活动检查
	public void CheckLoginAwakeData()
	{
		p_party pParty = GetParty(LOGIN_AWARD_ID);
		if (pParty != null) {
			// The first item's id and state are copied into LoginAwardController's static fields
			// on every update that carries items.
			if (pParty.items.Count > 0) {
				LoginAwardController.curDay = pParty.items [0].id;
				LoginAwardController.state = pParty.items [0].state;
			}
			if (pParty.items.Count > 0 && pParty.items [0].state == 3) {
				Singleton<HotPointMgr>.Instance.ActiveHotPoint (HotPointMgr.NOTICE_GROUP, HotPointMgr.NOTICE_GROUP_LOGIN_AWARD);
			} else {
				Singleton<HotPointMgr>.Instance.DeActiveHotPoint (HotPointMgr.NOTICE_GROUP, HotPointMgr.NOTICE_GROUP_LOGIN_AWARD);
			}

			if(Singleton<HotPointMgr>.Instance.HasGroupHot(HotPointMgr.NOTICE_GROUP))
			{
				Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.NOTICE_GROUP,"all");
			}
			else
			{
				Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.NOTICE_GROUP,"all");
			}
		}
	}

	public void CheckVipDayAwakeData()
	{
		p_party pParty = GetParty(VIP_DAY_AWAKE_ID);
		// The icon itself is decided by PartyController from the role's vip level and this event's
		// first item.
		BaseController<PartyController>.Instance.CheckVipDayAwake ();
	}

	public PartyData GetPartyConfig(int id)
	{
		this.InitConfig();
		PartyData data;
		// A missing id logs an error and returns null, the default that TryGetValue leaves in
		// data.
		if(!this.partyDatas.TryGetValue(id, out data))
		{
			GLogger.LogError("不存在活动id:" + id);
		}
		return data;
	}

	public f_party_item GetPartyItemConfig(int partyid,int itemid)
	{
		PartyData pData = GetPartyConfig (partyid);
		// A linear search over the config items; returns null when no item has the id.
		for(int i=0;i<pData.items.Count;i++)
		{
			if(pData.items[i].id == itemid)
			{
				return pData.items[i];
			}
		}
		return null;
	}

	public p_party GetParty(int id)
	{
		// A linear search by id; returns null when the id is absent or the list is empty.
		for(int i=0;i<partys.Count;i++)
		{
			if(partys[i].id == id)
			{
				return partys[i];
			}
		}
		return null;
	}

	public uint GetPartyMaxCond(int id)
	{
		p_party pParty = GetParty (id);
		uint max = 0;
		// The largest cond across all items. Example: items with conds {5, 12} and {8} return 12;
		// no items return 0.
		for (int i = 0; i < pParty.items.Count; i++) {
			for (int k = 0; k < pParty.items [i].conds.Count; k++) {
				max = (uint)Mathf.Max ((float)pParty.items [i].conds [k],(float)max);
			}
		}
		return max;
	}

	public uint GetPartyFinishItem(int id)
	{
		p_party pParty = GetParty (id);
		uint _count = 0;
		for (int i = 0; i < pParty.items.Count; i++) {
			// Counts items in state 3 or 4. Example: states [3, 4, 1] give 2.
			if (pParty.items [i].state == 3 || pParty.items [i].state == 4) {
				_count++;
			}
		}
		return _count;
	}

	public bool CheckPartyOpen(int id)
	{
		PartyData pData = GetPartyConfig (id);
		// With no config entry the event counts as open; an empty time or condition string skips
		// that rule.
		if (pData != null) {
			if(!string.IsNullOrEmpty(pData.show_datetime) && !ConditionUtil.CheckTime(pData.show_datetime,(uint)Singleton<Global>.Instance.systemTime)){
				return false;
			}
			if(!string.IsNullOrEmpty(pData.show_conds) && !ConditionUtil.CheckCondition(pData.show_conds)){
				return false;
			}
		}
		return true;
	}

	public bool CheckPartyCommit(int id)
	{
		// False when the event is hidden by config, absent from the server list, or has no item in
		// state 3.
		if (CheckPartyOpen (id)) {
			p_party pParty = GetParty(id);
			if(pParty != null)
			{
				for (int i = 0; i < pParty.items.Count; i++) {
					if (pParty.items [i].state == 3) {
						return true;
					}
				}
			}
		}
		return false;
	}
}

/*
 * Drives the event screens around login and the membership daily gift. On login it resets the
 * pop-up queue and requests the event list. On the first list reply for a role it queues the
 * login-reward screens of events that have an item in state 3 and shows the first one. Claims send
 * an event id and item id, and their replies update PartyDataMgr. The membership gift icon follows
 * the role's vip level and the state of the VIP event's first item. OpenVipDayAwakePanel builds
 * the reward list from config and sends the claim only from the gain panel's callback.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;
using DG.Tweening;

public class PartyController : BaseController<PartyController>
{
	/// <summary>
	/// Set after the first list reply for the current role and cleared only when the role id
	/// changes, so logging in again with the same role rebuilds no pop-ups.
	/// </summary>
	private bool firstShow;
	private uint roleId;
	/// <summary>
	/// Queue of event ids whose login screens are still to be shown; replaced with an empty list on
	/// every login.
	/// </summary>
	private List<int> showList;

	protected override void InitListeners()
	{

		base.InitListeners();

		//服务器返回
		this.AddSocketListener("m_party_list_toc", this.OnReponsePartyList);
		this.AddSocketListener("m_party_recv_toc", this.OnReponsePartyRecy);
		GameDispatcher.AddEventListener ("LOGIN_SUCC", OnEnterGame);

		// A membership purchase re-evaluates the daily gift icon against the new vip level.
		GameDispatcher.AddEventListener ("BUY_VIP_SUCCESS", CheckVipDayAwake);
	}

	void OnEnterGame()
	{
		// The queue must exist before the list request, because the reply may fill it.
		showList = new List<int>();
		ResetLoginPartyPop();
		RequestPartyList();
	}

	void ResetLoginPartyPop()
	{
		// Example: role 100 logs out and role 200 logs in, so firstShow goes back to false and the
		// next list reply queues pop-ups again; role 100 again leaves it true.
		if (roleId != Global.Instance.role.id) {
			roleId = Global.Instance.role.id;
			firstShow = false;
		}
	}

	/// <summary>
	/// The order of the checks sets the display order: login award first, then LOGIN_SEVEN, then
	/// LOGIN_SEVEN_II.
	/// </summary>
	void CreateFirstLoginPopList()
	{
		if (PartyDataMgr.Instance.CheckPartyCommit (PartyDataMgr.LOGIN_AWARD_ID)) {
			showList.Add (PartyDataMgr.LOGIN_AWARD_ID);
		}
		if (PartyDataMgr.Instance.CheckPartyCommit (PartyDataMgr.LOGIN_SEVEN)) {
			showList.Add (PartyDataMgr.LOGIN_SEVEN);
		}
		if (PartyDataMgr.Instance.CheckPartyCommit (PartyDataMgr.LOGIN_SEVEN_II)) {
			showList.Add (PartyDataMgr.LOGIN_SEVEN_II);
		}
		CheckFistLoginPopList ();
	}

	/// <summary>
	/// Each call shows at most one screen and removes it from the queue. Example: a queue of [1, 4]
	/// dispatches SHOW_LOGIN_AWARD_PANEL with 1 and leaves [4] for the next call.
	/// </summary>
	public void CheckFistLoginPopList()
	{
		if (showList.Count > 0) {
			if (showList [0] == PartyDataMgr.LOGIN_AWARD_ID) {
				GameDispatcher.Dispatch<int> ("SHOW_LOGIN_AWARD_PANEL", showList [0]);
			} else if (showList [0] == PartyDataMgr.LOGIN_SEVEN || showList [0] == PartyDataMgr.LOGIN_SEVEN_II) {
				GameDispatcher.Dispatch<int> ("SHOW_LOGIN_SEVEN_PANEL", showList [0]);
			}
			showList.RemoveAt (0);
		}
	}

	//请求活动列表
	public void RequestPartyList()
	{
		m_party_list_tos req = new m_party_list_tos();
		this.SendSocketMessage(req);
	}

	private void OnReponsePartyList(m_hdr hdr)
	{
		m_party_list_toc resp = hdr as m_party_list_toc;
		// Data is updated before the pop-up list is built, so CheckPartyCommit sees the states
		// from this reply.
		PartyDataMgr.Instance.UpdateParty (resp.partys);
		if (!firstShow) {
			CreateFirstLoginPopList ();
			firstShow = true;
		}
	}

	//领取活动奖励
	public void RequestPartyRecy(int id,int item)
	{
		m_party_recv_tos req = new m_party_recv_tos ();
		// The id is narrowed to ushort and the item to byte, so values outside those ranges wrap.
		req.id = (ushort)id;
		req.item = (byte)item;
		this.SendSocketMessage(req);
	}

	private void OnReponsePartyRecy(m_hdr hdr)
	{
		m_party_recv_toc resp = hdr as m_party_recv_toc;
		// Data is applied only when ErrorTips reports no error.
		if (!Errors.ErrorTips (resp.errno, resp.strerrno)) {
			//活动数据更新
			PartyDataMgr.Instance.UpdatePartyItem(resp.party);
			//龙族团活动数据
			if(resp.party.id == PartyDataMgr.DRAGONDAYS){
				f_party_item pItem = PartyDataMgr.Instance.GetPartyItemConfig(resp.party.id ,resp.item);
				if(pItem != null){
					// Only the first parsed row is used in the tip: element 0 is the coin id and
					// element 1 the amount shown.
					List<string[]> coins = ConditionUtil.ParseCondition(pItem.coins);
					SingletonMonoBehaviour<TipsManager>.Instance.Tip(string.Format("获得{0}x{1}", Singleton<Global>.Instance.GetCoin(uint.Parse(coins[0][0])).name, coins[0][1]));
				}
			}
		}
	}

	public void CheckVipDayAwake()
	{
		p_party pPartyVip = PartyDataMgr.Instance.GetParty (PartyDataMgr.VIP_DAY_AWAKE_ID);
		// A role with vip level 0 always gets the icon hidden.
		if (Global.Instance.role.vip_lv != 0) {
			if (pPartyVip != null && pPartyVip.items.Count > 0 && pPartyVip.items [0].id != 0 && pPartyVip.items [0].state == 3) {
				BaseController<LoginController>.Instance.loginPanel.ShowVipDayAwakeIcon (true);
			} else {
				BaseController<LoginController>.Instance.loginPanel.ShowVipDayAwakeIcon (false);
			}
			return;
		}
		BaseController<LoginController>.Instance.loginPanel.ShowVipDayAwakeIcon (false);
	}

	public void OpenVipDayAwakePanel()
	{
		p_party pPartyVip = PartyDataMgr.Instance.GetParty (PartyDataMgr.VIP_DAY_AWAKE_ID);
		// The config entry is chosen by the id of the server's first item for the VIP event.
		f_party_item pItem = PartyDataMgr.Instance.GetPartyItemConfig(PartyDataMgr.VIP_DAY_AWAKE_ID ,pPartyVip.items[0].id);
		List<string[]> coins = ConditionUtil.ParseCondition(pItem.coins);
		List<p_wilditem> awardList = new List<p_wilditem>();
		for(int i=0;i<coins.Count;i++){
			p_wilditem item = new p_wilditem();
			item.type = byte.Parse(coins[i][0]);
			item.typeid = (ushort)ConditionUtil.GetCondtionTypeId(coins[i]);
			// Each row's count is looked up across the whole parsed list by that row's type value.
			item.cnt = (uint)ConditionUtil.GetCondtionValue(coins,uint.Parse(coins[i][0]));
			awardList.Add(item);
		}

		//检查领取数据
		BaseController<PackController>.Instance.ShowGoodsGainPanel(awardList,()=>{
			BaseController<PartyController>.Instance.RequestPartyRecy(pPartyVip.id,pPartyVip.items[0].id);
		},"领取","会员登录礼包");
	}
}

/*
 * Opens the pay-related panels. The recharge, first-purchase and limited-time panels are each
 * loaded once, then the cached instance is shown again. After a membership purchase, the VIP
 * product's reward tips go into a queue and are shown one at a time in the receive panel, whose
 * close callback shows the next one. A tip of type 2 triggers the membership daily gift claim
 * through PartyController. On login it requests the duo list and broadcasts
 * LIMIT_TIME_PAY_DATA_CHANGE when the list arrives. A successful set-pay reply records the first
 * pay time only once.
 */
using System.Collections.Generic;
using System;
using Game;
using UnityEngine;

/// <summary>
/// Pay controller.充值控制器类
/// </summary>
public class PayController : BaseController<PayController>
{
	private UIPayPanel payPanel;
	private UIFirstPayGiftPanel firstPayGiftPanel;
	private UILimitTimePayPanel limitTimePanel;
	private UIGoodsRecivePanel recivePanel;
	/// <summary>
	/// Built from the VIP product's tips while null or empty; entries are removed as they are shown.
	/// </summary>
	private List<f_pay_tip> buyVipSuccTipList;
	/// <summary>
	/// Kept because the first load of the pay panel is asynchronous and OnPanelLoaded must read the
	/// requested tab.
	/// </summary>
	private int openTabIndex;
	private List<byte> payDuos;
	/// <summary>
	/// The tip last shown; it is examined when that tip's panel closes.
	/// </summary>
	private f_pay_tip lastPayTip;


	protected override void InitListeners()
	{
		base.InitListeners();
		GameDispatcher.AddEventListener("BUY_VIP_SUCCESS", OnBuyVIPSuccess);                                    //购买vip卡成功
		GameDispatcher.AddEventListener("OPEN_FIRST_PAY_PANEL", ShowFirstPayGiftPanel);             //打开首冲界面
		GameDispatcher.AddEventListener ("LOGIN_SUCC", OnLoginSucc);

		this.AddSocketListener("m_pay_result_toc", this.ResponsePayResult);                       //充值回应
		this.AddSocketListener("m_pay_set_toc", this.ResponseSetPay);                       //设置充值回应
		this.AddSocketListener("m_pay_duo_toc", this.OnRequestPayDuo);								//充值数据
	}

	void OnLoginSucc()
	{
		RequestPayDuo ();
	}

    public override void Dispose()
    {
        base.Dispose();
    }

    #region 购买道具成功的提示界面
    /// <summary>
    /// The tips are copied into a new list, so removing shown entries leaves the config's own list
    /// intact.
    /// </summary>
    private void OnBuyVIPSuccess() {
        ConfigPayData _payData = PayDataMgr.Instance.GetPayConfig(PayDataMgr.VIP_PRODUCT_ID);
		if (buyVipSuccTipList == null || buyVipSuccTipList.Count == 0) {
			buyVipSuccTipList = new List<f_pay_tip> (_payData.tips);
		}
		// The first tip is shown by calling the close handler directly, which starts the chain.
		OnGoodsRecivePanelClose ();
    }
    #endregion
	private void OnGoodsRecivePanelClose()
	{
		// When the tip just closed had type 2, the gift is claimed with the VIP event's id and its
		// first item id before the next tip is shown.
		if (lastPayTip != null && lastPayTip.type == 2) {
			//领取月卡续费的一次性奖励
			if(lastPayTip.type == 2){
				p_party pParty = PartyDataMgr.Instance.GetParty(PartyDataMgr.VIP_DAY_AWAKE_ID);
				BaseController<PartyController>.Instance.RequestPartyRecy(pParty.id,pParty.items[0].id);
			}
			lastPayTip = null;
		}

		// Shows one tip per call; with an empty queue the chain ends and lastPayTip keeps the last
		// tip unless that tip had type 2.
		if (buyVipSuccTipList.Count > 0) {
			//购买成功的奖励领取
			f_pay_tip pTip = buyVipSuccTipList[0];
			buyVipSuccTipList.RemoveAt(0);

			string iconUrl = AssetBundleURL.GetBuyVIPGiftIcon (pTip.icon);
			//是边框需要特殊处理
			if(pTip.type == 3) {
				//获取边框的iconurl
				ConfigFeatureData featureData = Singleton<FeatureDataMgr>.Instance.GetMapperFeatureConfig(int.Parse(pTip.data));
				if(featureData == null) {
					OnGoodsRecivePanelClose();
					return;
				}
				iconUrl = AssetBundleURL.GetHeaderBorder(featureData.id.ToString());
			}
			ShowGoodsRecivePanel(pTip.title, pTip.name, pTip.label, iconUrl, OnGoodsRecivePanelClose);
			// lastPayTip is assigned after the panel is requested and before the user can close
			// it, so the close callback sees this tip.
			lastPayTip = pTip;
		}
	}

	#region 打开充值界面
	public void ShowPayPanel(int openTabIndex = 0)
	{
		this.openTabIndex = openTabIndex;
		if (payPanel == null) {
            Singleton<ViewLoaderMgr>.Instance.Load<UIPayPanel>(AssetBundleURL.UI_PAY_PANEL, OnPanelLoaded, true);
		} else {
			// An already open panel is left as it is, and its tab is not changed.
			if(!payPanel.IsOpen()) {
				payPanel.TweenShowUI(payPanel.transform.FindChild("BG").gameObject);
				payPanel.SelectedTabIndex(openTabIndex);
			}
		}
	}

	void OnPanelLoaded(GameObject panelGO)
	{
		payPanel = panelGO.GetComponent<UIPayPanel>();
        payPanel.showType = UI_SHOW_TYPE.POP_MULTI;
        Singleton<UIManager>.Instance.SetParentAndMoveUI(panelGO.gameObject, UIManager.UI_POSITION_TYPE.CENTER, GameUI.dynamicPanel.transform);
        payPanel.TweenShowUI(payPanel.transform.FindChild("BG").gameObject);
		payPanel.SelectedTabIndex(openTabIndex);
	}
	#endregion

	#region 打开物品接受介绍界面
	/// <summary>
	/// On the first call the info is set inside the load callback. Later calls set it only when the
	/// panel is closed, so a call made while it is open is ignored.
	/// </summary>
	public void ShowGoodsRecivePanel(string _mainTitle, string _goodsName, string label, string  iconUrl, Action callBack) {
		if (recivePanel == null) {
            Singleton<ViewLoaderMgr>.Instance.Load<UIGoodsRecivePanel>(AssetBundleURL.UI_GOODS_RECIVE_PANEL, delegate(GameObject panelGO) {
				recivePanel = panelGO.GetComponent<UIGoodsRecivePanel>();
                recivePanel.showType = UI_SHOW_TYPE.POP_MULTI;
                Singleton<UIManager>.Instance.SetParentAndMoveUI(panelGO.gameObject, UIManager.UI_POSITION_TYPE.CENTER, GameUI.dynamicPanel.transform);
                recivePanel.TweenShowUI(recivePanel.transform.FindChild("ContentPanel").gameObject);
                recivePanel.SetReciveGoodsInfo(_mainTitle, _goodsName, label, iconUrl, callBack);
            }, true);
		}else {
			if(!recivePanel.IsOpen()) {
				recivePanel.TweenShowUI(recivePanel.transform.FindChild("ContentPanel").gameObject);
                recivePanel.SetReciveGoodsInfo(_mainTitle, _goodsName, label, iconUrl, callBack);
			}
		}
	}
	#endregion

	#region 充值回应
	private void ResponsePayResult(m_hdr hdr) {
		m_pay_result_toc resp = hdr as m_pay_result_toc;
		// The reply is used only to show an error tip.
		Errors.ErrorTips (resp.errno, resp.strerrno);
	}
	#endregion

	private void ResponseSetPay(m_hdr hdr)
	{
		m_pay_set_toc resp = hdr as m_pay_set_toc;
		if(!Errors.ErrorTips(resp.errno , resp.strerrno)){
			// first_pay_time is set only once, from the client's system time, and the login panel
			// bar is hidden at that moment.
			if(Global.Instance.role.first_pay_time == 0){
				Global.Instance.role.first_pay_time = (uint)Global.Instance.systemTime;
				GameDispatcher.Dispatch<bool>("HIDE_LOGIN_PANEL_BAR",true);
			}
		}
	}

	#region 首冲界面
	public void ShowFirstPayGiftPanel() {
		if (firstPayGiftPanel == null) {
            Singleton<ViewLoaderMgr>.Instance.Load<UIFirstPayGiftPanel>(AssetBundleURL.UI_FIRST_PAY_GIFT_PANEL, OnFirstPayGiftPanelLoaded, true);
		}else {
			if(!firstPayGiftPanel.IsOpen()) {
				firstPayGiftPanel.ShowUI();
			}	
		}
	}

	void OnFirstPayGiftPanelLoaded(GameObject panelGO) {
		firstPayGiftPanel = panelGO.GetComponent<UIFirstPayGiftPanel>();
        GameUtility.AddChild(GameUI.dynamicPanel, firstPayGiftPanel.gameObject, true);
		RectTransform rectTransform = panelGO.GetComponent<RectTransform>();
		firstPayGiftPanel.ShowUI();
	}

	/// <summary>
	/// The reference is set to null so that the next ShowFirstPayGiftPanel loads a fresh panel.
	/// </summary>
	public void DestoryFirstPayUI() {
		if (firstPayGiftPanel != null) {
            GameUtility.Destroy(firstPayGiftPanel.gameObject);
			firstPayGiftPanel = null;
		}
	}
	#endregion

	#region 限时充值
	public void ShowTimeLimitPayPanel() {
		if (limitTimePanel == null) {
            Singleton<ViewLoaderMgr>.Instance.Load<UILimitTimePayPanel>(AssetBundleURL.UI_LIMIT_TIME_PAY_PANEL, OnTimeLimitPayLoaded, true);
		}else {
			if(!limitTimePanel.IsOpen()) {
				limitTimePanel.ShowUI();
			}
		}
	}

	/// <summary>
	/// Shares its loading pattern with the first-purchase panel: it is parented to the dynamic
	/// panel and then shown.
	/// </summary>
	void OnTimeLimitPayLoaded(GameObject panelGO) {
		limitTimePanel = panelGO.GetComponent<UILimitTimePayPanel>();
        GameUtility.AddChild(GameUI.dynamicPanel, limitTimePanel.gameObject, true);
		RectTransform rectTransform = panelGO.GetComponent<RectTransform>();
		limitTimePanel.ShowUI();
	}

	/// <summary>
	/// The reference is set to null so that the next ShowTimeLimitPayPanel loads again.
	/// </summary>
	public void DestoryLimitTimePanelUI() {
		if (limitTimePanel != null) {
            GameUtility.Destroy(limitTimePanel.gameObject);
			limitTimePanel = null;
		}
	}
	#endregion

	public void RequestPayDuo()
	{
		m_pay_duo_tos req = new m_pay_duo_tos();
		this.SendSocketMessage(req);
	}

	private void OnRequestPayDuo(m_hdr hdr)
	{
		m_pay_duo_toc resp = hdr as m_pay_duo_toc;
		// The list from the reply is stored as it is, replacing any earlier one.
		payDuos = resp.duos;
		GameDispatcher.Dispatch ("LIMIT_TIME_PAY_DATA_CHANGE");
	}

	public bool isEmptyDuos()
	{
		// True before the first reply arrives (null) and when the server sends an empty list.
		return payDuos == null || payDuos.Count == 0;
	}
	public List<byte> duos{
		get{return payDuos;}
	}
}

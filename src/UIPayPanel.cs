/*
 * Pay shop pop-up with two tabs: tab 0 lists the group 0 pay products as UIPayBuyItem cells, and
 * the other tab lists the VIP product's tip entries as UIVIPGiftItem cells. While enabled it
 * listens for coin and VIP updates to keep the gold text and VIP status line current, removing the
 * listeners on disable. The buy-VIP button pays for the VIP_PRODUCT_ID product.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

// 充值商城
public class UIPayPanel : BaseUI {

    protected GUITabBar tabBar;

    protected GameObject payTitle;
    protected GameObject vipTilte;

    protected GUIDataGridII payItemList;
    protected GUIDataGridII vipGiftList;

    protected Text goldEggText;

    protected Button buyVIPBtn;
    protected Text vipInfoText;

    void Awake() {
        showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy pp = gameObject.GetComponent<PropsProxy>();

        payItemList = pp.Get<GUIDataGridII>("PayItemScrollView");
        payItemList.tableItemRenderer = typeof(UIPayBuyItem);
        vipGiftList = pp.Get<GUIDataGridII>("VipGiftListView");
        vipGiftList.tableItemRenderer = typeof(UIVIPGiftItem);

        goldEggText = pp.Get<Text>("GoldEggText");

        tabBar = pp.Get<GUITabBar>("tabBar");
        tabBar.buttonSelectedChange = OnTabIndexChanged;

        Button kefuBtn = pp.Get<Button>("Underline");
        kefuBtn.onClick.AddListener(OnOpenKefuQQ);

        vipInfoText = pp.Get<Text>("VIPInfoText");
        buyVIPBtn = pp.Get<Button>("BuyVIPBtn");
        buyVIPBtn.onClick.AddListener(OnBuyVIP);

        payTitle = pp.GetGameObject("PayTitle");
        vipTilte = pp.GetGameObject("VIPTitle");    
    }


    void Start()
    {
        // Filled once in Start, so the list is not rebuilt when the panel is shown again.
        payItemList.dataProvider = Singleton<PayDataMgr>.Instance.GetPayList(0).ToArray();
    }

    public void SelectedTabIndex(int index) {
        tabBar.selectedIndex = index;
    }

    /// <summary>
    /// Any tab other than 0 counts as the VIP tab; its gift list is rebuilt from the VIP product's
    /// tips each time it is selected.
    /// </summary>
    void OnTabIndexChanged()
    {
        if (tabBar.selectedIndex == 0) {
            vipTilte.gameObject.SetActiveSelf(false);
            payTitle.gameObject.SetActiveSelf(true);
        }
        else
        {
            vipTilte.gameObject.SetActiveSelf(true);
            payTitle.gameObject.SetActiveSelf(false);
            var vipConfig = Singleton<PayDataMgr>.Instance.GetPayConfig(PayDataMgr.VIP_PRODUCT_ID);
            vipGiftList.dataProvider = vipConfig.tips.ToArray();
        }
    }

    /// <summary>
    /// With vip_lv above 0 the buy button is hidden and the remaining time is shown, unless
    /// GetLeftTimeZh returns an empty string, in which case the layout falls back to the non-VIP
    /// one.
    /// </summary>
    void OnVipInfoUpdate()
    {
        // 是否开通月卡
        if (Singleton<Global>.Instance.role.vip_lv > 0)
        {
            // 是否已经过期
            buyVIPBtn.gameObject.SetActiveSelf(false);
            vipInfoText.gameObject.SetActiveSelf(true);
            string leftTime = TimeFormat.GetLeftTimeZh(Singleton<Global>.Instance.role.vip_ends);
            if (string.IsNullOrEmpty(leftTime))
            {// 已过期
                buyVIPBtn.gameObject.SetActiveSelf(true);
                vipInfoText.gameObject.SetActiveSelf(false);
                return;
            }
            // Label and remaining time are wrapped by HtmlUtil.Color in the same colour value.
            vipInfoText.text = string.Format("你已经是{0}，距离失效还有 {1}", HtmlUtil.Color("月卡会员", "#4CA559FF"), HtmlUtil.Color(leftTime, "#4CA559FF"));
        }
        else {
            buyVIPBtn.gameObject.SetActiveSelf(true);
            vipInfoText.gameObject.SetActiveSelf(false);
        }
    }

    void OnBuyVIP()
    {
        Singleton<PayDataMgr>.Instance.Pay(Singleton<PayDataMgr>.Instance.GetPayConfig(PayDataMgr.VIP_PRODUCT_ID));
    }

    private void OnEnable()
    {
        GameDispatcher.AddEventListener("ROLE_COIN_CHANGE", OnRoleCoinChanage);
        GameDispatcher.AddEventListener("VIP_INFO_UPDATE", OnVipInfoUpdate);
        // Run once on enable so the VIP line is right before any event arrives.
        OnVipInfoUpdate();
    }

    private void OnDisable()
    {
        GameDispatcher.RemoveEventListener("ROLE_COIN_CHANGE", OnRoleCoinChanage);
        GameDispatcher.RemoveEventListener("VIP_INFO_UPDATE", OnVipInfoUpdate);
    }

    void OnOpenKefuQQ()
    {
        ApplicationManager.OpenKefuQQ();
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // Set on show and again on each ROLE_COIN_CHANGE event.
        goldEggText.text = Singleton<Global>.Instance.role.coin.gold.ToString();
    }

    void OnRoleCoinChanage()
    {
        goldEggText.text = Singleton<Global>.Instance.role.coin.gold.ToString();
    }
}

/*
 * Main badge window with a draw tab and a collection tab. It shows the badge fragment and silver
 * balances, refreshing them on ROLE_COIN_CHANGE while enabled. A draw button checks the coin cost,
 * locks the view and plays an effect. After 700 ms it asks BadgeController for draw 1 or 2, and
 * the controller's reply calls UpdateBadgeGetInfo and ShowGetResults. The collection tab builds
 * its list on first view and filters it by type and level tabs. Clicking a badge opens the
 * buy/sell panel, and the batch-sell button opens the batch panel.
 */
using System.Collections.Generic;
using Game;
using Engine;
using UnityEngine.UI;
using UnityEngine;

public class UIBadgePanel : BaseUI
{
    /// <summary>
    /// These costs are shown on the draw buttons and are the amounts passed to CheckHasCoin.
    /// </summary>
    const uint GET_BADGE_1_PAY = 800;
    const uint GET_BADGE_5_PAY = 3600;

    
    private Text badgeFragText;
    private Text goldText;
    private Button addGoldBtn;
    private GUITabBar badgeMenuContainer;

    

    private GUITabBar badgeFilterTabBar;
    private Button batchSellBtn;
    //筛选索引为-1则不按类型筛选
    int filterLv = 1;
    int filterType = -1;

    private GUITabBar badgeTypeTabBar;
    private GUIDataGridII badgeListContainer;

    private Button badgeGet1Btn;
    private Button badgeGet5Btn;


    private Text bageGetTip;
    private Text badgeGet1PayText;
    private Text badgeGet5PayText;

    private GUIChangeSpriteImage badgeBox;
    private GameObject LockView;

    //抽取结果
    private GameObject getBadgeResultView;
    private GUIDataTable getBadgeResultlist;

    /// <summary>
    /// Holds the draw id between the start of the effect and the timer callback that sends it.
    /// </summary>
    private uint getBadgeID;

    //List Create
    bool initBadgeList;
    protected List<GoodsData> badgeList;
    

    protected void Awake() {      
        PropsProxy proxy = GetComponent<PropsProxy>();
        badgeFragText = proxy.Get<Text>("BadgeFragText");
        goldText = proxy.Get<Text>("GoldText");
        addGoldBtn = proxy.Get<Button>("AddGold");

        badgeFilterTabBar = proxy.Get<GUITabBar>("BadgeFilterTabBar");
        batchSellBtn = proxy.Get<Button>("BatchSellBtn");

        badgeTypeTabBar = proxy.Get<GUITabBar>("BadgeTypeTabBar");

        badgeListContainer = proxy.Get<GUIDataGridII>("BadgeListContainer");
        badgeListContainer.tableItemRenderer = typeof(UIBadgeListItem);

        badgeGet1Btn = proxy.Get<Button>("BadgeGet1Btn");
        badgeGet5Btn = proxy.Get<Button>("BadgeGet5Btn");
        
        bageGetTip = proxy.Get<Text>("BageGetTip");

        badgeMenuContainer = proxy.Get<GUITabBar>("BadgeMenuContainer");
        badgeGet1PayText = proxy.Get<Text>("BadgeGet1PayText");
        badgeGet5PayText = proxy.Get<Text>("BadgeGet5PayText");

        badgeBox = proxy.Get<GUIChangeSpriteImage>("BadgeBox");
      
        LockView = proxy.GetGameObject("LockView");
        // Hidden at start and shown only while a draw effect plays.
        GameUtility.SetActiveSelf(LockView, false);

        getBadgeResultView = proxy.GetGameObject("BadgeGetResultView");

        getBadgeResultlist = proxy.Get<GUIDataTable>("GoodsList");
        getBadgeResultlist.tableItemRenderer = typeof(UIGetBadgeItem);

        badgeGet1PayText.text = GET_BADGE_1_PAY.ToString();
        badgeGet5PayText.text = GET_BADGE_5_PAY.ToString();

        badgeMenuContainer.buttonSelectedChange = OnBadgeMenuIndexChange;

        badgeGet1Btn.AddListener(OnGetBadgeOnce);
        badgeGet5Btn.AddListener(OnGetBadgeFive);
        batchSellBtn.AddListener(OnOpenBatchSellPanel);
        badgeListContainer.beforeItemClickHandler = OnBadgeItemClick;
        badgeTypeTabBar.buttonSelectedChange = OnBadgeTypeTabBarIndexChange;
        addGoldBtn.AddListener(OnAddGold);
    }
  
    void OnEnable() {
        GameDispatcher.AddEventListener("ROLE_COIN_CHANGE", OnBadgeFragChange);      
        // Refreshes the balances and the draw tip at once, since no coin event may arrive while
        // the panel is open.
        OnBadgeFragChange();
        UpdateBadgeGetInfo();
        // Each reopen clears the previous draw result and restores the closed box sprite.
        HideGetBadgeResultView();
    }

    void HideGetBadgeResultView() {
        badgeBox.SetSprite("tex_GetbadgeBox");
        GameUtility.SetActiveSelf(getBadgeResultView, false);
        badgeBox.material = null;
    }

    void OnDisable() {
        GameDispatcher.RemoveEventListener("ROLE_COIN_CHANGE", OnBadgeFragChange);
    }

    private void OnBadgeMenuIndexChange() {    
        // Tab 0 is the draw view and tab 1 is the collection list; other indexes do nothing.
        if(badgeMenuContainer.selectedIndex == 0) {          
            UpdateBadgeGetInfo();
            return;
        }
        if(badgeMenuContainer.selectedIndex == 1) {               
                UpdateBadgeListInfo();           
        }        
    }

    private void OnBadgeTypeTabBarIndexChange() {
        // Tab index 0 gives filterType -1, meaning no type filter; index 1 gives type 0.
        filterType = badgeTypeTabBar.selectedIndex - 1;
        UpdateBadgeListInfo();
    }

    private void OnBadgeLvTabBarIndexChange() {
        // A negative tab index clears the level filter; for example, index 2 gives level 3.
        if(badgeFilterTabBar.selectedIndex >=0 ) {
            filterLv = badgeFilterTabBar.selectedIndex + 1;
        } else {
            filterLv = -1;
        }
        UpdateBadgeListInfo();
    }

    private void OnGetBadgeOnce() {     
        // A single draw sends draw id 1 and a five-draw sends id 2; if CheckHasCoin fails, nothing
        // starts.
        if(ConditionUtil.CheckHasCoin(GET_BADGE_1_PAY, 3, true)) BeginPlayGetBadgeEffect(1);
    }

    private void OnGetBadgeFive() {        
        if (ConditionUtil.CheckHasCoin(GET_BADGE_5_PAY, 3, true)) BeginPlayGetBadgeEffect(2);
    }

    private void OnAddGold() {
        SingletonMonoBehaviour<TipsManager>.Instance.Tip("每局游戏结束后奖励");
    }

    private void OnOpenBatchSellPanel() {
        BadgeController.Instance.ShowBadgeBatchSellPanel();
    }

    private void BeginPlayGetBadgeEffect(uint _getBadgeID) {
        // Clears old results, locks the view and records the id before the 700 ms timer fires
        // OnGetBadgeEffectEnd.
        HideGetBadgeResultView();
        GameUtility.SetActiveSelf(LockView, true);
        getBadgeID = _getBadgeID;
        Singleton<EffectManager>.Instance.PlayUIEffect("u002_60", badgeBox.transform, 0.6f, 0);            
        TimerManager.get(0).setTimeout(OnGetBadgeEffectEnd, 700);
    }
  
    void OnGetBadgeEffectEnd(uint timeID) {        
        // The request goes out only after the effect delay, so results appear once the server
        // replies.
        BadgeController.Instance.RequestGetBadge(getBadgeID);
        GameUtility.SetActiveSelf(LockView, false);
    }

    public void ShowGetResults(List<p_wilditem> list) {
        GameUtility.SetActiveSelf(getBadgeResultView, true);
        badgeBox.SetSprite("tex_GetbadgeBox1");
        getBadgeResultlist.dataProvider = list.ToArray();
    }

    void OnBadgeFragChange() {
        badgeFragText.text = Singleton<Global>.Instance.role.coin_ex.badgec.ToString();
        goldText.text = Singleton<Global>.Instance.role.coin.silver.ToString();
    }    
    

    public void UpdateBadgeGetInfo() {
      // Example: with lottery_cnt 3 the tip reports 2 more draws.
      bageGetTip.text = string.Format("再抽{0}次必出3~5级徽章", 5 - Singleton<Global>.Instance.role.lottery_cnt);
    }

    private void UpdateBadgeListInfo() {
        if(!initBadgeList) {
            initBadgeList = true;
            badgeList = new List<GoodsData>();
            // The level tab handler is attached only here, so level changes do nothing until the
            // collection tab has been shown once.
            badgeFilterTabBar.buttonSelectedChange = OnBadgeLvTabBarIndexChange;
            badgeFilterTabBar.toggle = true;
            // GetBadgeList fills the given list using the current type and level filters.
            Singleton<GoodsDataMgr>.Instance.GetBadgeList(badgeList, filterType, filterLv);
        } else {
            Singleton<GoodsDataMgr>.Instance.GetBadgeList(badgeList, filterType, filterLv);
        }
        badgeListContainer.dataProvider = null;
        badgeListContainer.dataProvider = badgeList.ToArray();
    }

    bool OnBadgeItemClick(object args) {
        // A null argument opens nothing, and the handler returns true in both cases.
        if(args != null) BadgeController.Instance.ShowBadgeSellPanel(args as GoodsData);        
        return true;
    }
}

/*
 * Drives the badge feature's panels and its draw request. Each Show method loads its panel asset
 * on the first call and keeps the component in a field. It then sets the panel to POP_MULTI,
 * parents it at the centre of GameUI.dynamicPanel and shows it. Later calls reuse the kept panel
 * and act only when it is closed. RequestGetBadge sends the draw message, and the reply handler
 * registered in InitListeners stores the new draw count and refreshes the badge panel when one
 * exists.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

public class BadgeController : BaseController<BadgeController> {

    /// <summary>
    /// Each panel field stays null until its load callback runs, and it is never cleared
    /// afterwards.
    /// </summary>
    UIBadgePanel badgePanel;
    UIBadgeBuySellPanel buySellPanel;
    UIBadgeBatchSellPanel badgeBatchSellPanel;
    UIBadgeSellDetailInfoPanel badgeSellDetailInfoPanel;  

    protected override void InitListeners() {
        base.InitListeners();
        // Routes the server's lottery reply to OnResponseGetBadge; without it RequestGetBadge
        // would get no visible result.
        AddSocketListener("m_sline_lottery_toc", OnResponseGetBadge);     
        // Lets other code open the badge window by dispatching SHOW_BADGE_PANEL instead of calling
        // ShowBadgePanel directly.
        GameDispatcher.AddEventListener("SHOW_BADGE_PANEL", ShowBadgePanel);
    }

  /// <summary>
  /// 显示徽章UI界面
  /// </summary>
  public void ShowBadgePanel() {
    // When OpenLVMgr reports the SLINE feature as not open, nothing is loaded or shown.
    if(!OpenLVMgr.CheckOpen(OpenLVMgr.SLINE)) {     
      return;
    }
    if(badgePanel == null) {
      Singleton<ViewLoaderMgr>.Instance.Load<UIBadgePanel>(AssetBundleURL.UI_BADGE_PANEL, (panelGO) => {
        badgePanel = panelGO.GetComponent<UIBadgePanel>();
        badgePanel.showType = UI_SHOW_TYPE.POP_MULTI;
        Singleton<UIManager>.Instance.SetParentAndMoveUI(panelGO.gameObject, UIManager.UI_POSITION_TYPE.CENTER, GameUI.dynamicPanel.transform);
        badgePanel.ShowUI();
      }, true);
    } else {
      // A panel that is already open is left alone and is not brought forward or refreshed.
      if(!badgePanel.IsOpen())
        badgePanel.ShowUI();
    }
  }

  public void ShowBadgeSellPanel(GoodsData goodsData) {
    if(buySellPanel == null) {
      Singleton<ViewLoaderMgr>.Instance.Load<UIBadgeBuySellPanel>(AssetBundleURL.UI_BADGE_SELL_BUY_PANEL, (panelGO) => {
        buySellPanel = panelGO.GetComponent<UIBadgeBuySellPanel>();       
        buySellPanel.showType = UI_SHOW_TYPE.POP_MULTI;
        Singleton<UIManager>.Instance.SetParentAndMoveUI(panelGO.gameObject, UIManager.UI_POSITION_TYPE.CENTER, GameUI.dynamicPanel.transform);       
        // The goods data is set before ShowUI so the first frame already shows the chosen badge.
        buySellPanel.SetBadgeInfo(goodsData);
        buySellPanel.ShowUI();
      }, true);
    } else {
      // While the panel is open, a call with different goodsData is ignored and the panel keeps
      // the badge it already shows.
      if(!buySellPanel.IsOpen()) {
        buySellPanel.SetBadgeInfo(goodsData);
        buySellPanel.ShowUI();
      }        
    }
  }

  public void ShowBadgeBatchSellPanel() {
      if(badgeBatchSellPanel == null) {
          Singleton<ViewLoaderMgr>.Instance.Load<UIBadgeBatchSellPanel>(AssetBundleURL.UI_BADGE_BATCH_SELL_PANEL, (panelGO) => {
              badgeBatchSellPanel = panelGO.GetComponent<UIBadgeBatchSellPanel>();
              badgeBatchSellPanel.showType = UI_SHOW_TYPE.POP_MULTI;
              Singleton<UIManager>.Instance.SetParentAndMoveUI(panelGO.gameObject, UIManager.UI_POSITION_TYPE.CENTER, GameUI.dynamicPanel.transform);
              badgeBatchSellPanel.ShowUI();
          }, true);
      } else {
          if(!badgeBatchSellPanel.IsOpen()) {
              badgeBatchSellPanel.ShowUI();
          }
      }
  }

  /// <summary>
  /// closeHandler is handed to the detail panel, which calls it after OK has committed the row
  /// choices.
  /// </summary>
  public void ShowBadgeSellDetailInfoPanel(List<BadgeBatchSellChooseData> detailList, System.Action closeHandler) {
      if(badgeSellDetailInfoPanel == null) {
          Singleton<ViewLoaderMgr>.Instance.Load<UIBadgeSellDetailInfoPanel>(AssetBundleURL.UI_BADGE_SELL_DETAIL_INFO_PANEL, (panelGO) => {
              badgeSellDetailInfoPanel = panelGO.GetComponent<UIBadgeSellDetailInfoPanel>();
              badgeSellDetailInfoPanel.showType = UI_SHOW_TYPE.POP_MULTI;
              Singleton<UIManager>.Instance.SetParentAndMoveUI(panelGO.gameObject, UIManager.UI_POSITION_TYPE.CENTER, GameUI.dynamicPanel.transform);
              badgeSellDetailInfoPanel.SetBadgeBatchSellDetail(detailList, closeHandler);
              badgeSellDetailInfoPanel.ShowUI();
          }, true);
      } else {
          if(!badgeSellDetailInfoPanel.IsOpen()) {
              badgeSellDetailInfoPanel.SetBadgeBatchSellDetail(detailList, closeHandler);
              badgeSellDetailInfoPanel.ShowUI();
          }
      }
  }

  public void RequestGetBadge(uint id) {
    // The id comes from UIBadgePanel, which passes 1 for a single draw and 2 for a five-draw.
    m_sline_lottery_tos req = new m_sline_lottery_tos();
    req.id = id;   
    SendSocketMessage(req);
  }

  void OnResponseGetBadge(m_hdr hdr) {  
    m_sline_lottery_toc msg = hdr as m_sline_lottery_toc;   
    // The rest of the handler runs only when ErrorTips returns false for the reply's errno and
    // strerrno.
    if(!Errors.ErrorTips(msg.errno, msg.strerrno)) {
      // The count is stored before UpdateBadgeGetInfo runs, because that method reads
      // role.lottery_cnt to build its tip.
      Singleton<Global>.Instance.role.lottery_cnt = msg.count;
      // If the badge panel was never loaded, only the role's count is updated.
      if (badgePanel != null)
      {
          badgePanel.UpdateBadgeGetInfo();
          badgePanel.ShowGetResults(msg.items);
      }
    }
  }
}

/*
 * Detail panel for one badge type, offering sell on OKButton and buy on CancelButton. SetBadgeInfo
 * looks up the badge's shop entry and parses the buy price and coin type from it, fills the
 * labels, then reads the owned count. While the panel is enabled, PACK_LIST_UPDATE refreshes the
 * owned count, the sell price and whether selling is allowed. Selling resolves a pack UID for the
 * type, warns when every owned copy is fitted in badge pages, and on confirm sells one copy.
 * Buying checks the player's coins and sends a shop purchase.
 */
using Game;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIBadgeBuySellPanel : BaseUI
{  
  public Button okButton;
  public Button cancelButton;  

  GUIGoodsItem goodsItem;
  Text nameLabel;  
  Text attrDescLabel;
  Text hasCountLabel;
  Text sellPriceLabel;
  Text buyPriceLabel;

  GoodsData _badgeData;  
  int buyPrice = 0;
  int buyCoinType;
  uint hasCnt = 0;

  f_shop_goods shopGoods;

  void Awake() {
    PropsProxy proxy = GetComponent<PropsProxy>();
    okButton = proxy.Get<Button>("OKButton");
    cancelButton = proxy.Get<Button>("CancelButton");
    goodsItem = ((Transform)proxy.Get<Image>("Icon").transform).gameObject.AddComponent<GUIGoodsItem>();
    nameLabel = proxy.Get<Text>("Name");   
    attrDescLabel = proxy.Get<Text>("desc");
    hasCountLabel = proxy.Get<Text>("HasCount");
    sellPriceLabel = proxy.Get<Text>("SellPrice");
    buyPriceLabel = proxy.Get<Text>("BuyPrice");   

    okButton.AddListener(OnSellClick);
    // The button named CancelButton starts a purchase; it does not just close the panel.
    cancelButton.AddListener(OnBuyClick);
  }

  protected void OnEnable() {
      GameDispatcher.AddEventListener("PACK_LIST_UPDATE", OnPackListUpdate);
  }

  protected void OnDisable() {
      GameDispatcher.RemoveEventListener("PACK_LIST_UPDATE", OnPackListUpdate);
  }  

  protected void OnSellClick() {
      // Maps the badge type id to a pack UID; a result of 0 means none is held, and only a tip is
      // shown.
      uint goodsUID = Singleton<PackDataMgr>.Instance.GetGoodsUIDByTypeID(_badgeData.id);

      if(goodsUID == 0) {
          SingletonMonoBehaviour<TipsManager>.Instance.Tip("不存在该物品");
          return;
      }

      //选中的徽章
      uint selectedCnt = Singleton<SlineDataMgr>.Instance.BadgeUesdInAllSetCount(goodsUID);
      List<string> usedSetNames = Singleton<SlineDataMgr>.Instance.GetBadgeUsedInSetNames(goodsUID);
      string tips;
      // Example: owning 3 and using 2 gives the plain prompt; owning 2 and using 2 in pages A and
      // B lists "A;B;" in the warning.
      if(hasCnt > selectedCnt || usedSetNames.Count == 0)
      {
          tips = string.Format("是否确定出售{0}？", _badgeData.name);
      }
      else
      {
          string names = "";
          for (int i = 0; i < usedSetNames.Count; i++)
          {
              names += usedSetNames[i] + ";";
          }
          tips = string.Format("是否确定出售{0}？该徽章装配于以下徽章页：\n{1}", _badgeData.name, names);
      }

      // The UID travels as the alert's args and is unboxed as uint in OnSellConfirm.
      GameUI.Alert(tips, "提示", UIAlert.OK | UIAlert.CANCEL, OnSellConfirm, "确定", "取消", goodsUID);
  }

  private void OnSellConfirm(int flag, object args)
  {
      if(flag == UIAlert.OK) 
      {
          uint goodsUID = (uint)args;
          if(goodsUID != 0) 
          {
              //出售
              PackController.Instance.RequestItemSell(goodsUID, 1);
              CloseUI();
          }
      }
      
  }


  protected void OnBuyClick()
  {
      // With no shop entry the click does nothing; otherwise CheckHasCoin must pass before the
      // request is sent.
      if(shopGoods != null && ConditionUtil.CheckHasCoin((uint)buyPrice,(uint)buyCoinType,true))
      {
          ShopController.Instance.RequestBuyGoods(4, shopGoods.id);
          CloseUI();
      }     
  }

  public void SetBadgeInfo(GoodsData badgeData) {    
    _badgeData = badgeData;

    shopGoods = Singleton<ShopDataMgr>.Instance.GetBadgeShopGoods(_badgeData.id);

    // The price is reset so a badge without a shop entry shows 0.
    buyPrice = 0;

    if(shopGoods != null && !string.IsNullOrEmpty(shopGoods.coins)) {
        // Only the first parsed condition is used; for example, a parse of [["2","500"]] gives
        // buyCoinType 2 and buyPrice 500.
        List<string[]> conditions = ConditionUtil.ParseCondition(shopGoods.coins);
        buyPrice = int.Parse(conditions[0][1]);
        buyCoinType = int.Parse(conditions[0][0]);   
    }

    goodsItem.SetIcon(_badgeData.icon);
    nameLabel.text = _badgeData.name;
    attrDescLabel.text = _badgeData.attrDesc;

    buyPriceLabel.text = buyPrice.ToString();

    // Called directly so the owned count and sell button are correct before any pack event
    // arrives.
    OnPackListUpdate();
  }

  void OnPackListUpdate() {
      hasCnt = (uint)Singleton<PackDataMgr>.Instance.GetBadgeCountByTypeID(_badgeData.id);
      // Selling is disabled when none are owned.
      okButton.SetEnabled(hasCnt != 0);      
      sellPriceLabel.text = _badgeData.sellPrice.ToString();  
      hasCountLabel.text = string.Format("拥有：{0}", hasCnt);
  }
}

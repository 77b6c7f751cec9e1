/*
 * Pop-up list of the time shop's goods with a countdown. While enabled it listens for shop
 * updates, and either event rebuilds the list from ShopDataMgr; SHOP_GOODS_UPDATE is ignored for
 * other shop ids. The countdown text is redrawn every frame from the cached end time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game;
public class UITimeLimitShopPanel : BaseUI
{
    private GUIDataGridII ItemList;
    private Text TimeText;
    private uint endTime;
    private void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;
        var p = GetComponent<PropsProxy>();
        TimeText = p.Get<Text>("TimeText");
        ItemList = p.Get<GUIDataGridII>("ItemList");
        ItemList.tableItemRenderer = typeof(UITimeLimiShopListItem);
    }

    

    public void OnEnable()
    {
        GameDispatcher.AddEventListener<int>(ShopDataMgr.SHOP_GOODS_UPDATE, OnShopGoodsUpdate);
        GameDispatcher.AddEventListener(ShopDataMgr.SHOP_GOODS_ITEM_UPDATE, OnShopGoodsItemUpdate);
    }

    public void OnDisable()
    {
        GameDispatcher.RemoveEventListener<int>(ShopDataMgr.SHOP_GOODS_UPDATE, OnShopGoodsUpdate);
        GameDispatcher.RemoveEventListener(ShopDataMgr.SHOP_GOODS_ITEM_UPDATE, OnShopGoodsItemUpdate);
    }

    private void OnShopGoodsUpdate(int id)
    {
        if (id == Singleton<ShopDataMgr>.Instance.TimeShopID)
        {
            Show();
        }
    }

    private void OnShopGoodsItemUpdate()
    {
        Show();
    }

    public void Show()
    {
        ShopGoodsData shopData = Singleton<ShopDataMgr>.Instance.GetShopData(Singleton<ShopDataMgr>.Instance.TimeShopID);
        if(shopData != null)
        {
            endTime = shopData.ends;
            // The whole list is shown, bought items included; each row picks its own buy button or
            // bought icon.
            ItemList.dataProvider = shopData.goods.ToArray();
        }

        
    }

    private List<p_shop_goods> FilterGoods(List<p_shop_goods> goods)
    {
        List<p_shop_goods> ret = new List<p_shop_goods>();
        for (int i = 0; i < goods.Count; i++)
        {
            if (goods[i].state == 0)
            {
                ret.Add(goods[i]);
            }
        }
        return ret;
    }

    void  Update()
    {
        // endTime stays 0 until Show finds shop data for the time shop.
        TimeText.text = TimeFormat.GetLeftTimeHMS(endTime);
    }
}

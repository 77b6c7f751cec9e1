/*
 * The backpack window. The filtered, sorted stacks from PackDataMgr are padded with empty p_item
 * placeholders and fed to a grid, and it refreshes on PACK_LIST_UPDATE while enabled. Selecting a
 * real cell fills the detail area and shows or hides the sell and use buttons. Sell and use act on
 * CurrentGoods, through the number chooser when the stack holds more than one.
 */
using Game;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPackPanel : BaseUI
{
    private GUIDataGridII mGoodsList;
    private GameObject Content;
    private GameObject NoGoodsText;
    private Button SelllButton;
    private Button UseButton;
    private GUIGoodsItem CurrentGoodsItem;
    private Text GoodsNameText;
    private Text GoodsNumText;
    private Text GoodsInfoText;
    private GameObject SellItem;
    private GUIChangeSpriteImage SellIcon;
    private Text PriceText;
    private Text NoSellText;
    private UICoinItem CoinItem;

    private Game.p_item CurrentGoods;
    private GoodsData CurrenGoodsData;
    /// <summary>
    /// Reused by every CreateSpaceItem call. The grid gets a ToArray copy of it.
    /// </summary>
    private List<Game.p_item> result; //背包里格子物品组
    /// <summary>
    /// Shared empty placeholders with id 0. The same instances are appended on every refresh.
    /// </summary>
    private List<Game.p_item> tempItems;//目的是得创建背包占位格子
    /// <summary>
    /// Minimum number of cells. CreateSpaceItem never needs more than this many placeholders.
    /// </summary>
    private int gridNum = 16;  //背包格子数
    void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy ui = GetComponent<PropsProxy>();
        mGoodsList = ui.Get<GUIDataGridII>("GoodsList");
        mGoodsList.tableItemRenderer = typeof(UIPackGoodsItem);
        mGoodsList.selectedChangeHandler = OnSelectedChangeHandler;
        mGoodsList.beforeItemClickHandler = BeforeItemClickHandler;
        Content = ui.GetGameObject("Content");
        NoGoodsText = ui.GetGameObject("NoGoodsText");
        SelllButton = ui.Get<Button>("SelllButton");
        UseButton = ui.Get<Button>("UseButton");
        CurrentGoodsItem = ui.GetGameObject("UIGoodsItem").AddComponent<GUIGoodsItem>();
        GoodsNameText = ui.Get<Text>("GoodsNameText");
        GoodsNumText = ui.Get<Text>("GoodsNumText");
        GoodsInfoText = ui.Get<Text>("GoodsInfoText");
        SellItem = ui.GetGameObject("SellItem");
        SellIcon = ui.GetGameObject("SellIcon").GetComponent<GUIChangeSpriteImage>();
        PriceText = ui.Get<Text>("PriceText");
        NoSellText = ui.Get<Text>("NoSellText");
        CoinItem = ui.GetGameObject("CoinItem").AddComponent<UICoinItem>();
        SelllButton.AddListener(OnSellBtnClick);
        UseButton.AddListener(OnUseBtnClick);

        result = new List<p_item>();
        tempItems = new List<p_item>();//目的是得创建背包占位格子
        for (int i = 0; i < gridNum; i++)
        {
            p_item p = new p_item();
            tempItems.Add(p);
        }
    }

    void OnEnable()
    {
        // Listens only while enabled and refreshes at once, so changes made while hidden are
        // picked up.
        GameDispatcher.AddEventListener("PACK_LIST_UPDATE", UpdatePackList);
        UpdatePackList();
        GameDispatcher.Dispatch<bool>("HIDE_LOGIN_PANEL_BAR", false);
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener("PACK_LIST_UPDATE", UpdatePackList);
        GameDispatcher.Dispatch<bool>("HIDE_LOGIN_PANEL_BAR", true);
    }

    #region operation

    void OnSellBtnClick()
    {
        if (CurrentGoods != null)
        {
            if (CurrentGoods.cnt > 1)
            {
                // The callback reads CurrentGoods when it runs, not when the chooser opens.
                BaseController<PackController>.Instance.ShowNumChoosePanel(CurrentGoods.cnt, (data, num) =>
                {
                    PackController.Instance.RequestItemSell(CurrentGoods.id, (uint)num);
                }, CurrentGoods, 1, "请选择出售数量", "出售");
            }
            else
            {
                BaseController<PackController>.Instance.RequestItemSell(CurrentGoods.id, CurrentGoods.cnt);
            }
        }
    }

    void OnUseBtnClick()
    {
        if (CurrentGoods != null)
        {
            if (CurrentGoods.cnt > 1)
            {
                // Only goods with bsell set get a count chooser. Others use one per click.
                if (CurrenGoodsData.bsell)
                {
                    BaseController<PackController>.Instance.ShowNumChoosePanel(CurrentGoods.cnt, (data, num) =>
                    {
                        BaseController<PackController>.Instance.UseItem(CurrentGoods.id, CurrentGoods.typeid, (uint)num);
                    }, CurrentGoods, 1, "请选择使用数量", "使用");
                }
                else
                {
                    BaseController<PackController>.Instance.UseItem(CurrentGoods.id, CurrentGoods.typeid, 1);
                }
            }
            else
            {
                BaseController<PackController>.Instance.UseItem(CurrentGoods.id, CurrentGoods.typeid, 1);
            }
        }
    }

    #endregion

    private void UpdatePackList()
    {
        // IndexOf compares references. Badge stacks come back from GetPackGoodsList as copies, so
        // they are not found and the selection falls back to 0.
        List<p_item> items = CreateSpaceItem(Singleton<PackDataMgr>.Instance.GetPackGoodsList());
        mGoodsList.dataProvider = items.ToArray();
        if (CurrentGoods != null)
        {
            p_item item = Singleton<PackDataMgr>.Instance.GetGoodsById(CurrentGoods.id);
            int index = items.IndexOf(item);
            if (index == -1)
            {
                mGoodsList.selectIndex = 0;
            }
            else
            {
                mGoodsList.selectIndex = index;
            }
        }
        else
        {
            mGoodsList.selectIndex = 0;
        }
        // An empty inventory returns an empty list from CreateSpaceItem; otherwise there are
        // always at least gridNum cells.
        if (items.Count > 0)
        {
            GameUtility.SetActiveSelf(Content, true);
            GameUtility.SetActiveSelf(NoGoodsText.gameObject, false);
        }
        else
        {
            GameUtility.SetActiveSelf(Content, false);
            GameUtility.SetActiveSelf(NoGoodsText.gameObject, true);
        }
    }

    /// <summary>
    /// Pads to gridNum cells, or past that to a multiple of 4. For example, 5 items get 11
    /// placeholders and make 16, 18 items get (4 - 2) % 4 = 2 and make 20, and 16 or 20 items get
    /// none. An empty input is returned as it is.
    /// </summary>
    private List<p_item> CreateSpaceItem(List<p_item> list)
    {
        if (list.Count == 0)
            return list;
        result.Clear();//装备背包里物品
        for (int i = 0; i < list.Count; i++)
        {
            result.Add(list[i]);
        }
        if (list.Count > gridNum)//如果是超过gridNum，则用4取余，补足剩余的
        {            
            int num = 0;
            num = (4 - (list.Count % 4)) % 4;
            for (int i = 0; i < num; i++)
            {                
                result.Add(tempItems[i]);
            }

        }
        else if (list.Count < gridNum)//没装满的，补足gridNum个
        {            
            int num = 0;
            num = gridNum - (list.Count);
            for (int i = 0; i < num; i++)
            {
                result.Add(tempItems[i]);
            }
        }
       return result;
    }

#region handlers

    private bool BeforeItemClickHandler(System.Object item)
    {
        Game.p_item data = item as Game.p_item;
        // Clicks on placeholders are rejected before any selection change.
        if (data.id == 0) //占位式,不可点击
        {
            return false;
        }
        return true;
    }

    private void OnSelectedChangeHandler(System.Object data)
    {
        Game.p_item item = data as Game.p_item;
        // A placeholder leaves the previous details and CurrentGoods in place.
        if (item.id == 0)
        {
            return;
        }
        CurrentGoods = item;
        CurrenGoodsData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(CurrentGoods.typeid);
        CurrentGoodsItem.SetIcon(CurrenGoodsData.icon);
        CurrentGoodsItem.SetFrame(CurrenGoodsData.color);
        GoodsNameText.text = CurrenGoodsData.name;
        GoodsNumText.text = string.Format("拥有    <color=#11AB14>{0}</color>", CurrentGoods.cnt);
        // Turns the literal backslash-n sequences in the description into real line breaks.
        GoodsInfoText.text = CurrenGoodsData.desc.Replace("\\n","\n");
        // Group 7 goods are never offered for sale here. The sprite and price come from the first
        // entry parsed from the sell field.
        if (CurrenGoodsData.can_sell && CurrenGoodsData.group != 7)
        {
            GameUtility.SetActiveSelf(SellItem, true);
            GameUtility.SetActiveSelf(NoSellText.gameObject, false);
            GameUtility.SetActiveSelf(SelllButton.gameObject, true);
            List<string[]> temp = ConditionUtil.ParseCondition(CurrenGoodsData.sell);
            SellIcon.SetSprite(temp[0][0]);
            PriceText.text = temp[0][1];
        }
        else
        {
            GameUtility.SetActiveSelf(SellItem, false);
            GameUtility.SetActiveSelf(NoSellText.gameObject, true);
            GameUtility.SetActiveSelf(SelllButton.gameObject, false);
        }
        // The use button appears only when the goods have effects or a game event.
        if (!string.IsNullOrEmpty(CurrenGoodsData.effects) || !string.IsNullOrEmpty(CurrenGoodsData.game_event))
        {
            GameUtility.SetActiveSelf(UseButton.gameObject, true);
        }
        else
        {
            GameUtility.SetActiveSelf(UseButton.gameObject, false);
        }
    }

#endregion
}

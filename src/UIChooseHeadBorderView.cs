/*
 * Drives the head-border picker. Awake wires a grid of border features, and a selection fills the
 * preview, the description and the remaining-time line. It also decides whether the single action
 * button switches to an owned border ("使用") or buys a locked one ("解锁"). The isUse flag, set
 * through ChangeUseButtonLabel, and the coins array carry that decision to the click handler.
 * Three dispatcher events, subscribed only while the view is enabled, rebuild the list or redraw
 * the current selection when server data changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;

public class UIChooseHeadBorderView : MonoBehaviour
{
    private GUIDataGridII headBorderList;
    UIHeadIcon currentIcon;
    Text currentDesc;
    Text title;
    Text useDateTime;
    ConfigFeatureData currentFeatureData;
    Button useButton;
    Game.f_shop_goods goods;
    string[] coins;
    GameObject coinItem;
    Text coinText;
    GUIChangeSpriteImage coinIcon;
    void Awake()
    {
        PropsProxy pp = GetComponent<PropsProxy>();
        headBorderList = pp.Get<GUIDataGridII>("HeadBorderList");
        // The grid instantiates UIChooseHeadBorderItem for each entry and calls
        // OnSelectedChangeHandler with the selected ConfigFeatureData.
        headBorderList.tableItemRenderer = typeof(UIChooseHeadBorderItem);
        headBorderList.selectedChangeHandler = OnSelectedChangeHandler;
        currentIcon = pp.GetGameObject("HeadIcon").AddComponent<UIHeadIcon>();
        currentDesc = pp.Get<Text>("HeadBorderCurrentDesc");
        title = pp.Get<Text>("Title");
        useButton = pp.Get<Button>("HeadBorderUseBtn");
        useDateTime = pp.Get<Text>("UseDateTime");
        useButton.AddListener(OnUseHeadBorder);
        coinItem = pp.GetGameObject("CoinItem");
        coinText = pp.Get<Text>("CoinText");
        coinIcon = pp.Get<GUIChangeSpriteImage>("CoinIcon");
    }

    void OnEnable()
    {
        GameDispatcher.AddEventListener(GameEvent.FEATURES_LIST_CHANGE, OnFeaturesUpdate);
        GameDispatcher.AddEventListener("FEATURE_USED_CHANGE", OnFeatureUsedChange);
        GameDispatcher.AddEventListener<ConfigFeatureData>("FEATURES_IMTE_UPDATE", OnFeatureUpdate);

        // Until features are initialised the list is left as it was; the FEATURES_LIST_CHANGE
        // listener added above fills it later.
        if (Singleton<FeatureDataMgr>.Instance.isInitFeatures())
        {
            headBorderList.dataProvider = Singleton<FeatureDataMgr>.Instance.GetFeatureList(FeatureType.Border).ToArray();
            headBorderList.selectIndex = GetCurrentUseIndex();
        }
    }

    /// <summary>
    /// Finds the grid position of the border the role currently wears by a linear scan of the list.
    /// For example, with border ids [0, 5, 9] and role border 9 it returns 2. It returns 0 when the
    /// list is empty or unset, or when no id matches.
    /// </summary>
    int GetCurrentUseIndex()
    {
        if (headBorderList.dataProvider != null)
        {
            for (int i = 0; i < headBorderList.dataProvider.Length; i++)
            {
                var item = headBorderList.dataProvider[i] as ConfigFeatureData;
                if (item.id == Singleton<Global>.Instance.role.feature.border)
                    return i;
            }
        }
        return 0;
    }

    void OnDisable()
    {
        // These removals must match the OnEnable subscriptions one for one, so a disabled view
        // receives no updates.
        GameDispatcher.RemoveEventListener(GameEvent.FEATURES_LIST_CHANGE, OnFeaturesUpdate);
        GameDispatcher.RemoveEventListener("FEATURE_USED_CHANGE", OnFeatureUsedChange);
        GameDispatcher.RemoveEventListener<ConfigFeatureData>("FEATURES_IMTE_UPDATE", OnFeatureUpdate);
    }

    void OnFeatureUpdate(ConfigFeatureData featureData)
    {
        // Only an update to the entry currently shown triggers a redraw; updates to other borders
        // are ignored.
        if (currentFeatureData == featureData)
        {
            OnSelectedChangeHandler(currentFeatureData);
        }
    }

    void OnFeatureUsedChange()
    {
        if (currentFeatureData != null)
            OnSelectedChangeHandler(currentFeatureData);
    }

    void OnSelectedChangeHandler(object args)
    {
        // The previous price is cleared and the coin row hidden first, so a border without a price
        // never shows the last one's cost.
        goods = null;
        GameUtility.SetActiveSelf(coinItem.gameObject, false);
        currentFeatureData = args as ConfigFeatureData;
        currentIcon.SetHeadIcon(Singleton<Global>.Instance.GetMyHeadIconUrl(), currentFeatureData.id);
        currentDesc.text = currentFeatureData.desc.Replace("\\n", "\n");
        title.text = currentFeatureData.name;
        // Border id 0 always takes the owned path. Any other border takes the purchase path when
        // it has no server data, its timeout has passed, or the feature manager does not report it
        // as owned.
        if (currentFeatureData.id != 0 && (currentFeatureData.serverData == null || ConditionUtil.CheckTimeEnd(currentFeatureData.serverData.timeout) 
            || !Singleton<FeatureDataMgr>.Instance.HasFeature(currentFeatureData.id)))
        {
            int[] goodsIDs = ConditionUtil.StringToIntArray(currentFeatureData.shop);
            // The shop field must yield at least two numbers: the goods id, and a second value
            // narrowed to a byte. For example, [12, 3] looks up GetShopGoods(12, 3).
            if (goodsIDs != null && goodsIDs.Length > 1)
            {
                goods = Singleton<ShopDataMgr>.Instance.GetShopGoods(goodsIDs[0], (byte)goodsIDs[1]);
                if (goods != null)
                {
                    List<string[]> coinList = ConditionUtil.ParseCondition(goods.coins);
                    if (coinList != null && coinList.Count > 0)
                    {
                        // The first price entry holds the currency attribute id in [0] and the
                        // amount in [1]; OnUseHeadBorder reads the same array when buying.
                        coins = coinList[0];
                        GameUtility.SetActiveSelf(coinItem.gameObject, true);
                        GameUtility.SetActiveSelf(useButton.gameObject, true);
                        ChangeUseButtonLabel(false);
                        // Only silver, egg and gold have an icon here; any other currency keeps
                        // whatever sprite the coin icon already had.
                        if (coins[0] == ((int)EAttrID.COIN_SILVER).ToString())
                        {
                            coinIcon.SetSprite("tex_common_jinbi");
                        }
                        else if (coins[0] == ((int)EAttrID.COIN_EGG).ToString())
                        {
                            coinIcon.SetSprite("tex_common_dan");
                        }
                        else if (coins[0] == ((int)EAttrID.COIN_GOLD).ToString())
                        {
                            coinIcon.SetSprite("tex_common_zuan");
                        }
                        coinText.text = coins[1];
                    }
                    else
                    {
                        GameUtility.SetActiveSelf(useButton.gameObject, false);
                    }
                }
                else
                {
                    GameUtility.SetActiveSelf(useButton.gameObject, false);
                }
            }
            else
            {
                GameUtility.SetActiveSelf(useButton.gameObject, false);
            }
        }
        else
        {
            // An owned border that is already in use needs no button; an owned border that is not
            // in use gets the "使用" label and a switch request on click.
            if (Singleton<FeatureDataMgr>.Instance.IsCurrentUseFeature(currentFeatureData.id, currentFeatureData.type))
            {
                GameUtility.SetActiveSelf(useButton.gameObject, false);
            }
            else
            {
                ChangeUseButtonLabel(true);
                GameUtility.SetActiveSelf(useButton.gameObject, true);
            }
        }
        // The remaining-time line is toggled through its parent object and appears only when the
        // server data has a positive timeout.
        if (currentFeatureData.serverData == null)
        {
            GameUtility.SetActiveSelf(useDateTime.transform.parent.gameObject, false);
        }
        else
        {
            if (currentFeatureData.serverData.timeout > 0)
            {
                GameUtility.SetActiveSelf(useDateTime.transform.parent.gameObject, true);
                useDateTime.text = string.Format("剩余时间：{0}", TimeFormat.GetLeftTimeZh(currentFeatureData.serverData.timeout));
            }
            else
            {
                GameUtility.SetActiveSelf(useDateTime.transform.parent.gameObject, false);
            }
        }
    }
    /// <summary>
    /// Starts true, so a click before any selection would take the switch path; OnUseHeadBorder
    /// still returns early while nothing is selected.
    /// </summary>
    bool isUse = true;
    void ChangeUseButtonLabel(bool isUse)
    {
        // The parameter has the same name as the field, so this. is needed for the assignment to
        // reach the field.
        this.isUse = isUse;
        useButton.gameObject.GetComponentInChildren<Text>().text = isUse ? "使用" : "解锁";
    }

    void OnFeaturesUpdate()
    {
        // Same refresh as OnEnable but without the initialisation check, since this event arrives
        // once the list exists.
        headBorderList.dataProvider = Singleton<FeatureDataMgr>.Instance.GetFeatureList(FeatureType.Border).ToArray();
        headBorderList.selectIndex = GetCurrentUseIndex();
    }

    void OnUseHeadBorder()
    {
        if (currentFeatureData != null)
        {
            if (isUse)
            {
                BaseController<FeatureController>.Instance.RequestSwitchFeature((byte)currentFeatureData.type, (ushort)currentFeatureData.id);
            }
            else
            {
                // Buys only when a price was parsed and CheckHasCoin accepts the amount in
                // coins[1] of the currency id in coins[0]. The shop string is parsed again to get
                // the same goods id and byte pair used for the lookup.
                if (coins != null && ConditionUtil.CheckHasCoin(uint.Parse(coins[1]), uint.Parse(coins[0]), true))
                {
                    int[] goodsIDs = ConditionUtil.StringToIntArray(currentFeatureData.shop);
                    BaseController<ShopController>.Instance.RequestBuyGoods((ushort)goodsIDs[0], (byte)goodsIDs[1]);
                }
            }
        }
    }
}

/*
 * Shows chat background features from list 1 and lets the player use an owned one or buy one
 * through the shop. A grid selection goes to OnSelectedChangeHandler, which redraws the icon, text
 * and remaining time and decides whether the button means use or unlock. It stores that choice in
 * isUse and the parsed price in coins, and OnUseHeadBorder reads both on click. Dispatcher events
 * for list changes, use changes and single-feature updates, subscribed only while enabled, rebuild
 * the list or redraw the current selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game;

public class UIChooseChatBGView : MonoBehaviour
{
    GUIDataGridII chatBGList;

    GUIIcon currentIcon;

    Text currentDesc;

    Text useDateTime;

    ConfigFeatureData currentFeatureData;

    Button useButton;

    Text title;

    /// <summary>
    /// Shop entry for the selected feature when it has to be bought; reset to null at the start of
    /// every selection.
    /// </summary>
    f_shop_goods goods;

    /// <summary>
    /// First parsed price of goods: coins[0] picks the coin icon and coins[1] is the amount shown;
    /// it is not cleared when a later selection needs no purchase.
    /// </summary>
    string[] coins;

    GameObject coinItem;
    Text coinText;

    GUIChangeSpriteImage coinIcon;
   
    /// <summary>
    /// True when the button means use, false when it means unlock; set only through
    /// ChangeUseButtonLabel.
    /// </summary>
    private bool isUse = true;
    void Awake()
    {
        var proxy = GetComponent<PropsProxy>();
        chatBGList = proxy.Get<GUIDataGridII>("ChatItemList");
        chatBGList.tableItemRenderer = typeof(UIChooseChatBGItem);
        chatBGList.selectedChangeHandler = OnSelectedChangeHandler;
        currentIcon = proxy.GetGameObject("ChatBGCurrentIcon").AddComponent<GUIIcon>();
        // Sliced and not native size, so the preview image keeps the layout's size whatever the
        // loaded sprite's size is.
        currentIcon.mImage.type = Image.Type.Sliced;
        currentIcon.IsNativeSize = false;
        title = proxy.Get<Text>("Title");
        currentDesc = proxy.Get<Text>("ChatItemCurrentDesc");
        useButton = proxy.Get<Button>("ChatItemBGUseBtn");
        useDateTime = proxy.Get<Text>("UseDateTime");
        useButton.AddListener(OnUseHeadBorder);
        this.coinItem = proxy.GetGameObject("CoinItem");
        this.coinText = proxy.Get<Text>("CoinText");
        this.coinIcon = proxy.Get<GUIChangeSpriteImage>("CoinIcon");
    }

    void OnEnable()
    {
        GameDispatcher.AddEventListener("FEATURES_LIST_CHANGE", OnFeaturesUpdate);
        GameDispatcher.AddEventListener("FEATURE_USED_CHANGE", OnFeatureUsedChange);
        GameDispatcher.AddEventListener<ConfigFeatureData>("FEATURES_IMTE_UPDATE", OnFeatureUpdate);

        // The list is filled only when features have been initialised; otherwise it stays as it is
        // until FEATURES_LIST_CHANGE triggers OnFeaturesUpdate.
        if (Singleton<FeatureDataMgr>.Instance.isInitFeatures())
        {
            chatBGList.dataProvider = Singleton<FeatureDataMgr>.Instance.GetFeatureList(1).ToArray();
            chatBGList.selectIndex = GetCurrentUseIndex();
        }
    }

    /// <summary>
    /// Finds the index of the background the role uses now, matched on chat_popup; returns 0 when
    /// nothing matches or there is no data.
    /// </summary>
    int GetCurrentUseIndex()
    {
        if (chatBGList.dataProvider != null)
        {
            for (int i = 0; i < chatBGList.dataProvider.Length; i++)
            {
                var item = chatBGList.dataProvider[i] as ConfigFeatureData;
                if (item.id == Singleton<Global>.Instance.role.feature.chat_popup)
                {
                    return i;
                }
            }
        }
        return 0;
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener("FEATURES_LIST_CHANGE", OnFeaturesUpdate);
        GameDispatcher.RemoveEventListener("FEATURE_USED_CHANGE", OnFeatureUsedChange);
        GameDispatcher.RemoveEventListener<ConfigFeatureData>("FEATURES_IMTE_UPDATE", OnFeatureUpdate);
    }

    /// <summary>
    /// Redraws only when the updated item is the same object as the current selection.
    /// </summary>
    private void OnFeatureUpdate(ConfigFeatureData featureData)
    {
        if (this.currentFeatureData == featureData)
        {
            OnSelectedChangeHandler(this.currentFeatureData);
        }
    }

    /// <summary>
    /// Redraws the current selection so the button can switch between use, unlock and hidden after
    /// a feature is put in use.
    /// </summary>
    private void OnFeatureUsedChange()
    {
        OnSelectedChangeHandler(this.currentFeatureData);
    }



    void OnSelectedChangeHandler(object args)
    {
        if (args != null)
        {
            this.goods = null;
            GameUtility.SetActiveSelf(this.coinItem.gameObject, false);

            this.currentFeatureData = args as ConfigFeatureData;
            currentIcon.Load(AssetBundleURL.GetChatBG(currentFeatureData.id.ToString()));
            currentDesc.text = currentFeatureData.desc.Replace("\\n", "\n");
            title.text = currentFeatureData.name;

            // A non-default feature that has no server data, has expired or is not owned takes the
            // purchase path; id 0, or an owned feature that has not expired, takes the use path.
            if (this.currentFeatureData.id != 0 && (this.currentFeatureData.serverData == null || ConditionUtil.CheckTimeEnd(this.currentFeatureData.serverData.timeout, false) || !Singleton<FeatureDataMgr>.Instance.HasFeature(this.currentFeatureData.id)))
            {
                int[] shopData = ConditionUtil.StringToIntArray(this.currentFeatureData.shop);
                // The shop field must give at least two numbers, passed as the two lookup
                // arguments; otherwise the button is hidden.
                if (shopData != null && shopData.Length > 1)
                {
                    this.goods = Singleton<ShopDataMgr>.Instance.GetShopGoods(shopData[0], shopData[1]);
                    if (this.goods != null)
                    {
                        List<string[]> c = global::ConditionUtil.ParseCondition(this.goods.coins);
                        if (c != null && c.Count > 0)
                        {
                            this.coins = c[0];

                            GameUtility.SetActiveSelf(this.coinItem.gameObject, true);
                            GameUtility.SetActiveSelf(this.useButton.gameObject, true);
                            ChangeUseButtonLabel(false);
                            // The coin icon is chosen by currency code; other codes leave whatever
                            // sprite was shown before.
                            if (coins[0] == 3.ToString())
                            {
                                this.coinIcon.SetSprite("tex_common_jinbi");
                            }
                            else if (coins[0] == 14.ToString())
                            {
                                this.coinIcon.SetSprite("tex_common_dan");
                            }
                            else if (coins[0] == 1.ToString())
                            {
                                this.coinIcon.SetSprite("tex_common_zuan");
                            }
                            this.coinText.text = coins[1];
                        }
                        else
                        {
                            GameUtility.SetActiveSelf(this.useButton.gameObject, false);
                        }
                    }
                    else
                    {
                        GameUtility.SetActiveSelf(this.useButton.gameObject, false);
                    }
                }
                else
                {
                    GameUtility.SetActiveSelf(this.useButton.gameObject, false);
                }
            }
            else
            {
                // A feature already in use hides the button; otherwise the button is relabelled
                // for use.
                if (Singleton<FeatureDataMgr>.Instance.IsCurrentUseFeature(this.currentFeatureData.id, this.currentFeatureData.type))
                {

                    GameUtility.SetActiveSelf(this.useButton.gameObject, false);
                }
                else
                {
                    ChangeUseButtonLabel(true);
                    GameUtility.SetActiveSelf(this.useButton.gameObject, true);

                }
            }

            if (this.currentFeatureData.serverData == null)
            {
                GameUtility.SetActiveSelf(this.useDateTime.transform.parent.gameObject, false);
            }
            else
            {
                // A timeout of 0 or less hides the remaining-time row.
                if (this.currentFeatureData.serverData.timeout > 0)
                {
                    GameUtility.SetActiveSelf(this.useDateTime.transform.parent.gameObject, true);
                    useDateTime.text = "剩余时间：" + TimeFormat.GetLeftTimeZh(this.currentFeatureData.serverData.timeout);
                }
                else
                {
                    GameUtility.SetActiveSelf(this.useDateTime.transform.parent.gameObject, false);
                }

            }

        }

    }

    void OnFeaturesUpdate()
    {
        chatBGList.dataProvider = Singleton<FeatureDataMgr>.Instance.GetFeatureList(1).ToArray();
        chatBGList.selectIndex = GetCurrentUseIndex();
    }

 

    /// <summary>
    /// Keeps isUse and the label in step, so the click handler matches what the button says.
    /// </summary>
    void ChangeUseButtonLabel(bool isUse)
    {
        this.isUse = isUse;
        useButton.gameObject.GetComponentInChildren<Text>().text = isUse?"使用": "解锁";
    }

    /// <summary>
    /// In use mode it sends a switch request; in unlock mode it buys only when the coin check
    /// passes for amount coins[1] of currency coins[0], and does nothing here if the check fails.
    /// </summary>
    void OnUseHeadBorder()
    {
        if (this.currentFeatureData != null)
        {
            if (isUse)
            {
                BaseController<FeatureController>.Instance.RequestSwitchFeature((byte)currentFeatureData.type, (ushort)this.currentFeatureData.id);
            }
            else
            {
                if (this.coins != null && global::ConditionUtil.CheckHasCoin(uint.Parse(this.coins[1]), uint.Parse(this.coins[0])))
                {
                    int[] shopData =ConditionUtil.StringToIntArray(this.currentFeatureData.shop);
                    BaseController<ShopController>.Instance.RequestBuyGoods((ushort)shopData[0], (byte)shopData[1]);
                }
            }
        }
    }
}

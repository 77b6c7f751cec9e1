/*
 * Shows one info background choice with a use button whose label and click action follow a
 * ButtonState. UpdateUI sets the lock and in-use markers, then UpdateData chooses the state. A
 * feature that is not currently held (missing server data, timed out, or not owned) becomes buy,
 * with its price, when its shop goods carry a coin condition, and active_get otherwise. A held
 * feature becomes current_use or click_use. OnClickUseButton acts on the most recently chosen
 * state, and clicking the icon opens a viewer for this item's data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIChooseInfoBGItem : MonoBehaviour, IDataRenderer
{
    private GameObject mCurrentUse;
    private GameObject mLock;

    private GUIIcon mitemImage;
    private GUITabButton useButton;
    private Text mUseStateText;
    private GameObject coinItem;
    private Text coinText;
    private GUIChangeSpriteImage coinIcon;

    /// <summary>
    /// Set only through ChangeUseButtonLabel. It starts as none, the first enum member, so clicks
    /// before any data is set do nothing.
    /// </summary>
    private ButtonState mUseButtonState;

    enum ButtonState
    {
        none, current_use, buy, click_use, active_get,
    }

    private Game.f_shop_goods goods;
    /// <summary>
    /// Holds the first coin condition of the current goods: index 0 is the currency attribute id,
    /// matched against EAttrID, and index 1 is the amount shown in coinText.
    /// </summary>
    private string[] coins;

    private ConfigFeatureData _data;
    private int _index;

    private bool _selected;

    void OnEnable()
    {
        GameDispatcher.AddEventListener<ConfigFeatureData>("FEATURES_IMTE_UPDATE", OnFeatureDataUpdate);
        GameDispatcher.AddEventListener("FEATURE_USED_CHANGE", OnFeatureUsedChange);
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener<ConfigFeatureData>("FEATURES_IMTE_UPDATE", OnFeatureDataUpdate);
        GameDispatcher.RemoveEventListener("FEATURE_USED_CHANGE", OnFeatureUsedChange);
    }

    void OnFeatureDataUpdate(ConfigFeatureData featureData)
    {
        UpdateUI();
    }

    void OnFeatureUsedChange()
    {
        UpdateUI();
    }

    void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();
        mLock = proxy.GetGameObject("LockIcon");
        mCurrentUse = proxy.GetGameObject("CurrentUse");

        mitemImage = proxy.Get<Image>("Icon").gameObject.AddComponent<GUIIcon>();
        mitemImage.GetComponent<Button>().AddListener(OnOpenViewerPanel);
        mitemImage.IsNativeSize = false;

        useButton = proxy.Get<GUITabButton>("UseStateBtn");
        mUseStateText = proxy.Get<Text>("CurrentState");
        coinItem = proxy.GetGameObject("CoinItem");
        coinText = proxy.Get<Text>("CoinText");
        coinIcon = proxy.Get<GUIChangeSpriteImage>("CoinIcon");

        useButton.AddListener(OnClickUseButton);
    }

    void OnClickUseButton()
    {
        if (mUseButtonState == ButtonState.none)
            return;

        if (mUseButtonState == ButtonState.active_get)
        {
            TipsManager.Instance.Tip(_data.desc);
            return;
        }
        else if (mUseButtonState == ButtonState.buy)
        {
            // Checks the price and currency in coins before purchasing. The buy state is set only
            // after shop parsed to at least two ints, so shopData[0] and shopData[1] are in range.
            if (coins != null && ConditionUtil.CheckHasCoin(uint.Parse(coins[1]), uint.Parse(coins[0]), true))
            {
                int[] shopData = ConditionUtil.StringToIntArray(_data.shop);
                BaseController<ShopController>.Instance.RequestBuyGoods((ushort)shopData[0], (byte)shopData[1]);
            }
        }
        else if (mUseButtonState == ButtonState.click_use)
        {
            // Asks the server to switch to this feature; the display updates when the used-feature
            // event arrives.
            BaseController<FeatureController>.Instance.RequestSwitchFeature((byte)_data.type, (ushort)_data.id);
        }
    }

    void OnOpenViewerPanel()
    {
        BaseController<RoleController>.Instance.ShowInfoBGViewerPanel(_data);
    }

    void UpdateUI()
    {
        //锁定
        if (Singleton<FeatureDataMgr>.Instance.HasFeature(_data.id))
        {
            GameUtility.SetActiveSelf(mLock.gameObject, false);
        }
        else
        {
            GameUtility.SetActiveSelf(mLock.gameObject, true);
        }

        //使用中
        if (Singleton<FeatureDataMgr>.Instance.IsCurrentUseFeature(_data.id, _data.type))
        {
            GameUtility.SetActiveSelf(mCurrentUse.gameObject, true);
        }
        else
        {
            GameUtility.SetActiveSelf(mCurrentUse.gameObject, false);
        }

        UpdateData();
    }

    void UpdateData()
    {
        // The coin row is hidden up front, so every path except buy ends with it hidden.
        GameUtility.SetActiveSelf(coinItem.gameObject, false);

        // A feature with id 0 never enters this branch, so it always resolves to current_use or
        // click_use.
        if (_data.id != 0 && (_data.serverData == null || ConditionUtil.CheckTimeEnd(_data.serverData.timeout, false) || !Singleton<FeatureDataMgr>.Instance.HasFeature(_data.id)))
        {//获得状态、兑换中状态、使用状态
            int[] shopData = ConditionUtil.StringToIntArray(_data.shop);
            if (shopData != null && shopData.Length > 1)
            {
                goods = Singleton<ShopDataMgr>.Instance.GetShopGoods(shopData[0], shopData[1]);
                if (goods != null)
                {
                    // Only the first parsed condition is used. No conditions, no goods, or a shop
                    // string with fewer than two values all lead to active_get.
                    List<string[]> coinCondition = ConditionUtil.ParseCondition(goods.coins);
                    if (coinCondition != null && coinCondition.Count > 0)
                    {
                        coins = coinCondition[0];
                        GameUtility.SetActiveSelf(coinItem.gameObject, true);
                        useButton.enabled = true;

                        ChangeUseButtonLabel(ButtonState.buy);
                        //货币类型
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
                        return;
                    }
                    else
                    {
                        ChangeUseButtonLabel(ButtonState.active_get);
                        return;
                    }
                }
                else
                {
                    ChangeUseButtonLabel(ButtonState.active_get);
                    return;
                }
            }
            else
            {
                ChangeUseButtonLabel(ButtonState.active_get);
                return;
            }
        }

        if (Singleton<FeatureDataMgr>.Instance.IsCurrentUseFeature(_data.id, _data.type))
        {
            ChangeUseButtonLabel(ButtonState.current_use);
        }
        else
        {
            ChangeUseButtonLabel(ButtonState.click_use);
        }
    }

    /// <summary>
    /// selected is cleared first, so current_use is the only state that leaves the button selected.
    /// Buy shows no label text because its price appears in the coin row.
    /// </summary>
    void ChangeUseButtonLabel(ButtonState _state)
    {
        mUseButtonState = _state;

        useButton.selected = false;

        if (mUseButtonState == ButtonState.none)
        {
            mUseStateText.text = string.Empty;
        }
        else if (mUseButtonState == ButtonState.active_get)
        {
            mUseStateText.text = "活动获得";
        }
        else if (mUseButtonState == ButtonState.buy)
        {
            mUseStateText.text = "";
        }
        else if (mUseButtonState == ButtonState.click_use)
        {
            mUseStateText.text = "点击使用";
        }
        else if (mUseButtonState == ButtonState.current_use)
        {
            mUseStateText.text = "使用中";
            useButton.selected = true;
        }
    }

    #region IDataRenderer interface
    public object data
    {
        get
        {
            return _data;
        }
        set
        {
            _data = value as ConfigFeatureData;
            if (_data != null)
            {
                // A value that is not a ConfigFeatureData leaves _data null and skips the load and
                // refresh.
                mitemImage.Load(AssetBundleURL.GetInfoBG(_data.id.ToString()));
                UpdateUI();
            }
        }
    }

    public int index
    {
        get
        {
            return _index;
        }
        set
        {
            _index = value;
        }
    }
    #endregion

    public void SetSelected(bool value)
    {
        _selected = value;

        UpdateUI();
    }
}

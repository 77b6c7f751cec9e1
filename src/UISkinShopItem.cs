/*
 * Renders one skin slot in a skin shop list. A ConfigRoleSkin assigned through the data property
 * drives everything shown: the skin image, a group badge, one of three ownership states (set for
 * this career, owned, or for sale) and the price or fragment cost. The data setter resolves the
 * shop goods entry, UpdateUI redraws from _data plus the role, shop and pack managers, and
 * SetSelected then lays the arrow and border on top. While enabled, the item redraws when the skin
 * list or career settings change. Button clicks send buy, activate or switch requests to the shop
 * and game controllers.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using System.Collections.Generic;

/// <summary>
/// Implements IDataRenderer so a list can assign data, index and selection. Awake must run before
/// data is set, because UpdateUI uses the widgets that Awake looks up.
/// </summary>
public class UISkinShopItem : MonoBehaviour, IDataRenderer {

    private GUIIcon showImage;
    private GUIGoodsItem fragGoodsIcon;
    private GUIChangeSpriteImage bgBorder;
    private GUIChangeSpriteImage eggIcon;
    private Text eggText;
    private GameObject arrowItem;
    private GUIChangeSpriteImage xiyouItem;
    private GameObject xiyouBGItem;
    private GameObject qidaiItem;
    private GameObject currentUsingItem;
    private Button buyButton;
    private Button useButton;
    private GameObject UseTimeItem;
    private Text UseTimeText;
    private GameObject Point;

    /// <summary>
    /// Current skin config; an entry flagged empty stands for a placeholder slot.
    /// </summary>
    private ConfigRoleSkin _data;

    /// <summary>
    /// Shop goods for skins bought with currency (convert 1), looked up in the data setter; null
    /// for any other non-empty skin.
    /// </summary>
    private f_shop_goods goods;

    /// <summary>
    /// Price entry parsed from the goods: [0] is the currency type id and [1] the amount, both as
    /// strings. Only the for-sale branch of UpdateUI sets it, and OnBuyHandler reads it.
    /// </summary>
    private string[] coins;//=null货币

    private int _index;

    /// <summary>
    /// Kept so that UpdateUI can reapply the selection look after every refresh.
    /// </summary>
    protected bool _selected = false;

    void Awake()
    {
        PropsProxy props = GetComponent<PropsProxy>();
        // The icon loader is added at runtime on top of the prefab's Image.
        showImage = props.Get<Image>("SkinImage").gameObject.AddComponent<GUIIcon>();
        eggText = props.Get<Text>("EggText");
        bgBorder = props.Get<GUIChangeSpriteImage>("BGBorder");
        eggIcon = props.Get<GUIChangeSpriteImage>("EggIcon");
        arrowItem = props.GetGameObject("CurrentArrow");
        xiyouItem = props.Get<GUIChangeSpriteImage>("Xiyou");
        xiyouBGItem = props.GetGameObject("XiyouBG");
        qidaiItem = props.GetGameObject("Qidai");
        UseTimeItem = props.GetGameObject("UseTimeItem");
        UseTimeText = props.Get<Text>("UseTimeText");
        Point = props.GetGameObject("Point");
        fragGoodsIcon = props.Get<Image>("SpecialFragIcon").gameObject.AddComponent<GUIGoodsItem>();
        fragGoodsIcon.ShowTip(false);//设置滑过时不显示TIP
        buyButton = props.Get<Button>("BuyBtn");
        buyButton.AddListener(OnBuyHandler);
        currentUsingItem = props.GetGameObject("CurrentUsing");
        useButton = props.Get<Button>("PutBtn");
        useButton.AddListener(OnUseHandler);
    }

    /// <summary>
    /// Listeners are added on enable and removed on disable, so a hidden item misses changes until
    /// the next event or data assignment.
    /// </summary>
    void OnEnable()
    {
        GameDispatcher.AddEventListener("MYSKIN_LIST_CHANGE", OnMySkinListChange);
        GameDispatcher.AddEventListener("CARRER_SET_UPDATE", OnCarrerSetUpdate);
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener("MYSKIN_LIST_CHANGE", OnMySkinListChange);
        GameDispatcher.RemoveEventListener("CARRER_SET_UPDATE", OnCarrerSetUpdate);
    }

    private void OnMySkinListChange()
    {
        UpdateUI();
    }

    private void OnCarrerSetUpdate()
    {
        UpdateUI();
    }

    private void OnBuyHandler()
    {
        // The label text doubles as state: UpdateUI writes 活动获得 when the skin has no price, and a
        // click then only shows the skin's get_desc tip.
        if(eggText.text == "活动获得")
        {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip(_data.get_desc);
            return;
        }
        // Without braces, the else below belongs to the coin check, and nothing happens when coins
        // is null. CheckHasCoin takes the amount first and the currency type second, e.g. coins
        // {"3","500"} checks for 500 of type 3.
        if(_data.convert == 1)
            if(coins != null)
                if (ConditionUtil.CheckHasCoin(uint.Parse(coins[1]), uint.Parse(coins[0])))
                {
                    GameUI.Alert(string.Format("激活 {0} 将消耗 {1}*{2}？",
                        HtmlUtil.Color(_data.name,HtmlUtil.GREEN),
                        ConditionUtil.GetCoinName(uint.Parse(coins[0])),//货币类型
                        HtmlUtil.Color(coins[1],HtmlUtil.YELLOW)), "购买确认",
                        UIAlert.OK | UIAlert.CANCEL, OnBuyConfigureHandler);//购买
                }
                else
                {
                    // On a shortage, type 3 only shows a tip and type 14 opens the share panel;
                    // other types give no feedback.
                    if (uint.Parse(coins[0]) == 3)
                        SingletonMonoBehaviour<TipsManager>.Instance.Tip("金币不足");
                    if (uint.Parse(coins[0]) == 14)
                        BaseController<ShareController>.Instance.ShowSharePanel();
                }

        if (_data.convert == 2)
        {
            // For convert 2, getArgs[0] is the goods type id and getArgs[1] the count needed.
            // Enough in the pack opens the activation panel with that count; otherwise a shortage
            // tip shows the goods icon.
            GoodsData goodsData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById((int)_data.getArgs[0]);
            if (Singleton<PackDataMgr>.Instance.HasGoodsNumByTypeID((uint)_data.getArgs[0], _data.getArgs[1]))
            {
                BaseController<GameController>.Instance.ShowActiveSkinPanel(_data.id,_data.show_img,_data.name,goodsData.icon,_data.getArgs[1].ToString());
            }
            else
            {
                SingletonMonoBehaviour<TipsManager>.Instance.TipGoods(goodsData.icon, "不足，不能激活。");
            }
        }
    }

    /// <summary>
    /// Runs after the confirm alert, and only OK sends the request. The goods id and count come
    /// from _data.args parsed into ints and narrowed to ushort and byte, not from getArgs.
    /// </summary>
    private void OnBuyConfigureHandler(int flag, object args)
    {
        if (flag == UIAlert.OK)
        {
            int[] parames = ConditionUtil.StringToIntArray(_data.args);
            BaseController<ShopController>.Instance.RequestBuyGoods((ushort)parames[0], (byte)parames[1]);
        }
    }

    private void OnUseHandler()
    {
        // Id, career and level are narrowed to ushort, byte and byte. ON_USE_SKIN is dispatched
        // with the config right after the request call.
        BaseController<ShopController>.Instance.RequestSwitchSkin((ushort)_data.id, (byte)_data.carrer, (byte)_data.lv);
        GameDispatcher.Dispatch("ON_USE_SKIN", _data);
    }

    public object data
    {
        get { return _data; }
        set
        {
            // The value must be a ConfigRoleSkin: the as cast gives null otherwise, and the empty
            // check below would then throw.
            _data = value as ConfigRoleSkin;
            if (!_data.empty)
            {
                // Only currency skins (convert 1) with getArgs look up shop goods by getArgs[0]
                // and [1]. Any other non-empty skin clears goods and coins, so a previous skin's
                // price is not reused. Empty slots leave both as they were, since UpdateUI does
                // not read them then.
                if (_data.getArgs != null && _data.getArgs.Length > 0 && _data.convert == 1)
                {
                    goods = Singleton<ShopDataMgr>.Instance.GetShopGoods(_data.getArgs[0], _data.getArgs[1]);
                }
                else
                {
                    goods = null;
                    coins = null;
                }
            }
            UpdateUI();
        }
    }

    private void UpdateUI()
    {
        // Empty slot: plain border, only the qidai object shown, and an early return that also
        // skips SetSelected, so a placeholder never shows the arrow.
        if (_data.empty)
        {
            bgBorder.SetSprite("tex_pifu_putong");
            GameUtility.SetActiveSelf(showImage.gameObject, false);
            GameUtility.SetActiveSelf(buyButton.gameObject, false);
            GameUtility.SetActiveSelf(useButton.gameObject, false);
            GameUtility.SetActiveSelf(currentUsingItem.gameObject, false);
            GameUtility.SetActiveSelf(arrowItem.gameObject, false);
            GameUtility.SetActiveSelf(xiyouItem.gameObject, false);
            GameUtility.SetActiveSelf(xiyouBGItem.gameObject, false);
            GameUtility.SetActiveSelf(qidaiItem.gameObject, true);
            GameUtility.SetActiveSelf(UseTimeItem, false);
            GameUtility.SetActiveSelf(Point, false);
            return;
        }
        GameUtility.SetActiveSelf(arrowItem.gameObject, false);
        GameUtility.SetActiveSelf(UseTimeItem, false);
        GameUtility.SetActiveSelf(Point, false);
        // This border is only a default; SetSelected at the end sets it again for every non-empty
        // item.
        if(_data.group == 1)//星耀皮肤
        {
            bgBorder.SetSprite("tex_pifu_xiyou");
        }else
        {
            bgBorder.SetSprite("tex_pifu_putong");
        }
        GameUtility.SetActiveSelf(qidaiItem.gameObject, false);
        GameUtility.SetActiveSelf(showImage.gameObject, true);
        GameUtility.SetActiveSelf(fragGoodsIcon.gameObject, false);
        GameUtility.SetActiveSelf(eggIcon.gameObject, true);
        showImage.Load(AssetBundleURL.GetSkinIcon(_data.show_img));

        // Groups 1 and 2 each get their own badge sprite over its background; other groups hide
        // both.
        if (_data.group == 1)
        {
            xiyouItem.SetSprite("tex_pifu_xy");
            GameUtility.SetActiveSelf(xiyouItem.gameObject, true);
            GameUtility.SetActiveSelf(xiyouBGItem.gameObject, true);
        }
        else if (_data.group == 2)
        {
            xiyouItem.SetSprite("tex_pifu_ss");
            GameUtility.SetActiveSelf(xiyouItem.gameObject, true);
            GameUtility.SetActiveSelf(xiyouBGItem.gameObject, true);
        }
        else
        {
            GameUtility.SetActiveSelf(xiyouItem.gameObject, false);
            GameUtility.SetActiveSelf(xiyouBGItem.gameObject, false);
        }



        // Three states are checked in order: skin set for this career and level (marked current,
        // no buttons), skin owned (use button), otherwise for sale (buy button).
        if (Singleton<RoleDataMgr>.Instance.HasCarrerSkin(_data.carrer, _data.id, _data.lv))
        {
            GameUtility.SetActiveSelf(buyButton.gameObject, false);
            GameUtility.SetActiveSelf(useButton.gameObject, false);
            GameUtility.SetActiveSelf(currentUsingItem.gameObject, true);


            // A nonzero timeout marks a trial skin, shown with its remaining time; 0 leaves the
            // time row hidden as set above.
            Game.p_skin skin = Singleton<ShopDataMgr>.Instance.GetSkin(_data.id);
            if(skin!=null && skin.timeout != 0)
            {
                GameUtility.SetActiveSelf(UseTimeItem, true);
                UseTimeText.text = string.Format("体验时间:{0}", TimeFormat.GetLeftTimeZh(skin.timeout));
            }
        }
        else if (Singleton<ShopDataMgr>.Instance.HasSkin(_data.id))
        {
            GameUtility.SetActiveSelf(buyButton.gameObject, false);
            GameUtility.SetActiveSelf(useButton.gameObject, true);
            GameUtility.SetActiveSelf(currentUsingItem.gameObject, false);


            Game.p_skin skin = Singleton<ShopDataMgr>.Instance.GetSkin(_data.id);
            if (skin != null && skin.timeout != 0)
            {
                GameUtility.SetActiveSelf(UseTimeItem, true);
                UseTimeText.text = string.Format("体验时间:{0}", TimeFormat.GetLeftTimeZh(skin.timeout));
            }
        }
        else
        {
            GameUtility.SetActiveSelf(buyButton.gameObject, true);
            GameUtility.SetActiveSelf(useButton.gameObject, false);
            GameUtility.SetActiveSelf(currentUsingItem.gameObject, false);
            GameUtility.SetActiveSelf(arrowItem.gameObject, false);
            // Price display checks currency goods first, then fragment cost (convert 2), else
            // falls back to the 活动获得 label that OnBuyHandler treats as not purchasable.
            if (goods != null)
            {
                // Only the first parsed condition is used as the price and kept in coins for
                // OnBuyHandler. Its currency id picks the icon; an id matching none of the three
                // keeps the previous sprite.
                List<string[]> coinsAry = ConditionUtil.ParseCondition(goods.coins);
                if (coinsAry != null && coinsAry.Count > 0)
                {
                    coins = coinsAry[0];
                    GameUtility.SetActiveSelf(eggIcon.gameObject, true);
                    if (coins[0] == ((int)EAttrID.COIN_SILVER).ToString())
                        eggIcon.SetSprite("tex_common_jinbi");
                    else if (coins[0] == ((int)EAttrID.COIN_EGG).ToString())
                        eggIcon.SetSprite("tex_common_dan");
                    else if (coins[0] == ((int)EAttrID.COIN_GOLD).ToString())
                        eggIcon.SetSprite("tex_common_zuan");
                    eggText.text = coins[1];
                }
                else
                {
                    GameUtility.SetActiveSelf(eggIcon.gameObject, false);
                    eggText.text = "活动获得";
                }
            }
            else if (_data.convert == 2)
            {
                GoodsData goodsData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById((int)_data.getArgs[0]);
                GameUtility.SetActiveSelf(fragGoodsIcon.gameObject, true);
                GameUtility.SetActiveSelf(eggIcon.gameObject, false);
                fragGoodsIcon.SetIcon(goodsData.icon);
                // Ordinary fragments show held/needed, e.g. 3/10; common-use skin fragments show
                // only the needed count.
                if (!Singleton<GoodsDataMgr>.Instance.IsCommonUseSkinFrag( (int)_data.getArgs[0]))
                {
                    eggText.text = Singleton<PackDataMgr>.Instance.GetGoodsNumByTypeID((uint)_data.getArgs[0]) + "/" + _data.getArgs[1];
                }
                else
                {
                    eggText.text = _data.getArgs[1].ToString();
                }
                // Point marks that enough fragments are held to activate, the same check
                // OnBuyHandler makes.
                if (Singleton<PackDataMgr>.Instance.HasGoodsNumByTypeID((uint)_data.getArgs[0],_data.getArgs[1])) {
                    GameUtility.SetActiveSelf(Point, true);
                }
            }
            else
            {
                GameUtility.SetActiveSelf(eggIcon.gameObject, false);
                eggText.text = "活动获得";
            }
        }
        // Reapplies arrow and border for the stored selection, overriding the border chosen above.
        SetSelected(_selected);
    }

    /// <summary>
    /// Position in the owning list, kept for IDataRenderer; nothing in this class reads it.
    /// </summary>
    public int index
    {
        get { return _index; }
        set { _index = value; }
    }

    /// <summary>
    /// Reads _data.group, so data must be set first. Group 1 uses its own border sprites for both
    /// selected and unselected; every other group uses the plain ones.
    /// </summary>
    public void SetSelected(bool value)
    {
        _selected = value;
        if (value)
        {
            GameUtility.SetActiveSelf(arrowItem.gameObject, true);
            if (_data.group == 1)//星耀皮肤
            {
                bgBorder.SetSprite("tex_border_xiyouxz");
            } else
            {
                bgBorder.SetSprite("tex_border_putongxz");
            }
        }
        else
        {
            GameUtility.SetActiveSelf(arrowItem.gameObject, false);
            if (_data.group == 1)//星耀皮肤
            {
                bgBorder.SetSprite("tex_pifu_xiyou");
            }
            else
            {
                bgBorder.SetSprite("tex_pifu_putong");
            }
        }
    }
}

/*
 * One row of the time-limited shop list. Assigning a p_shop_goods to data fills the icon, count,
 * name, tooltip and first price, and shows the buy button for state 0 or the bought icon for state
 * 1. Clicking buy sends RequestBuyGoods for the time shop with this row's server index. The row is
 * redrawn when the panel rebuilds the list after the purchase reply.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

public class UITimeLimiShopListItem : MonoBehaviour, IDataRenderer
{
    
    private Text NameText;
    private GUIGoodsItem UIGoodsItem;
    private ToolTipHandler goodsTipHandler;
    private GUICoinTextItem CoinTextItem;
    private Button BuyBtn;
    private Image BuyIcon;
    private p_shop_goods _data;
    private int _index;
    private bool _selected;

    private void Awake()
    {
        var p = GetComponent<PropsProxy>();
        UIGoodsItem = p.GetGameObject("UIGoodsItem").AddComponent<GUIGoodsItem>();
        NameText = p.Get<Text>("NameText");
        CoinTextItem = p.GetGameObject("UICoinTextItem").AddComponent<GUICoinTextItem>();
        BuyBtn = p.Get<Button>("BuyBtn");
        BuyBtn.AddListener(OnBuyBtnClick);
        BuyIcon = p.Get<Image>("BuyIcon");
        goodsTipHandler = UIGoodsItem.gameObject.AddComponent<ToolTipHandler>();
        goodsTipHandler.type = typeof(ToolTipGoods);
    }
    private void UpdateUI()
    {
        // ConditionUtil combines the goods type and id into the id used for the goods data lookup.
        GoodsData data = GoodsDataMgr.Instance.GetGoodsDataById(ConditionUtil.GetCondtionTypeId((int)_data.goods.type, (int)_data.goods.id));
        UIGoodsItem.SetIcon(data.icon);
        UIGoodsItem.SetFrame(0);
        UIGoodsItem.SetNumStr("x" + _data.goods.cnt);
        NameText.text = data.name;
        goodsTipHandler.enabled = true;
        goodsTipHandler.args = data;
        // Only the first coin entry is shown as the price.
        CoinTextItem.Show(_data.coins[0].type.ToString(), _data.coins[0].cnt.ToString());
        GameUtility.SetActiveSelf(BuyBtn.gameObject, _data.state == 0);
        GameUtility.SetActiveSelf(BuyIcon.gameObject, _data.state == 1);
    }

    void OnBuyBtnClick()
    {
        BaseController<ShopController>.Instance.RequestBuyGoods((ushort)Singleton<ShopDataMgr>.Instance.TimeShopID, _data.index);
    }

    public object data
    {
        get
        {
            return _data;
        }
        set
        {
            // A value that is not a p_shop_goods becomes null and leaves the row's display
            // unchanged.
            _data = value as p_shop_goods;
            if (_data != null)
            {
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

    public void SetSelected(bool value)
    {
        _selected = value;
    }
}

/*
 * Renders one guild shop slot for a data grid through IDataRenderer. Setting data looks up the
 * goods config by goods id and redraws, and setting index also redraws. A null entry shows a
 * locked slot whose text names the guild level that unlocks it. Otherwise the icon, count, first
 * coin price and sale state are shown, and buying asks for confirmation and then sends the item's
 * index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Game;


public class UIGuildShopListItem : MonoBehaviour, IDataRenderer
{
	private Text TitleText;
	private GameObject LockItem;
	private GameObject NoLockItem;
	private GameObject BuyItem;
	private GameObject NoBuyItem;
	private GUIGoodsItem UIGoodsItem;
	private Text LockText;
	private GUICoinTextItem UICoinTextItem;
	private Button BuyBtn;
	private ToolTipHandler goodsTipHandler;

	/// <summary>
	/// Set only when data is non-null, so a locked slot can still hold a previous item's config.
	/// </summary>
	private GoodsData config;

	private p_shop_goods _data;
	private int _index;
	private bool _selected;

	void Awake()
    {
		PropsProxy prop;
		prop = GetComponent<PropsProxy>();
		TitleText = prop.Get<Text>("TitleText");
	    LockItem = prop.GetGameObject("LockItem");
		NoLockItem = prop.GetGameObject("NoLockItem");
		BuyItem = prop.GetGameObject("BuyItem");
		NoBuyItem = prop.GetGameObject("NoBuyItem");
		LockText = prop.Get<Text>("LockText");
		UICoinTextItem = prop.GetGameObject("UICoinTextItem").AddComponent<GUICoinTextItem>();
		UIGoodsItem = prop.GetGameObject("UIGoodsItem").AddComponent<GUIGoodsItem>();
		UIGoodsItem.SetFrame(0);

        // The tooltip shows the goods config; it is disabled for locked slots.
        goodsTipHandler = UIGoodsItem.gameObject.AddComponent<ToolTipHandler>();
        goodsTipHandler.type = typeof(ToolTipGoods);

		BuyBtn = prop.Get<Button>("BuyBtn");
		BuyBtn.AddListener(OnBuyBtnClick);
	}

    #region OnClick
    void OnBuyBtnClick()
    {
        // Only items in the Sell state can be bought; the price shown is the first coin entry.
        if (_data != null && _data.state == (byte)GuildShopStateEnum.Sell)
        {
            string msg = string.Format("是否花费{0}公会币购买{1}", _data.coins[0].cnt, config.name);
            GameUI.Alert(msg, "协议出错", UIAlert.OK | UIAlert.CANCEL, delegate(int flag, object args)
            {
                if (flag == UIAlert.OK)
                {
                    // Sends the index from the server data, not the grid index.
                    BaseController<GuildController>.Instance.RequestGuildGoodsBuy(_data.index);
                }
            }, "确定", "取消");
        }
    }
    #endregion

    void UpdateUI()
    {
        if (_data != null)
        {
            GameUtility.SetActiveSelf(LockItem, false);
            GameUtility.SetActiveSelf(NoLockItem, true);
            

            // The Sell state shows NoBuyItem; any other state shows BuyItem.
            if (_data.state == (byte)GuildShopStateEnum.Sell)
            {
                GameUtility.SetActiveSelf(BuyItem, false);
                GameUtility.SetActiveSelf(NoBuyItem, true);
            }
            else
            {
                GameUtility.SetActiveSelf(BuyItem, true);
                GameUtility.SetActiveSelf(NoBuyItem, false);
            }

            UIGoodsItem.SetIcon(config.icon);
            UIGoodsItem.SetNum(_data.goods.cnt);
            UICoinTextItem.Show(_data.coins[0].type.ToString(), _data.coins[0].cnt.ToString());

            TitleText.text = config.name;

            goodsTipHandler.enabled = true;
            goodsTipHandler.args = config;
        }
        else
        {
            //lock
            GameUtility.SetActiveSelf(LockItem, true);
            GameUtility.SetActiveSelf(NoLockItem, false);

            goodsTipHandler.enabled = false;

            TitleText.text = "未解锁";
            // Index 0 skips the unlock lookup, and LockText keeps its old text when no level is
            // found.
            if (index != 0)
            {
                ConfigGuildLv guildLv = Singleton<GuildDataMgr>.Instance.GetShopOpenLv(index);
                if (guildLv != null)
                {
                    LockText.text = string.Format("{0}解锁", guildLv.name);
                }
            }
        }
    }

	#region IDataRenderer implementation

	public void OnPointerClick (PointerEventData eventData)
	{

	}

	public object data {
		get {
			return _data;
		}
		set {
            // The as cast turns any value that is not p_shop_goods, including null, into a locked
            // slot.
            _data = value as p_shop_goods;
            if (_data != null)
            {
                config = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(_data.goods.id);
            }
			UpdateUI ();
		}
	}

	public int index {
		get {
			return _index;
		}
		set {
			// Setting data and setting index both redraw, so a grid assigning both draws twice.
			_index = value;
			UpdateUI ();
		}
	}

	public void SetSelected (bool value)
	{
		_selected = value;
	}
	#endregion	
}

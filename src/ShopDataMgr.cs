/*
 * Singleton cache for shop and skin state. It holds shop table rows loaded lazily from the binary
 * f_shop config, per-shop goods lists and end times from the server, and the player's unlocked
 * skins. Setters replace or patch this state and then dispatch SHOP_GOODS_UPDATE (with the shop
 * id), SHOP_GOODS_ITEM_UPDATE or MYSKIN_LIST_CHANGE so open UI can refresh. Config lookups call
 * InitDatas themselves. Goods and skin queries return null or false until the matching server data
 * has arrived.
 */
using System.Collections.Generic;
using Game;

/// <summary>
/// 商店数据管理
/// </summary>
public class ShopDataMgr : Singleton<ShopDataMgr>
{
    public static string SHOP_GOODS_UPDATE = "SHOP_GOODS_UPDATE";
    public static string SHOP_GOODS_ITEM_UPDATE = "SHOP_GOODS_ITEM_UPDATE";

    /// <summary>
    /// 商店表数据
    /// </summary>
    private Dictionary<int, ConfigShop> shopConfigs;

    /// <summary>
    /// 已获得的皮肤数据
    /// </summary>
    private List<p_skin> _mySkins;

    /// <summary>
    /// 徽章商店数据
    /// </summary>

    private Dictionary<int, f_shop_goods> badgeShopGoods;


    /// <summary>
    /// 商店数据
    /// </summary>
    private Dictionary<int, ShopGoodsData> shopGoodsDic;

    public void InitDatas()
    {
        if (shopConfigs == null)
        {
            shopConfigs = XMLReader.ReadBinaryConfigs<int, ConfigShop>("f_shop");
        }
    }

    /// <summary>
    /// A value of 0 means the ETC value has not been read yet. It is parsed on first access and
    /// cached, so a configured 0 is parsed again on every access. int.Parse throws if the value is
    /// not a whole number.
    /// </summary>
    private int _TimeShopID = 0;
    public int TimeShopID
    {
        get
        {
            if(_TimeShopID == 0)
            {
                _TimeShopID = int.Parse(Global.Instance.GetETC("timeshop_id"));
            }
            
            return _TimeShopID;
        }
    }

    public ConfigShop GetConfigShop(int shopId)
    {
        InitDatas();
        ConfigShop shop;
        if (shopConfigs.TryGetValue(shopId, out shop))
        {
            return shop;
        }
        // An unknown shop id is logged and gives null, which GetShopGoods checks for.
        GLogger.LogError("不存在f_shop配置：" + shopId);
        return null;
    }

    /// <summary>
    /// 通过徽章ID取徽章商店物品
    /// </summary>
    /// <param name="typeID"></param>
    /// <returns></returns>
    public f_shop_goods GetBadgeShopGoods(int typeID)
    {
        // Builds an index of shop 4's goods by typeid once, on the first call. When two goods
        // share a typeid, the later one wins.
        if (badgeShopGoods == null)
        {
            badgeShopGoods = new Dictionary<int, f_shop_goods>();
            ConfigShop shop = GetConfigShop(4);
            for (int i = 0; i < shop.goods.Count; i++)
            {
                badgeShopGoods[shop.goods[i].typeid] = shop.goods[i];
            }
        }
        f_shop_goods value;
        // An unknown typeID leaves value at its default, so null is returned.
        badgeShopGoods.TryGetValue(typeID, out value);
        return value;
    }

    public f_shop_goods GetShopGoods(int shopId, int goodsId)
    {
        ConfigShop shop = GetConfigShop(shopId);
        if (shop != null)
        {
            // Linear search by goods id; the first match is returned.
            for (int i = 0; i < shop.goods.Count; i++)
            {
                if (shop.goods[i].id == goodsId)
                {
                    return shop.goods[i];
                }
            }
        }
        return null;
    }
    public ShopGoodsData GetShopData(int id)
    {
        ShopGoodsData shopData = null;
        // Before any goods reply, shopGoodsDic is null and null is returned without a log. After
        // that, an unknown id is logged.
        if (shopGoodsDic != null && !shopGoodsDic.TryGetValue(id, out shopData))
        {
            GLogger.LogError(string.Format("不存在id:{0}的商店数据", id));
        }
        return shopData;
    }

    public void SetShopGoods(int id, List<p_shop_goods> goods, uint endTime)
    {
        if (shopGoodsDic == null)
        {
            shopGoodsDic = new Dictionary<int, ShopGoodsData>();
        }
        ShopGoodsData shopGoods;
        // An existing entry is updated in place, so anyone holding the ShopGoodsData object sees
        // the new list. The list passed in is stored by reference.
        if (!shopGoodsDic.TryGetValue(id, out shopGoods))
        {
            shopGoods = new ShopGoodsData();
            shopGoods.id = (ushort)id;
            shopGoods.goods = goods;
            shopGoods.ends = endTime;
            shopGoodsDic[id] = shopGoods;
        }
        else
        {
            shopGoods.goods = goods;
            shopGoods.ends = endTime;
        }
        GameDispatcher.Dispatch(SHOP_GOODS_UPDATE, id);
    }

    public void UpdateShopGoodsBuyState(int id,int index)
    {
        if (shopGoodsDic == null)
        {
            return;
        }
        ShopGoodsData shopGoods;
        if (shopGoodsDic.TryGetValue(id, out shopGoods))
        {
            int length = shopGoods.goods.Count;
            for (int i = 0; i < length; i++)
            {
                // Matches on the index field sent by the server, not on list position. State 1
                // makes the list row show BuyIcon instead of BuyBtn. The event fires only when a
                // match is found.
                if (shopGoods.goods[i].index == index)
                {
                    shopGoods.goods[i].state = 1;
                    GameDispatcher.Dispatch(SHOP_GOODS_ITEM_UPDATE);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 设置已解锁皮肤列表
    /// </summary>
    /// <param name="mySkins"></param>
    public void SetMySkinsList(List<p_skin> mySkins)
    {
        // Keeps the caller's list, which DeleteMySkin and UpdateMySkin then change in place.
        _mySkins = mySkins;
        GameDispatcher.Dispatch("MYSKIN_LIST_CHANGE");
    }

    /// <summary>
    /// 删除皮肤
    /// </summary>
    /// <param name="id"></param>
    public void DeleteMySkin(int id)
    {
        if (_mySkins != null)
        {
            for (int i = 0; i < _mySkins.Count; i++)
            {
                if (_mySkins[i].id == id)
                {
                    _mySkins.RemoveAt(i);
                    GameDispatcher.Dispatch("MYSKIN_LIST_CHANGE");
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 皮肤数据有变，可能是新增也可能是修改
    /// </summary>
    /// <param name="skin"></param>
    public void UpdateMySkin(p_skin skin)
    {
        // Until the first skin list arrives, updates are dropped because there is no list to add
        // them to.
        if (_mySkins != null)
        {
            bool isNew = true;
            for (int i = 0; i < _mySkins.Count; i++)
            {
                if (_mySkins[i].id == skin.id)
                {
                    _mySkins[i] = skin;
                    isNew = false;
                    break;
                }
            }
            if (isNew)
            {
                _mySkins.Add(skin);
            }
            GameDispatcher.Dispatch("MYSKIN_LIST_CHANGE");
        }
    }

    /// <summary>
    /// 是否已经获得指定皮肤
    /// </summary>
    /// <param name="skinid"></param>
    /// <returns></returns>
    public bool HasSkin(int skinid)
    {
        // Skin id 0 always counts as owned here, while GetSkin returns null for it.
        if (skinid == 0)
            return true;
        if (_mySkins != null)
        {
            for (int i = 0; i < _mySkins.Count; i++)
            {
                if (_mySkins[i].id == skinid)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 通过皮肤ID获取皮肤信息
    /// </summary>
    /// <param name="skinid"></param>
    /// <returns></returns>
    /// <remarks>未获得的皮肤会返回null</remarks>
    public p_skin GetSkin(int skinid)
    {
        if (skinid == 0)
            return null;
        if (_mySkins != null)
        {
            for (int i = 0; i < _mySkins.Count; i++)
            {
                if (_mySkins[i].id == skinid)
                {
                    return _mySkins[i];
                }
            }
        }
        return null;
    }

    public bool IsShowTimeShop()
    {
        ShopGoodsData shopData = GetShopData(Singleton<ShopDataMgr>.Instance.TimeShopID);
        // The time shop is shown only while its end time is after systemTime and at least one item
        // still has state 0.
        if (shopData != null && shopData.ends > Global.Instance.systemTime && shopData.goods.Count > 0)
        {
            for (int i = 0; i < shopData.goods.Count; i++)
            {
                if (shopData.goods[i].state == 0)
                {
                    return true;
                }
            }
        }
        return false;

    }
}

/// <summary>
/// Goods list and end time for one shop, as received from the server; ends is compared with Global
/// systemTime.
/// </summary>
public class ShopGoodsData
{
    public ushort id;
    public List<p_shop_goods> goods = new List<p_shop_goods>();
    public uint ends;
}

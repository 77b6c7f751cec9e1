/*
 * Caches the player's boxes received from the server, together with the box and box-group config
 * tables, and answers lookups over them. The socket handlers replace, update or trim the box list,
 * and each change that takes effect raises BOX_LIST_UPDATE through GameDispatcher. The config
 * tables are read from binary data on the first lookup. List queries join each box's typeid to its
 * f_box row to filter by type. f_box and f_box_group define the binary row layouts, and
 * ConfigBoxData and ConfigBoxGroupData add a key to them. BoxGetData and UIBoxGetListItem carry
 * and render one reward from an opened box.
 */
using Engine;
using Game;
using System;
using System.Collections.Generic;
using System.Security;
using UnityEngine;
using UnityEngine.UI;
public class BoxDataMgr : Singleton<BoxDataMgr>
{
    /// <summary>
    /// Event name that listeners subscribe to for any change of the box list.
    /// </summary>
    public const string BOX_LIST_UPDATE = "BOX_LIST_UPDATE";

    /// <summary>
    /// SetBoxList stores the caller's list object instead of copying it, so this field and the
    /// caller then share one list.
    /// </summary>
    private List<p_box> mBoxs = new List<p_box>();
    /// <summary>
    /// Exposes the live cached list, not a copy, so changes made through it bypass BOX_LIST_UPDATE.
    /// </summary>
    public List<p_box> boxs
    {
        get { return mBoxs; }
    }


    /// <summary>
    /// 盒子静态配置数据
    /// </summary>

    private Dictionary<int, ConfigBoxData> boxConfigs; //f_box配置
    private Dictionary<int, ConfigBoxGroupData> boxGroupConfigs;
    /// <summary>
    /// Both tables are loaded together, guarded only by boxConfigs being null. Every lookup method
    /// calls this first.
    /// </summary>
    private void initConfig()
    {
        if (boxConfigs == null)
        {
            boxConfigs = XMLReader.ReadBinaryConfigs<int, ConfigBoxData>("f_box");
            boxGroupConfigs = XMLReader.ReadBinaryConfigs<int, ConfigBoxGroupData>("f_box_group");
        }
    }

    public ConfigBoxData GetBoxConfig(int id)
    {
        initConfig();
        ConfigBoxData config;
        // When the id is missing, an error is logged and config keeps its default null, which the
        // caller then receives.
        if (boxConfigs.TryGetValue(id, out config) == false)
        {
            GLogger.LogError(string.Format("f_box不存在id为{0}的配置", id));
        }

        return config;
    }

    public ConfigBoxGroupData GetBoxGroupConfig(int id)
    {
        initConfig();
        ConfigBoxGroupData config;
        // Same lookup against the group table; a missing id also yields null after logging.
        if (boxGroupConfigs.TryGetValue(id, out config) == false)
        {
            GLogger.LogError(string.Format("f_box不存在id为{0}的配置", id));
        }

        return config;
    }





    /// <summary>
    /// 根据盒子id拿倒盒子VO
    /// </summary>
    public p_box GetBoxVO(int id)
    {
        // Linear scan over the cached boxes. It returns the first box with a matching id, or null
        // when no cached box has that id.
        for (int i = 0; i < mBoxs.Count; i++)
        {
            if (mBoxs[i].id == id)
            {
                return mBoxs[i];
            }
        }
        return null;
    }
    public List<p_box> GetBoxList(UInt32 type)
    {

        // Builds a new list, in cache order, of the boxes whose f_box row has the given type, so
        // changing the result does not touch the cache. For example, with boxes whose types are
        // 20, 10 and 20, GetBoxList(20) returns the first and the third. Each box triggers a
        // config lookup, so every typeid is expected to exist in f_box.
        List<p_box> typelist = new List<p_box>();
        for (int i = 0; i < mBoxs.Count; i++)
        {
            ConfigBoxData data = GetBoxConfig(mBoxs[i].typeid);
            if (data.type == type)
            {
                typelist.Add(mBoxs[i]);
            }
        }
        return typelist;

    }

    //已解锁战力盒子
    public bool HasUnlockFightBox() { 
        // Returns true as soon as any box whose config type is 20 has state 0. An empty list
        // returns false.
        for (int i = 0; i < mBoxs.Count; i++)
        {
            ConfigBoxData data = GetBoxConfig(mBoxs[i].typeid);
            if (data.type == 20)
            {
                if (mBoxs[i].state == 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void SetBoxList(List<p_box> boxs)
    {
        // Swaps the reference and then notifies listeners once.
        this.mBoxs = boxs;
        GameDispatcher.Dispatch(BOX_LIST_UPDATE);
    }

    public void BoxUpdate(p_box box)
    {
        // Every entry with the same id is overwritten, because the loop does not stop at the first
        // match. When no entry matches, the box is appended. Listeners are notified in both cases.
        bool flag = false;
        for (int i = 0; i < mBoxs.Count; i++)
        {
            if (mBoxs[i].id == box.id)
            {
                mBoxs[i] = box;
                flag = true;
            }
        }
        if(flag==false)
        {
            mBoxs.Add(box);
        }
        GameDispatcher.Dispatch(BOX_LIST_UPDATE);
    }


    public void BoxDel(uint id)
    {
        for (int i = 0; i < mBoxs.Count; i++)
        {
            if (mBoxs[i].id == id)
            {
                // Only the first box with the id is removed, and the event is raised only when
                // something was removed. Breaking right after RemoveAt also stops the loop from
                // continuing over the shifted elements.
                mBoxs.RemoveAt(i);
                GameDispatcher.Dispatch(BOX_LIST_UPDATE);
                break;
            }
        }
    }
}
namespace Game
{
/// <summary>
/// One row of the f_box table. read and write handle the fields in the same fixed order after the
/// base fields, so any new field has to go at the same position in read, write and Reset, or rows
/// will be misread.
/// </summary>
public class f_box : m_base
{

    /// <summary>
    ///  配置ID
    /// </summary>
    public int id = 0;
    /// <summary>
    ///  名称
    /// </summary>
    public string name = "";
    /// <summary>
    ///  关联掉落组
    /// </summary>
    public int party = 0;
    /// <summary>
    ///  开启动画
    /// </summary>
    public string open_effect = "";
    /// <summary>
    ///  特效
    /// </summary>
    public string effect = "";
    /// <summary>
    ///  图标
    /// </summary>
    public string icon = "";
    /// <summary>
    ///  盒子产出
    /// </summary>
    public int type = 0;
    /// <summary>
    ///  关联礼包
    /// </summary>
    public string packet = "";
    /// <summary>
    ///  还原CD时间
    /// </summary>
    public int intvl = 0;
    /// <summary>
    ///  解锁物品
    /// </summary>
    public string coins = "";
    /// <summary>
    ///  tips说明显示
    /// </summary>
    public string desc = "";
    /// <summary>
    /// 提示
    /// </summary>
    public string bide = "";

    public override string get_name()
    {
        return "f_box";
    }
    public override void read(ByteArray _k_ss)
    {
        base.read(_k_ss);
        id = _k_ss.ReadInt();
        name = _k_ss.ReadString();
        party = _k_ss.ReadInt();
        open_effect = _k_ss.ReadString();
        effect = _k_ss.ReadString();
        icon = _k_ss.ReadString();
        // This is the value that GetBoxList and HasUnlockFightBox compare with.
        type = _k_ss.ReadInt();
        packet = _k_ss.ReadString();
        intvl = _k_ss.ReadInt();
        coins = _k_ss.ReadString();
        desc = _k_ss.ReadString();
        bide = _k_ss.ReadString();
    }
    public override void write(ByteArray _k_ss)
    {
        base.write(_k_ss);
        _k_ss.WriteInt(id);
        _k_ss.WriteString(name);
        _k_ss.WriteInt(party);
        _k_ss.WriteString(open_effect);
        _k_ss.WriteString(effect);
        _k_ss.WriteString(icon);
        _k_ss.WriteInt(type);
        _k_ss.WriteString(packet);
        _k_ss.WriteInt(intvl);
        _k_ss.WriteString(coins);
        _k_ss.WriteString(desc);
        _k_ss.WriteString(bide);
    }
    public override void Reset()
    {
        // Returns every field to the default given in its declaration.
        base.Reset();

        id = 0;
        name = "";
        party = 0;
        open_effect = "";
        effect = "";
        icon = "";
        type = 0;
        packet = "";
        intvl = 0;
        coins = "";
        desc = "";
        bide = "";

    }
}
}

/// <summary>
/// Supplies the row's id as its key, the same id that GetBoxConfig is asked for.
/// </summary>
public class ConfigBoxData : Game.f_box, IConfig<int>
{

    public int GetKey()
    {
        return id;
    }

}
namespace Game
{
/// <summary>
/// One row of the f_box_group table, with the same read and write ordering rule as f_box.
/// CheckOpenTip compares count with the number of boxes of a type.
/// </summary>
public class f_box_group : m_base
{

    /// <summary>
    ///  配置ID
    /// </summary>
    public int id = 0;
    /// <summary>
    ///  名称
    /// </summary>
    public string name = "";
    /// <summary>
    ///  组内宝箱个数
    /// </summary>
    public int count = 0;

    public override string get_name()
    {
        return "f_box_group";
    }
    public override void read(ByteArray _k_ss)
    {
        base.read(_k_ss);
        id = _k_ss.ReadInt();
        name = _k_ss.ReadString();
        count = _k_ss.ReadInt();
    }
    public override void write(ByteArray _k_ss)
    {
        base.write(_k_ss);
        _k_ss.WriteInt(id);
        _k_ss.WriteString(name);
        _k_ss.WriteInt(count);
    }
    public override void Reset()
    {
        base.Reset();

        id = 0;
        name = "";
        count = 0;

    }
}
}


/// <summary>
/// Keyed by the row id, matching the id that GetBoxGroupConfig is asked for.
/// </summary>
public class ConfigBoxGroupData : Game.f_box_group, IConfig<int>
{

    public int GetKey()
    {
        return id;
    }

}


/// <summary>
/// One reward shown after a box is opened. It holds the server item and, for changeable goods, the
/// sell string used for the extra reward display.
/// </summary>
public class BoxGetData
{

    public p_wilditem item;
    public string sell;
}

/// <summary>
/// Renderer for one BoxGetData in the reward grid of UIBoxGetPanel. It redraws whenever a
/// BoxGetData is assigned to data.
/// </summary>
public class UIBoxGetListItem : MonoBehaviour, IDataRenderer
{
    private Text NameText;
    private GUIGoodsItem UIGoodsItem;
    private ToolTipHandler goodsTipHandler;
    private GUIGoodsItem CoinTextItem;

    #region implement of IDataRender
    private BoxGetData _data;
    public object data
    {
        get { return _data; }
        set
        {
            // A null or wrong-typed value clears _data without redrawing, so the previous visuals
            // stay on screen.
            _data = value as BoxGetData;
            if (_data != null)
            {
                UpdateUI();
            }
        }
    }

    private int _index;
    public int index
    {
        get { return _index; }
        set { _index = value; }
    }

    private bool _selected;
    #endregion

    void Awake()
    {
        PropsProxy comp = GetComponent<PropsProxy>();
        // Awake adds fresh GUIGoodsItem and ToolTipHandler components to the prefab's children,
        // once per renderer instance.
        UIGoodsItem = comp.GetGameObject("UIGoodsItem").AddComponent<GUIGoodsItem>();
        NameText = comp.Get<Text>("NameText");
        CoinTextItem = comp.GetGameObject("UICoinTextItem").AddComponent<GUIGoodsItem>();
        CoinTextItem.ShowTip(true);
        goodsTipHandler = UIGoodsItem.gameObject.AddComponent<ToolTipHandler>();
        goodsTipHandler.type = typeof(ToolTipGoods);
    }

    void UpdateUI()
    {
        GoodsData goodsData;
        // Money items carry a coin type instead of a goods id. The coin's typeid is used to find
        // the goods shown.
        if (GameUtility.isMoney(_data.item.type))
        {
            CoinData coinData = Singleton<Global>.Instance.GetCoin(_data.item.type);
            goodsData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(coinData.typeid);
        }
        else
        {
            goodsData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(_data.item.typeid);
        }

        UIGoodsItem.SetIcon(goodsData.icon);
        UIGoodsItem.SetFrame(0);
        // The count is shown as "x" followed by the item's cnt, for example x3 for a cnt of 3.
        UIGoodsItem.SetNumStr("x" + _data.item.cnt);
        NameText.text = goodsData.name;
        goodsTipHandler.enabled = true;
        goodsTipHandler.args = goodsData;

        // The extra reward slot is hidden first, so a reused renderer does not keep the sell
        // display from a previous item.
        GameUtility.SetActiveSelf(CoinTextItem.gameObject, false);
        if (!string.IsNullOrEmpty(_data.sell))
        {
            // Only the first parsed entry is used. If its first field is a money type, the second
            // field is the count; otherwise the second field is a goods id and the third field is
            // the count.
            var rewardConditionList = ConditionUtil.ParseCondition(_data.sell);

            GameUtility.SetActiveSelf(CoinTextItem.gameObject, true);
            CoinTextItem.SetFrame(0);
            if (GameUtility.isMoney(uint.Parse(rewardConditionList[0][0])))
            {
                CoinData coinData = Singleton<Global>.Instance.GetCoin(uint.Parse(rewardConditionList[0][0]));
                goodsData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(coinData.typeid);
                CoinTextItem.data = goodsData;
                CoinTextItem.SetIcon(goodsData.icon);
                CoinTextItem.SetNumStr("x" + rewardConditionList[0][1]);
            }
            else
            {
                goodsData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(int.Parse(rewardConditionList[0][1]));
                CoinTextItem.data = goodsData;
                CoinTextItem.SetIcon(goodsData.icon);
                CoinTextItem.SetNumStr("x" + rewardConditionList[0][2]);
            }
        }
    }

    public void SetSelected(bool value)
    {
        _selected = value;
    }
}

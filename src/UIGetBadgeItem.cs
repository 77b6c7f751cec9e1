/*
 * Renders one received item as a name and an icon looked up from its typeid.
 */
using Engine;
using Game;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIGetBadgeItem : MonoBehaviour, IDataRenderer
{
    private Text ItemText;
    private GUIGoodsItem UIGoodsItem;

    #region implement of IDataRender
    private p_wilditem _data;
    public object data
    {
        get { return _data; }
        set
        {
            _data = value as p_wilditem;
            UpdateUI();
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
        ItemText = comp.Get<Text>("ItemText");
        UIGoodsItem = comp.GetGameObject("UIGoodsItem").AddComponent<GUIGoodsItem>();
        // The tooltip is switched on through the goods item itself rather than through a separate
        // ToolTipHandler.
        UIGoodsItem.ShowTip(true);
    }

    void UpdateUI()
    {
        var goodsData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(_data.typeid);
        // When no goods matches the typeid, the name is blank, but the icon and the goods data
        // keep whatever an earlier assignment set.
        ItemText.text = goodsData != null ? goodsData.name : "";
        UIGoodsItem.SetNum(0);
        if (goodsData != null)
        {
            UIGoodsItem.data = goodsData;
            UIGoodsItem.SetIcon(goodsData.icon);
        }
    }

    public void SetSelected(bool value) {
        _selected = value;
    }
}

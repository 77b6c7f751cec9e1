/*
 * Renders one reward cell in UIGoodsGainPanel's list. Assigning data casts it to p_wilditem and
 * redraws the cell at once.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UIGoodsGainItem : MonoBehaviour, IDataRenderer
{
    private Text ItemText;
    private GUIGoodsItem UIGoodsItem;
    private p_wilditem _data;
    private int _index;
    private bool _selected;

    void Awake()
    {
        PropsProxy ui = GetComponent<PropsProxy>();
        ItemText = ui.Get<Text>("ItemText");
        UIGoodsItem = ui.GetGameObject("UIGoodsItem").AddComponent<GUIGoodsItem>();
        UIGoodsItem.ShowTip(true);
    }

    void UpdateUI()
    {
        GoodsData gData;
        // For the listed type codes, the name comes from the goods table and the count is drawn on
        // the icon. Any other type is looked up as a currency through GetCoin, and its count is
        // shown as "x{cnt}" text.
        if (_data.type == 5 || _data.type == 18 || _data.type == 17 || _data.type == 15)//物品或徽章
        {
            gData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(_data.typeid);
            ItemText.text = gData.name;
            UIGoodsItem.SetNum(_data.cnt);
        }
        else
        {
            var coin = Singleton<Global>.Instance.GetCoin(_data.type);
            gData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(coin.typeid);
            ItemText.text = string.Format("x{0}", _data.cnt);
            UIGoodsItem.SetNum(0);
        }
        if (gData != null)
        {
            UIGoodsItem.data = gData;
            UIGoodsItem.SetIcon(gData.icon);
            UIGoodsItem.SetFrame(gData.color);
        }
        // Reads the panel's static gridType when the cell is drawn. In two-row mode the text is
        // hidden and the count is always drawn on the icon.
        if (UIGoodsGainPanel.gridType == 0)
        {
            GameUtility.SetActiveSelf(ItemText.gameObject, true);
        }
        else
        {
            GameUtility.SetActiveSelf(ItemText.gameObject, false);
            UIGoodsItem.SetNum(_data.cnt);
        }
        
    }

    #region IDataRenderer

    public object data
    {
        get
        {
            return _data;
        }
        set
        {
            _data = value as p_wilditem;
            UpdateUI();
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

    /// <summary>
    /// Only stores the flag; the cell does not show any highlight.
    /// </summary>
    public void SetSelected(bool value)
    {
        _selected = value;
    }

    #endregion
}

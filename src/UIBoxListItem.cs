/*
 * Renders one entry of the box panel's list from a string array. Index 0 is a goods id used for
 * the icon and the tooltip, and indexes 1 and 2 are shown as a range. The bar sprite depends on
 * the static UIBoxPanel.typeid, not on the entry.
 */
using Engine;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UIBoxListItem : MonoBehaviour, IDataRenderer
{
    private Text NumText;
    private GUIGoodsItem UIGoodsItem;
    private ToolTipHandler goodsTipHandler;
    private GUIChangeSpriteImage Bar;

    #region implement of IDataRender
    private string[] _data;
    public object data
    {
        get { return _data; }
        set
        {
            // Values that are not string arrays are not drawn, and the previous visuals remain.
            _data = value as string[];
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
        UIGoodsItem = comp.GetGameObject("UIGoodsItem").AddComponent<GUIGoodsItem>();
        NumText = comp.Get<Text>("NumText");
        Bar = comp.Get<GUIChangeSpriteImage>("Bar");
        goodsTipHandler = UIGoodsItem.gameObject.AddComponent<ToolTipHandler>();
        goodsTipHandler.type = typeof(ToolTipGoods);
    }

    void UpdateUI()
    {
        // int.Parse throws when the first field is not numeric.
        var BGData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(int.Parse(_data[0]));
        UIGoodsItem.SetIcon(BGData.icon);
        UIGoodsItem.SetFrame(0);
        UIGoodsItem.SetNum(0);
        // For an entry whose second and third fields are "1" and "3", the text reads 1～3.
        NumText.text = string.Format("{0}～{1}", _data[1],_data[2]);
        goodsTipHandler.enabled = true;
        goodsTipHandler.args = BGData;
        if (Bar != null)
        {
            // Three typeid values select the sprites "1", "2" and "3". Any other value leaves the
            // sprite unchanged, which on a reused renderer is the previous one. SetNativeSize then
            // resizes the bar to the current sprite.
            if (UIBoxPanel.typeid == 21002)
            {
                Bar.SetSprite("1");
            }
            else if (UIBoxPanel.typeid == 21003)
            {
                Bar.SetSprite("2");
            }
            else if (UIBoxPanel.typeid == 21004)
            {
                Bar.SetSprite("3");
            }
            Bar.SetNativeSize();
        }
    }

    public void SetSelected(bool value)
    {
        _selected = value;
    }
}

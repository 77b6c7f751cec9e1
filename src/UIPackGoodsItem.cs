/*
 * Renders one cell of the pack grid. A p_item with id 0 is an empty placeholder slot and is drawn
 * blank; any other item has its goods data looked up and its count, icon and frame shown.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UIPackGoodsItem : MonoBehaviour, IDataRenderer
{
    private GUIGoodsItem mUIGoodsItem;
    private GoodsData goodsData;
    private Image SelectedIcon;
    private p_item _data;
    private int _index;
    private bool _selected;

    void Awake()
    {
        PropsProxy ui = GetComponent<PropsProxy>();
        mUIGoodsItem = ui.GetGameObject("UIGoodsItem").AddComponent<GUIGoodsItem>();
        SelectedIcon = ui.Get<Image>("SelectedIcon");
    }

    void UpdateUI()
    {
        mUIGoodsItem.SetNum(_data.cnt);
        mUIGoodsItem.SetIcon(goodsData.icon);
        mUIGoodsItem.SetFrame(goodsData.color);
        UpdateSelected();
    }

    void UpdateSelected()
    {
        GameUtility.SetActiveSelf(SelectedIcon.gameObject, _selected);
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
            _data = value as p_item;
            // Placeholder path: clears the selection and draws a blank icon with a fixed frame
            // value. It returns before the goods lookup.
            if (_data.id == 0)
            {
                _selected = false;
                mUIGoodsItem.SetNum(0);
                mUIGoodsItem.SetIcon(string.Empty);
                mUIGoodsItem.SetFrame(99);
                UpdateSelected();
                return;
            }
            // Cached here so that UpdateUI can read icon and color.
            goodsData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(_data.typeid);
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
    /// Unlike the data setter, this shows the selection change at once.
    /// </summary>
    public void SetSelected(bool value)
    {
        _selected = value;
        UpdateSelected();
    }

    #endregion
}

/*
 * Renders one attached reward, a p_wilditem, as a list cell with an icon, a tooltip and a count.
 * Awake builds the icon and tooltip components, and assigning data redraws the cell.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

public class UIAppendixItem : MonoBehaviour, IDataRenderer
{
    private GUIGoodsItem mIcon;
    private Text mNumText;

    ToolTipHandler goodsTipHandler;

    Game.p_wilditem _data;

    int _index;

    void Awake()
    {
        var props = GetComponent<PropsProxy>();
        mIcon = props.GetGameObject("Icon").AddComponent<GUIGoodsItem>();
        goodsTipHandler = mIcon.gameObject.AddComponent<ToolTipHandler>();
        goodsTipHandler.type = typeof(ToolTipGoods);
        mNumText = props.Get<Text>("NumText");
    }

    private void UpdateUI()
    {
        // The goods id is derived from the item's type and typeid. When no goods data matches, the
        // tooltip is disabled and the icon keeps what it showed before. Example: cnt 5 shows "x5".
        GoodsData data = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(ConditionUtil.GetCondtionTypeId(_data.type, _data.typeid));
        if (data != null)
        {
            goodsTipHandler.enabled = true;
            goodsTipHandler.args = data;
            mIcon.SetIcon(data.icon);
        }
        else
        {
            goodsTipHandler.enabled = false;
        }
        mNumText.text = string.Format("x{0}", _data.cnt);
    }

    public object data
    {
        get
        {
            return _data;
        }

        set
        {
            // Assigning data redraws at once, so Awake must already have run.
            _data = value as Game.p_wilditem;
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

    public void SetSelected(bool value)
    {

    }
}

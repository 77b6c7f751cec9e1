/*
 * Shows one pack badge item offered for a slot, with its icon, attribute text and remaining count.
 * Assigning data resolves its GoodsData by typeid before UpdateUI runs. The count is the item
 * count minus copies already used in the current set. The isMyItem flag hides the count and makes
 * the OK button do nothing. Otherwise, OK dispatches SLINE_BADGE_SET_CLICK with the item id as
 * uint.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISlineSoltBadgeItem : MonoBehaviour, IDataRenderer
{
    private GUIGoodsItem UIGoodsItem;
    private Text AttrText;
    private Button OKBtn;
    /// <summary>
    /// Set this before assigning data, because UpdateUI reads it during that assignment.
    /// </summary>
    public bool isMyItem = false;

    private Game.p_item _data;
    private GoodsData good;
    public object data
    {
        get
        {
            return _data;
        }

        set
        {
            _data = value as Game.p_item;
            // good is null exactly when the data is null, which the null check in UpdateUI relies
            // on.
            good = _data != null ? Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(_data.typeid) : null;
            UpdateUI();
        }
    }

    private int _index;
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

    protected bool _selected = false;

    private void Awake()
    {
        PropsProxy pp = GetComponent<PropsProxy>();
        UIGoodsItem = pp.GetGameObject("UIGoodsItem").AddComponent<GUIGoodsItem>();
        AttrText = pp.Get<Text>("AttrText");
        OKBtn = pp.Get<Button>("OKBtn");
        OKBtn.AddListener(OnOKBtnClick);

    }

    private void OnOKBtnClick()
    {
        if (!isMyItem)
        {
            GameDispatcher.Dispatch("SLINE_BADGE_SET_CLICK", (uint)_data.id);
        }
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    private void UpdateUI()
    {
        if (_data != null)
        {
            UIGoodsItem.SetIcon(good.icon);
            if (isMyItem)
            {
                UIGoodsItem.SetNumStr(string.Empty);
            }
            else
            {
                // For example, 3 owned with 1 used in CurrentSet shows "x2".
                UIGoodsItem.SetNumStr(string.Format("x{0}", _data.cnt - Singleton<SlineDataMgr>.Instance.BadgeUesdInSetCount(Singleton<SlineDataMgr>.Instance.CurrentSet, _data.id)));
            }
            AttrText.text = good.attrDesc;
        }
    }

    private void OnSlineBtnClick()
    {
        if (_data != null)
        {
        }

    }
    public void SetSelected(bool value)
    {
        _selected = value;
    }

    private void OnSlineUpdate()
    {
        UpdateUI();
    }
}

/*
 * Shows one badge slot of a sline as a list cell: whether the slot is unlocked, which badge the
 * current set puts in it, or a lock or unlock hint. Assigning data runs UpdateUI, which compares
 * the sline's intensify level from SlineDataMgr with the slot's intensify threshold and picks one
 * of those looks. Assigning index moves LayoutItem under the left or right anchor. Awake must run
 * first, because both setters use the references it fetches through PropsProxy. Clicking an
 * unlocked slot dispatches SLINE_BADGE_ITEM_CLICK with this cell as the argument.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISlineListBadgeItem : MonoBehaviour, IDataRenderer
{
    private GUIGoodsItem UIGoodsItem;
    private Image LockIcon;
    private Text LockText;
    private GameObject LeftItem;
    private GameObject RightItem;
    private GameObject LayoutItem;
    private Button BadgeButton;
    private GameObject SelectBG;

    private SlineListBadgeItemData _data;
    /// <summary>
    /// The setter casts with as, so a value of any other type stores null, and UpdateUI then
    /// changes nothing, leaving the previous visuals in place.
    /// </summary>
    public object data
    {
        get
        {
            return _data;
        }

        set
        {
            _data = value as SlineListBadgeItemData;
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
            // Parity picks the anchor: index 4 puts LayoutItem under LeftItem and index 3 under
            // RightItem. Resetting localPosition makes it sit exactly on the new parent.
            if (_index % 2 == 0)
            {
                GameUtility.AddChild(LayoutItem, LeftItem);
                LayoutItem.transform.localPosition = Vector3.zero;
            }
            else
            {
                GameUtility.AddChild(LayoutItem, RightItem);
                LayoutItem.transform.localPosition = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// The flag outlives data changes, so UpdateUI can apply it again to a reused cell.
    /// </summary>
    protected bool _selected = false;

    private void Awake()
    {
        PropsProxy pp = GetComponent<PropsProxy>();
        // The goods widget is added at runtime to the child object, with its count and frame
        // zeroed so that only the icon shows.
        UIGoodsItem = pp.GetGameObject("UIGoodsItem").AddComponent<GUIGoodsItem>();
        UIGoodsItem.SetNum(0);
        UIGoodsItem.SetFrame(0);
        LockIcon = pp.Get<Image>("LockIcon");
        LockText = pp.Get<Text>("LockText");
        RightItem = pp.GetGameObject("RightItem");
        LeftItem = pp.GetGameObject("LeftItem");
        LayoutItem = pp.GetGameObject("LayoutItem");
        SelectBG = pp.GetGameObject("SelectBG");
        BadgeButton = pp.Get<Button>("BadgeButton");
        BadgeButton.AddListener(OnBadgeBtnClick);
    }

    private void OnBadgeBtnClick()
    {
        if (_data != null)
        {
            // This is the same unlock test as UpdateUI, so a locked slot ignores clicks. For
            // example, level 2 against a threshold of 3 dispatches nothing.
            int lv = Singleton<SlineDataMgr>.Instance.GetIntensifyLv(_data.sline);
            if (lv >= _data.slot.intensify)
            {
                GameDispatcher.Dispatch("SLINE_BADGE_ITEM_CLICK", this);
            }
        }
    }

    public void SetSelected(bool value)
    {
        _selected = value;
        GameUtility.SetActiveSelf(SelectBG, value);
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    private void UpdateUI()
    {
        if (_data != null)
        {
            SetSelected(_selected);

            int lv = Singleton<SlineDataMgr>.Instance.GetIntensifyLv(_data.sline);
            // The slot counts as unlocked once the sline's intensify level reaches the slot's
            // intensify value.
            if (lv >= _data.slot.intensify)
            {
                GameUtility.SetActiveSelf(LockIcon.gameObject, false);
                LockText.text = string.Empty;

                // The badge is looked up in CurrentSet, and 0 means the slot is empty. A nonzero
                // value is resolved through the pack item's typeid to GoodsData for the icon.
                uint badgeTypeID = Singleton<SlineDataMgr>.Instance.GetBadgeInSolt(Singleton<SlineDataMgr>.Instance.CurrentSet, _data.sline, _data.slot.id);
                if (badgeTypeID == 0)
                {
                    UIGoodsItem.SetIcon(string.Empty);
                }
                else
                {
                    GoodsData gd = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(Singleton<PackDataMgr>.Instance.GetGoodsById(badgeTypeID).typeid);
                    UIGoodsItem.SetIcon(gd.icon);
                }
            }
            else
            {
                UIGoodsItem.SetIcon(string.Empty);

                // Only the slot that GetNextOpenSlot names shows the requirement text. For
                // example, with threshold 5 it shows "+5" and the unlock label, while the other
                // locked slots show the lock icon. When the result is 0, level 0 shows the lock
                // icon but a higher level hides both the icon and the text.
                if (lv == 0)
                {
                    int openSolt = Singleton<SlineDataMgr>.Instance.GetNextOpenSlot(_data.sline);
                    if (openSolt == 0)
                    {
                        LockText.text = string.Empty;
                        GameUtility.SetActiveSelf(LockIcon.gameObject, true);
                    }
                    else if (openSolt == _data.slot.id)
                    {
                        LockText.text = string.Format("+{0}\n开启", _data.slot.intensify);
                        GameUtility.SetActiveSelf(LockIcon.gameObject, false);
                    }
                    else
                    {
                        LockText.text = string.Empty;
                        GameUtility.SetActiveSelf(LockIcon.gameObject, true);
                    }
                }
                else
                {
                    int openSolt = Singleton<SlineDataMgr>.Instance.GetNextOpenSlot(_data.sline);
                    if (openSolt == 0)
                    {
                        GameUtility.SetActiveSelf(LockIcon.gameObject, false);
                        LockText.text = string.Empty;
                    }
                    else if (openSolt == _data.slot.id)
                    {
                        LockText.text = string.Format("+{0}\n开启", _data.slot.intensify);
                        GameUtility.SetActiveSelf(LockIcon.gameObject, false);
                    }
                    else
                    {
                        LockText.text = string.Empty;
                        GameUtility.SetActiveSelf(LockIcon.gameObject, true);
                    }
                }
            }
        }
    }
}

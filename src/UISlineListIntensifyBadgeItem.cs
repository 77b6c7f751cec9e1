/*
 * Shows a badge slot without click, selection or left/right placement. Assigning data runs
 * UpdateUI, which compares the sline's intensify level with the slot's threshold. An unlocked slot
 * shows the badge icon from the current set. A locked slot shows either the unlock hint with
 * LockItem, only when it is the next slot to open, or the lock icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISlineListIntensifyBadgeItem : MonoBehaviour, IDataRenderer
{
    private GUIGoodsItem UIGoodsItem;
    private Image LockIcon;
    private Text LockText;
    private GameObject LockItem;
    /// <summary>
    /// The cast leaves null for any other type, and UpdateUI then does nothing.
    /// </summary>
    private SlineListBadgeItemData _data;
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
            // The index is only stored; it has no effect on layout here.
            _index = value;
        }
    }

    protected bool _selected = false;

    private void Awake()
    {
        PropsProxy pp = GetComponent<PropsProxy>();
        UIGoodsItem = pp.GetGameObject("UIGoodsItem").AddComponent<GUIGoodsItem>();
        UIGoodsItem.SetNum(0);
        UIGoodsItem.SetFrame(0);
        LockIcon = pp.Get<Image>("LockIcon");
        LockText = pp.Get<Text>("LockText");
        // Awake must run before data is assigned, since UpdateUI uses these references.
        LockItem = pp.GetGameObject("LockItem");

    }

    /// <summary>
    /// Only the flag is recorded; no visual depends on it.
    /// </summary>
    public void SetSelected(bool value)
    {
        _selected = value;
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    private void UpdateUI()
    {
        if (_data != null)
        {
            int lv = Singleton<SlineDataMgr>.Instance.GetIntensifyLv(_data.sline);
            if (lv >= _data.slot.intensify)
            {
                GameUtility.SetActiveSelf(LockIcon.gameObject, false);
                // LockItem is hidden here so a reused cell that was earlier the next slot to open
                // loses its hint.
                GameUtility.SetActiveSelf(LockItem, false);
                LockText.text = string.Empty;

                // A badge id of 0 means the current set has nothing in this slot, so the icon is
                // cleared.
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

                // A result of 0 hides every lock visual. A match with this slot's id shows
                // "+threshold" text plus LockItem. Any other slot shows only the lock icon.
                int openSolt = Singleton<SlineDataMgr>.Instance.GetNextOpenSlot(_data.sline);
                if (openSolt == 0)
                {
                    GameUtility.SetActiveSelf(LockIcon.gameObject, false);
                    LockText.text = string.Empty;
                    GameUtility.SetActiveSelf(LockItem, false);
                }
                else if (openSolt == _data.slot.id)
                {
                    LockText.text = string.Format("+{0}\n开启", _data.slot.intensify);
                    GameUtility.SetActiveSelf(LockIcon.gameObject, false);
                    GameUtility.SetActiveSelf(LockItem, true);
                }
                else
                {
                    LockText.text = string.Empty;
                    GameUtility.SetActiveSelf(LockIcon.gameObject, true);
                    GameUtility.SetActiveSelf(LockItem, false);
                }
            }
        }
    }
}

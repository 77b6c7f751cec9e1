/*
 * Grid row renderer for one NoticeData entry in the notice panel's list. Setting data fills the
 * title and icon, reapplies the selection look, and registers the Point object with HotPointMgr
 * under a key chosen by notice id. Ordinary notices remove that registration instead. SetSelected
 * switches the background sprite and title colour between the selected and normal looks.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

public class UINoticeListItem : MonoBehaviour, IDataRenderer
{
    private GUIChangeSpriteImage mBg;
    private GUIIcon mIcon;
    private Image mPoint;
    private Text mTitleText;
    private NoticeData _data;
    private int _index;
    private bool _selected;

    /// <summary>
    /// Title colours given as 0–255 RGB values divided by 255.
    /// </summary>
    private static Color selectedColor = new Color(193 / 255f, 143 / 255f, 43 / 255f);
    private static Color normalColor = new Color(91 / 255f, 143 / 255f, 167 / 255f);

    void Awake()
    {
        PropsProxy pp = GetComponent<PropsProxy>();
        mTitleText = pp.Get<Text>("TitleText");
        // The sprite switcher is on the row object itself, not on a child.
        mBg = GetComponent<GUIChangeSpriteImage>();
        mIcon = pp.GetGameObject("Icon").AddComponent<GUIIcon>();
        mPoint = pp.Get<Image>("Point");

        // Point starts hidden; only rows whose id matches a special notice register it with
        // HotPointMgr.
        GameUtility.SetActiveSelf(mPoint.gameObject, false);
    }

    public object data
    {
        get
        {
            return _data;
        }
        set
        {
            _data = value as NoticeData;
            if (_data != null)
            {
                mTitleText.text = _data.name;
                // Reapplies the stored selection so the look matches _selected even if SetSelected
                // ran before this data arrived.
                UpdateSelected();
                mIcon.Load(AssetBundleURL.GetNoticeIcon(_data.icon));

                // Both seven-day ids share the NOTICE_GROUP_LOGIN_SEVEN key. RACE_ID and CODE_ID
                // have no key and fall through to the removal branch.
                if (_data.id == NoticeController.LOGIN_AWARD_ID)
                {
                    Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.NOTICE_GROUP, HotPointMgr.NOTICE_GROUP_LOGIN_AWARD, mPoint.gameObject);
                }
                else if (_data.id == NoticeController.PUZZIE_ID)
                {
                    Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.NOTICE_GROUP, HotPointMgr.NOTICE_GROUP_PUZZIE_AWARD, mPoint.gameObject);
                }
                else if (_data.id == NoticeController.LOGIN_SEVEN_ID)
                {
                    Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.NOTICE_GROUP, HotPointMgr.NOTICE_GROUP_LOGIN_SEVEN, mPoint.gameObject);
                }
                else if (_data.id == NoticeController.LOGIN_SEVEN_ID_II)
                {
                    Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.NOTICE_GROUP, HotPointMgr.NOTICE_GROUP_LOGIN_SEVEN, mPoint.gameObject);
                }
                else if (_data.id == NoticeController.DRAGONDAYS_ID)
                {
                    Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.NOTICE_GROUP, HotPointMgr.NOTICE_GROUP_DRAGON, mPoint.gameObject);
                }
                else
                {
                    // Removing the registration here stops a row that earlier held a special entry
                    // from keeping it.
                    Singleton<HotPointMgr>.Instance.RemoveHotPoint(mPoint.gameObject);
                }
            }
        }
    }

    void UpdateSelected()
    {
        if (_selected)
        {
            mBg.SetSprite("selected");
            mTitleText.color = selectedColor;
        }
        else
        {
            mBg.SetSprite("normal");
            mTitleText.color = normalColor;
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
        _selected = value;
        UpdateSelected();
    }
}

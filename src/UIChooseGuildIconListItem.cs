/*
 * Renders one emblem table entry as a cell in an emblem picker. Awake finds the highlight, in-use
 * and lock objects through PropsProxy and adds a GUIIcon to the image. Assigning data loads the
 * sprite from the path for the entry's part type and refreshes the markers. While enabled, the
 * cell listens for local emblem and guild info changes so that the in-use marker follows
 * GuildDataMgr.IsGuildIconUse, and SetSelected drives the highlight.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UIChooseGuildIconListItem : MonoBehaviour, IDataRenderer
{
    private GameObject mSelectedBg;
    private GameObject mCurrentUse;
    private GameObject mLock;

    private GUIIcon mHeadBorderImage;

    ConfigGuildIcon _data;

    int _index;
    bool _selected;

    /// <summary>
    /// Listeners are added on enable and removed on disable, so hidden cells receive no updates.
    /// </summary>
    void OnEnable()
    {
        GameDispatcher.AddEventListener(GuildDataMgr.GUILD_LOCAL_ICON_UPDATE, OnFeatureUsedChange);
        GameDispatcher.AddEventListener(GuildDataMgr.GUILD_INFO_UPDATE, OnFeatureUsedChange);
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener(GuildDataMgr.GUILD_LOCAL_ICON_UPDATE, OnFeatureUsedChange);
        GameDispatcher.RemoveEventListener(GuildDataMgr.GUILD_INFO_UPDATE, OnFeatureUsedChange);
    }

    private void OnFeatureDataUpdate(ConfigFeatureData featureData)
    {
        UpdateUI();
    }

    private void OnFeatureUsedChange()
    {
        UpdateUI();
    }

    void Awake()
    {
        PropsProxy pp = gameObject.GetComponent<PropsProxy>();
       
        mSelectedBg = pp.GetGameObject("SelectedIcon");
        mLock = pp.GetGameObject("LockIcon");
        mCurrentUse = pp.GetGameObject("CurrentUse");

        // Created once here, before any data is assigned, because the data setter loads images
        // through it.
        mHeadBorderImage = pp.Get<Image>("Icon").gameObject.AddComponent<GUIIcon>();
        mHeadBorderImage.IsNativeSize = false;
        mHeadBorderImage.keepAspect = true;
    }

    private void UpdateUI()
    {
        if (_selected)
        {
            GameUtility.SetActiveSelf(mSelectedBg.gameObject, true);
        }
        else
        {
            GameUtility.SetActiveSelf(mSelectedBg.gameObject, false);
        }

        if (Singleton<GuildDataMgr>.Instance.IsGuildIconUse(_data.id))
        {
            GameUtility.SetActiveSelf(mCurrentUse.gameObject, true);
        }
        else
        {
            GameUtility.SetActiveSelf(mCurrentUse.gameObject, false);
        }

        // The lock marker is always hidden.
        GameUtility.SetActiveSelf(mLock.gameObject, false);

    }

    public object data
    {
        get
        {
            return _data;
        }
        set 
        {
            // A value that is not a ConfigGuildIcon leaves _data null and skips loading and
            // refresh; the getter then returns null.
            _data = value as ConfigGuildIcon;
            if (_data != null)
            {
                // A type outside the three parts loads no image but still refreshes the markers.
                if (_data.type == (int)guild_icon_type.border)
                {
                    mHeadBorderImage.Load(AssetBundleURL.GetGuildHeadBorder(_data.icon + ""));
                }
                else if (_data.type == (int)guild_icon_type.board)
                {
                    mHeadBorderImage.Load(AssetBundleURL.GetGuildHeadBGIcon(_data.icon + ""));
                }
                else if (_data.type == (int)guild_icon_type.shield_badge)
                {
                    mHeadBorderImage.Load(AssetBundleURL.GetGuildHeadIcon(_data.icon + ""));
                }
                UpdateUI();
            }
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
        UpdateUI();
    }
}

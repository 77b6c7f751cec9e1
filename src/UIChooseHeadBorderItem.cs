/*
 * Shows one head border choice in a list. Awake finds the selected, locked and in-use markers
 * through PropsProxy and adds a GUIIcon to the icon. Setting data loads that border's image and
 * refreshes the markers. While enabled, the item also listens for feature-update and used-feature
 * events and refreshes on each, so ownership and in-use state stay current.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 头像边框项
/// </summary>
public class UIChooseHeadBorderItem : MonoBehaviour, IDataRenderer
{
    private GameObject mSelectedBg;
    private GameObject mCurrentUse;
    private GameObject mLock;

    private GUIIcon mHeadBorderImage;
    private ConfigFeatureData _data;
    private int _index;

    private bool _selected;

    void OnEnable()
    {
        GameDispatcher.AddEventListener<ConfigFeatureData>("FEATURES_IMTE_UPDATE", OnFeatureDataUpdate);
        GameDispatcher.AddEventListener("FEATURE_USED_CHANGE", OnFeatureUsedChange);
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener<ConfigFeatureData>("FEATURES_IMTE_UPDATE", OnFeatureDataUpdate);
        GameDispatcher.RemoveEventListener("FEATURE_USED_CHANGE", OnFeatureUsedChange);
    }

    void OnFeatureDataUpdate(ConfigFeatureData featureData)
    {
        UpdateUI();
    }

    void OnFeatureUsedChange()
    {
        UpdateUI();
    }

    void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();
        mSelectedBg = proxy.GetGameObject("SelectedIcon");
        mLock = proxy.GetGameObject("LockIcon");
        mCurrentUse = proxy.GetGameObject("CurrentUse");

        mHeadBorderImage = proxy.Get<Image>("Icon").gameObject.AddComponent<GUIIcon>();
        mHeadBorderImage.IsNativeSize = false;
        // keepAspect is on and native size is off, so the border fits its slot without distortion.
        mHeadBorderImage.keepAspect = true;
    }

    /// <summary>
    /// Reads _data, so it expects a non-null data value to have been set; the lock marker shows
    /// whenever FeatureDataMgr does not report the feature as owned.
    /// </summary>
    void UpdateUI()
    {
        //选中
        if (_selected)
        {
            GameUtility.SetActiveSelf(mSelectedBg.gameObject, true);
        }
        else
        {
            GameUtility.SetActiveSelf(mSelectedBg.gameObject, false);
        }

        //锁定
        if (Singleton<FeatureDataMgr>.Instance.HasFeature(_data.id))
        {
            GameUtility.SetActiveSelf(mLock.gameObject, false);
        }
        else
        {
            GameUtility.SetActiveSelf(mLock.gameObject, true);
        }

        //使用中
        if (Singleton<FeatureDataMgr>.Instance.IsCurrentUseFeature(_data.id, _data.type))
        {
            GameUtility.SetActiveSelf(mCurrentUse.gameObject, true);
        }
        else
        {
            GameUtility.SetActiveSelf(mCurrentUse.gameObject, false);
        }
    }

    #region IDataRenderer interface
    public object data
    {
        get
        {
            return _data;
        }
        set
        {
            // A value that is not a ConfigFeatureData leaves _data null and skips the load and
            // refresh.
            _data = value as ConfigFeatureData;
            if (_data != null)
            {
                mHeadBorderImage.Load(AssetBundleURL.GetHeaderBorder(_data.id.ToString()));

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
    #endregion

    public void SetSelected(bool value)
    {
        _selected = value;

        UpdateUI();
    }
}

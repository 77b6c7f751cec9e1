/*
 * Shows one system head icon for a career. Setting data stores a SystemHeadIconData, loads the
 * head icon named by its carrer value, and sets the icon's enabled flag from
 * RoleDataMgr.IsLockCarrer.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemHeadIconData
{
    public byte carrer;
}

/// <summary>
/// 系统头像项
/// </summary>
public class UIHeadIconListItem : MonoBehaviour,IDataRenderer
{
    private GUIIcon iconImage;
    private Image image;

    //数据
    private SystemHeadIconData _data;
    private int _index;

    void Awake()
    {
        image = transform.FindChild("Icon").GetComponent<Image>();
        iconImage = image.gameObject.AddComponent<GUIIcon>();
        iconImage.IsNativeSize = false;
    }

    void UpdateUI()
    {
        iconImage.Load(AssetBundleURL.GetHeadIcon(_data.carrer.ToString()));
        //是否锁定头像
        iconImage.enabled = Singleton<RoleDataMgr>.Instance.IsLockCarrer(_data.carrer);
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
            // UpdateUI runs even when the cast fails and reads _data.carrer, so callers must pass
            // a SystemHeadIconData.
            _data = value as SystemHeadIconData;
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
    #endregion

    /// <summary>
    /// Selection state has no effect on this item.
    /// </summary>
    public void SetSelected(bool value)
    {
    }
}

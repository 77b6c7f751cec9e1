/*
 * Renders one row of the settle info list, showing the icon and name of a ConfigFightMsg. The icon
 * comes from the same fight-settle atlas bundle the kill icons use.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Game;

public class UISettleInfoItem : MonoBehaviour, IDataRenderer
{
    private GUIAltasIcon Icon;
    private Text InfoText;
    private object _data;
    private int _index;
    private bool _selected;

    void Awake()
    {
        PropsProxy proxy = this.GetComponent<PropsProxy>();
        Icon = proxy.GetGameObject("Icon").AddComponent<GUIAltasIcon>();
        Icon.assetbundleUrl = AssetBundleURL.FIGHT_SETTLE_ICON_PATH;
        InfoText = proxy.Get<Text>("InfoText");
    }

    void UpdateUI()
    {
        // The setter lets only ConfigFightMsg values through, so this cast does not yield null
        // here.
        ConfigFightMsg cfm = _data as ConfigFightMsg;
        Icon.SetIcon(cfm.icon);
        InfoText.text = cfm.name;
    }

    public object data
    {
        get
        {
            return _data;
        }
        set
        {
            // A value that is not a ConfigFightMsg is stored as null and skips the refresh, so the
            // row keeps its earlier content.
            _data = value as ConfigFightMsg;
            if (_data != null)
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
        _selected = value;
    }
}

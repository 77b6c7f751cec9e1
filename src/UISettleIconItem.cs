/*
 * Renders one kill icon in the settle panel's icon strip. The data is a numeric id, converted to
 * int and looked up as a fight message config, whose icon is drawn from the fight-settle atlas
 * bundle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Game;
using System;

public class UISettleIconItem : MonoBehaviour, IDataRenderer
{
    private GUIAltasIcon Icon;
    private object _data;
    private int _index;
    private bool _selected;

    void Awake()
    {
        PropsProxy proxy = this.GetComponent<PropsProxy>();
        Icon = proxy.GetGameObject("Icon").AddComponent<GUIAltasIcon>();
        Icon.assetbundleUrl = AssetBundleURL.FIGHT_SETTLE_ICON_PATH;
    }

    void UpdateUI()
    {
        // Convert.ToInt32 accepts the boxed byte keys that the panel's Show passes in.
        ConfigFightMsg cfm = Singleton<SceneConfigMgr>.Instance.GetFightMsg(Convert.ToInt32(_data));
        Icon.SetIcon(cfm.icon);
    }

    public object data
    {
        get
        {
            return _data;
        }
        set
        {
            _data = value;
            // A null value skips the refresh, so the cell keeps its previous icon.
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

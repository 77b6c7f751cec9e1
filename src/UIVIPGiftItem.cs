/*
 * List cell for one f_pay_tip entry: shows its name, loads an icon and puts the tip text in a
 * tooltip on the icon.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

public class UIVIPGiftItem : MonoBehaviour, IDataRenderer
{
    private GUIIcon itemImage;
    private Text title;
    private ToolTipHandler toolTip;
    private f_pay_tip _data;
    private int _index;

    private void Awake()
    {
        PropsProxy pp = GetComponent<PropsProxy>();
        itemImage = pp.Get<Image>("Icon").gameObject.AddComponent<GUIIcon>();
        itemImage.IsNativeSize = false;
        toolTip = itemImage.gameObject.AddComponent<ToolTipHandler>();
        title = pp.Get<Text>("zuanText");
    }

    private void UpdateUI()
    {
        // Two-character \n sequences in the tip text become real line breaks.
        toolTip.args = this._data.tip.Replace("\\n", "\n");
        string url = AssetBundleURL.GetBuyVIPGiftIcon(this._data.icon);
        // For type 3 the data field is parsed as an int and mapped to a feature; when one is
        // found, its id picks a header-border icon in place of the gift icon. Other types keep the
        // gift icon from the icon field.
        if (this._data.type == 3)
        {
            ConfigFeatureData featureData = Singleton<FeatureDataMgr>.Instance.GetMapperFeatureConfig(int.Parse(this._data.data));
            if (featureData != null)
            {
                url = AssetBundleURL.GetHeaderBorder(featureData.id.ToString());
            }      
        }
        itemImage.Load(url);
        title.text = this._data.name;
    }

    #region IDataRenderer 成员

    public object data
    {
        get
        {
            return _data;
        }
        set
        {
            _data = value as f_pay_tip;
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

    /// <summary>
    /// Selection has no effect on this cell.
    /// </summary>
    public void SetSelected(bool value)
    {

    }
    #endregion
}

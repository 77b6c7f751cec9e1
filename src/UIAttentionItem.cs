/*
 * Shows one p_social row as plain text: name, level, the misc value with a meter suffix, and
 * online state. The labels are looked up by name through PropsProxy in Awake, and the row is
 * redrawn whenever data is set to a p_social.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UIAttentionItem : MonoBehaviour, IDataRenderer
{
    private Text NameText;
    private Text LvText;
    private Text LenText;
    private Text StateText;

    private p_social _data;
    private int _index;

    private void Awake()
    {
        PropsProxy pg = GetComponent<PropsProxy>();
        NameText = pg.Get<Text>("NameText");
        LvText = pg.Get<Text>("LvText");
        LenText = pg.Get<Text>("LenText");
        StateText = pg.Get<Text>("StateText");
    }

    /// <summary>
    /// A VIP level above 0 replaces the plain name with a colored one. The offline label carries
    /// its own color tag.
    /// </summary>
    private void UpdateUI()
    {
        NameText.text = _data.name;
        if (_data.vip_lv > 0)
        {
            NameText.text = HtmlUtil.Color(_data.name, HtmlUtil.VIP_COLOR);
        }
        LvText.text = string.Format("Lv.{0}", _data.lv);
        LenText.text = string.Format("{0}米", _data.misc);
        if (_data.online)
        {
            StateText.text = "在线";
        }
        else
        {
            StateText.text = "<color='#DBDBDBD6'>离线</color>";
        }
    }

    public object data
    {
        get
        {
            return _data;
        }
        // A null value, or one that is not a p_social, clears the stored data but leaves the old
        // text on screen.
        set
        {
            _data = value as p_social;
            if (_data != null)
            {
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
    }
}

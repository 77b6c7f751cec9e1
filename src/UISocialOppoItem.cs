/*
 * Renders one entry of the opponent list inside the grid. Setting data casts the value to p_social
 * and redraws the name, level, a count from misc, the online state and the sex icon. index is
 * stored for the grid, and SetSelected does nothing.
 */
using UnityEngine;
using Game;
using UnityEngine.UI;
using UnityEngine.Events;

public class UISocialOppoItem : MonoBehaviour, IDataRenderer
{
    Text NameText;
    Text LvText;
    GUIChangeSpriteImage SexIcon;
    Text LenText;
    Text StateText;

    p_social _data;
    /// <summary>
    /// Row position set by the grid; stored only.
    /// </summary>
    int _index = 0;


    void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();
        NameText = proxy.Get<Text>("NameText");
        LvText = proxy.Get<Text>("LvText");
        LenText = proxy.Get<Text>("LenText");
        StateText = proxy.Get<Text>("StateText");
        SexIcon = proxy.Get<GUIChangeSpriteImage>("SexIcon");
    }

    void UpdateUI()
    {
        NameText.text = _data.name;

        // A vip_lv above 0 shows the name wrapped by HtmlUtil.Color in VIP_COLOR.
        if (_data.vip_lv > 0)
        {
            NameText.text = HtmlUtil.Color(_data.name, HtmlUtil.VIP_COLOR);
        }

        LvText.text = string.Format("Lv.{0}", _data.lv);
        // misc is shown as a count with 次 ("times"), for example 3次.
        LenText.text = string.Format("{0}次", _data.misc);
        // Online shows plain 在线 ("online"); offline wraps 离线 ("offline") in a rich-text color tag.
        if (_data.online)
        {
            StateText.text = "在线";
        }
        else
        {
            StateText.text = "<color='#DBDBDBD6'>离线</color>";
        }

        // sex 0 hides the icon, 1 selects the man sprite, and any other value selects the woman
        // sprite.
        if (_data.sex == 0)
        {
            SexIcon.enabled = false;
        }
        else if (_data.sex == 1)
        {
            SexIcon.enabled = true;
            SexIcon.sprite = SexIcon.GetSprite("tex_common_icon_man");
        }
        else
        {
            SexIcon.enabled = true;
            SexIcon.sprite = SexIcon.GetSprite("tex_common_icon_woman");
        }

    }


    public object data
    {
        get
        {
            return _data;
        }
        set
        {
            // Setting data redraws at once; the value must be a p_social, because `as` gives null
            // otherwise and UpdateUI reads its fields.
            _data = value as p_social;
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

    }
}

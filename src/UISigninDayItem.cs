/*
 * Renders one day cell in a data grid. Setting data writes its text into DayText, or an empty
 * string for null, and SetSelected swaps the button between two named sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISigninDayItem : MonoBehaviour, IDataRenderer
{
    private GUIChangeSpriteImage IMGbtn;
    private Text dayText;

    private void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();
        // The sprite component sits on this object itself, while DayText is found through
        // PropsProxy.
        IMGbtn = GetComponent<GUIChangeSpriteImage>();
        dayText = proxy.Get<Text>("DayText");
    }

    
    private object _data;

    /// <summary>
    /// 数据对象
    /// </summary>
    public object data
    {
        get { return _data; }
        set
        {
            _data = value;
            if (_data != null)
            {
                dayText.text = _data.ToString();
            }
            else
            {
                dayText.text = "";
            }
        }
    }

    private int _index;

    public int index
    {
        get { return _index; }
        set { _index = value; }
    }

    private bool isSelected;
    public void SetSelected(bool value)
    {
        isSelected = value;
        // Selected cells use the tex_btn_huang_1 sprite; unselected cells use tex_btn_lan_2.
        if (isSelected)
        {
            IMGbtn.sprite = IMGbtn.GetSprite("tex_btn_huang_1");
        }
        else
        {
            IMGbtn.sprite = IMGbtn.GetSprite("tex_btn_lan_2");
        }
    }
}

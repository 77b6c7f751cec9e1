/*
 * Popup opened as POP_MULTI that shows a title and body text. Show fills both, and uses a fixed
 * default title when none is given.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInfoPanel : BaseUI
{
    private Text TitleText;
    private Text ContentText;

    void Awake()
    {
        this.showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy pp = GetComponent<PropsProxy>();
        TitleText = pp.Get<Text>("TitleText");
        ContentText = pp.Get<Text>("ContentText");
    }

    public void Show(string content, string title = "说明")
    {
        TitleText.text = title;
        ContentText.text = content;
    }
}

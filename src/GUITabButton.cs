/*
 * A button of a GUITabBar: a click (when the button takes it) goes to the bar above it, which
 * selects it. selected is the button's shown state, set by the bar or by a script; data is the text
 * that names the tab; view is the path, under the bar's parent, of the part that the tab shows (the
 * art's data, none when empty).
 */
using UnityEngine.UI;

public class GUITabButton : Button
{
    public string data;
    public string view;

    private bool isSelected;

    public bool selected
    {
        get
        {
            return isSelected;
        }
        set
        {
            isSelected = value;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        GUITabBar bar = GetComponentInParent<GUITabBar>();
        if (bar != null)
        {
            bar.OnButtonClick(this);
        }
    }
}

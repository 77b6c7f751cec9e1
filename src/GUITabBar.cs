/*
 * A row of tab buttons (the GUITabButtons under the bar, in their order) of which one is selected.
 * A bar starts on its first tab, as the screens' own starting values assume (UIBadgePanel's filterLv 1,
 * UIChooseSkinView's actorAgeType 1, the skin levels of UIChooseCharacterPanel's shop).
 * Setting selectedIndex marks the buttons and, when the index changes, calls buttonSelectedChange (a
 * screen that sets the index it already has calls its handler itself); -1 selects none. A click on
 * a button selects it, unless tabButtonCanSelected returns false for its index; a click on the
 * selected button does nothing, or, with toggle set, selects none. A button's view (the art's data:
 * the path of a part under the bar's parent) is shown while the button is selected and hidden
 * otherwise, so the bar shows only the picked tab's view. On blank art, buttonGroups[i] makes the
 * missing buttons up to i as children "Tab0", "Tab1" ... of the bar.
 */
using System;
using UnityEngine;

public class GUITabBar : MonoBehaviour
{
    public delegate void ButtonSelectedChange();

    /// <summary>The bar's buttons by index.</summary>
    public class ButtonList
    {
        private GUITabBar bar;

        internal ButtonList(GUITabBar bar)
        {
            this.bar = bar;
        }

        public GUITabButton this[int index]
        {
            get
            {
                return bar.ButtonAt(index);
            }
        }
    }

    public ButtonSelectedChange buttonSelectedChange;
    public Func<int, bool> tabButtonCanSelected;
    public bool toggle;

    private int selected = 0;

    public ButtonList buttonGroups
    {
        get
        {
            return new ButtonList(this);
        }
    }

    public int selectedIndex
    {
        get
        {
            return selected;
        }
        set
        {
            bool changed = selected != value;
            selected = value;
            GUITabButton[] buttons = Buttons();
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].selected = i == selected;
                ShowView(buttons[i], i == selected);
            }
            if (changed && buttonSelectedChange != null)
            {
                buttonSelectedChange();
            }
        }
    }

    public GUITabButton selectedButton
    {
        get
        {
            GUITabButton[] buttons = Buttons();
            return selected >= 0 && selected < buttons.Length ? buttons[selected] : null;
        }
    }

    /// <summary>A click on one of the bar's buttons.</summary>
    internal void OnButtonClick(GUITabButton button)
    {
        int index = Array.IndexOf(Buttons(), button);
        if (index == selected)
        {
            if (toggle)
            {
                selectedIndex = -1;
            }
            return;
        }
        if (tabButtonCanSelected != null && !tabButtonCanSelected(index))
        {
            return;
        }
        selectedIndex = index;
    }

    private void ShowView(GUITabButton button, bool show)
    {
        if (!string.IsNullOrEmpty(button.view) && transform.parent != null)
        {
            GameUtility.SetActiveSelf(transform.parent.Find(button.view).gameObject, show);
        }
    }

    private GUITabButton[] Buttons()
    {
        return GetComponentsInChildren<GUITabButton>(true);
    }

    private GUITabButton ButtonAt(int index)
    {
        for (int i = Buttons().Length; i <= index; i++)
        {
            Transform t = transform.Find("Tab" + i);
            if (t == null || t.GetComponent<GUITabButton>() == null)
            {
                break;
            }
        }
        GUITabButton[] buttons = Buttons();
        return index >= 0 && index < buttons.Length ? buttons[index] : null;
    }
}

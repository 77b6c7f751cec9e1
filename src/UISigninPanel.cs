/*
 * Sign-in panel that, in Awake, binds its grid and buttons through PropsProxy and fills the grid
 * with days 1 to 31, each drawn by UISigninDayItem. The button and selection handlers have empty
 * bodies.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISigninPanel : BaseUI
{
    private GUIVerticalDataGrid dataGrid;

    private Text dayText;

    private Button nextButton;

    private Button prevButton;

    private Button signinButton;

    private void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();
        dataGrid = proxy.Get<GUIVerticalDataGrid>("DaysDataGrid");
        dataGrid.tableItemRenderer = typeof(UISigninDayItem);
        dayText = proxy.Get<Text>("DayText");
        nextButton = proxy.Get<Button>("NextButton");
        prevButton = proxy.Get<Button>("PrevButton");
        signinButton = proxy.Get<Button>("SigninButton");
        nextButton.onClick.AddListener(OnNextBtnClick);
        prevButton.onClick.AddListener(OnPrevBtnClick);
        signinButton.onClick.AddListener(OnSigninBtnClick);

        List<object> list = new List<object>();
        // Produces the values 1 through 31 as boxed ints because the grid takes an object array.
        // Each cell's data setter shows its value through ToString.
        for (int i = 1; i < 32; i++)
        {
            list.Add(i);
        }
        dataGrid.dataProvider = list.ToArray();
        dataGrid.selctedChangeHandler = OnSelectedChangeHandler;
    }

    private void OnNextBtnClick()
    {

    }

    private void OnPrevBtnClick()
    {

    }

    private void OnSigninBtnClick()
    {

    }

    private void OnSelectedChangeHandler(object data)
    {

    }
}

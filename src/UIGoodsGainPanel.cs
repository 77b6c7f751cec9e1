/*
 * Pops up a list of gained rewards with a title, a button label and an optional callback. It
 * chooses a one-row or two-row grid from the item count.
 */
using Game;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGoodsGainPanel : BaseUI {
    /// <summary>
    /// Static so that UIGoodsGainItem cells can read the layout mode.
    /// </summary>
    public static int gridType;//0 单行显示 1双排显示
    private Text mainTitle;
    private Button OKButton;
    private Text BtnText;
    private GUIDataTable GoodsList;
    private System.Action callBack;
    private GridLayoutGroup Content;
    void Awake() {
        showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy ui = GetComponent<PropsProxy>();
        mainTitle = ui.Get<Text>("mainTitle");
        OKButton = ui.Get<Button>("OKButton");
        OKButton.AddListener(OnOKBtnClick);
        BtnText = OKButton.GetComponentInChildren<Text>();
        GoodsList = ui.Get<GUIDataTable>("GoodsList");
        GoodsList.tableItemRenderer = typeof(UIGoodsGainItem);
        Content = ui.GetGameObject("Content").GetComponent<GridLayoutGroup>();
    }

    public void Show(List<p_wilditem> list, System.Action callBack = null, string btnText = "确定", string titleText = "恭喜你获得") {
        this.callBack = callBack;
        BtnText.text = btnText;
        mainTitle.text = titleText; 
        // For more than 5 items, constraintCount is ceil(n/2). For example, 7 items give 4. Five
        // or fewer keep 5.
        if (list.Count > 5)
        {
            gridType = 1;
            Content.constraintCount = Mathf.CeilToInt(list.Count * 0.5f);
        }
        else
        {
            gridType = 0;
            Content.constraintCount = 5;
        }
        // Assigned last, so the cells that render read the gridType just set.
        GoodsList.dataProvider = list.ToArray();
    }

    private void OnOKBtnClick() {
        if (callBack != null) {
            callBack();
        }
        // The callback runs before the panel closes.
        CloseUI();
    }
}

/*
 * Lets the player review and change which badges a batch sale includes. SetBadgeBatchSellDetail
 * keeps the caller's list and close callback, then shows the list in a grid of choose rows, or a
 * placeholder when the list is empty. Rows change only tempSelected. OK copies tempSelected into
 * selected for every entry, closes the panel and then calls the callback. Cancel only closes, so
 * the rows reset their temporary flags from selected the next time they get data.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIBadgeSellDetailInfoPanel : BaseUI
{
    private Button okButton;   
    private Button cancelButton;
    
    private GUIDataGridII badgeListContainer;
    private GameObject noBadgeSell;

    private Action closeHandler;
    List<BadgeBatchSellChooseData> detailList;

    void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();
        okButton = proxy.Get<Button>("OkButton");
        cancelButton = proxy.Get<Button>("CancelButton");
        badgeListContainer = proxy.Get<GUIDataGridII>("BadgeListContainer");
        noBadgeSell = proxy.GetGameObject("NoBadgeSell");

        badgeListContainer.tableItemRenderer = typeof(UIBadgeBatchSellChooseItem);

        okButton.AddListener(OnOkHandler);
        cancelButton.AddListener(OnCancelHandler);
    }

    public void SetBadgeBatchSellDetail(List<BadgeBatchSellChooseData> detailList, Action closeHandler)
    {
        // The list is kept by reference, so OK's writes land in the caller's objects.
        this.detailList = detailList;
        this.closeHandler = closeHandler;

        // A null or empty list clears the grid and shows the NoBadgeSell placeholder.
        if(detailList == null || detailList.Count == 0)
        {
            badgeListContainer.dataProvider = null;
            GameUtility.SetActiveSelf(noBadgeSell, true);
            return;
        }

        GameUtility.SetActiveSelf(noBadgeSell, false);
        badgeListContainer.dataProvider = detailList.ToArray();
    }

    protected void OnOkHandler()
    {
        //让修改的生效
        if(detailList != null && detailList.Count >= 0)
        {
            for (int i = 0; i < detailList.Count; i++)
            {
                detailList[i].selected = detailList[i].tempSelected;
            }
        }

        // The panel closes before the callback runs, so the callback sees the committed
        // selections.
        CloseUI();

        if(closeHandler != null)
        {
            closeHandler();
        }
    }

    protected void OnCancelHandler()
    {
        CloseUI();
    }
}

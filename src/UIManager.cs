/*
 * Tracks open windows in one list per UI_SHOW_TYPE and enforces what may be open together. ShowUI
 * activates a window, closes the windows it replaces, appends it to its type's list and sets its
 * depth from that list's length. CloseUI removes a window, hides it and recomputes hasPopUpUI. The
 * while loops that close windows call each window's own CloseUI and end only if that call removes
 * the window from its list. The rest are layout helpers for placing window RectTransforms and for
 * a scale-in animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DG.Tweening;


public class UIManager : Singleton<UIManager>
{
    public enum UI_POSITION_TYPE
    {
        CENTER = 0,
        CENTER_WITH_SCALE = 1,
        LEFT =2,
        RIGHT=3,
        TOP=4,
        BOTTOM=5,
    }

	Dictionary<UI_SHOW_TYPE,List<BaseUI>> mCurrentUIList;
    /// <summary>
    /// True while any non-NORMAL list is non-empty; ShowUI sets it, and CheckHasPopUp rebuilds it
    /// after each CloseUI.
    /// </summary>
    public bool hasPopUpUI = false;

    
    public UIManager()
    {
        mCurrentUIList = new Dictionary<UI_SHOW_TYPE, List<BaseUI>>();
    }

   
    /// <summary>
    /// Only hides the tracked windows and forgets them. No window's CloseUI runs, and hasPopUpUI is
    /// not recomputed.
    /// </summary>
    public void CloseAll()
    {
        ActiveAllUI(false);
        mCurrentUIList.Clear();
    }

    #region 界面管理
    public void ShowUI(BaseUI ui)
	{
        List<BaseUI> list;
        mCurrentUIList.TryGetValue(ui.showType, out list);

        if (list == null)
        {
            list = new List<BaseUI>();
            mCurrentUIList.Add(ui.showType, list);
        }

        // Showing a window that is already listed does nothing, so its depth and sibling order are
        // unchanged.
        if (list.Contains(ui)) return;

		if(ui.showType == UI_SHOW_TYPE.POP_ONLY)
		{
            ui.gameObject.SetActiveSelf(true);
            hasPopUpUI = true;

            // A POP_ONLY window closes every POP_MULTI window but leaves other POP_ONLY windows
            // open.
            CloseUIByType(UI_SHOW_TYPE.POP_MULTI);
        }
		else if (ui.showType == UI_SHOW_TYPE.POP_MULTI)
		{
            ui.gameObject.SetActiveSelf(true);
            ui.gameObject.transform.SetAsLastSibling();
            hasPopUpUI = true;
		}
		else if (ui.showType == UI_SHOW_TYPE.ONLY)
		{
            ui.gameObject.SetActiveSelf(true);

            // A NORMAL window closes the other NORMAL windows and all pop-ups. The new window is
            // not yet in the list, so it is not closed here.
            while (list.Count > 0)
            {
                list[0].CloseUI(false);
            }

            CloseUIByType(UI_SHOW_TYPE.POP_MULTI);
            CloseUIByType(UI_SHOW_TYPE.POP_ONLY);
        }
     
        list.Add(ui);


        // Depth comes from the length of this type's list after the add, so the third window of a
        // type gets z = -15. Windows of different types can share a depth.
        if (ui.transform as RectTransform)
        {
            RectTransform rTransform = ui.transform as RectTransform;
            rTransform.anchoredPosition3D = new Vector3(rTransform.anchoredPosition3D.x, rTransform.anchoredPosition3D.y,  -list.Count * 5);
        }
        else
        {
            ui.transform.SetPositionZ(- list.Count * 5);
        }
    }

    void ActiveAllUI(bool state)
    {
        foreach (var curKV in mCurrentUIList)
        {
            List<BaseUI> curList = curKV.Value;

            for (int i = 0; i < curList.Count; i++)
            {
                curList[i].gameObject.SetActiveSelf(state);
            }
        }
    }

    public void TweenOpen(GameObject ui)
    {
        // Starts from zero scale and grows to full size in 0.15 s; OutBack with 1.5 overshoots
        // past 1 before settling.
        ui.gameObject.transform.localScale = new Vector3(0, 0, 0);

        var tween = ui.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.15f);
        tween.SetEase(DG.Tweening.Ease.OutBack, 1.5f);
    } 

    public void CloseUIByType(UI_SHOW_TYPE type)
    {
        List<BaseUI> list;

        mCurrentUIList.TryGetValue(type, out list);

        if (list !=null  )
        {
            while (list.Count > 0)
            {
                list[0].CloseUI(false);
            }
        }
    }

	/// <summary>
	/// The list is checked with TryGetValue and Contains, so closing a window that was never shown
	/// only hides it and still refreshes hasPopUpUI.
	/// </summary>
	public void CloseUI(BaseUI ui)
	{
        List<BaseUI> list;
        mCurrentUIList.TryGetValue(ui.showType, out list);

        if (list != null && list.Contains(ui))
        {
            list.Remove(ui);
        }


        ui.gameObject.SetActiveSelf(false);

        CheckHasPopUp();
	}

    protected void CheckHasPopUp()
    {
        hasPopUpUI = false;
        foreach (var curKV in mCurrentUIList)
        {
            List<BaseUI> list = curKV.Value;
            if (curKV.Key != UI_SHOW_TYPE.ONLY)
            {
                if (list != null && list.Count > 0)
                {
                    hasPopUpUI = true;
                    break;
                }
            }
        }
    }

   

	public void BringToTop(BaseUI ui)
	{
		if (ui != null)
		{
            ui.gameObject.transform.SetAsLastSibling();
        }
	}
    #endregion

    #region 缩放调整
    /// <summary>
    /// Zero offsets make the rect fill its anchor area exactly.
    /// </summary>
    public void ScaleWithScreen(RectTransform rectTS)
    {
        rectTS.offsetMax = new Vector2(0, 0);
        rectTS.offsetMin = new Vector2(0, 0);
    }

    /// <summary>
    /// Reparents the window and resets scale and position before applying offsets. CENTER is tested
    /// in its own if, so it never reaches the else chain. For the edge types anchorMin and
    /// anchorMax get equal values, so the window keeps its size and is pinned to that point of
    /// the parent.
    /// </summary>
    public void SetParentAndMoveUI(GameObject ui,UI_POSITION_TYPE posType, Transform parent)
    {
        RectTransform rectTransform = ui.GetComponent<RectTransform>();
        rectTransform.SetParent(parent);
        rectTransform.localScale = Vector3.one;
        rectTransform.anchoredPosition3D = Vector3.zero;

        if (posType == UI_POSITION_TYPE.CENTER)
        {
            rectTransform.offsetMax = new Vector2(0, 0);
            rectTransform.offsetMin = new Vector2(0, 0);
        }
        if (posType == UI_POSITION_TYPE.CENTER_WITH_SCALE)
        {
            rectTransform.anchorMax = new Vector2(1, 1);
            rectTransform.anchorMin = new Vector2(0, 0);
            rectTransform.offsetMax = new Vector2(0, 0);
            rectTransform.offsetMin = new Vector2(0, 0);
        }
        else if (posType == UI_POSITION_TYPE.BOTTOM)
        {
            rectTransform.anchorMax = new Vector2(0.5f, 0f);
            rectTransform.anchorMin = new Vector2(0.5f,0f);
        }
        else if (posType == UI_POSITION_TYPE.TOP)
        {
            rectTransform.anchorMax = new Vector2(0.5f, 1f);
            rectTransform.anchorMin = new Vector2(0.5f, 1f);
        }
        else if (posType == UI_POSITION_TYPE.LEFT)
        {
            rectTransform.anchorMax = new Vector2(0f, 0.5f);
            rectTransform.anchorMin = new Vector2(0f, 0.5f);
        }
        else if (posType == UI_POSITION_TYPE.RIGHT)
        {
            rectTransform.anchorMax = new Vector2(1f, 0.5f);
            rectTransform.anchorMin = new Vector2(1f, 0.5f);
        }
    }
    #endregion
}

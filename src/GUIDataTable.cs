/*
 * A list (GUIDataGridII) read in pages of pageColumn rows. The content is sized to whole pages, a
 * drag ends on the nearest page start, and currentPageChangeHandler is called whenever the page of
 * the first row in view changes (by a drag, GoToItem, or a new dataProvider, which starts at page
 * one). With pageColumn 0 there is one page.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class GUIDataTable : GUIDataGridII, IEndDragHandler
{
    public int pageColumn;
    public Action currentPageChangeHandler;

    private int currentPage;

    protected override int ContentRows()
    {
        int count = base.ContentRows();
        return pageColumn > 0 ? Mathf.CeilToInt((float)count / pageColumn) * pageColumn : count;
    }

    protected override void StartChanged(int index)
    {
        base.StartChanged(index);
        int page = pageColumn > 0 ? index / pageColumn : 0;
        if (page != currentPage)
        {
            currentPage = page;
            if (currentPageChangeHandler != null)
            {
                currentPageChangeHandler();
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        float pageLength = pageColumn * ItemLength();
        if (pageLength > 0f)
        {
            ScrollTo(Mathf.Round(Offset() / pageLength) * pageLength);
        }
    }
}

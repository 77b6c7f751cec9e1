/*
 * A list (GUIDataGridII) whose rows stand left to right. With focusCentre, GoToItem brings the item
 * to the middle of the view, and a drag ends with the item nearest the middle brought there.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GUIHorizontalDataGrid : GUIDataGridII, IEndDragHandler
{
    public bool focusCentre;

    protected override bool horizontalList
    {
        get
        {
            return true;
        }
    }

    protected override float ItemOffset(int index)
    {
        if (!focusCentre)
        {
            return base.ItemOffset(index);
        }
        return (index + 0.5f) * ItemLength() - ViewLength() * 0.5f;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        float length = ItemLength();
        if (focusCentre && length > 0f)
        {
            GoToItem(Mathf.FloorToInt((Offset() + ViewLength() * 0.5f) / length));
        }
    }
}

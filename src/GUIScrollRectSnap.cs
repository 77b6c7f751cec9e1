/*
 * Centres the children of a ScrollRect's content in its view one at a time, like pages. UpdateChildPos
 * notes, for each active child, the content position that puts that child in the middle of the view
 * (along the ScrollRect's horizontal direction, else its vertical one) and gives the ScrollRect the
 * movement type; it must run after the children are placed and before GoToIndex. GoToIndex moves the
 * content there (an index past either end takes the nearest child) and calls onCenter with the index;
 * a drag ends the same way on the child nearest the middle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GUIScrollRectSnap : MonoBehaviour, IEndDragHandler
{
    public ScrollRect.MovementType movementType = ScrollRect.MovementType.Elastic;
    public Action<int> onCenter;

    private ScrollRect scroll;
    private List<float> childrenPos = new List<float>();
    private int index;

    public int currentIndex
    {
        get
        {
            return index;
        }
    }

    void Awake()
    {
        scroll = GetComponent<ScrollRect>();
    }

    public void UpdateChildPos()
    {
        scroll.movementType = movementType;
        childrenPos.Clear();
        RectTransform content = scroll.content;
        RectTransform view = scroll.viewport != null ? scroll.viewport : transform as RectTransform;
        int axis = Axis();
        for (int i = 0; i < content.childCount; i++)
        {
            Transform child = content.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            RectTransform rect = child as RectTransform;
            float centre = child.localPosition[axis] + (rect != null ? rect.rect.center[axis] : 0f);
            childrenPos.Add(view.rect.center[axis] - centre);
        }
    }

    public void GoToIndex(int index)
    {
        if (childrenPos.Count == 0)
        {
            return;
        }
        this.index = Mathf.Clamp(index, 0, childrenPos.Count - 1);
        Vector3 pos = scroll.content.localPosition;
        pos[Axis()] = childrenPos[this.index];
        scroll.content.localPosition = pos;
        if (onCenter != null)
        {
            onCenter(this.index);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        float now = scroll.content.localPosition[Axis()];
        int nearest = -1;
        for (int i = 0; i < childrenPos.Count; i++)
        {
            if (nearest < 0 || Mathf.Abs(childrenPos[i] - now) < Mathf.Abs(childrenPos[nearest] - now))
            {
                nearest = i;
            }
        }
        if (nearest >= 0)
        {
            GoToIndex(nearest);
        }
    }

    private int Axis()
    {
        return scroll.horizontal ? 0 : 1;
    }
}

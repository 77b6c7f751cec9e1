/*
 * Shows page dots. Awake takes the first maxPageCount children of child 0 as dots and child 1 as
 * the current-page marker, pageCount shows that many dots, and currentPage moves the marker onto a
 * dot.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPageBar : MonoBehaviour
{
    public int maxPageCount = 5;

    protected List<Transform> pageIcons;
    protected Transform currentPageIcon;

    int mCurrentPage = 0;
    int mPageCount = 0;
    void Awake()
    {
        this.pageIcons = new List<Transform>();
        Transform iconParent = this.transform.GetChild(0);
        for (int i = 0; i < this.maxPageCount; i++)
        {
            this.pageIcons.Add(iconParent.GetChild(i));
        }
        this.currentPageIcon = this.transform.GetChild(1);

    }

    public int pageCount
    {
        get
        {
            return mPageCount;
        }

        set
        {
            mPageCount = value;
            for (int i = 0; i < maxPageCount; ++i)
            {
                if (i >= mPageCount)
                {
                    GameUtility.SetActiveSelf(pageIcons[i].gameObject, false);
                }
                else
                {
                    GameUtility.SetActiveSelf(pageIcons[i].gameObject, true);
                }
            }

            // Reapplies the current page so the marker follows a change in the page count.
            this.currentPage = mCurrentPage;
        }
    }
    public int currentPage
    {
        get
        {
            return mCurrentPage;
        }

        set
        {
            // Pages are numbered from 1; values outside 1..pageCount or past the last dot are ignored,
            // so the initial 0 leaves the marker where it was.
            if (value > 0 && value <= this.pageCount && value <= this.pageIcons.Count)
            {
                this.mCurrentPage = value;
                Transform icon = this.pageIcons[this.mCurrentPage - 1];
                GameUtility.AddChild(icon.gameObject, this.currentPageIcon.gameObject);

                // Zeroing the anchored position puts the marker on its anchor after the move.
                this.currentPageIcon.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
            }
        }
    }
}

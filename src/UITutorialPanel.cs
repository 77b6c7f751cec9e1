/*
 * Four-page tutorial whose buttons and swipes keep a snapping scroll view and a page indicator in
 * step. The indicator counts pages from 1, while the snap view counts them from 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UITutorialPanel : BaseUI 
{
    private UIPageBar pageBar;
    private GUIScrollRectSnap snap;

    private Button prevBtn;
    private Button nextBtn;

    void Awake()
    {
        PropsProxy props = GetComponent<PropsProxy>();
        snap = props.GetGameObject("ScrollView").AddComponent<GUIScrollRectSnap>();
        // Child positions are computed right after the component is added, before any navigation.
        snap.UpdateChildPos();
        pageBar = props.GetGameObject("PageIconBar").AddComponent<UIPageBar>();
        prevBtn = props.Get<Button>("PrevBtn");
        prevBtn.AddListener(OnPrevBtnClick);
        nextBtn = props.Get<Button>("NextBtn");
        nextBtn.AddListener(OnNextBtnClick);
        pageBar.pageCount = 4;
        pageBar.currentPage = 1;
        snap.onCenter += OnSnapCenter;

    }

    private void OnPrevBtnClick()
    {
        // Stops at page 1 here and at pageCount in the next handler, so the buttons never move
        // past either end.
        if (pageBar.currentPage - 1 >= 1)
        {
            pageBar.currentPage -= 1;
            snap.GoToIndex(pageBar.currentPage - 1);
        }
    }

    private void OnNextBtnClick()
    {
        if (pageBar.currentPage + 1 <= pageBar.pageCount)
        {
            pageBar.currentPage += 1;
            snap.GoToIndex(pageBar.currentPage - 1);
        }
    }

    private void OnSnapCenter(int index)
    {
        // A swipe that centres index 2 shows page 3 in the indicator.
        pageBar.currentPage = index + 1;
    }

 
}

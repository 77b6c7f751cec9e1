/*
 * Paged guild tutorial popup. The scroll view's content children are the pages, and Show picks
 * which are visible by type: the first two for new play, the next two for create and the next
 * three for SLINE. Show also sets the page count. Prev, next and swipe snapping keep the page
 * bar's 1-based page in step with the snap's 0-based index, and on the last page next closes the
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Game;

public class UIGuildTutorialPanel : BaseUI
{
	public static uint TYPE_NEW_PLAY = 0u;
	public static uint TYPE_CREATE = 1u;
	public static uint TYPE_SLINE = 2u;
	
	private UIPageBar pageBar;
	private GUIScrollRectSnap snap;
	private Button prevBtn;
	private Button nextBtn;
	private Text nextBtnText;
	private List<GameObject> tips;
	private uint currentType;

    void Awake()
    {
		showType = UI_SHOW_TYPE.POP_MULTI;
		PropsProxy prop;
		prop = GetComponent<PropsProxy>();
		snap = prop.GetGameObject("ScrollView").AddComponent<GUIScrollRectSnap>();

        RectTransform content = snap.GetComponent<ScrollRect>().content;
		// Collects every content child in order; Show indexes the first seven.
		int c = content.childCount;
		tips = new List<GameObject>();
		for (int i = 0; i < c; i++)
		{
			Transform child = content.GetChild(i);
			tips.Add(child.gameObject);
		}
		snap.UpdateChildPos();
		pageBar = prop.GetGameObject("PageIconBar").AddComponent<UIPageBar>();
		prevBtn = prop.Get<Button>("PrevBtn");
		prevBtn.AddListener(OnPrevBtnClick);
		nextBtn = prop.Get<Button>("NextBtn");
		nextBtnText = nextBtn.GetComponentInChildren<Text>();
		nextBtn.AddListener(OnNextBtnClick);

        
        // Defaults that apply until Show sets the count for its type.
        pageBar.pageCount = 2;
		pageBar.currentPage = 1;
		snap.onCenter += OnSnapCenter;
	}

	public void Show(uint type)
    {
		currentType = type;
		GameUtility.SetActiveSelf(tips[0], currentType == TYPE_NEW_PLAY);
		GameUtility.SetActiveSelf(tips[1], currentType == TYPE_NEW_PLAY);
		GameUtility.SetActiveSelf(tips[2], currentType == TYPE_CREATE);
		GameUtility.SetActiveSelf(tips[3], currentType == TYPE_CREATE);
		GameUtility.SetActiveSelf(tips[4], currentType == TYPE_SLINE);
		GameUtility.SetActiveSelf(tips[5], currentType == TYPE_SLINE);
		GameUtility.SetActiveSelf(tips[6], currentType == TYPE_SLINE);

		if (currentType == TYPE_NEW_PLAY || currentType == TYPE_CREATE)
        {
			pageBar.pageCount = 2;
		}
        else if (currentType == TYPE_SLINE)
        {
			pageBar.pageCount = 3;
		}
		pageBar.currentPage = 1;
		nextBtnText.text = "下一页";
	}

	#region Click
	void OnPrevBtnClick()
    {
        if(pageBar.currentPage - 1 >= 1)
        {
			pageBar.currentPage--;
			// The page bar is 1-based and snap indices are 0-based, so page 2 goes to index 1.
			snap.GoToIndex(pageBar.currentPage - 1);
			nextBtnText.text = "下一页";
		}
    }

	void OnNextBtnClick()
    {
        // Past the last page, next closes the panel, and only the new-play tutorial then opens the
        // guild panel.
        if(pageBar.currentPage + 1 <= pageBar.pageCount)
        {
			pageBar.currentPage++;
			snap.GoToIndex(pageBar.currentPage - 1);

            if(pageBar.currentPage == pageBar.pageCount)
            {
                nextBtnText.text = "我知道了";
            }
        }
        else
        {
			CloseUI(false);
            if (currentType == TYPE_NEW_PLAY)
            {
                GameDispatcher.Dispatch("SHOW_GUILD_PANEL");
            }
		}
    }
	#endregion

	void OnSnapCenter(int index)
    {
		// Swipes update the page bar too, keeping the button text in step with the snapped page.
		pageBar.currentPage = index + 1;
		nextBtnText.text = pageBar.currentPage == pageBar.pageCount ? "我知道了" : "下一页";
	}
}		

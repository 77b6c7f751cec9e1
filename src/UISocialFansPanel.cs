/*
 * Shows the fan list, group 2, in a GUIDataTable with UISocialFansItem rows and pages through it.
 * A "SOCIAL_LIST_CHANGE" payload stores the list and page total, refills the grid and redraws the
 * "current / total" label. The current page is kept in the shared SocialDataMgr.currentPages under
 * key 2. The next and previous buttons write a new page there and ask SocialController for it, and
 * the reply comes back as another list event.
 */
using UnityEngine;
using Game;
using UnityEngine.UI;

public class UISocialFansPanel : MonoBehaviour
{
    GUIDataTable mDataGrid;
    Button mNextBtn;
    Button mPervBtn;
    Text mPageText;

    Game.m_social_list_toc listData;
    /// <summary>
    /// Page total from the latest payload; 0 before any payload.
    /// </summary>
    uint totalPage = 0;

    /// <summary>
    /// Key into currentPages and the group passed to RequestSocialList.
    /// </summary>
    byte group = 2; //默认为粉丝列表


    // Use this for initialization
    void Awake()
    {

        PropsProxy proxy = GetComponent<PropsProxy>();
        mDataGrid = proxy.Get<GUIDataTable>("DataGrid");
        mNextBtn = proxy.Get<Button>("NextBtn");
        mPervBtn = proxy.Get<Button>("PervBtn");
        mPageText = proxy.Get<Text>("PageText");

        mNextBtn.AddListener(OnNextBtnClick);
        mPervBtn.AddListener(OnPervBtnClick);

        // The grid creates UISocialFansItem rows and calls OnPageChange when its page changes.
        mDataGrid.tableItemRenderer = typeof(UISocialFansItem);
        mDataGrid.selectedChangeHandler = OnSelectedChangeHandler;
        mDataGrid.currentPageChangeHandler = OnPageChange;
        mDataGrid.pageColumn = 5;

    }

    //事件处理
    void OnEnable()
    {
        GameDispatcher.AddEventListener<Game.m_social_list_toc>("SOCIAL_LIST_CHANGE", OnSocialListChange);
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener<Game.m_social_list_toc>("SOCIAL_LIST_CHANGE", OnSocialListChange);
    }

    void OnSelectedChangeHandler(object item)
    {
    }

    void OnSocialListChange(Game.m_social_list_toc listData)
    {
        this.listData = listData;
        totalPage = listData.total;
        UpdateUI();
    }

    void UpdateUI()
    {
        // Array copy of socials for the grid, followed by a label refresh.
        mDataGrid.dataProvider = listData.socials.ToArray();
        OnPageChange();
    }


    void OnPageChange()
    {
        // Both no pages and no stored page for group 2 show "-", so the label never keeps stale
        // text.
        if (totalPage == 0 || !SocialDataMgr.Instance.currentPages.ContainsKey(group))
        {
            mPageText.text = "-";
            return;
        }

        mPageText.text = string.Format("{0} / {1}", SocialDataMgr.Instance.currentPages[group], totalPage);
    }


    void OnNextBtnClick()
    {
        if (SocialDataMgr.Instance.currentPages.ContainsKey(group))
        {
            uint currentPage = SocialDataMgr.Instance.currentPages[group];

            // Example: from page 1 of 2 the next page is 2, which is requested; from page 2 of 2
            // it is 3, which is refused.
            currentPage++;
            if (currentPage > 0 && currentPage <= totalPage)
            {
                // Stored before the request so the label can show it when the reply's list event
                // arrives.
                SocialDataMgr.Instance.currentPages[group] = currentPage;
                SocialController.Instance.RequestSocialList(group, currentPage, 1);
            }
        }
    }

    void OnPervBtnClick()
    {
        if (SocialDataMgr.Instance.currentPages.ContainsKey(group))
        {
            uint currentPage = SocialDataMgr.Instance.currentPages[group];

            // Example: from page 2 the result is 1 and is requested; from page 1 it is 0 and is
            // refused.
            currentPage--;
            if (currentPage > 0 && currentPage <= totalPage)
            {
                SocialDataMgr.Instance.currentPages[group] = currentPage;
                SocialController.Instance.RequestSocialList(group, currentPage, 1);
            }
        }
    }
}

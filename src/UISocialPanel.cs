/*
 * Runs the social panel. A four-tab bar chooses the list shown (attended, fans, blacklist, hated),
 * a dropdown chooses the sort, and a paged scrolling grid shows the rows. Switching tabs rebuilds
 * the sort options, resets the sort type, clears that tab's red dot when the role's social mask
 * has its bit, and requests page 1. Changing the sort also requests page 1. The chosen group and
 * sort live in static fields on SocialDataMgr, which the paging request in OnStartChangeHandler
 * also reads. The grid refills from SocialDataMgr whenever SOCIAL_LIST_CHANGE or
 * SOCIAL_LIST_UPDATE fires while the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using System.Collections.Generic;

public class UISocialPanel : BaseUI {

    public GUITabBar mTopBar;

    private Button mAddAttentionBtn;

    private Dropdown mSortDropDown;

    private GUIDataGridII ScrollView;
    #region override
    void Awake()
    {
        // Child controls are found by name through PropsProxy. Their handlers are wired, the four
        // tab red dots are registered, and tab 0 is selected last.
        PropsProxy proxy = GetComponent<PropsProxy>();
        mSortDropDown = proxy.Get<Dropdown>("SortDropDown");
        mSortDropDown.value = 0;
        mSortDropDown.onValueChanged.AddListener(OnSortChange);

        ScrollView = proxy.Get<GUIDataGridII>("ScrollView");
        // Each grid row is drawn by UISocialAttentionItem. startChangeHandler receives an index
        // from the grid and may trigger a page request.
        ScrollView.tableItemRenderer = typeof(UISocialAttentionItem);
		ScrollView.startChangeHandler = OnStartChangeHandler;
        mTopBar = proxy.Get<GUITabBar>("TopBar");
        mAddAttentionBtn = proxy.Get<Button>("AddAttentionBtn");

        mTopBar.buttonSelectedChange = OnBarSelectedChange;

        // Each red dot is registered under SOCIAL_GROUP, keyed by its group. Its delegate returns
        // false only while its own tab is selected; for example, the attended dot's delegate
        // returns false when selectedIndex is 0.
        GameObject hotpoint1 = proxy.GetGameObject("SocityPoint1");
        Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.SOCIAL_GROUP, (byte)SocialGroupType.Attended, hotpoint1, null, null
            , delegate()
            {
                return mTopBar.selectedIndex != 0;
            }
            );

        GameObject hotpoint2 = proxy.GetGameObject("SocityPoint2");
        Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.SOCIAL_GROUP, (byte)SocialGroupType.Fans, hotpoint2, null, null, 
            delegate()
            {
                return mTopBar.selectedIndex != 1;
            } 
            );

        GameObject hotpoint3 = proxy.GetGameObject("SocityPoint3");
        Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.SOCIAL_GROUP, (byte)SocialGroupType.BlackList, hotpoint3, null, null, 
            delegate()
            {
                return mTopBar.selectedIndex != 2;
            } 
            );

        GameObject hotpoint4 = proxy.GetGameObject("SocityPoint4");
        Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.SOCIAL_GROUP, (byte)SocialGroupType.Hated, hotpoint4, null, null, 
            delegate()
            {
                return mTopBar.selectedIndex != 3;
            } 
            );


        mAddAttentionBtn.AddListener(SingletonMonoBehaviour<UIPanelMgr>.Instance.ShowAddAttentionPanel);

        // The first list request is not made here. ShowUI makes it by calling OnBarSelectedChange.
        mTopBar.selectedIndex = 0;
    }

    void OnEnable()
    {
        // Listeners are added here and removed in OnDisable in matching pairs, so list events
        // reach the grid only while the panel is enabled.
        GameDispatcher.AddEventListener(GameEvent.SOCIAL_LIST_CHANGE, OnListChange);
        GameDispatcher.AddEventListener(GameEvent.SOCIAL_LIST_UPDATE, OnListUpdate);
        GameDispatcher.Dispatch(GameEvent.HIDE_LOGIN_PANEL_BAR, false);
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener(GameEvent.SOCIAL_LIST_CHANGE, OnListChange);
        GameDispatcher.RemoveEventListener(GameEvent.SOCIAL_LIST_UPDATE, OnListUpdate);
        GameDispatcher.Dispatch(GameEvent.HIDE_LOGIN_PANEL_BAR, true);
    }

    private void OnListChange()
    {
        // This handler replaces the grid's whole data set. A null current list leaves the grid
        // showing what it had.
        if(ScrollView != null)
        {
            List<p_social> list = Singleton<SocialDataMgr>.Instance.GetCurrentList();
            if(list != null)
                ScrollView.dataProvider = list.ToArray();
        }
    }
    private void OnListUpdate()
    {
        // Unlike OnListChange, this handler passes the current list to UpdateDataProvider instead
        // of assigning dataProvider.
        ScrollView.UpdateDataProvider(Singleton<SocialDataMgr>.Instance.GetCurrentList().ToArray());
    }
    #endregion

    #region view
    private void OnStartChangeHandler(int index)
    {
        // CheckNeedGetPage returns 0 when nothing has to be loaded for this index. Any other value
        // is the page to request for the current group and sort.
        uint pageIndex = Singleton<SocialDataMgr>.Instance.CheckNeedGetPage(index);
        if (pageIndex != 0)
        {
            BaseController<SocialController>.Instance.RequestSocialList(SocialDataMgr.currentGroup, pageIndex, SocialDataMgr.currentSortType);
        }
    }

    private void OnSelectedChangeHandler(object data)
    {
        if (data != null)
        {
            // The entry's id is used to request that role's info from RoleController.
            p_social attentionInfo = data as p_social;

            BaseController<RoleController>.Instance.RequestRoleInfo(attentionInfo.id);
        }
    }
    #endregion

    private void OnSortChange(int index)
    {
        // The sort is chosen by the option text, not by its index, because UpdateSortList builds a
        // different option list for each tab. Both time labels map to SORT_TYPE_TIME, and a text
        // that matches no case leaves currentSortType unchanged before the reload.
        string typeName = mSortDropDown.options[index].text;
        switch (typeName)
        {
            case SocialDataMgr.SORT_TYPE_ONLINE:
                SocialDataMgr.currentSortType = CommandType.SORT_TYPE_ONLINE;
                break;
            case SocialDataMgr.SORT_TYPE_ATTENTIONTIME:
            case SocialDataMgr.SORT_TYPE_ATTACKTIME:
                SocialDataMgr.currentSortType = CommandType.SORT_TYPE_TIME;
                break;
            case SocialDataMgr.SORT_TYPE_ACHIEVEMENT:
                SocialDataMgr.currentSortType = CommandType.SORT_TYPE_ACHIEVEMENT;
                break;
            case SocialDataMgr.SORT_TYPE_BOTHATT:
                // The mutual-attention sort takes its value from SocialDataMgr, while every other
                // case uses a CommandType value.
                SocialDataMgr.currentSortType = SocialDataMgr.SORT_BOTH_ATT;
                break;
            case SocialDataMgr.SORT_TYPE_FANS:
                SocialDataMgr.currentSortType = CommandType.SORT_TYPE_FANS;
                break;
			case SocialDataMgr.SORT_TYPE_ATTACKED:
                SocialDataMgr.currentSortType = CommandType.SORT_TYPE_ATTACKNUM;
                break;
        }
        RequestList();
    }

    private void UpdateSortList(int index)
    {
        // The listener is detached while the options and value are replaced, so resetting value to
        // 0 cannot call OnSortChange and send an extra list request. It is attached again at the
        // end.
        mSortDropDown.onValueChanged.RemoveListener(OnSortChange);
        List<Dropdown.OptionData> sortList = new List<Dropdown.OptionData>();
        Dropdown.OptionData onlineOption = new Dropdown.OptionData();
        onlineOption.text = SocialDataMgr.SORT_TYPE_ONLINE;
        Dropdown.OptionData attentionOption = new Dropdown.OptionData();
        attentionOption.text = SocialDataMgr.SORT_TYPE_ATTENTIONTIME;
        Dropdown.OptionData achievementOption = new Dropdown.OptionData();
        achievementOption.text = SocialDataMgr.SORT_TYPE_ACHIEVEMENT;
		Dropdown.OptionData fansOption = new Dropdown.OptionData();
		fansOption.text = SocialDataMgr.SORT_TYPE_FANS;
		Dropdown.OptionData attckedOption = new Dropdown.OptionData();
		attckedOption.text = SocialDataMgr.SORT_TYPE_ATTACKED;
		Dropdown.OptionData attackTimeOption = new Dropdown.OptionData();
		attackTimeOption.text = SocialDataMgr.SORT_TYPE_ATTACKTIME;
        Dropdown.OptionData bothAttOption = new Dropdown.OptionData();
        bothAttOption.text = SocialDataMgr.SORT_TYPE_BOTHATT;
        // Each tab gets its own options and a default sort that matches its first option. Attended
        // has 4 options with online first, fans has 3 with attention time first (SORT_TYPE_TIME),
        // and blacklist has 2 with attacked count first.
        switch (index)
        {
            //关注
            case 0:
                sortList.Add(onlineOption);
                sortList.Add(attentionOption);
                sortList.Add(achievementOption);
                sortList.Add(bothAttOption);
                SocialDataMgr.currentSortType = CommandType.SORT_TYPE_ONLINE;
                break;
            //粉丝
            case 1:
                sortList.Add(attentionOption);
                sortList.Add(achievementOption);
				sortList.Add(fansOption);
                SocialDataMgr.currentSortType = CommandType.SORT_TYPE_TIME;
                break;
            //黑名单
            case 2:
				sortList.Add(attckedOption);
				sortList.Add(attackTimeOption);
                SocialDataMgr.currentSortType = CommandType.SORT_TYPE_ATTACKNUM;
                break;
            //仇人
            case 3:
                // The hated tab gets an empty option list and keeps whatever sort type the
                // previous tab left.
                break;
        }
        mSortDropDown.options = sortList;
        mSortDropDown.value = 0;
        mSortDropDown.onValueChanged.AddListener(OnSortChange);
    }

    private void OnBarSelectedChange()
    {
        UpdateSortList(mTopBar.selectedIndex);
        // Tab indexes map to groups: 0 attended, 1 fans, 2 blacklist, 3 hated. If the role's
        // social mask has that group's bit, the dot is cleared locally and the server is asked to
        // update the hot state. For example, with social = Fans | Hated, selecting tab 1 clears
        // the Fans dot, while selecting tab 0 leaves all dots untouched.
        if(mTopBar.selectedIndex == 0)
        {
            SocialDataMgr.currentGroup = SocialGroupType.Attended;

			if ((Global.Instance.role.social & SocialGroupType.Attended) == SocialGroupType.Attended) 
			{
				Singleton<HotPointMgr> .Instance.DeActiveHotPoint (HotPointMgr.SOCIAL_GROUP, SocialGroupType.Attended);
				BaseController<SocialController>.Instance.RequestUpdateSocialHot ();
			}
        }
        else if (mTopBar.selectedIndex == 1)
        {
            SocialDataMgr.currentGroup = SocialGroupType.Fans;
			if ((Global.Instance.role.social & SocialGroupType.Fans) == SocialGroupType.Fans) 
			{
				Singleton<HotPointMgr>.Instance.DeActiveHotPoint (HotPointMgr.SOCIAL_GROUP, SocialGroupType.Fans);
				BaseController<SocialController>.Instance.RequestUpdateSocialHot ();
			}
        }
        else if (mTopBar.selectedIndex == 2)
        {
            SocialDataMgr.currentGroup = SocialGroupType.BlackList;
			if ((Global.Instance.role.social & SocialGroupType.BlackList) == SocialGroupType.BlackList) 
			{
				Singleton<HotPointMgr>.Instance.DeActiveHotPoint (HotPointMgr.SOCIAL_GROUP, SocialGroupType.BlackList);
				BaseController<SocialController>.Instance.RequestUpdateSocialHot ();
			}
        }
        else if (mTopBar.selectedIndex == 3)
        {
            SocialDataMgr.currentGroup = SocialGroupType.Hated;
			if ((Global.Instance.role.social & SocialGroupType.Hated) == SocialGroupType.Hated) 
			{
				Singleton<HotPointMgr>.Instance.DeActiveHotPoint (HotPointMgr.SOCIAL_GROUP, SocialGroupType.Hated);
				BaseController<SocialController>.Instance.RequestUpdateSocialHot ();
			}
        }
        // This runs after currentGroup is set, so page 1 of the chosen group is requested. An
        // index outside 0 to 3 requests the previous group again.
        RequestList();
    }
    #region NetWork

    private void RequestList()
    {
        // Every request made here is for page 1. Later pages are requested from
        // OnStartChangeHandler.
        BaseController<SocialController>.Instance.RequestSocialList(SocialDataMgr.currentGroup, 1, SocialDataMgr.currentSortType);
    }
    #endregion

	public override void ShowUI ()
	{
		// Each time the panel is shown, the tab logic runs again for the selected tab, which
		// rebuilds the sort options and reloads page 1.
		base.ShowUI ();
		OnBarSelectedChange ();
	}
}

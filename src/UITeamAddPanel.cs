/*
 * Lists candidates for a team invite in a GUIDataGridII whose rows are UITeamAddItem. On enable it
 * resets the shared social group and sort type on SocialDataMgr, requests the first page of the
 * social list and fills the grid when SOCIAL_LIST_CHANGE or SOCIAL_LIST_UPDATE events arrive. The
 * first two tabs switch the social group and go through that same request path. The third tab
 * fills the grid directly from the guild member list held by GuildDataMgr. When the grid scrolls,
 * SocialDataMgr decides whether a further page is needed, and that page is requested with the
 * current group and sort type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game;


public class UITeamAddPanel : BaseUI
{
    GUIDataGridII ScrollView = null;
    public GUITabBar mTopBar;

    Button InviteButton;

    GUITabButton GuildBtn;

    GameObject StageInfoItem;
    Text StageInfoText;

    private void Awake()
    {
        this.showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy proxy = this.GetComponent<PropsProxy>();
        InviteButton = proxy.Get<Button>("InviteButton");
        InviteButton.AddListener(OnInviteButtonClick);

        mTopBar = proxy.Get<GUITabBar>("TopBar");
        mTopBar.buttonSelectedChange = OnBarSelectedChange;

        GuildBtn = proxy.Get<GUITabButton>("GuildBtn");

        ScrollView = proxy.Get<GUIDataGridII>("ScrollView");
        // The grid is given the row component type rather than an instance.
        ScrollView.tableItemRenderer = typeof(UITeamAddItem);
        ScrollView.startChangeHandler = OnStartChangeHandler;

        StageInfoItem = proxy.GetGameObject("StageInfoItem");
        StageInfoText = proxy.Get<Text>("StageInfoText");


        // Nothing in this class shows the invite button again.
        GameUtility.SetActiveSelf(InviteButton.gameObject, false);
    }

    private void OnInviteButtonClick()
    {
        
    }

    private void OnStartChangeHandler(int index)
    {
        // A return of 0 means no page is fetched; any other value is passed on as the page number
        // to request.
        uint nextPageIndex = Singleton<SocialDataMgr>.Instance.CheckNeedGetPage(index);
        if (nextPageIndex != 0)
        {
            BaseController<SocialController>.Instance.RequestSocialList(SocialDataMgr.currentGroup, nextPageIndex, SocialDataMgr.currentSortType);
        }
    }

    private void OnBarSelectedChange()
    {
        // Tabs 0 and 1 map to social groups 1 and 2. While tab 2 shows guild members, OnListChange
        // and OnListUpdate ignore social list events so they cannot overwrite the guild rows.
        if (mTopBar.selectedIndex == 0)
        {
            SocialDataMgr.currentGroup = 1;
            RequestList();
        }
        else if (mTopBar.selectedIndex == 1)
        {
            SocialDataMgr.currentGroup = 2;
            RequestList();
        }
        else if (mTopBar.selectedIndex == 2)
        {
            OnUpdateGuildData();
        }
    }

    private void OnSortChange(int index)
    {
        
    }

    private void RequestList()
    {
        // The guild tab appears only when the player belongs to a guild, meaning guildId is
        // nonzero.
        if (Singleton<GuildDataMgr>.Instance.guildId != 0)
        {
            GameUtility.SetActiveSelf(GuildBtn.gameObject, true);
        }
        else 
        {
            GameUtility.SetActiveSelf(GuildBtn.gameObject, false);
        }

        // The stage hint row is shown only when the team UI's map equals TEAM_FIGHT_MAP.
        GameUtility.SetActiveSelf(StageInfoItem, Singleton<TeamDataMgr>.Instance.CurrentUITeamMap == SceneDataManager.TEAM_FIGHT_MAP);
        ConfigMapData map_config = Singleton<SceneConfigMgr>.Instance.GetMapConfig(Singleton<TeamDataMgr>.Instance.CurrentUITeamMap);
        // Stage data comes from the team leader's stage level, not the local player's.
        ConfigStageData stage_config = Singleton<StageDataMgr>.Instance.GetStage(Singleton<TeamDataMgr>.Instance.GetTeamHeader().stage_lv);
        // When team_stage is -1, StageInfoText keeps whatever text it already had.
        if (map_config.team_stage != -1)
        {
            string name;
            // Names the stage groups from one below to one above the leader's group, clamped to
            // 1..6. For example, group 4 gives 3..5, group 1 gives 1..2 and group 6 gives 5..6.
            int minStage = Mathf.Max(1, stage_config.group - 1);
            int maxStage = Mathf.Min(6, stage_config.group + 1);
            List<string> names = new List<string>();
            for (int i = minStage; i < maxStage + 1; i++)
            {
                ConfigStageGroupData group_config = Singleton<StageDataMgr>.Instance.GetStageGroupConfig(i);
                // Groups without config are skipped, so the hint can list fewer names than the
                // range holds.
                if (group_config != null)
                {
                    names.Add(group_config.name);
                }
            }

            name = string.Join("、", names.ToArray());

            StageInfoText.text = string.Format("可以邀请{0}段位的好友", name);
        }

        // Always asks for page 1 with sort type 6, the same value OnEnable puts into
        // currentSortType.
        BaseController<SocialController>.Instance.RequestSocialList(SocialDataMgr.currentGroup, 1, 6);
    }

    void OnEnable()
    {
        // HIDE_TEAM_FIGHT_PANEL is sent with false here and with true in OnDisable, so the two
        // always come in pairs around this panel's lifetime.
        GameDispatcher.Dispatch<bool>(GameEvent.HIDE_TEAM_FIGHT_PANEL, false);
        GameDispatcher.AddEventListener(GameEvent.SOCIAL_LIST_CHANGE, OnListChange);
        GameDispatcher.AddEventListener(GameEvent.SOCIAL_LIST_UPDATE, OnListUpdate);

        // Group, sort and tab are reset each time the panel opens, so the tab guard in the list
        // handlers accepts the response to the request below.
        SocialDataMgr.currentGroup = 1;
        SocialDataMgr.currentSortType = 6;
        mTopBar.selectedIndex = 0;
        RequestList();

    }

    void OnDisable()
    {
        GameDispatcher.Dispatch<bool>(GameEvent.HIDE_TEAM_FIGHT_PANEL, true);
        GameDispatcher.RemoveEventListener(GameEvent.SOCIAL_LIST_CHANGE, OnListChange);
        GameDispatcher.RemoveEventListener(GameEvent.SOCIAL_LIST_UPDATE, OnListUpdate);
    }

    void OnListChange()
    {
        if (mTopBar.selectedIndex == 0 || mTopBar.selectedIndex == 1)
        {
            List<p_social> mList = Singleton<SocialDataMgr>.Instance.GetCurrentList();
            // A change event replaces the grid's data outright, while an update event hands the
            // new array to UpdateDataProvider instead.
            ScrollView.dataProvider = mList.ToArray();
        }
    }

    void OnListUpdate()
    {
        if (mTopBar.selectedIndex == 0 || mTopBar.selectedIndex == 1)
        {
            List<p_social> mList = Singleton<SocialDataMgr>.Instance.GetCurrentList();
            ScrollView.UpdateDataProvider(mList.ToArray());
        }
    }

    private void OnUpdateGuildData()
    {
        // Builds the rows from every guild member except the local role. Members whose time is 0
        // are gathered into one RequestRoleEx call, and the grid is filled at once without waiting
        // for that reply.
        List<p_guild_mb> guildMemberList = Singleton<GuildDataMgr>.Instance.guildInfo.mbs;
        List<p_guild_mb> mList = new List<p_guild_mb>();

        List<uint> needGetInfoIds = new List<uint>();
        for (int i = 0; i < guildMemberList.Count; i++)
        {
            if (guildMemberList[i].id != Singleton<Global>.Instance.role.id)
            {
                mList.Add(guildMemberList[i]);

                if (guildMemberList[i].time == 0)
                {
                    needGetInfoIds.Add(guildMemberList[i].id);
                }
            }
        }

        if (needGetInfoIds.Count > 0)
        {
            BaseController<SocialController>.Instance.RequestRoleEx(needGetInfoIds);
        }

        ScrollView.dataProvider = mList.ToArray();
    }

    /// <summary>
    /// Orders social entries: online before offline, then map_id 0 before nonzero, then higher
    /// stage_lv first, then higher stage_xp first. It returns 0 only when all of these tie. For
    /// example, an online A against an offline B gives -1, so A sorts first.
    /// </summary>
    static int teamCompare(p_social socialA, p_social socialB)
    {
        int result = 0;
        if (!socialA.online && socialB.online)
        {
            result = 1;
        }
        else if (socialA.online && !socialB.online)
        {
            result = -1;
        }
        else if (socialA.map_id != 0 && socialB.map_id == 0)
        {
            result = 1;
        }
        else if (socialA.map_id == 0 && socialB.map_id != 0)
        {
            result = -1;
        }
        else if (socialA.stage_lv < socialB.stage_lv)
        {
            result = 1;
        }
        else if (socialA.stage_lv > socialB.stage_lv)
        {
            result = -1;
        }
        else if (socialA.stage_xp < socialB.stage_xp)
        {
            result = 1;
        }
        else if (socialA.stage_xp > socialB.stage_xp)
        {
            result = -1;
        }

        return result;
    }

    
}

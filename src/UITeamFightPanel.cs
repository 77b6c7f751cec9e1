/*
 * Drives a popup for forming a team before a match, on either the team-fight map or the
 * private-room map held in TeamDataMgr.CurrentUITeamMap. Awake resolves widgets through PropsProxy
 * and wires the buttons. OnEnable subscribes to GameDispatcher events and then runs the team,
 * chat-state and channel handlers itself, so the view is filled as soon as it opens; OnDisable
 * removes the same subscriptions. OnTeamInfoUpdate rebuilds the member grid, guild bonus tip,
 * button visibility and info text from team state, and OnChatChannelUpdate routes team-channel
 * messages to per-member bubbles or to a scrolling list. Voice input runs through ChatVoiceMgr
 * callbacks; the result, end, error and failure callbacks each finish in EndVoiceTalk, which puts
 * currentChannel into cooldown.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 组队战斗界面
/// </summary>
public class UITeamFightPanel : BaseUI
{

    //显示人数
    private Text mNumText;

    /// <summary>
    /// Member grid; each row is rendered by UITeamFightItem and the rows are replaced from
    /// GetTeamMbs on every team update.
    /// </summary>
    private GUIDataGridII mScrollView;

    //邀请按钮
    private Button AddButton;
    //进入按钮
    private Button mEnterlButton;

    //聊天
    private Button ChatBtn;
    //语音
    private Button VoiceInputBtn;
    private Text VoiceInputText;

    //关闭按钮
    private Button CloseButton;
    private Text EnterButtonText;

    /**组队职业选择UI */
    private UIChooseCarrerItem mChooseCarrerItem;

    /// <summary>
    /// Text for the team-fight map: the stage-range invite hint, or only the solo-matching line.
    /// </summary>
    private Text InfoText;

    /// <summary>
    /// Text for the private-room map, showing the minimum member count parsed from the map's team
    /// condition.
    /// </summary>
    private Text PrivInfoText;

    private GameObject PrivItem;

    private GameObject TeamItem;

    private GameObject TeamChatBubbleGroup;

    /// <summary>
    /// One bubble per child of TeamChatBubbleGroup. A bubble is picked by the sender's position in
    /// GetTeamMbs, so bubble i always shows member i.
    /// </summary>
    private List<UITeamChatBubbleItem> bubbles;

    //麦克风音量
    private GameObject InputMicValueItem;
    private Image InputMicValueIcon;

    private Button InfoButton;

    private Toggle IsOpenBtn;

    //组队玩法说明
    private GameObject TitleImg_tuan;
    //个人沙盘玩法说明
    private GameObject TitleImg_geren;

    private GameObject Container;

    //语音按钮对应的父节点
    private GameObject TeamVoiceParent;
    private GameObject PrivVoiceParent;

    private GUIDataGridII TeamChatList;
    private Button TeamChatView;


    /// <summary>
    /// Channel used for voice sending and the input-state label; it is the same value 3 that
    /// OnChatChannelUpdate and OnEnable use.
    /// </summary>
    private int currentChannel = 3;
    private Button Btn_ChangeName;

    /// <summary>
    /// Guild bonus icon, enabled only while a teammate other than the local player is a guild
    /// member; its tooltip text comes from goodsTipHandler.args.
    /// </summary>
    private Image GuildTap;
    private ToolTipHandler goodsTipHandler;

    /// <summary>
    /// In Unity, Awake runs before OnEnable, so every field here is resolved before OnEnable calls
    /// the update handlers that use them.
    /// </summary>
    void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;

        PropsProxy proxy = this.GetComponent<PropsProxy>();
        Container = proxy.GetGameObject("Container");

        mNumText = proxy.Get<Text>("NumText");
        mScrollView = proxy.Get<GUIDataGridII>("ScrollView");
        // The renderer type must be set before the first dataProvider assignment in
        // OnTeamInfoUpdate.
        mScrollView.tableItemRenderer = typeof(UITeamFightItem);
        //#职业选择
        mChooseCarrerItem = proxy.GetGameObject("ChooseCarrerItem").AddComponent<UIChooseCarrerItem>();
        mEnterlButton = proxy.Get<Button>("EnterlButton");
        mEnterlButton.AddListener(OnEnterBtnClick);
        AddButton = proxy.Get<Button>("AddButton");
        AddButton.AddListener(OnOpenAddClick);

        EnterButtonText = mEnterlButton.GetComponentInChildren<Text>();

        ChatBtn = proxy.Get<Button>("ChatBtn");
        VoiceInputBtn = proxy.Get<Button>("VoiceInputBtn");
        CloseButton = proxy.Get<Button>("CloseButton");

        ChatBtn.AddListener(this.OnChatBtnClick);
        VoiceInputText = VoiceInputBtn.GetComponentInChildren<Text>();

        CloseButton.AddListener(OnCloseBtnClick);

        InfoText = proxy.Get<Text>("InfoText");
        PrivInfoText = proxy.Get<Text>("PrivInfoText");

        InfoButton = proxy.Get<Button>("InfoButton");

        IsOpenBtn = proxy.Get<Toggle>("IsOpenBtn");
        // Starts on, so on the private-room map the enter button launches NORMAL_FIGHT_MAP until
        // the leader turns it off (see OnEnterBtnClick).
        IsOpenBtn.isOn = true;

        InfoButton.AddListener(OnInfoButtonClick);

        InputMicValueItem = proxy.GetGameObject("InputMicValueItem");
        InputMicValueIcon = proxy.Get<Image>("InputMicValueIcon");

        // Pointer down starts recording and pointer up stops and sends, so the button works as
        // hold-to-talk rather than by click.
        EventTriggerListener.Get(VoiceInputBtn.gameObject).OnPointerDownHandler = OnVoiceInputDownHandler;
        EventTriggerListener.Get(VoiceInputBtn.gameObject).OnPointerUpHandler = OnVoiceInputExitHandler;

        TeamChatList = proxy.Get<GUIDataGridII>("TeamChatList");
        TeamChatList.tableItemRenderer = typeof(UIChatViewListItem);


        TitleImg_tuan = proxy.GetGameObject("TitleImg_tuan");
        TitleImg_geren = proxy.GetGameObject("TitleImg_geren");


        PrivItem = proxy.GetGameObject("PrivItem");
        TeamItem = proxy.GetGameObject("TeamItem");

        TeamVoiceParent = proxy.GetGameObject("TeamVoiceParent");
        PrivVoiceParent = proxy.GetGameObject("PrivVoiceParent");

        TeamChatView = proxy.Get<Button>("TeamChatView");
        TeamChatView.AddListener(OnTeamChatViewClick);

        TeamChatBubbleGroup = proxy.GetGameObject("TeamChatBubbleGroup");

        bubbles = new List<UITeamChatBubbleItem>();
        // Bubbles follow child order. OnChatChannelUpdate indexes them by member position, so the
        // group needs a child for each member slot.
        for (int i = 0; i < TeamChatBubbleGroup.transform.childCount; i++)
        {
            bubbles.Add(TeamChatBubbleGroup.transform.GetChild(i).gameObject.AddComponent<UITeamChatBubbleItem>());
        }

        //#组队加成
        GuildTap = proxy.Get<Image>("GuildTap");
        // Hidden with its tooltip active; OnTeamInfoUpdate sets both states again once team data
        // is read.
        GuildTap.SetEnabled(false);
        goodsTipHandler = GuildTap.gameObject.AddComponent<ToolTipHandler>();
        goodsTipHandler.type = typeof(ToolTipText);
        goodsTipHandler.enabled = true;
    }

    private void OnTeamChatViewClick()
    {
        OnChatBtnClick();
    }

    /// <summary>
    /// Reads the stored state and remaining time of currentChannel from ChatDataMgr, so OnEnable
    /// can sync the label without waiting for an event.
    /// </summary>
    private void OnChatInputStateChange()
    {
        OnChatInputStateChange(currentChannel, ChatDataMgr.Instance.GetChannelState(currentChannel).state, ChatDataMgr.Instance.GetChannelState(currentChannel).time);
    }

    /// <summary>
    /// Events for other channels are ignored. NONE clears the label; any other state shows the time
    /// as a number, e.g. a CD state with time 5 shows "5".
    /// </summary>
    void OnChatInputStateChange(int channel, CHAT_INPUT_STATE state, uint time)
    {
        if(channel == currentChannel)
        {   
            if (state == CHAT_INPUT_STATE.NONE)
            {
                if(VoiceInputText != null)
                {
                    VoiceInputText.text = string.Empty;
                }
            }
            else
            {
                if (VoiceInputText != null)
                {
                    VoiceInputText.text = time.ToString();
                }
            }
        }
    }

    /// <summary>
    /// The value is parsed as an int and divided by 20, so level 10 fills half the icon;
    /// Image.fillAmount clamps anything above 1. A non-numeric string makes int.Parse throw.
    /// </summary>
    void OnVoiceVolumnChange(string value)
    {
        if (InputMicValueIcon.gameObject.activeInHierarchy == true)
        {
            int level = int.Parse(value);
            InputMicValueIcon.fillAmount = (level)/20f;
        }
    }
    /// <summary>
    /// 麦克风被按
    /// </summary>
    private void OnInputVoiceStart()
    {
        InputMicValueItem.SetActive(true);
    }

    /// <summary>
    /// Setting CD here is what makes OnVoiceInputDownHandler and OnVoiceInputExitHandler refuse to
    /// act until the channel leaves cooldown.
    /// </summary>
    void OnInputVoiceEnd()
    {
        InputMicValueItem.SetActive(false);

        ChatDataMgr.Instance.SetChannelState(currentChannel, CHAT_INPUT_STATE.CD);
    }
    /// <summary>
    /// 语音输入结果
    /// </summary>
    public void VoiceInputResult(string msg)
    {
        // Sends the recognized message on currentChannel before stopping, so the message goes out
        // even though the input ends in cooldown.
        BaseController<ChatController>.Instance.ChatVoiceInput(msg, currentChannel, 0);
        EndVoiceTalk(false);
    }

    /// <summary>
    /// A normal end stops without vibration; the error and failure callbacks below pass true to
    /// vibrate.
    /// </summary>
    public void VoiceInputEnd()
    {
        EndVoiceTalk(false);
    }
    public void VoiceInputError()
    {
        EndVoiceTalk(true);
    }

    public void VoiceInputFaile()
    {
        EndVoiceTalk(true);
    }

    /// <summary>
    /// Shared exit for all voice callbacks: stops the recorder, hides the volume meter and starts
    /// the channel cooldown.
    /// </summary>
    public void EndVoiceTalk(bool isToVibrate)
    {
        Singleton<ChatVoiceMgr>.Instance.StopVoiceInput(isToVibrate);
        OnInputVoiceEnd();
    }

    //按下语音输入
    private void OnVoiceInputDownHandler(GameObject go)
    {
        // A press is ignored while a recording is already running or while the channel is cooling
        // down.
        if (Singleton<ChatVoiceMgr>.Instance.isTalking == true)
        {
            return;
        }

        if(ChatDataMgr.Instance.GetChannelState(currentChannel).state == CHAT_INPUT_STATE.CD)
        {
            return;
        }
        
        // Callbacks in order: start shows the meter, result sends text, and the end, error and
        // failure callbacks each stop input.
        Singleton<ChatVoiceMgr>.Instance.StartVoiceInput(OnInputVoiceStart, VoiceInputResult, VoiceInputEnd, VoiceInputError, VoiceInputFaile);
    }

    //离开就发送
    private void OnVoiceInputExitHandler(GameObject go)
    {
        // Both checks keep a release from stopping twice: once a callback has run OnInputVoiceEnd,
        // the channel is in CD and this branch is skipped.
        if (Singleton<ChatVoiceMgr>.Instance.isTalking == true &&
            ChatDataMgr.Instance.GetChannelState(currentChannel).state != CHAT_INPUT_STATE.CD)
        {
            Singleton<ChatVoiceMgr>.Instance.StopVoiceInput(false);
            OnInputVoiceEnd();
        }
    }

    private void OnChatBtnClick()
    {
        // Opens the shared chat panel on its team tab instead of an in-panel input.
        BaseController<ChatController>.Instance.ShowChatPanel(ChatController.TEAM_PANEL_TYPE, UIChatPanel.TAB_INDEX_TEAM, 0);
    }

    void OnVoiceInputBtnClick()
    {
    }

    private void OnCloseBtnClick()
    {
        // Leaves the current team, if there is one, before closing, so closing the panel also ends
        // team membership.
        if (Singleton<TeamDataMgr>.Instance.HasTeam())
        {
            BaseController<TeamController>.Instance.RequestTeamDel();
        }

        CloseUI(false);
    }

    /// <summary>
    /// 显示
    /// </summary>
    public void Show()
    {
        // The open toggle shows only on the private-room map and only for the team leader, the
        // same role that sees the enter button.
        GameUtility.SetActiveSelf(IsOpenBtn.gameObject, Singleton<TeamDataMgr>.Instance.CurrentUITeamMap == SceneDataManager.PRIVATE_ROOM_MAP && Singleton<TeamDataMgr>.Instance.IsTeamHeader(Singleton<Global>.Instance.role.id));

        // Exactly one title shows for each of the two maps; for any other map both are hidden.
        GameUtility.SetActiveSelf(TitleImg_tuan, Singleton<TeamDataMgr>.Instance.CurrentUITeamMap == SceneDataManager.TEAM_FIGHT_MAP);
        GameUtility.SetActiveSelf(TitleImg_geren, Singleton<TeamDataMgr>.Instance.CurrentUITeamMap == SceneDataManager.PRIVATE_ROOM_MAP);
    }

    private void OnEnable()
    {

        // Enable sends false and disable sends true for the same event, so the login bar is hidden
        // only while this panel is active.
        GameDispatcher.Dispatch("HIDE_LOGIN_PANEL_BAR", false);
        GameDispatcher.AddEventListener("TEAM_INFO_UPDATE", OnTeamInfoUpdate);

        GameDispatcher.AddEventListener("SHOW_TEAM_CARRER_CHOOSE", ShowCarrerItem);

        GameDispatcher.AddEventListener<int>("CHAT_CHANNEL_UPDATE", OnChatChannelUpdate);

        GameDispatcher.AddEventListener<string>("CHAT_VOICE_VOLUMN_CHANGE", OnVoiceVolumnChange);
        GameDispatcher.AddEventListener<int, CHAT_INPUT_STATE, uint>("CHAT_INPUT_STATE_CHANGE", OnChatInputStateChange);

        GameDispatcher.AddEventListener<bool>("HIDE_TEAM_FIGHT_PANEL", OnHideTeamFightPanel);
        // Handlers are called directly after subscribing, so the panel shows current data without
        // waiting for the first event. The container is shown first.
        OnHideTeamFightPanel(true);
        OnTeamInfoUpdate();
        OnChatInputStateChange();

        OnChatChannelUpdate(3);
    }

    private void OnDisable()
    {
        GameDispatcher.Dispatch("HIDE_LOGIN_PANEL_BAR", true);

        GameDispatcher.RemoveEventListener("TEAM_INFO_UPDATE", OnTeamInfoUpdate);

        GameDispatcher.RemoveEventListener("SHOW_TEAM_CARRER_CHOOSE", ShowCarrerItem);

        GameDispatcher.RemoveEventListener<int>("CHAT_CHANNEL_UPDATE", OnChatChannelUpdate);

        GameDispatcher.RemoveEventListener<string>("CHAT_VOICE_VOLUMN_CHANGE", OnVoiceVolumnChange);
        GameDispatcher.RemoveEventListener<int, CHAT_INPUT_STATE, uint>("CHAT_INPUT_STATE_CHANGE", OnChatInputStateChange);

        GameDispatcher.RemoveEventListener<bool>("HIDE_TEAM_FIGHT_PANEL", OnHideTeamFightPanel);

        // Hides every bubble so old messages do not appear when the panel next opens.
        for (int i = 0; i < TeamChatBubbleGroup.transform.childCount; i++)
        {
            GameUtility.SetActiveSelf(TeamChatBubbleGroup.transform.GetChild(i).gameObject, false);
        }
    }
    void OnHideTeamFightPanel(bool value)
    {
        GameUtility.SetActive(Container, value);
    }
        
    void OnChatChannelUpdate(int channel)
    {
        // Only channel 3 is handled. On the team-fight map only the newest message is shown, in
        // the bubble at the sender's member index. The return skips the list branch; a sender who
        // is not a member falls through and nothing is shown.
        if (channel == 3)
        {
            if (Singleton<TeamDataMgr>.Instance.CurrentUITeamMap == SceneDataManager.TEAM_FIGHT_MAP && ChatDataMgr.Instance.teamMsg.Count > 0)
            {
                Game.m_chat_msg_toc chatMsg = ChatDataMgr.Instance.teamMsg[ChatDataMgr.Instance.teamMsg.Count - 1];
                List<Game.p_team_mb> mbs = Singleton<TeamDataMgr>.Instance.GetTeamMbs();
                for (int i = 0; i < mbs.Count; i++)
                {
                    if (mbs[i].id == chatMsg.msg.sender.id)
                    {
                        bubbles[i].SetChatData(chatMsg);
                        return;
                    }
                }
            }

            if (Singleton<TeamDataMgr>.Instance.CurrentUITeamMap == SceneDataManager.PRIVATE_ROOM_MAP)
            {
                    // On the private-room map the whole team history replaces the list, which then
                    // scrolls to the newest entry.
                    TeamChatList.dataProvider = ChatDataMgr.Instance.teamMsg.ToArray();
                    TeamChatList.GoToEnd(true);
            }

        }
    }

    void OnTeamInfoUpdate()
    {
        // Rebuilds the grid from a fresh array on each update; no team gives an empty grid.
        mScrollView.dataProvider = Singleton<TeamDataMgr>.Instance.GetTeamMbs().ToArray();


        if (Singleton<TeamDataMgr>.Instance.HasTeam())
        {
            GuildTap.SetEnabled(false);
            goodsTipHandler.enabled = false;
            List<Game.p_team_mb> mbs = Singleton<TeamDataMgr>.Instance.GetTeamMbs();
            // Counts teammates in the local player's guild, leaving the player out. Each one adds
            // its rate once, e.g. teamBonus 150 with 2 such teammates gives 150*2/100 = 3, shown
            // as "3%".
            uint guildCount = 0;
            for (int i = 0; i < mbs.Count; i++)
            {
                if (mbs[i].id != Singleton<Global>.Instance.role.id && Singleton<GuildDataMgr>.Instance.IsGuildMB(mbs[i].id))
                {
                    guildCount++;
                }
            }

            if (guildCount > 0)
            {
                GuildTap.SetEnabled(true);
                goodsTipHandler.enabled = true;
                string tip = string.Format("活跃加成：{0}%", Singleton<GuildDataMgr>.Instance.teamBonus * guildCount / 100f);
                tip += string.Format("\n金币加成：{0}%", Singleton<GuildDataMgr>.Instance.teamSilverBonus * guildCount / 100f);
                goodsTipHandler.args = tip;
            }
        }
        else
        {
            // With no team, the icon and tooltip are off and the tooltip text is reset to zero
            // bonuses.
            GuildTap.SetEnabled(false);
            goodsTipHandler.args = "活跃加成：0\n金币加成：0";
            goodsTipHandler.enabled = false;
        }

        // The enter button is shown to the leader and hidden from other members. With no team it
        // is shown, so a solo player can start alone.
        if (Singleton<TeamDataMgr>.Instance.HasTeam())
        {
            if (Singleton<TeamDataMgr>.Instance.IsTeamHeader(Singleton<Global>.Instance.role.id))
            {
                GameUtility.SetActiveSelf(mEnterlButton.gameObject, true);
            }
            else
            {
                GameUtility.SetActiveSelf(mEnterlButton.gameObject, false);
            }
        }
        else
        {
            GameUtility.SetActiveSelf(mEnterlButton.gameObject, true);
        }

        if(Singleton<TeamDataMgr>.Instance.CurrentUITeamMap == SceneDataManager.TEAM_FIGHT_MAP)
        {
            // The voice button is reparented to the anchor for the current map and snapped to its
            // origin, so one button serves both layouts.
            VoiceInputBtn.transform.parent = TeamVoiceParent.transform;
            VoiceInputBtn.transform.localPosition = Vector3.zero;
        }
        else
        {
            VoiceInputBtn.transform.parent = PrivVoiceParent.transform;
            VoiceInputBtn.transform.localPosition = Vector3.zero;
        }

        // Voice is offered whenever there is a team; the chat button also needs the team-fight
        // map.
        GameUtility.SetActiveSelf(VoiceInputBtn.gameObject, Singleton<TeamDataMgr>.Instance.HasTeam());
        GameUtility.SetActiveSelf(ChatBtn.gameObject, Singleton<TeamDataMgr>.Instance.CurrentUITeamMap == SceneDataManager.TEAM_FIGHT_MAP && Singleton<TeamDataMgr>.Instance.HasTeam());

        GameUtility.SetActiveSelf(PrivItem.gameObject, Singleton<TeamDataMgr>.Instance.CurrentUITeamMap == SceneDataManager.PRIVATE_ROOM_MAP);
        GameUtility.SetActiveSelf(TeamItem.gameObject, Singleton<TeamDataMgr>.Instance.CurrentUITeamMap == SceneDataManager.TEAM_FIGHT_MAP);

        //后台配置自定义报名条件
        if (Singleton<TeamDataMgr>.Instance.CurrentUITeamMap == SceneDataManager.TEAM_FIGHT_MAP)
        {
            ConfigMapData mapData = Singleton<SceneConfigMgr>.Instance.GetMapConfig(Singleton<TeamDataMgr>.Instance.CurrentUITeamMap);
            ConfigStageData stageData = Singleton<StageDataMgr>.Instance.GetStage(Singleton<TeamDataMgr>.Instance.GetTeamHeader().stage_lv);
            // A team_stage of -1 means no stage limit and only the solo line is shown. Otherwise
            // the range is the leader's stage group plus and minus one, clamped to 1..6: group 1
            // gives 1..2, group 3 gives 2..4 and group 6 gives 5..6. Groups with no config are
            // skipped.
            if (mapData.team_stage != -1)
            {
                string ss;
                int stageMin = Mathf.Max(1, stageData.group - 1);
                int stageMax = Mathf.Min(6, stageData.group + 1);
                List<string> name = new List<string>();
                for (int i = stageMin; i < (stageMax + 1); i++)
                {
                    ConfigStageGroupData d = Singleton<StageDataMgr>.Instance.GetStageGroupConfig(i);
                    if (d != null)
                    {
                        name.Add(d.name);
                    }
                }

                ss = string.Join("、", name.ToArray());
                InfoText.text = string.Format("单人也可进行团战匹配\n当前段位可以邀请{0}玩家组队", ss);

            }
            else
            {
                InfoText.text = string.Format("单人也可进行团战匹配");
            }      

            mNumText.text = string.Empty;
        }
        else if (Singleton<TeamDataMgr>.Instance.CurrentUITeamMap == SceneDataManager.PRIVATE_ROOM_MAP)
        {
            ConfigMapData mapData = Singleton<SceneConfigMgr>.Instance.GetMapConfig(Singleton<TeamDataMgr>.Instance.CurrentUITeamMap);
            List<string[]> conditionLimits = ConditionUtil.ParseCondition(mapData.team);
            // Shows the current and maximum member counts as "(n/max)".
            mNumText.text = string.Format("（{0}/{1}）", Singleton<TeamDataMgr>.Instance.GetTeamMBCount, Singleton<TeamDataMgr>.Instance.GetMaxTeamMBCount);
            // The first value of the first parsed condition in the map's team string is the
            // minimum member count; OnEnterBtnClick enforces the same value.
            PrivInfoText.text = string.Format("下限人数{0}", conditionLimits[0][0]);
                   
        }
    }

    void OnInfoButtonClick()
    {
        if (Singleton<TeamDataMgr>.Instance.CurrentUITeamMap == SceneDataManager.TEAM_FIGHT_MAP)
        {
            // Strips quotes from the config text and turns literal backslash-n pairs into real
            // line breaks before showing it.
            string str = Singleton<Global>.Instance.GetETC("explain_team_fight").Replace("\"", "").Replace("\\n", "\n");
            SingletonMonoBehaviour<UIPanelMgr>.Instance.ShowInfoDescPanel(str, "玩法说明");
        }
        else
        {
            string str = Singleton<Global>.Instance.GetETC("explain_team_personal").Replace("\"", "").Replace("\\n", "\n");
            SingletonMonoBehaviour<UIPanelMgr>.Instance.ShowInfoDescPanel(str, "玩法说明");
        }
    }

    /// <summary>
    /// 显示职业选择坐标
    /// </summary>
    void ShowCarrerItem()
    {
        // Only shows the career chooser; nothing in this panel hides it again.
        GameUtility.SetActiveSelf(mChooseCarrerItem.gameObject, true);
    }

    private void OnOpenAddClick()
    {
        BaseController<TeamController>.Instance.ShowTeamAddPanel();
    }

    private void OnEnterBtnClick()
    {
        // On the team-fight map the game starts right away and the panel closes, whatever the team
        // size.
        if (Singleton<TeamDataMgr>.Instance.CurrentUITeamMap == SceneDataManager.TEAM_FIGHT_MAP)
        {
            BaseController<LoginController>.Instance.LoginWithStartGame(SceneDataManager.TEAM_FIGHT_MAP, true, true);
            CloseUI(false);
        }
        else
        {
            if (IsOpenBtn.isOn)
            {
                // With the toggle on, NORMAL_FIGHT_MAP starts and the panel stays open, unlike the
                // other start paths.
                BaseController<LoginController>.Instance.LoginWithStartGame(SceneDataManager.NORMAL_FIGHT_MAP, true, true);

            }
            else
            {
                ConfigMapData mapData = Singleton<SceneConfigMgr>.Instance.GetMapConfig(SceneDataManager.PRIVATE_ROOM_MAP);
                List<string[]> memberLimits = ConditionUtil.ParseCondition(mapData.team);
                int m_Members = int.Parse(memberLimits[0][0]);
                // The private room needs at least the configured member count; e.g. a minimum of 3
                // with 2 members shows "最少需3人" and nothing starts.
                if(Singleton<TeamDataMgr>.Instance.GetTeamMBCount >= m_Members)
                {
                    BaseController<LoginController>.Instance.LoginWithStartGame(SceneDataManager.PRIVATE_ROOM_MAP, true, true);
                    CloseUI(false);
                }
                else
                {
                    SingletonMonoBehaviour<TipsManager>.Instance.Tip(string.Format("最少需{0}人", m_Members));
                }
            }
            
        }
    }
}

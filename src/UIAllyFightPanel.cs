/*
 * Pop-up panel for a two-slot team before a fight: it shows the local role and one partner, team
 * chat, voice input, a guild bonus tooltip, and buttons to enter the fight, leave or add a member.
 * Awake finds child widgets through PropsProxy and wires button handlers once. OnEnable subscribes
 * to dispatcher events and refreshes every view; OnDisable unsubscribes and clears the role
 * viewers, so event handlers only run while the panel is active. Team data comes from TeamDataMgr
 * and chat from ChatDataMgr on channel 3. Voice input starts when the voice button is pressed and
 * ends through EndVoiceTalk, which puts the channel into CD.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Game;

public class UIAllyFightPanel : BaseUI
{
	private Button CloseButton;
	
	private Button mEnterlButton;
	
	private Button VoiceInputBtn;
	private Text VoiceInputText;
	
	private Button InfoButton;
	
	private GUIDataGridII TeamChatList;
    private Button TeamChatView;

	/// <summary>
	/// Channel 3 is the one whose updates load ChatDataMgr's team messages below.
	/// </summary>
	private int currentChannel = 3;
	private GameObject InputMicValueItem;
	private Image InputMicValueIcon;
	
	private UIAllyFightRoleInfoItem myRoleInfo;
	private UIAllyFightRoleInfoItem otherRoleInfo;
	
	private GameObject NoMbItem;
	private Button AddMbBtn;
	
	private GameObject Container;

    private UIChooseCarrerItem mChooseCarrerItem;
    private Image GuildTap;
    private ToolTipHandler goodsTipHandler;
	private void Awake()
	{
		showType = UI_SHOW_TYPE.POP_MULTI;
		
		PropsProxy proxy = this.GetComponent<PropsProxy>();
		
		Container = proxy.GetGameObject("Container");
		
		mEnterlButton = proxy.Get<Button>("EnterlButton");
		mEnterlButton.AddListener(OnEnterBtnClick);
		
		CloseButton = proxy.Get<Button>("CloseButton");
        CloseButton.AddListener(OnCloseBtnClick);
		
		VoiceInputBtn = proxy.Get<Button>("VoiceInputBtn");
		VoiceInputText = VoiceInputBtn.GetComponentInChildren<Text>();
		
		InfoButton = proxy.Get<Button>("InfoButton");
        InfoButton.AddListener(OnInfoButtonClick);
		
		TeamChatList = proxy.Get<GUIDataGridII>("TeamChatList");
        TeamChatList.tableItemRenderer = typeof(UIChatViewListItem);	
		
		TeamChatView = proxy.Get<Button>("TeamChatView");
		TeamChatView.AddListener(OnTeamChatViewClick);
		
		InputMicValueItem = proxy.GetGameObject("InputMicValueItem");
		InputMicValueIcon = proxy.Get<Image>("InputMicValueIcon");
		
		
		// Voice recording is driven by press and release rather than by a click.
		EventTriggerListener.Get(VoiceInputBtn.gameObject).OnPointerDownHandler = OnVoiceInputDownHandler;
		EventTriggerListener.Get(VoiceInputBtn.gameObject).OnPointerUpHandler = OnVoiceInputExitHandler;
		
		myRoleInfo = proxy.GetGameObject("MyRoleInfo").AddComponent<UIAllyFightRoleInfoItem>();
		otherRoleInfo = proxy.GetGameObject("MbRoleInfo").AddComponent<UIAllyFightRoleInfoItem>();
		
		NoMbItem = proxy.GetGameObject("NoMbItem");
		
		AddMbBtn = proxy.Get<Button>("AddMbBtn");
		AddMbBtn.AddListener(OnAddMbBtnClick);

        mChooseCarrerItem = proxy.GetGameObject("ChooseCarrerItem").AddComponent<UIChooseCarrerItem>();
        GuildTap = proxy.Get<Image>("GuildTap");
        // The guild bonus icon stays hidden until OnTeamInfoUpdate finds a guild member in the
        // team.
        GuildTap.SetEnabled(false);
        goodsTipHandler = GuildTap.gameObject.AddComponent<ToolTipHandler>();
        goodsTipHandler.type = typeof(ToolTipText);
        goodsTipHandler.enabled = true;
	}
	
	void OnInfoButtonClick()
	{
		// Quote characters are stripped and literal backslash-n sequences in the configured text
		// become line breaks.
		string tipString = Global.Instance.GetETC("explain_ally_fight").Replace("\"", "").Replace("\\n", "\n");
		SingletonMonoBehaviour<UIPanelMgr>.Instance.ShowInfoDescPanel(tipString, "玩法说明");
	}
	
	void OnAddMbBtnClick()
	{
		BaseController<TeamController>.Instance.ShowTeamAddPanel();
	}
	
	private void OnCloseBtnClick()
	{
		if (Singleton<TeamDataMgr>.Instance.HasTeam())
		{
            // Closing while in a team first sends the team delete request, then closes the panel.
            BaseController<TeamController>.Instance.RequestTeamDel();
		}
		
		CloseUI(false);
	}
	
	private void OnTeamChatViewClick()
	{
		BaseController<ChatController>.Instance.ShowChatPanel(ChatController.TEAM_PANEL_TYPE, UIChatPanel.TAB_INDEX_TEAM);
	}

    void OnChatInputStateChange()
    {
        // Reads the channel's current state so the voice label is correct when the panel opens.
        OnChatInputStateChange(currentChannel, ChatDataMgr.Instance.GetChannelState(currentChannel).state, ChatDataMgr.Instance.GetChannelState(currentChannel).time);
    }

    void OnChatInputStateChange(int channel, CHAT_INPUT_STATE state, uint time)
    {
        // Events for other channels are ignored.
        if (channel != currentChannel) return;

        if (state == CHAT_INPUT_STATE.NONE)
        {
            if (VoiceInputText != null)
            {
                VoiceInputText.text = string.Empty;
            }
        }
        else
        {
            if (VoiceInputText != null)
            {
                // Any state other than NONE shows the event's time value as the label text.
                VoiceInputText.text = time.ToString();
            }
        }
    }
	
	void OnVoiceVolumnChange(string value)
	{
		// The value arrives as a string and is parsed only while the icon is visible; "10" gives a
		// fill of 0.5.
		if(InputMicValueIcon.gameObject.activeInHierarchy)
		{
			int index = int.Parse(value);
			InputMicValueIcon.fillAmount = index / 20f;
		}
	}
	
	void OnInputVoiceStart()
    {
		InputMicValueItem.SetActive(true);
    }
	
	void OnInputVoiceEnd()
    {
		InputMicValueItem.SetActive(false);
        // Every end of voice input puts the channel into CD, which blocks a new recording in
        // OnVoiceInputDownHandler and cancellation in OnVoiceInputExitHandler.
        ChatDataMgr.Instance.SetChannelState(currentChannel, CHAT_INPUT_STATE.CD);
    }
	
	public void VoiceInputResult(string msg)
    {
        BaseController<ChatController>.Instance.ChatVoiceInput(msg, currentChannel);

		// The recognised message is sent on the team channel before input ends; the error and
		// failure callbacks pass true to request vibration.
		EndVoiceTalk(false);
    }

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

    public void EndVoiceTalk(bool isToVibrate)
    {
        Singleton<ChatVoiceMgr>.Instance.StopVoiceInput(isToVibrate);
        OnInputVoiceEnd();
    }
	
	private void OnVoiceInputDownHandler(GameObject go)
    {
        //说话时不能发送请求
        if (Singleton<ChatVoiceMgr>.Instance.isTalking)
        {
            return;
        }

        //CD中不能发送语音
        if (ChatDataMgr.Instance.GetChannelState(currentChannel).state == CHAT_INPUT_STATE.CD)
        {
            return;
        }
		
        // ChatVoiceMgr reports the outcome through one of these callbacks, and each of them leads
        // to EndVoiceTalk.
        Singleton<ChatVoiceMgr>.Instance.StartVoiceInput(OnInputVoiceStart, VoiceInputResult, VoiceInputEnd, VoiceInputError, VoiceInputFaile);
    }

    private void OnVoiceInputExitHandler(GameObject go)
    {      
		// Releasing the button stops recording only while talking and not in CD.
		if (Singleton<ChatVoiceMgr>.Instance.isTalking)
        {
			//CD中不能取消
			if (ChatDataMgr.Instance.GetChannelState(currentChannel).state != CHAT_INPUT_STATE.CD)
			{
	            Singleton<ChatVoiceMgr>.Instance.StopVoiceInput(false);
				
                OnInputVoiceEnd();
			}
        }	
    }

	private void OnEnable()
	{
		// The login bar is hidden while this panel is active; OnDisable shows it again.
		GameDispatcher.Dispatch<bool>("HIDE_LOGIN_PANEL_BAR", false);
		GameDispatcher.AddEventListener("TEAM_INFO_UPDATE", OnTeamInfoUpdate);
        GameDispatcher.AddEventListener("SHOW_TEAM_CARRER_CHOOSE", ShowCarrerItem);
        GameDispatcher.AddEventListener<int>("CHAT_CHANNEL_UPDATE", OnChatChannelUpdate);
		GameDispatcher.AddEventListener<string>("CHAT_VOICE_VOLUMN_CHANGE", OnVoiceVolumnChange);
		GameDispatcher.AddEventListener<int, CHAT_INPUT_STATE, uint>("CHAT_INPUT_STATE_CHANGE", OnChatInputStateChange);
		GameDispatcher.AddEventListener<bool>("HIDE_TEAM_FIGHT_PANEL", OnHideTeamFightPanel);

		// Refreshes everything now, since events dispatched while the panel was disabled were not
		// received.
		OnHideTeamFightPanel(true);
		OnTeamInfoUpdate();
		OnChatInputStateChange();
		OnChatChannelUpdate(3);
	}

	private void OnDisable()
	{
		GameDispatcher.Dispatch<bool>("HIDE_LOGIN_PANEL_BAR", true);
		GameDispatcher.RemoveEventListener("TEAM_INFO_UPDATE", OnTeamInfoUpdate);
        GameDispatcher.RemoveEventListener("SHOW_TEAM_CARRER_CHOOSE", ShowCarrerItem);
        GameDispatcher.RemoveEventListener<int>("CHAT_CHANNEL_UPDATE", OnChatChannelUpdate);
		GameDispatcher.RemoveEventListener<string>("CHAT_VOICE_VOLUMN_CHANGE", OnVoiceVolumnChange);
		GameDispatcher.RemoveEventListener<int, CHAT_INPUT_STATE, uint>("CHAT_INPUT_STATE_CHANGE", OnChatInputStateChange);
		GameDispatcher.RemoveEventListener<bool>("HIDE_TEAM_FIGHT_PANEL", OnHideTeamFightPanel);
		
		if(myRoleInfo != null)
		{
			myRoleInfo.CleanViewer();
		}
		
		if(otherRoleInfo != null)
		{
			otherRoleInfo.CleanViewer();	
		}
	}

    void ShowCarrerItem()
    {
        GameUtility.SetActiveSelf(mChooseCarrerItem.gameObject, true);
    }

    void OnHideTeamFightPanel(bool value)
    {
        GameUtility.SetActive(Container, value);
    }
	
    void OnChatChannelUpdate(int channel)
    {
		if (channel == 3)
		{
            // Replaces the grid data with an array copy of the team messages and scrolls to the
            // newest one.
            TeamChatList.dataProvider = ChatDataMgr.Instance.teamMsg.ToArray();
			TeamChatList.GoToEnd(true);
		}        
    }
	
	void OnTeamInfoUpdate()
	{
        if (Singleton<TeamDataMgr>.Instance.HasTeam())
        { 
            GuildTap.SetEnabled(false);
            goodsTipHandler.enabled = false;
            var teamMbs = Singleton<TeamDataMgr>.Instance.GetTeamMbs();
            uint guildCount = 0;
            for (int i = 0; i < teamMbs.Count; i++)
            {
                // Counts teammates other than the local role who are in the local role's guild.
                if (teamMbs[i].id != Singleton<Global>.Instance.role.id && Singleton<GuildDataMgr>.Instance.IsGuildMB(teamMbs[i].id))
                {
                    guildCount++;
                }
            }
            if (guildCount > 0)
            {
                GuildTap.SetEnabled(true);
                goodsTipHandler.enabled = true;
                // Each bonus is the per-member bonus times the count divided by 100; a teamBonus
                // of 500 with one guild member shows 5%.
                string tips = string.Format("活跃加成：{0}%", Singleton<GuildDataMgr>.Instance.teamBonus * guildCount / 100f);
                tips += string.Format("\n金币加成：{0}%", Singleton<GuildDataMgr>.Instance.teamSilverBonus * guildCount / 100f);
                goodsTipHandler.args = tips;
            }
        }
        else
        {
            GuildTap.SetEnabled(false);
            string tips = "活跃加成：0\n金币加成：0";
            goodsTipHandler.args = tips;
            goodsTipHandler.enabled = false;
        }

        // In a team, only the leader sees the enter button; a solo player always sees it.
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
		
		List<p_team_mb> teamMbs2 = Singleton<TeamDataMgr>.Instance.GetTeamMbs();
		
		// GetTeamMbs returns the local role when there is no team, so index 0 exists; only the
		// second entry fills the partner slot.
		myRoleInfo.data = teamMbs2[0];
		
		if(teamMbs2.Count > 1)
		{					
			otherRoleInfo.data = teamMbs2[1];		
			GameUtility.SetActiveSelf(NoMbItem, false);			
		}
		else
		{
			otherRoleInfo.data = null;			
			GameUtility.SetActiveSelf(NoMbItem, true);			
		}
	}
	
	private void OnEnterBtnClick()
	{
        // Starts the normal fight map through the login controller, then closes this panel.
        BaseController<LoginController>.Instance.LoginWithStartGame(SceneDataManager.NORMAL_FIGHT_MAP, true, true);
        CloseUI(false);
	}
	
	public void Show()
	{}
}

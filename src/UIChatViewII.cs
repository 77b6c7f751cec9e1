/*
 * Drives a tabbed chat window. Selecting a tab sets the static currentChannel and sometimes
 * ChatController.Instance.currentRole, then fills the matching grid from ChatDataMgr's message
 * lists. The all, world, guild and team tabs share WorldChatList, the private tab uses
 * PrivChatList beside a contact list, and the system tab uses SyatemChatList with text input
 * hidden. OnEnable subscribes to GameDispatcher chat events and calls Show, and OnDisable removes
 * the same handlers and clears the current role. Typed text and press-and-hold voice input both
 * send through ChatController and put the effective channel into the CD state, whose label the
 * input-state handlers then show.
 */
using Engine;
using Game;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Chat window attached to a PropsProxy prefab; it keeps channel and contact selection in a static
/// field and in ChatController rather than in instance state.
/// </summary>
public class UIChatViewII : BaseUI
{
    /// <summary>
    /// Positions in mTopBar.buttonGroups, compared against mTopBar.selectedIndex in
    /// OnBarSelectedChange, so they must follow the order of buttons in the bar.
    /// </summary>
    public static int TAB_INDEX_ALL = 0;
    public static int TAB_INDEX_WORLD = 1;
    public static int TAB_INDEX_GUILD = 2;
    public static int TAB_INDEX_TEAM = 3;
    public static int TAB_INDEX_PRIV = 4;
    public static int TAB_INDEX_SYSTEM = 5;

    private GUITabBar mTopBar;

    private GameObject InputTextBar;

    private GameObject InputVoicetBar;

    private GameObject GMInputItem;

    private GameObject NormalInputItem;

    private UnityEngine.UI.Button ToVoiceButton;

    private UnityEngine.UI.Button ToTextButton;

    private UnityEngine.UI.Button VoiceInputButton;

    private UnityEngine.UI.InputField ChatInputField;

    private UnityEngine.UI.InputField GMInputField;

    private UnityEngine.UI.Button GMSendButton;

    private GUIDataGridII WorldChatList;

    private GUIDataGridII PrivChatList;

    private GUIDataGridII PrivContactList;

    private GUIDataGridII SyatemChatList;

    private UnityEngine.UI.Text ContactText;

    private UnityEngine.GameObject TitleBg;

    private UnityEngine.UI.Text VoiceInputText;

    private GameObject InputMicValueItem;

    private Image InputMicValueIcon;

    private UnityEngine.UI.Button PrivRefreshBtn;

    private UnityEngine.UI.Button WorldRefreshBtn;

    private GUITabButton worldBtn;
    private GUITabButton guildBtn;
    private GUITabButton teamBtn;
    private GUITabButton privchatBtn;
    private GUITabButton nearbyBtn;
    private GUITabButton systemBtn;

    /// <summary>
    /// Shared by every instance; holds a ChatDataMgr channel constant, or -1 while the system tab
    /// is shown, which makes the parameterless OnChatInputStateChange skip its update.
    /// </summary>
    public static int currentChannel = 1;

    /// <summary>
    /// Resolves every child by name through PropsProxy and wires listeners; the guild and private
    /// tab buttons each get their "SocityPoint" child registered as a hot point for their group.
    /// </summary>
    private void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy _pp = this.GetComponent<PropsProxy>();

        mTopBar = _pp.Get<GUITabBar>("TopBar");
        worldBtn = mTopBar.buttonGroups[TAB_INDEX_WORLD];
        guildBtn = mTopBar.buttonGroups[TAB_INDEX_GUILD];
        Transform guild_point = guildBtn.transform.FindChild("SocityPoint");
        Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.CHAT_GUILD_GROUP, "all", guild_point.gameObject);

        teamBtn = mTopBar.buttonGroups[TAB_INDEX_TEAM];
        privchatBtn = mTopBar.buttonGroups[TAB_INDEX_PRIV];
        Transform private_point = privchatBtn.transform.FindChild("SocityPoint");
        Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.CHAT_PRIV_GROUP, "all", private_point.gameObject);

        systemBtn = mTopBar.buttonGroups[TAB_INDEX_SYSTEM];

        // Hooked before selectedIndex is assigned at the end of Awake, so selection changes from
        // then on reach OnBarSelectedChange.
        mTopBar.buttonSelectedChange = new GUITabBar.ButtonSelectedChange(this.OnBarSelectedChange);

        InputTextBar = _pp.GetGameObject("InputTextBar");

        InputVoicetBar = _pp.GetGameObject("InputVoicetBar");

        GMInputItem = _pp.GetGameObject("GMInputItem");
        NormalInputItem = _pp.GetGameObject("NormalInputItem");
        ToVoiceButton = _pp.Get<Button>("ToVoiceButton");
        ToTextButton = _pp.Get<Button>("ToTextButton");
        VoiceInputButton = _pp.Get<Button>("VoiceInputButton");
        VoiceInputText = VoiceInputButton.GetComponentInChildren<Text>();

        ChatInputField = _pp.Get<InputField>("ChatInputField");
        // The validators run on each typed character, separately for normal chat and GM input.
        ChatInputField.onValidateInput = new InputField.OnValidateInput(GameUtility.OnChatIput);
        GMInputField = _pp.Get<InputField>("GMChatInputField");
        GMInputField.onValidateInput = new InputField.OnValidateInput(GameUtility.OnGMIput);
        GMSendButton = _pp.Get<Button>("GMSendButton");
        GMSendButton.AddListener(new UnityAction(this.OnGMSendClick));

        InputMicValueItem = _pp.GetGameObject("InputMicValueItem");
        InputMicValueIcon = _pp.Get<Image>("InputMicValueIcon");

        ToVoiceButton.AddListener(new UnityAction(this.ToVoiceBtnClick));
        ToTextButton.AddListener(new UnityAction(this.ToTextBtnClick));

        PrivRefreshBtn = _pp.Get<Button>("PrivRefreshBtn");
        PrivRefreshBtn.AddListener(new UnityAction(this.OnPrivRefreshBtnClick));

        WorldRefreshBtn = _pp.Get<Button>("WorldRefreshBtn");
        WorldRefreshBtn.AddListener(new UnityAction(this.OnWorldRefreshBtnnClick));


        // Pointer down starts recording and pointer up stops it, giving press-and-hold voice input
        // on the same button.
        EventTriggerListener.Get(VoiceInputButton.gameObject).OnPointerDownHandler = new EventTriggerListener.VoidDelegate(this.OnVoiceInputDownHandler);
        EventTriggerListener.Get(VoiceInputButton.gameObject).OnPointerUpHandler = new EventTriggerListener.VoidDelegate(this.OnVoiceInputExitHandler);
        ChatInputField.onEndEdit.AddListener(new UnityAction<string>(this.OnTextInputEnd));

        WorldChatList = _pp.Get<GUIDataGridII>("WorldChatList");
        WorldChatList.tableItemRenderer = typeof(UIChatPanelListItemNew);

        WorldChatList = _pp.Get<GUIDataGridII>("WorldChatList");
        WorldChatList.tableItemRenderer = typeof(UIChatPanelListItemNew);
        PrivChatList = _pp.Get<GUIDataGridII>("PrivChatList");
        PrivChatList.tableItemRenderer = typeof(UIChatPanelListItemNew);
        // Hides the private refresh button once the grid itself reports it reached the end.
        PrivChatList.goToEndHandler = new Action(OnPrivGoToEndHandler);

        PrivContactList = _pp.Get<GUIDataGridII>("PrivContactList");
        PrivContactList.tableItemRenderer = typeof(UIChatContactListItem);

        SyatemChatList = _pp.Get<GUIDataGridII>("SyatemChatList");
        SyatemChatList.tableItemRenderer = typeof(UIChatPanelListItemNew);

        ContactText = _pp.Get<Text>("ContactText");

        TitleBg = _pp.GetGameObject("TitleBg");
        // SetTabIndex relies on assigning selectedIndex to raise buttonSelectedChange; assigning
        // it last means every field OnBarSelectedChange touches is already resolved.
        mTopBar.selectedIndex = 0;
    }
    /// <summary>
    /// Maps the All pseudo-channel to the world channel, so on the All tab typed and spoken
    /// messages go to world chat and the world cooldown applies; for any other value it returns
    /// currentChannel, which is what every caller passes in.
    /// </summary>
    private int GetTrueChannel(int channel)
    {
        if (channel == ChatDataMgr.KCHAT_CHANNEL_ALL) { return ChatDataMgr.KCHAT_CHANNEL_WORLD; }
        return currentChannel;
    }

    /// <summary>
    /// Subscriptions are paired one-for-one with the removals in OnDisable; Show() with defaults
    /// then shows the system tab instead of team, selects tab 0 and leaves the role unchanged.
    /// </summary>
    private void OnEnable()
    {
        GameDispatcher.AddEventListener<int>(GameEvent.CHAT_CHANNEL_UPDATE, OnChatChannelUpdate);
        GameDispatcher.AddEventListener(GameEvent.CHAT_ALL_UPDATE, OnAllChatChannelUpdate);
        GameDispatcher.AddEventListener(GameEvent.CHAT_HISTORY_UPDATE, OnHistoryUpdate);

        GameDispatcher.AddEventListener<string>(GameEvent.CHAT_VOICE_VOLUMN_CHANGE, OnVoiceVolumnChange);
        GameDispatcher.AddEventListener<int, CHAT_INPUT_STATE, uint>(GameEvent.CHAT_INPUT_STATE_CHANGE, OnChatInputStateChange);

        GameDispatcher.AddEventListener(GameEvent.CHAT_CONTACT_UPDATE, OnChatContactUpdate);
        GameDispatcher.AddEventListener(GameEvent.RESET_TEXT_INPUT, ResetTextInput);

        GameDispatcher.AddEventListener(GameEvent.GUILD_INFO_UPDATE, UpdateGuildBtn);

        GameDispatcher.AddEventListener<uint>(GameEvent.SET_CURRENT_ROLE, SetCurrentRole);

        // Refreshes the prompt and cooldown labels for the channel that is current before the
        // window is shown.
        OnChatInputStateChange();

        Show();


    }

    /// <summary>
    /// Clearing currentRole means a reopened window starts with no private contact until Show or
    /// the contact list picks one.
    /// </summary>
    private void OnDisable()
    {
        GameDispatcher.RemoveEventListener<int>(GameEvent.CHAT_CHANNEL_UPDATE, OnChatChannelUpdate);
        GameDispatcher.RemoveEventListener(GameEvent.CHAT_ALL_UPDATE, OnAllChatChannelUpdate);
        GameDispatcher.RemoveEventListener(GameEvent.CHAT_HISTORY_UPDATE, OnHistoryUpdate);
        GameDispatcher.RemoveEventListener<string>(GameEvent.CHAT_VOICE_VOLUMN_CHANGE, OnVoiceVolumnChange);
        GameDispatcher.RemoveEventListener<int, CHAT_INPUT_STATE, uint>(GameEvent.CHAT_INPUT_STATE_CHANGE, OnChatInputStateChange);

        GameDispatcher.RemoveEventListener(GameEvent.CHAT_CONTACT_UPDATE, OnChatContactUpdate);
        GameDispatcher.RemoveEventListener(GameEvent.RESET_TEXT_INPUT, ResetTextInput);
        GameDispatcher.RemoveEventListener(GameEvent.GUILD_INFO_UPDATE, UpdateGuildBtn);

        GameDispatcher.RemoveEventListener<uint>(GameEvent.SET_CURRENT_ROLE, SetCurrentRole);

        ChatController.Instance.currentRole = 0;
    }

    private void OnChatContactUpdate()
    {
        UpdateContactList();
    }

    private void OnContactListSelectedChangeHandler(object data)
    {
        p_chat_role contact = data as p_chat_role;
        SetCurrentRole(contact);
    }

    /// <summary>
    /// Reads the stored state and remaining time of the effective channel from ChatDataMgr and
    /// applies them through the three-argument overload; it does nothing on the system tab.
    /// </summary>
    private void OnChatInputStateChange()
    {
        if (currentChannel == -1) { return; }

        int channel = GetTrueChannel(currentChannel);

        OnChatInputStateChange(channel, ChatDataMgr.Instance.GetChannelState(channel).state, ChatDataMgr.Instance.GetChannelState(channel).time);

    }
    /// <summary>
    /// Ignores updates for channels other than the effective one; comparing through GetTrueChannel
    /// lets world-channel updates show on the All tab. NONE restores the default prompts, and any
    /// other state writes the cooldown text with the remaining seconds into both the voice button
    /// and the input placeholder.
    /// </summary>
    private void OnChatInputStateChange(int channel, CHAT_INPUT_STATE state, uint time)
    {
        if (channel == GetTrueChannel(currentChannel))
        {
            if (state == CHAT_INPUT_STATE.NONE)
            {
                VoiceInputText.text = "按住说话";
                Text placeholder = ChatInputField.placeholder as Text;
                placeholder.text = "请输入信息";
              
            }
            else
            {
                VoiceInputText.text = string.Format("聊天冷却中{0}秒", time.ToString());
                Text placeholder = ChatInputField.placeholder as Text;
                placeholder.text = string.Format("聊天冷却中{0}秒", time.ToString());
            }
        }
    }



    private void UpdateTopBar()
    {
    }




    /// <summary>
    /// The volume arrives as an integer string and maps onto a 0..20 scale, e.g. "10" gives a fill
    /// of 0.5; Image clamps fillAmount to 0..1, so larger values show full. It is ignored while the
    /// mic indicator is hidden.
    /// </summary>
    private void OnVoiceVolumnChange(string value)
    {
        if (InputMicValueIcon.gameObject.activeInHierarchy)
        {
            int vol = int.Parse(value);
            InputMicValueIcon.fillAmount = vol / 20f;
        }
        
    }




    private void OnInputVoiceStart()
    {
        InputMicValueItem.SetActive(true);
    }

    /// <summary>
    /// Every path that ends a voice attempt through here puts the effective channel into CD,
    /// including error and failure callbacks.
    /// </summary>
    private void OnInputVoiceEnd()
    {       
        InputMicValueItem.SetActive(false);
        ChatDataMgr.Instance.SetChannelState(GetTrueChannel(currentChannel), CHAT_INPUT_STATE.CD);               
    }

    

    /// <summary>
    /// Starts recording only if nothing is already recording, the effective channel is not cooling
    /// down, and, on the private tab, a contact is chosen; the five callbacks show the mic
    /// indicator on start, send on result, and end the talk otherwise.
    /// </summary>
    private void OnVoiceInputDownHandler(GameObject go)
    {
        if (Singleton<ChatVoiceMgr>.Instance.isTalking)
        {
            return;
        }
        if (ChatDataMgr.Instance.GetChannelState(GetTrueChannel(currentChannel)).state == CHAT_INPUT_STATE.CD)
        {
            return;
        }

        if (GetTrueChannel(currentChannel) == ChatDataMgr.KCHAT_CHANNEL_PRIV && ChatController.Instance.currentRole == 0)
        {
            return;
        }

        Singleton<ChatVoiceMgr>.Instance.StartVoiceInput(new ChatVoiceMgr.OnVoiceTalkStart(OnInputVoiceStart), VoiceInputResult, VoiceInputEnd, VoiceInputError, VoiceInputFaile);
    }

    /// <summary>
    /// On release an active recording is stopped without vibration and cooldown begins; isTalking
    /// is cleared in every case so the next press can start again.
    /// </summary>
    private void OnVoiceInputExitHandler(GameObject go)
    {
        GLogger.LogError(Mathf.CeilToInt(Singleton<ChatVoiceMgr>.Instance.talkTime));
        if (Singleton<ChatVoiceMgr>.Instance.isTalking && ChatDataMgr.Instance.GetChannelState(GetTrueChannel(currentChannel)).state != CHAT_INPUT_STATE.CD)
        {
            Singleton<ChatVoiceMgr>.Instance.StopVoiceInput(false);
            OnInputVoiceEnd();
        }
        Singleton<ChatVoiceMgr>.Instance.isTalking = false;
    }

    /// <summary>
    /// Sends the string supplied by ChatVoiceMgr on the effective channel, addressed to the current
    /// contact (0 when none), then ends the talk.
    /// </summary>
    public void VoiceInputResult(string msg)
    {
        ChatController.Instance.ChatVoiceInput(msg, GetTrueChannel(currentChannel), ChatController.Instance.currentRole);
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
    /// <summary>
    /// isToVibrate is true only on the error and failure callbacks and is handed on to
    /// StopVoiceInput.
    /// </summary>
    public void EndVoiceTalk(bool isToVibrate)
    {
        Singleton<ChatVoiceMgr>.Instance.StopVoiceInput(isToVibrate);
        OnInputVoiceEnd();
    }



    float talkTime = 8f;
    float talkCDTime = 10f; 
    /// <summary>
    /// Refreshes only when the updated channel is the one on screen and without reset, so the grids
    /// take the UpdateDataProvider path; the All list is refreshed by CHAT_ALL_UPDATE instead.
    /// </summary>
    private void OnChatChannelUpdate(int channel)
    {
        if (channel == currentChannel)
        {
            switch (channel)
            {
                case ChatDataMgr.KCHAT_CHANNEL_GUILD:
                    UpdateGuildChatList();
                    break;
                case ChatDataMgr.KCHAT_CHANNEL_TEAM:
                    UpdateTeamChatList();
                    break;
                case ChatDataMgr.KCHAT_CHANNEL_WORLD:
                    UpdateWorldChatList();
                    break;
                case ChatDataMgr.KCHAT_CHANNEL_PRIV:
                    UpdatePrivChatList();
                    break;
                default:
                    break;
            }
        }
    }
    private void OnAllChatChannelUpdate()
    {
        if (ChatDataMgr.KCHAT_CHANNEL_ALL == currentChannel)
        {
            UpdateAllChatList();
        }
    }
    private void UpdateAllChatListDelay(uint value)
    {
        UpdateAllChatList(true);
    }
    /// <summary>
    /// On the All tab the list is rebuilt at once and again through TimerManager after a delay of
    /// 500.
    /// </summary>
    private void OnHistoryUpdate()
    {
        if (ChatDataMgr.KCHAT_CHANNEL_ALL == currentChannel)
        {
            UpdateAllChatList(true);
            TimerManager.get(0).setTimeout(UpdateAllChatListDelay, 500);
        }

    }

    /// <summary>
    /// Runs on the RESET_TEXT_INPUT event and clears both the normal and the GM input fields.
    /// </summary>
    public void ResetTextInput()
    {
        ChatInputField.text = string.Empty;
        GMInputField.text = string.Empty;
    }

    /// <summary>
    /// 输入发送 GM 指令
    /// </summary>
    private void OnGMSendClick()
    {
        // Trailing whitespace is trimmed and \p{Cs} removes UTF-16 surrogate code units, which
        // drops characters outside the Basic Multilingual Plane such as many emoji.
        string msg = GMInputField.text;
        msg = msg.TrimEnd();
        msg = Regex.Replace(msg, @"\p{Cs}", "");
        // A message that is empty after cleaning sends nothing; otherwise SendGM runs only when
        // the confirmation alert closes with OK.
        if (!string.IsNullOrEmpty(msg))
        {
            UIAlert.CloseHandler okHandler = (int flag, System.Object args) =>
            {
                if (flag == UIAlert.OK)
                {
                    ChatController.Instance.SendGM(msg);
                    ChatInputField.text = string.Empty;
                }
            };
            GameUI.Alert("感谢你的宝贵意见!是否发送", "", UIAlert.OK | UIAlert.CANCEL, okHandler, "确定", "取消", null);
        }


    }

    /// <summary>
    /// Runs when editing ends; it returns silently on the private tab with no contact, then cleans
    /// the text the same way as GM input, e.g. "hi  " becomes "hi".
    /// </summary>
    private void OnTextInputEnd(string msg)
    {
        if (currentChannel == ChatDataMgr.KCHAT_CHANNEL_PRIV && ChatController.Instance.currentRole == 0) { return; }
        int channel = GetTrueChannel(currentChannel);
        msg = msg.TrimEnd();
        msg = Regex.Replace(msg, @"\p{Cs}", "");
        if (!string.IsNullOrEmpty(msg))
        {
            // Checks run in order: cooldown first, then, on the world channel only, a repeat of
            // lastWorldText; each shows a tip and sends nothing.
            if (ChatDataMgr.Instance.GetChannelState(channel).state == CHAT_INPUT_STATE.CD)
            {
                SingletonMonoBehaviour<TipsManager>.Instance.Tip("聊天冷却中");
                return;
            }
            if (channel == ChatDataMgr.KCHAT_CHANNEL_WORLD && ChatDataMgr.Instance.lastWorldText == msg)
            {
                SingletonMonoBehaviour<TipsManager>.Instance.Tip("你发言重复了哦");
                return;
            }
            // The filter reads SourctText and returns it with matched words replaced by '*'; the
            // message is sent and the channel put into CD only after filtering.
            FilterWordUtil.Instance.SourctText = msg;
            msg = FilterWordUtil.Instance.Filter('*');
            ChatController.Instance.ChatInChannel(msg, channel, ChatController.Instance.currentRole);
            ChatDataMgr.Instance.SetChannelState(channel, CHAT_INPUT_STATE.CD);
        }
    }



    /// <summary>
    /// 打开聊天窗
    /// </summary>
    /// <param name="type">0 do not have  team tab     1 have team tab</param>
    /// <param name="index">index</param>
    /// <param name="roleid">roleid</param>
    public void Show(int type = 0, int index = 0, uint roleid = 0)
    {
        GameUtility.SetActiveSelf(teamBtn.gameObject, type == 1);
        GameUtility.SetActiveSelf(systemBtn.gameObject, type == 0);
        GameUtility.SetActiveSelf(guildBtn.gameObject, Singleton<GuildDataMgr>.Instance.guildId != 0);
        SetTabIndex(index);
        SetCurrentRole(roleid);
    }
    private void UpdateGuildBtn()
    {
        GameUtility.SetActiveSelf(guildBtn.gameObject, Singleton<GuildDataMgr>.Instance.guildId != 0);
    }
    /// <summary>
    /// When the index is already selected, assigning it again would not change the selection, so
    /// OnBarSelectedChange is called directly to refresh the lists.
    /// </summary>
    public void SetTabIndex(int index)
    {
        if (mTopBar.selectedIndex == index)
        {
            OnBarSelectedChange();
        }
        else
        {
            mTopBar.selectedIndex = index;
        }
    }

    /// <summary>
    /// Also handles the SET_CURRENT_ROLE event; an id of 0 is ignored rather than clearing the
    /// contact.
    /// </summary>
    public void SetCurrentRole(uint id)
    {
        if (id != 0)
        {
            SetCurrentRole(ChatDataMgr.Instance.GetContact(id));
        }
    }

    /// <summary>
    /// Sets the contact in ChatController, writes its name into the header, and rebuilds the
    /// private list; the GM contact swaps the normal input row for the GM input row.
    /// </summary>
    public void SetCurrentRole(p_chat_role contact)
    {
        ChatController.Instance.currentRole = contact.id;
        this.ContactText.text = string.Format("与{0}聊天", contact.name);

        UpdatePrivChatList(true);
        if (contact.id == ChatDataMgr.Instance.gm_roleid)
        {
            GameUtility.SetActiveSelf(NormalInputItem, false);
            GameUtility.SetActiveSelf(GMInputItem, true);
        }
        else
        {
            GameUtility.SetActiveSelf(NormalInputItem, true);
            GameUtility.SetActiveSelf(GMInputItem, false);
        }



    }

    /// <summary>
    /// Returns early when the shared grid is hidden and the guild channel is not current. reset
    /// replaces dataProvider with a fresh array, otherwise UpdateDataProvider merges it; GoToEnd's
    /// result decides the refresh button, hidden when true and shown when false.
    /// </summary>
    public void UpdateGuildChatList(bool reset = false)
    {
        if (!WorldChatList.gameObject.activeSelf && currentChannel != ChatDataMgr.KCHAT_CHANNEL_GUILD) { return; }

        if (WorldChatList != null)
        {
            if (reset)
            {
                WorldChatList.dataProvider = ChatDataMgr.Instance.guildMsg.ToArray() as object[];
            }
            else
            {
                WorldChatList.UpdateDataProvider(ChatDataMgr.Instance.guildMsg.ToArray() as object[]);
            }
            if (WorldChatList.GoToEnd(reset))
            {
                SetWorldRefreshBtn(false);
            }
            else
            {
                SetWorldRefreshBtn(true);
            }

        }



    }
    /// <summary>
    /// Same pattern as the guild list over allMsg; after a reset that reached the end it also jumps
    /// to the last item, e.g. 30 messages give GoToItem(29).
    /// </summary>
    public void UpdateAllChatList(bool reset = false)
    {
        if (!WorldChatList.gameObject.activeSelf && currentChannel != ChatDataMgr.KCHAT_CHANNEL_ALL) { return; }

        if (WorldChatList != null)
        {
            if (reset)
            {
                WorldChatList.dataProvider = ChatDataMgr.Instance.allMsg.ToArray() as object[];
            }
            else
            {
                WorldChatList.UpdateDataProvider(ChatDataMgr.Instance.allMsg.ToArray() as object[]);
            }
            if (WorldChatList.GoToEnd(reset))
            {
                if (reset)
                {
                    WorldChatList.GoToItem((WorldChatList.dataProvider as object[]).Length - 1);
                }           
                SetWorldRefreshBtn(false);
            }
            else
            {
                SetWorldRefreshBtn(true);
            }

        }
    }

    /// <summary>
    /// Same pattern over worldMsg, including the jump to the last item after a reset.
    /// </summary>
    public void UpdateWorldChatList(bool reset = false)
    {
        if (!WorldChatList.gameObject.activeSelf && currentChannel != ChatDataMgr.KCHAT_CHANNEL_WORLD) { return; }

        if (WorldChatList != null)
        {
            if (reset)
            {
                WorldChatList.dataProvider = ChatDataMgr.Instance.worldMsg.ToArray() as object[];
            }
            else
            {
                WorldChatList.UpdateDataProvider(ChatDataMgr.Instance.worldMsg.ToArray() as object[]);
            }
            if (WorldChatList.GoToEnd(reset))
            {
                if (reset)
                {
                    WorldChatList.GoToItem((WorldChatList.dataProvider as object[]).Length - 1);
                }
                SetWorldRefreshBtn(false);
            }
            else
            {
                SetWorldRefreshBtn(true);
            }

        }
    }
    /// <summary>
    /// Same pattern over teamMsg, including the jump to the last item after a reset.
    /// </summary>
    public void UpdateTeamChatList(bool reset = false)
    {
        if (!WorldChatList.gameObject.activeSelf && currentChannel != ChatDataMgr.KCHAT_CHANNEL_TEAM) { return; }

        if (WorldChatList != null)
        {
            if (reset)
            {
                WorldChatList.dataProvider = ChatDataMgr.Instance.teamMsg.ToArray() as object[];
            }
            else
            {
                WorldChatList.UpdateDataProvider(ChatDataMgr.Instance.teamMsg.ToArray() as object[]);
            }
            if (WorldChatList.GoToEnd(reset))
            {
                if (reset)
                {
                    WorldChatList.GoToItem((WorldChatList.dataProvider as object[]).Length - 1);
                }
                SetWorldRefreshBtn(false);
            }
            else
            {
                SetWorldRefreshBtn(true);
            }

        }
    }
    /// <summary>
    /// Only runs while the private grid is active and a contact is chosen; the GM contact reads
    /// gmMsg and any other contact its own list from GetContactList, then the refresh-button logic
    /// matches the shared grid.
    /// </summary>
    public void UpdatePrivChatList(bool reset = false)
    {
        if (!PrivChatList.gameObject.activeSelf) { return; }

        if (ChatController.Instance.currentRole != 0)
        {
            List<m_chat_msg_toc> list;
            if (ChatController.Instance.currentRole == ChatDataMgr.Instance.gm_roleid)
            {
                list = ChatDataMgr.Instance.gmMsg;
            }
            else
            {
                list = ChatDataMgr.Instance.GetContactList(ChatController.Instance.currentRole);
            }
            if (reset)
            {
                PrivChatList.dataProvider = list.ToArray() as object[];
            }
            else
            {
                PrivChatList.UpdateDataProvider(list.ToArray() as object[]);
            }
            if (PrivChatList.GoToEnd(reset))
            {
                if (reset)
                {
                    PrivChatList.GoToItem((PrivChatList.dataProvider as object[]).Length - 1);
                }

                SetPrivRefreshBtn(false);
            }
            else
            {
                SetPrivRefreshBtn(true);
            }
        }
    }

    private void SetPrivRefreshBtn(bool value)
    {
        GameUtility.SetActiveSelf(this.PrivRefreshBtn.gameObject, value);
    }

    private void SetWorldRefreshBtn(bool value)
    {
        GameUtility.SetActiveSelf(this.WorldRefreshBtn.gameObject, value);
    }

    /// <summary>
    /// Jumps the private list to its end and hides the button that offered it.
    /// </summary>
    private void OnPrivRefreshBtnClick()
    {
        PrivChatList.GoToEnd(true);
        SetPrivRefreshBtn(false);
    }

    /// <summary>
    /// Jumps the shared list to its end and hides the button that offered it.
    /// </summary>
    private void OnWorldRefreshBtnnClick()
    {
        WorldChatList.GoToEnd(true);
        SetWorldRefreshBtn(false);
    }

    private void OnPrivGoToEndHandler()
    {
        SetPrivRefreshBtn(false);
    }

    /// <summary>
    /// Always replaces the whole broadcast list and scrolls to its end, so no refresh button is
    /// involved.
    /// </summary>
    private void UpdateSystemList()
    {
        SyatemChatList.dataProvider = ChatDataMgr.Instance.broadcastMsg.ToArray() as object[];
        SyatemChatList.GoToEnd(true);
    }
    /// <summary>
    /// Runs only while the contact grid is active in the hierarchy. When no contact is chosen it
    /// picks the second entry if there are at least two, else the first, e.g. three contacts select
    /// arr[1]; the title background shows only when there are contacts.
    /// </summary>
    public void UpdateContactList()
    {
        if (!PrivContactList.gameObject.activeInHierarchy) { return; }

        var arr = ChatDataMgr.Instance.contacts.ToArray();
        PrivContactList.dataProvider = arr as object[];

        if (ChatController.Instance.currentRole == 0 && arr.Length > 0)
        {
            if (arr.Length > 1)
            {
                SetCurrentRole(arr[1]);
            }
            else
            {
                SetCurrentRole(arr[0]);
            }
        }
        GameUtility.SetActiveSelf(TitleBg, (arr.Length > 0));
    }

    /// <summary>
    /// Every tab starts in normal text mode. Grid visibility follows the selected button's data
    /// string while the channel follows selectedIndex, so both must agree for a tab. Every tab
    /// except private clears currentRole, so the private tab keeps its last contact; the input
    /// labels are refreshed last for the new channel.
    /// </summary>
    private void OnBarSelectedChange()
    {

        GameUtility.SetActiveSelf(NormalInputItem, true);
        GameUtility.SetActiveSelf(GMInputItem, false);
        GameUtility.SetActiveSelf(InputTextBar, true);
        GameUtility.SetActiveSelf(InputVoicetBar, false);

        GameUtility.SetActiveSelf(WorldChatList.transform.parent.gameObject, (mTopBar.selectedButton.data == "world" || mTopBar.selectedButton.data== "team" || mTopBar.selectedButton.data == "guild" || mTopBar.selectedButton.data == "all"));
        GameUtility.SetActiveSelf(PrivChatList.transform.parent.gameObject, (mTopBar.selectedButton.data == "priv"));
        if (mTopBar.selectedIndex == TAB_INDEX_ALL)
        {
            currentChannel = ChatDataMgr.KCHAT_CHANNEL_ALL;
            UpdateAllChatList(true);
            ChatController.Instance.currentRole = 0;
        }
        if (mTopBar.selectedIndex == TAB_INDEX_WORLD)
        {
            currentChannel = ChatDataMgr.KCHAT_CHANNEL_WORLD;
            UpdateWorldChatList(true);
            ChatController.Instance.currentRole = 0;
        }
        else if (mTopBar.selectedIndex == TAB_INDEX_PRIV)
        {
            currentChannel = ChatDataMgr.KCHAT_CHANNEL_PRIV;
            UpdateContactList();
        }
        else if (mTopBar.selectedIndex == TAB_INDEX_SYSTEM)
        {
            // The system tab has no sending channel, so -1 blocks the input-state update and the
            // text bar is hidden.
            currentChannel = -1;
            ChatController.Instance.currentRole = 0;
            UpdateSystemList();
            GameUtility.SetActiveSelf(InputTextBar, false);
        }
        else if (mTopBar.selectedIndex == TAB_INDEX_GUILD)
        {
            currentChannel = ChatDataMgr.KCHAT_CHANNEL_GUILD;
            // Opening the guild tab clears its hot point.
            Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.CHAT_GUILD_GROUP, "all");
            UpdateGuildChatList(true);
            ChatController.Instance.currentRole = 0;
        }
        else if (mTopBar.selectedIndex == TAB_INDEX_TEAM)
        {
            currentChannel = ChatDataMgr.KCHAT_CHANNEL_TEAM;
            ChatController.Instance.currentRole = 0;
            UpdateTeamChatList(true);
        }
        OnChatInputStateChange();

    }

    /// <summary>
    /// Swaps between the text and voice input bars; only one is active at a time.
    /// </summary>
    private void ToVoiceBtnClick()
    {
        GameUtility.SetActiveSelf(InputTextBar, false);
        GameUtility.SetActiveSelf(InputVoicetBar, true);
    }

    private void ToTextBtnClick()
    {
        GameUtility.SetActiveSelf(InputTextBar, true);
        GameUtility.SetActiveSelf(InputVoicetBar, false);
    }

    private void UpdateCDLabel()
    {
        switch (currentChannel)
        {
            default:
                break;
        }
    }

    private void UpdateInputLabel()
    {
        switch (currentChannel)
        {
            case ChatDataMgr.KCHAT_CHANNEL_WORLD:
                break;
            case ChatDataMgr.KCHAT_CHANNEL_GUILD:
                break;
            case ChatDataMgr.KCHAT_CHANNEL_TEAM:
                break;
            case ChatDataMgr.KCHAT_CHANNEL_NEARBY:
                break;
            case ChatDataMgr.KCHAT_CHANNEL_PRIV:
                break;
            default:
                break;
        }
    }
}

/*
 * Runs the chat window. A tab bar picks the world, guild, team, private or system view, and each
 * pick sets currentChannel and reloads the matching grid from the ChatDataMgr message lists. Typed
 * text and push-to-talk voice both go to ChatController with currentChannel and
 * ChatController.Instance.currentRole, and each send then puts the channel into CD state in
 * ChatDataMgr. While enabled, the panel listens for dispatcher events (channel updates, mic
 * volume, input state, contacts) and redraws only what belongs to the open channel. World, guild
 * and team share one grid and differ only in the source list. currentRole is shared state that
 * every non-private tab and OnDisable reset to 0.
 */
using Game;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;




public class UIChatPanel : BaseUI{

    /// <summary>
    /// Channel number passed to ChatDataMgr and ChatController: 1 world, 2 guild, 3 team, 4
    /// private, -1 for the system tab, which has no input. Starts at 1 to match tab 0, which Awake
    /// selects.
    /// </summary>
    public int currentChannel = 1;

    private GUITabBar mTopBar;

    private GameObject InputTextBar;
    private GameObject InputVoicetBar;

    private GameObject GMInputItem;
    private GameObject NormalInputItem;

    private Button ToVoiceButton;
    private Button ToTextButton;
    private Button VoiceInputButton;
    private InputField ChatInputField;
    private InputField GMInputField;
    private Button GMSendButton;

    private GUIDataGridII WorldChatList;
    private GUIDataGridII PrivChatList;
    private GUIDataGridII PrivContactList;
    private GUIDataGridII SyatemChatList;
    private Text ContactText;
    private GameObject TitleBg;

    private Text VoiceInputText;
    private GameObject InputMicValueItem;
    private Image InputMicValueIcon;
    private Button PrivRefreshBtn;
    private Button WorldRefreshBtn;

    /// <summary>
    /// Tab indices into mTopBar.buttonGroups and selectedIndex; they are not channel numbers (world
    /// tab 0 is channel 1, private tab 3 is channel 4).
    /// </summary>
    public static int TAB_INDEX_WORLD = 0;
    public static int TAB_INDEX_GUILD = 1;
    public static int TAB_INDEX_TEAM = 2;
    public static int TAB_INDEX_PRIV = 3;
    public static int TAB_INDEX_SYSTEM = 4;

    private float talkTime = 8; //说话时间。
    private float talkCDTime = 10; //说话间隔时间。

    private GUITabButton worldBtn;
    private GUITabButton guildBtn;
    private GUITabButton teamBtn;
    private GUITabButton privchatBtn;
    private GUITabButton nearbyBtn;
    private GUITabButton systemBtn;

    #region 初始化
    /// <summary>
    /// Finds every widget through PropsProxy by its string key and wires the handlers, so renaming
    /// a prefab object breaks the lookup here.
    /// </summary>
    void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;

        PropsProxy Props = GetComponent<PropsProxy>();

        mTopBar = Props.Get<GUITabBar>("TopBar");

        worldBtn = mTopBar.buttonGroups[TAB_INDEX_WORLD];
        guildBtn = mTopBar.buttonGroups[TAB_INDEX_GUILD];
        teamBtn = mTopBar.buttonGroups[TAB_INDEX_TEAM];
        privchatBtn = mTopBar.buttonGroups[TAB_INDEX_PRIV];
        // The SocityPoint child of the private tab button is registered as the hot point for
        // CHAT_PRIV_GROUP under the key "all", so unread private chat shows on that tab.
        Transform hotPoint = privchatBtn.transform.FindChild("SocityPoint");
        Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.CHAT_PRIV_GROUP, "all", hotPoint.gameObject);
        systemBtn = mTopBar.buttonGroups[TAB_INDEX_SYSTEM];

        // Assigned before selectedIndex is set at the end of Awake; SetTabIndex relies on a
        // changed selectedIndex raising this callback.
        mTopBar.buttonSelectedChange = OnBarSelectedChange;
        InputTextBar = Props.GetGameObject("InputTextBar");
        InputVoicetBar = Props.GetGameObject("InputVoicetBar");

        GMInputItem = Props.GetGameObject("GMInputItem");
        NormalInputItem = Props.GetGameObject("NormalInputItem");

        ToVoiceButton = Props.Get<Button>("ToVoiceButton");
        ToTextButton = Props.Get<Button>("ToTextButton");

        VoiceInputButton = Props.Get<Button>("VoiceInputButton");
        VoiceInputText = VoiceInputButton.GetComponentInChildren<Text>();

        ChatInputField = Props.Get<InputField>("ChatInputField");
        // onValidateInput runs on every typed character, so GameUtility.OnChatIput and OnGMIput
        // decide which characters each field accepts.
        ChatInputField.onValidateInput = GameUtility.OnChatIput;

        GMInputField = Props.Get<InputField>("GMChatInputField");
        GMInputField.onValidateInput = GameUtility.OnGMIput;

        GMSendButton = Props.Get<Button>("GMSendButton");
        GMSendButton.AddListener(OnGMSendClick);

        InputMicValueItem = Props.GetGameObject("InputMicValueItem");
        InputMicValueIcon = Props.Get<Image>("InputMicValueIcon");

        ToVoiceButton.AddListener(ToVoiceBtnClick);
        ToTextButton.AddListener(ToTextBtnClick);

        PrivRefreshBtn = Props.Get<Button>("PrivRefreshBtn");
        PrivRefreshBtn.AddListener(OnPrivRefreshBtnClick);

        WorldRefreshBtn = Props.Get<Button>("WorldRefreshBtn");
        WorldRefreshBtn.AddListener(OnWorldRefreshBtnnClick);

        // Press and release on the voice button drive push-to-talk: pointer down starts recording
        // and pointer up stops it.
        EventTriggerListener.Get(VoiceInputButton.gameObject).OnPointerDownHandler = OnVoiceInputDownHandler;
        EventTriggerListener.Get(VoiceInputButton.gameObject).OnPointerUpHandler = OnVoiceInputExitHandler;
        // Unity raises onEndEdit on submit and also when the field loses focus, so leaving the
        // field with text in it sends the text.
        ChatInputField.onEndEdit.AddListener(OnTextInputEnd);

        WorldChatList = Props.Get<GUIDataGridII>("WorldChatList");
        WorldChatList.tableItemRenderer = typeof(UIChatPanelListItem);

        WorldChatList = Props.Get<GUIDataGridII>("WorldChatList");
        WorldChatList.tableItemRenderer = typeof(UIChatPanelListItem);

        PrivChatList = Props.Get<GUIDataGridII>("PrivChatList");
        PrivChatList.tableItemRenderer = typeof(UIChatPanelListItem);
        // Hides the private refresh button once the grid reaches its end.
        PrivChatList.goToEndHandler = OnPrivGoToEndHandler;

        PrivContactList = Props.Get<GUIDataGridII>("PrivContactList");
        PrivContactList.tableItemRenderer = typeof(UIChatContactListItem);

        SyatemChatList = Props.Get<GUIDataGridII>("SyatemChatList");
        // The system list uses a different row renderer from the chat lists.
        SyatemChatList.tableItemRenderer = typeof(UIChatViewListItem);

        ContactText = Props.Get<Text>("ContactText");
        TitleBg = Props.GetGameObject("TitleBg");

        // Opens on the world tab.
        mTopBar.selectedIndex = 0;
    }
    #endregion

    private void OnEnable()
    {
        // Listeners exist only while the panel is enabled; OnDisable removes the same four with
        // matching type arguments.
        GameDispatcher.AddEventListener<int>("CHAT_CHANNEL_UPDATE", OnChatChannelUpdate);
        GameDispatcher.AddEventListener<string>("CHAT_VOICE_VOLUMN_CHANGE", OnVoiceVolumnChange);
        GameDispatcher.AddEventListener<int, CHAT_INPUT_STATE, UInt32>("CHAT_INPUT_STATE_CHANGE", OnChatInputStateChange);
        GameDispatcher.AddEventListener("CHAT_CONTACT_UPDATE", OnChatContactUpdate);
        // Events raised while disabled were missed, so the input labels are refreshed from the
        // stored channel state.
        OnChatInputStateChange();
    }

    private void OnDisable()
    {
        GameDispatcher.RemoveEventListener<int>("CHAT_CHANNEL_UPDATE", OnChatChannelUpdate);
        GameDispatcher.RemoveEventListener<string>("CHAT_VOICE_VOLUMN_CHANGE", OnVoiceVolumnChange);
        GameDispatcher.RemoveEventListener<int, CHAT_INPUT_STATE, UInt32>("CHAT_INPUT_STATE_CHANGE", OnChatInputStateChange);
        GameDispatcher.RemoveEventListener("CHAT_CONTACT_UPDATE", OnChatContactUpdate);
        // Clears the private chat target so the next opening does not keep it; Show can set it
        // again through roleid.
        ChatController.Instance.currentRole = 0;
    }
    /// <summary>
    /// 联系人列表更新
    /// </summary>
    void OnChatContactUpdate()
    {
        UpdateContactList();
    }

    void OnContactListSelectedChangeHandler(object data)
    {
        p_chat_role contact = data as p_chat_role;
        SetCurrentRole(contact);
    }


    /// <summary>
    /// Reads state and time for the open channel; the system tab (-1) has no input to label.
    /// </summary>
    void OnChatInputStateChange()
    {
        if (currentChannel == -1)
        {
            return;//没定义
        }
        OnChatInputStateChange(currentChannel, ChatDataMgr.Instance.GetChannelState(currentChannel).state, ChatDataMgr.Instance.GetChannelState(currentChannel).time);
    }

    /// <summary>
    /// Ignores changes for other channels. Any state other than NONE shows the cooldown text; for
    /// example, time 5 sets both the voice button and the placeholder to 聊天冷却中5秒.
    /// </summary>
    void OnChatInputStateChange(int channel, CHAT_INPUT_STATE state, UInt32 time)
    {
        if (channel == this.currentChannel)
        {
            if (state == CHAT_INPUT_STATE.NONE)
            {
                VoiceInputText.text = "按住说话";
                ((Text)ChatInputField.placeholder).text = "请输入信息";
            }
            else
            {
                VoiceInputText.text = "聊天冷却中" + time.ToString() + "秒";
                ((Text)ChatInputField.placeholder).text = "聊天冷却中" + time.ToString() + "秒";
            }
        }
    }


    #region GUITabBar的处理

    private void UpdateTopBar()
    {

    }

    #endregion

    /// <summary>
    /// Volume arrives as a string, and int.Parse throws if it is not an integer. The fill is
    /// vol/20, so 10 gives 0.5, and Unity clamps values above 20 to 1. The meter is only updated
    /// while the icon is visible.
    /// </summary>
    void OnVoiceVolumnChange(string value)
    {
        if (InputMicValueIcon.gameObject.activeInHierarchy)
        {
            int vol = int.Parse(value);
            InputMicValueIcon.fillAmount = vol / 20.0f;
        }
    }

    void OnInputVoiceStart()
    {
        InputMicValueItem.SetActive(true);
    }

    /// <summary>
    /// Every recording ends here, whether it succeeded or failed, so any voice attempt starts the
    /// channel cooldown.
    /// </summary>
    void OnInputVoiceEnd()
    {
        InputMicValueItem.SetActive(false);
        ChatDataMgr.Instance.SetChannelState(currentChannel, CHAT_INPUT_STATE.CD);
        
    }
    /// <summary>
    /// 鼠标点击语音按钮向下
    /// </summary>
    /// <param name="go"></param>
    void OnVoiceInputDownHandler(GameObject go)
    {
        if (ChatVoiceMgr.Instance.isTalking)
        {
            return;
        }
        if (ChatDataMgr.Instance.GetChannelState(currentChannel).state == CHAT_INPUT_STATE.CD)
        {
            return;
        }
        if (currentChannel == 4 && ChatController.Instance.currentRole == 0)
        {
            return;
        }
        ChatVoiceMgr.Instance.StartVoiceInput(OnInputVoiceStart, VoiceInputResult, VoiceInputEnd, VoiceInputError, VoiceInputFaile);
    }

    /// <summary>
    /// On release the recording is stopped only if it is still running and the channel is not yet
    /// in CD; a callback that already ended it has set CD, so stopping twice is avoided. isTalking
    /// is cleared in every case.
    /// </summary>
    void OnVoiceInputExitHandler(GameObject go)
    {
        // Logs the talk duration, rounded up to whole seconds, at error level.
        GLogger.LogError(Mathf.CeilToInt(ChatVoiceMgr.Instance.talkTime));

        if (ChatVoiceMgr.Instance.isTalking)
        {
            if (ChatDataMgr.Instance.GetChannelState(currentChannel).state != CHAT_INPUT_STATE.CD)
            {
                ChatVoiceMgr.Instance.StopVoiceInput(false);
                OnInputVoiceEnd();
            }
        }
        ChatVoiceMgr.Instance.isTalking = false;
    }

    /// <summary>
    /// Sends to whatever channel and role are current when the result arrives, not when the
    /// recording started.
    /// </summary>
    public void VoiceInputResult(string msg)
    {
        ChatController.Instance.ChatVoiceInput(msg, currentChannel, ChatController.Instance.currentRole);
        EndVoiceTalk(false);
    }

    public void VoiceInputEnd()
    {
        //语音输入完成。
        EndVoiceTalk(false);
    }

    public void VoiceInputError()
    {
        //语音输入出错
        EndVoiceTalk(true);
    }

    public void VoiceInputFaile()
    {
        //语音输入失败
        EndVoiceTalk(true);
    }

    /// <summary>
    /// The vibrate flag is true only on the error and failure paths.
    /// </summary>
    public void EndVoiceTalk(bool isToVibrate)
    {
        ChatVoiceMgr.Instance.StopVoiceInput(isToVibrate);
        OnInputVoiceEnd();
    }

    /// <summary>
    /// Only the open channel is redrawn. Channel -1 and numbers outside 1–4 fall through, so the
    /// system list is not live-updated.
    /// </summary>
    void OnChatChannelUpdate(int channel)
    {
        if (channel == currentChannel)
        {
            switch (channel)
            {
                case 1:
                    UpdateWorldChatList();
                    break;
                case 2:
                    UpdateGuildChatList();
                    break;
                case 3:
                    UpdateTeamChatList();
                    break;
                case 4:
                    UpdatePrivChatList();
                    break;
            }
        }
    }

    public void ResetTextInput()
    {
        ChatInputField.text = String.Empty;
        GMInputField.text = String.Empty;
    }

    /// <summary>
    /// The message is captured by the dialog closure. The field is cleared only on OK, and no
    /// cooldown is applied to GM sends.
    /// </summary>
    void OnGMSendClick()
    {
        string msg = GMInputField.text;

        msg = msg.TrimEnd();
        // \p{Cs} matches surrogate code units, so this strips every character outside the Basic
        // Multilingual Plane, not only emoji.
        msg = Regex.Replace(msg, @"\p{Cs}", "");//去除emoji表情
        if (string.IsNullOrEmpty(msg))
        {
            return;
        }
        GameUI.Alert("感谢你的宝贵意见!是否发送", "", UIAlert.OK | UIAlert.CANCEL, (flag, args) =>
        {
            if (flag == UIAlert.OK)
            {
                ChatController.Instance.SendGM(msg);
                GMInputField.text = String.Empty;
            }
        } , "确定","取消");
    }

    /// <summary>
    /// Returns on the private tab with no contact, leaving the text in the field. Trimming runs
    /// before emoji removal: "hi 😀 " becomes "hi 😀", then "hi " with the inner space kept.
    /// </summary>
    void OnTextInputEnd(string msg) 
    {
        if (currentChannel == 4 && ChatController.Instance.currentRole == 0)
        {
            return;
        }
        msg = msg.TrimEnd();
        msg = Regex.Replace(msg, @"\p{Cs}", "");//去除emoji表情

        if (!string.IsNullOrEmpty(msg))
        {
            if (ChatDataMgr.Instance.GetChannelState(currentChannel).state == CHAT_INPUT_STATE.CD)
            {
                SingletonMonoBehaviour<TipsManager>.Instance.Tip("聊天冷却中");
            }
            else if (currentChannel == 1 && ChatDataMgr.Instance.lastWorldText == msg)
            {
                SingletonMonoBehaviour<TipsManager>.Instance.Tip("你发言重复了哦");
            }
            else
            {
                // FilterWordUtil holds the source text as singleton state, so the setter and
                // Filter must stay next to each other.
                Singleton<FilterWordUtil>.Instance.SourctText = msg;
                msg = Singleton<FilterWordUtil>.Instance.Filter('*');
                ChatController.Instance.ChatInChannel(msg, currentChannel, ChatController.Instance.currentRole);
                ChatDataMgr.Instance.SetChannelState(currentChannel, CHAT_INPUT_STATE.CD);
            }
        }
    }



    #region 初始化数据
    /// <summary>
    /// type 1 shows the team tab and type 0 the system tab; any other type hides both. The guild
    /// tab appears only when guildId is not 0. The tab is set before the role, so a passed roleid
    /// overrides the first contact that UpdateContactList auto-selects.
    /// </summary>
    public void Show(int type = 0, int index = 0, UInt32 roleid = 0)
    {
        GameUtility.SetActiveSelf(teamBtn.gameObject, type == 1);
        GameUtility.SetActiveSelf(systemBtn.gameObject, type == 0);
        GameUtility.SetActiveSelf(guildBtn.gameObject, GuildDataMgr.Instance.guildId != 0);
        SetTabIndex(index);
        SetCurrentRole(roleid);
    }
    /// <summary>
    /// If the index is unchanged, setting selectedIndex raises no callback, so the refresh is
    /// called directly.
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
    /// An id of 0 means no target and leaves currentRole unchanged.
    /// </summary>
    public void SetCurrentRole(UInt32 id)
    {
        if (id != 0)
        {
            SetCurrentRole(ChatDataMgr.Instance.GetContact(id));
        }
    }

    /// <summary>
    /// Selecting the contact whose id equals gm_roleid swaps the normal input for the GM feedback
    /// input. The private list is rebuilt from its start.
    /// </summary>
    public void SetCurrentRole(p_chat_role contact)
    {
        ChatController.Instance.currentRole = contact.id;
        ContactText.text = string.Format("正在与{0}聊天", contact.name);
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
    /// Guild messages reuse WorldChatList. The update is skipped only when that grid is inactive
    /// and the guild is not the current channel.
    /// </summary>
    public void UpdateGuildChatList(bool reset = false)
    {
        if (!WorldChatList.gameObject.activeSelf && currentChannel != 2)
        {
            return;
        }
        if (WorldChatList != null)
        {
            // reset replaces the whole data source, used on tab switch; otherwise
            // UpdateDataProvider merges the new array.
            if (reset)
                WorldChatList.dataProvider = ChatDataMgr.Instance.guildMsg.ToArray();
            else
            {
                WorldChatList.UpdateDataProvider(ChatDataMgr.Instance.guildMsg.ToArray());
            }
            // GoToEnd returning true hides the refresh button. False shows it so the reader can
            // jump to the newest messages.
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
    /// Same flow as guild, fed from worldMsg for channel 1.
    /// </summary>
    public void UpdateWorldChatList(bool reset = false)
    {
        if (!WorldChatList.gameObject.activeSelf && currentChannel != 1)
        {
            return;
        }
        if (WorldChatList != null)
        {
            if (reset)
                WorldChatList.dataProvider = ChatDataMgr.Instance.worldMsg.ToArray();
            else
            {
                WorldChatList.UpdateDataProvider(ChatDataMgr.Instance.worldMsg.ToArray());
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
    /// Same flow as guild, fed from teamMsg for channel 3.
    /// </summary>
    public void UpdateTeamChatList(bool reset = false)
    {
        if (!WorldChatList.gameObject.activeSelf && currentChannel != 3)
        {
            return;
        }
        if (WorldChatList != null)
        {
            if (reset)
                WorldChatList.dataProvider = ChatDataMgr.Instance.teamMsg.ToArray();
            else
            {
                WorldChatList.UpdateDataProvider(ChatDataMgr.Instance.teamMsg.ToArray());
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
    /// Does nothing until a contact is chosen. The GM role reads gmMsg; any other role reads its
    /// own history from GetContactList.
    /// </summary>
    public void UpdatePrivChatList(bool reset = false)
    {
        if (!PrivChatList.gameObject.activeSelf)
        {
            return;
        }
        if (ChatController.Instance.currentRole != 0)
        {
            List<m_chat_msg_toc> source;
            if (ChatController.Instance.currentRole == ChatDataMgr.Instance.gm_roleid)
            {
                source = ChatDataMgr.Instance.gmMsg;
            }
            else
            {
                source = ChatDataMgr.Instance.GetContactList(ChatController.Instance.currentRole);
            }

            if (reset)
                PrivChatList.dataProvider = source.ToArray();
            else
            {
                PrivChatList.UpdateDataProvider(source.ToArray());
            }
            if (PrivChatList.GoToEnd(reset))
            {
                SetPrivRefreshBtn(false);
            }
            else
            {
                SetPrivRefreshBtn(true);
            }
        }
    }

    void SetPrivRefreshBtn(bool value)
    {
        GameUtility.SetActiveSelf(PrivRefreshBtn.gameObject, value);
    }
    void SetWorldRefreshBtn(bool value)
    {
        GameUtility.SetActiveSelf(WorldRefreshBtn.gameObject, value);
    }
    /// <summary>
    /// Both refresh buttons jump their grid to the newest entry and hide themselves.
    /// </summary>
    void OnPrivRefreshBtnClick()
    {
        PrivChatList.GoToEnd(true);
        SetPrivRefreshBtn(false);
    }

    void OnWorldRefreshBtnnClick()
    {
        WorldChatList.GoToEnd(true);
        SetWorldRefreshBtn(false);
    }

    void OnPrivGoToEndHandler()
    {
        SetPrivRefreshBtn(false);
    }

    /// <summary>
    /// Always replaces the whole list and scrolls to the end; it is only called on tab selection.
    /// </summary>
    private void UpdateSystemList()
    {
        SyatemChatList.dataProvider = ChatDataMgr.Instance.broadcastMsg.ToArray();
        SyatemChatList.GoToEnd(true);
    }

    /// <summary>
    /// When no target is chosen, the first contact is selected: opening the private tab with
    /// contacts [A, B] and currentRole 0 chats with A. TitleBg is hidden while the list is empty.
    /// </summary>
    public void UpdateContactList()
    {
        if (!PrivContactList.gameObject.activeSelf)
        {
            return;
        }
        p_chat_role[] list = ChatDataMgr.Instance.contacts.ToArray();
        PrivContactList.dataProvider = list;
        if (ChatController.Instance.currentRole == 0 && list.Length > 0)
        {
            SetCurrentRole(list[0]);
        }
        GameUtility.SetActiveSelf(TitleBg, list.Length > 0);
    }

    /// <summary>
    /// Resets to the normal text input first. The grid containers are chosen by the button data
    /// strings, so "world", "team" and "guild" share one container.
    /// </summary>
    void OnBarSelectedChange()
    {
        GameUtility.SetActiveSelf(NormalInputItem, true);
        GameUtility.SetActiveSelf(GMInputItem, false);
        GameUtility.SetActiveSelf(InputTextBar, true);
        GameUtility.SetActiveSelf(WorldChatList.transform.parent.gameObject, mTopBar.selectedButton.data == "world" || mTopBar.selectedButton.data == "team" || mTopBar.selectedButton.data == "guild");
        GameUtility.SetActiveSelf(PrivChatList.transform.parent.gameObject, mTopBar.selectedButton.data == "priv");

        if (mTopBar.selectedIndex == TAB_INDEX_WORLD)
        {
            currentChannel = 1;
            UpdateWorldChatList(true);
            ChatController.Instance.currentRole = 0;
        }
        else if (mTopBar.selectedIndex == TAB_INDEX_PRIV)
        {
            // Unlike the other tabs, currentRole is kept here so an existing private target
            // survives the tab switch.
            currentChannel = 4;
            UpdateContactList();//开窗时更新聊天记录
        }
        else if (mTopBar.selectedIndex == TAB_INDEX_SYSTEM)
        {
            currentChannel = -1;
            ChatController.Instance.currentRole = 0;
            UpdateSystemList();//开窗时更新聊天记录
            // Hides the input bar that was shown above, since the system tab has no channel to
            // send to.
            GameUtility.SetActiveSelf(InputTextBar, false);
        }
        else if (mTopBar.selectedIndex == TAB_INDEX_GUILD)
        {
            currentChannel = 2;
            UpdateGuildChatList(true);
            ChatController.Instance.currentRole = 0;
        }
        else if (mTopBar.selectedIndex == TAB_INDEX_TEAM)
        {
            currentChannel = 3;
            ChatController.Instance.currentRole = 0;
            UpdateTeamChatList(true);//开窗时更新聊天记录
        }
        // Relabels the input for the new channel's cooldown state.
        OnChatInputStateChange();
    }
    #endregion

    /// <summary>
    /// Only one of the text bar and the voice bar is visible at a time.
    /// </summary>
    void ToVoiceBtnClick()
    {
        GameUtility.SetActiveSelf(InputTextBar, false);
        GameUtility.SetActiveSelf(InputVoicetBar, true);
    }

    void ToTextBtnClick()
    {
        GameUtility.SetActiveSelf(InputTextBar, true);
        GameUtility.SetActiveSelf(InputVoicetBar, false);
    }

    private void UpdateCDLabel()
    {
    }

    private void UpdateInputLabel()
    {
    }
}

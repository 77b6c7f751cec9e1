/// <summary>
/// Runs a compact chat widget: it binds its UI parts through PropsProxy, shows every chat message
/// in a list, and handles hold-to-talk voice input on the voice button. A press starts capture
/// through ChatVoiceMgr unless a talk is already running or the current channel is in CD. Release,
/// end, error or failure stops capture, hides the mic meter and puts the channel into CD. The label
/// and list refresh from ChatDataMgr on enable and on dispatcher events, which are subscribed in
/// OnEnable and removed in OnDisable.
/// </summary>
public class UIChatView : UnityEngine.MonoBehaviour
{
	private UnityEngine.UI.Button Chat_Btn_Voice;

	private GUIDataGridII ChatList;

	private UnityEngine.UI.Button ChatPanelBtn;

	private UnityEngine.GameObject InputMicValueItem;

	private UnityEngine.UI.Image InputMicValueIcon;

	private UnityEngine.UI.Text Voice_CD_Label;

	private UnityEngine.UI.Button PrivGroupTip;

	/// <summary>
	/// This is the only channel the view reads and writes state for; nothing in this class changes
	/// it from 1.
	/// </summary>
	private int currentChannel = 1;

	private void Start()
	{
		PropsProxy component = base.GetComponent<PropsProxy>();
		this.Chat_Btn_Voice = component.Get<UnityEngine.UI.Button>("Chat_Btn_Voice");
		this.ChatPanelBtn = component.Get<UnityEngine.UI.Button>("ChatPanelBtn");
		this.ChatPanelBtn.AddListener(delegate()
		{
			this.OnChatPanelBtnClick();
		});
		this.ChatList = component.Get<GUIDataGridII>("ChatList");
		this.ChatList.tableItemRenderer = typeof(UIChatViewListItem);
		this.InputMicValueItem = component.GetGameObject("InputMicValueItem");
		this.InputMicValueIcon = component.Get<UnityEngine.UI.Image>("InputMicValueIcon");
		this.Voice_CD_Label = component.Get<UnityEngine.UI.Text>("Voice_CD_Label");
		this.PrivGroupTip = component.Get<UnityEngine.UI.Button>("PrivGroupTip");
		// Clicking the tip clears the hot point and then opens the chat panel on the private tab
		// for ChatDataMgr.lastPirsid.
		Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.CHAT_PRIV_GROUP, "all", this.PrivGroupTip.gameObject, this.PrivGroupTip, delegate
		{
			Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.CHAT_PRIV_GROUP, "all");
			BaseController<ChatController>.Instance.ShowChatPanel(ChatController.NORMAL_TYPE, UIChatPanel.TAB_INDEX_PRIV, ChatDataMgr.Instance.lastPirsid);
		}, null);
		// Down and up handlers give hold-to-talk: pressing starts recording and releasing stops
		// it.
		EventTriggerListener.Get(this.Chat_Btn_Voice.gameObject).OnPointerDownHandler = new EventTriggerListener.VoidDelegate(this.OnVoiceInputDownHandler);
		EventTriggerListener.Get(this.Chat_Btn_Voice.gameObject).OnPointerUpHandler = new EventTriggerListener.VoidDelegate(this.OnVoiceInputExitHandler);
		// Unity calls OnEnable before Start on first activation, so that earlier refresh found
		// Voice_CD_Label unbound and skipped it; this call fills the label once bindings exist.
		this.OnChatInputStateChange();
	}

	private void OnEnable()
	{
		GameDispatcher.AddEventListener("CHAT_ALL_UPDATE", new EventCallback(this.OnChatChannelUpdate));
		GameDispatcher.AddEventListener<string>("CHAT_VOICE_VOLUMN_CHANGE", new EventCallback<string>(this.OnVoiceVolumnChange));
		GameDispatcher.AddEventListener<int, CHAT_INPUT_STATE, uint>("CHAT_INPUT_STATE_CHANGE", new EventCallback<int, CHAT_INPUT_STATE, uint>(this.OnChatInputStateChange));
		this.OnChatInputStateChange();
		// ChatList may still be null on the first enable, which is why OnChatChannelUpdate checks
		// it.
		this.OnChatChannelUpdate();
	}

	private void OnDisable()
	{
		GameDispatcher.RemoveEventListener("CHAT_ALL_UPDATE", new EventCallback(this.OnChatChannelUpdate));
		GameDispatcher.RemoveEventListener<string>("CHAT_VOICE_VOLUMN_CHANGE", new EventCallback<string>(this.OnVoiceVolumnChange));
		GameDispatcher.RemoveEventListener<int, CHAT_INPUT_STATE, uint>("CHAT_INPUT_STATE_CHANGE", new EventCallback<int, CHAT_INPUT_STATE, uint>(this.OnChatInputStateChange));
	}

	private void OnChatInputStateChange()
	{
		this.OnChatInputStateChange(this.currentChannel, ChatDataMgr.Instance.GetChannelState(this.currentChannel).state, ChatDataMgr.Instance.GetChannelState(this.currentChannel).time);
	}

	private void OnChatInputStateChange(int channel, CHAT_INPUT_STATE state, uint time)
	{
		// Events for other channels are ignored, so a cooldown on another channel does not change
		// this label.
		if (channel == this.currentChannel)
		{
			if (state == CHAT_INPUT_STATE.NONE)
			{
				if (this.Voice_CD_Label != null)
				{
					this.Voice_CD_Label.text = string.Empty;
				}
			}
			else if (this.Voice_CD_Label != null)
			{
				// The time is shown unformatted, so a time of 5 displays "5".
				this.Voice_CD_Label.text = time.ToString();
			}
		}
	}

	private void OnVoiceVolumnChange(string value)
	{
		// The meter only updates while visible, which is between talk start and talk end.
		if (this.InputMicValueIcon.gameObject.activeInHierarchy)
		{
			int num = int.Parse(value);
			// The volume string is read as an integer out of 20, so "8" gives a fill of 0.4.
			this.InputMicValueIcon.fillAmount = (float)num / 20f;
		}
	}

	private void OnInputVoiceStart()
	{
		this.InputMicValueItem.SetActive(true);
	}

	private void OnInputVoiceEnd()
	{
		this.InputMicValueItem.SetActive(false);
		// Every finished talk puts the channel into CD, which makes the press handler ignore new
		// presses until the state changes.
		ChatDataMgr.Instance.SetChannelState(this.currentChannel, CHAT_INPUT_STATE.CD);
	}

	private void OnVoiceInputDownHandler(UnityEngine.GameObject go)
	{
		if (Singleton<ChatVoiceMgr>.Instance.isTalking)
		{
			return;
		}
		if (ChatDataMgr.Instance.GetChannelState(this.currentChannel).state == CHAT_INPUT_STATE.CD)
		{
			return;
		}
		Singleton<ChatVoiceMgr>.Instance.StartVoiceInput(new ChatVoiceMgr.OnVoiceTalkStart(this.OnInputVoiceStart), new ChatVoiceMgr.OnVoiceTalkFinish(this.VoiceInputResult), new ChatVoiceMgr.OnVoiceTalkEnd(this.VoiceInputEnd), new ChatVoiceMgr.OnVoiceTalkError(this.VoiceInputError), new ChatVoiceMgr.OnVoiceTalkFailed(this.VoiceInputFaile));
	}

	private void OnVoiceInputExitHandler(UnityEngine.GameObject go)
	{
		// If a ChatVoiceMgr callback already ended the talk, the channel is in CD and releasing
		// does nothing more.
		if (Singleton<ChatVoiceMgr>.Instance.isTalking && ChatDataMgr.Instance.GetChannelState(this.currentChannel).state != CHAT_INPUT_STATE.CD)
		{
			Singleton<ChatVoiceMgr>.Instance.StopVoiceInput(false);
			this.OnInputVoiceEnd();
		}
	}

	public void VoiceInputResult(string msg)
	{
		BaseController<ChatController>.Instance.ChatVoiceInput(msg, this.currentChannel, 0u);
	}

	public void VoiceInputEnd()
	{
		// A normal end stops without vibration, while error and failure stop with it.
		this.EndVoiceTalk(false);
	}

	public void VoiceInputError()
	{
		this.EndVoiceTalk(true);
	}

	public void VoiceInputFaile()
	{
		this.EndVoiceTalk(true);
	}

	public void EndVoiceTalk(bool isToVibrate)
	{
		Singleton<ChatVoiceMgr>.Instance.StopVoiceInput(isToVibrate);
		this.OnInputVoiceEnd();
	}

	private void OnChatChannelUpdate()
	{
		if (this.ChatList != null)
		{
			// The list gets an array copy of allMsg and then scrolls to the newest entry.
			this.ChatList.dataProvider = ChatDataMgr.Instance.allMsg.ToArray();
			this.ChatList.GoToEnd(true);
		}
	}

	private void OnChatPanelBtnClick()
	{
		BaseController<ChatController>.Instance.ShowChatPanel(0, 0, 0u);
	}
}

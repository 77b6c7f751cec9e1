/*
 * Routes chat traffic between the socket layer, ChatDataMgr and the chat panel. Incoming messages
 * are checked for errors and sorted by channel into ChatDataMgr lists. Voice messages are either
 * played at once or queued on the voice manager. The local player's own messages also clear the
 * text input. Outgoing text, faces and voices go out as protocol messages; for some channels a
 * local copy is built and passed through OnChatMsg so it is stored and shown as if received. The
 * panel is loaded lazily, and the requested tab is stored first so the load callback can apply it.
 */
using UnityEngine;
using Game;

/// <summary>
/// 聊天
/// </summary>
public class ChatController : BaseController<ChatController>, IUpdate
{

	/// <summary>
	/// This stays null until the first asynchronous load completes, and every use here checks it
	/// first.
	/// </summary>
	private UIChatPanel chatPanel;
	
	private ChatVoiceMgr voiceMgr;

	private uint _currentRole;

	/// <summary>
	/// 类型 world/info/today/contact
	/// </summary>
	private int _type = NORMAL_TYPE;

	/// <summary>
	/// 子选项
	/// </summary>
	private int _tempIndex = 0;

	/// <summary>
	/// 角色id
	/// </summary>
	private uint _tempRoleid = 0;

	private bool flag = true;

	/// <summary>
	/// These are the values for ShowChatPanel's type argument. _type starts as NORMAL_TYPE.
	/// </summary>
	public static int NORMAL_TYPE = 0;
	public static int TEAM_PANEL_TYPE = 1;

	/// <summary>
	/// Registers the socket handlers, game events and update-loop entry. The voice manager is
	/// cached here because OnChatMsg and OnEnterGameScene rely on it.
	/// </summary>
	protected override void InitListeners()
	{
		
		base.InitListeners();

		voiceMgr = Singleton<ChatVoiceMgr>.Instance;
		
		AddSocketListener("m_chat_msg_toc", OnChatMsg);
		AddSocketListener("m_chat_broadcast_toc", OnChatBroadcast);
        AddSocketListener("m_chat_leave_toc", OnReponseChatLeave);
        AddSocketListener("m_chat_praise_toc", OnReponseChatPraise);
	    AddSocketListener("m_system_complaints_toc", OnReponseSystemComplaints);
        AddSocketListener("m_chat_history_toc", OnReponseChatHistory);
        // Entering a scene drops queued voices, and a successful login requests the chat history.
        GameDispatcher.AddEventListener("ENTER_GAME_SCENE", OnEnterGameScene);
        GameDispatcher.AddEventListener("LOGIN_SUCC", OnLoginSucc);
		Singleton<UpdateManager>.Instance.AddUpdate(this);
	}

    void OnLoginSucc()
    {
        // The reply arrives in OnReponseChatHistory and is appended to the world list.
        RequestChatHistory();
    }

    #region Socket
    public void RequestChatHistory()
    {
        m_chat_history_tos protocol = new m_chat_history_tos();
        protocol.id = 1;
        SendSocketMessage(protocol);
    }
    void OnReponseChatHistory(m_hdr hdr)
    {
        m_chat_history_toc vo = (hdr as m_chat_history_toc);
        // ChatDataMgr wraps each history entry under the reply's channel id and raises one history
        // event at the end.
        ChatDataMgr.Instance.AddHistoryMsg(vo.id, vo.msgs);
    }

   
    void OnEnterGameScene()
    {
        // Queued voice messages are discarded, not played, and any current playback stops.
        voiceMgr.voices.Clear();
        voiceMgr.StopVoice();
    }

	public uint currentRole {
		
		get { return _currentRole;  }
		
		set {
			_currentRole = value;
            // Selecting a role clears its unread marker in the private-chat group. The group's
            // "all" marker is then re-derived from whether any other marker in the group is still
            // lit.
            Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.CHAT_PRIV_GROUP, value);

            if (Singleton<HotPointMgr>.Instance.HasGroupHot(HotPointMgr.CHAT_PRIV_GROUP))
            {
                Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.CHAT_PRIV_GROUP, "all");
            }
            else
            {
                Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.CHAT_PRIV_GROUP, "all");
            }


            GameDispatcher.Dispatch("CHAT_CURRENT_ROLE_CHANGE");
			
			
		}
		
	}

	/// <summary>
	/// This does not assign currentRole. It passes the id to the panel if one is loaded and
	/// broadcasts SET_CURRENT_ROLE.
	/// </summary>
	public void SetCurrentRole(uint id)
	{

		if (chatPanel != null)
		{
			chatPanel.SetCurrentRole(id);
		}

		GameDispatcher.Dispatch("SET_CURRENT_ROLE", id);
	}

	private void OnReponseChatPraise(m_hdr hdr)
	{
		m_chat_praise_toc vo = (hdr as m_chat_praise_toc);

        // Only replies with id 6 are acted on, forwarding the target role and count as a MAP_LIKE
        // event. All other replies are ignored.
        if (vo.id == 6)
        {
            GameDispatcher.Dispatch<uint,int>("MAP_LIKE", vo.target_id, (int)vo.cnt);
        }
       
	}
	
	/// <summary>
	/// 赞向聊天频道每个人消息
	/// </summary>
	public void RequestChatPraise(int channel, uint roleId)
	{
		m_chat_praise_tos protocol = new m_chat_praise_tos();
		
		// The channel is narrowed to a byte for the protocol field.
		protocol.id = (byte)channel;
		protocol.target_id = roleId;
		
		SendSocketMessage(protocol);
		
		
	}
	
	private void OnReponseChatLeave(m_hdr hdr)
	{
		
	}
	
	/// <summary>
	/// 请求退出聊天频道
	/// </summary>
	public void RequestChatLeave(int channel)
	{
		m_chat_leave_tos protocol = new m_chat_leave_tos();
		
		protocol.id = (byte)channel;
		
		SendSocketMessage(protocol);
	}

	



	#endregion

	#region view
	/// <summary>
	/// The requested tab, sub-option and role are stored and the panel opened only while the login
	/// panel object is active in the hierarchy. Otherwise the call does nothing.
	/// </summary>
	public void ShowChatPanel(int type = 0 , int index = 0, uint roleid = 0)
	{
		if (SingletonMonoBehaviour<UIRoot>.Instance.loginPanel.activeInHierarchy)
		{
		    _type = type;
		    _tempIndex = index;
		    _tempRoleid = roleid;
			OpenChatPanel();
		}
	}

	public void OpenChatPanel()
	{
		
		// The first call starts an asynchronous load, and OnPanelLoaded finishes showing the
		// panel. Later calls reopen the cached panel if it is hidden and reapply the stored tab
		// values.
		if (chatPanel == null)
		{
			Singleton<ViewLoaderMgr>.Instance.Load<UIChatPanel>(AssetBundleURL.UI_CHAT_PANEL_PATH, OnPanelLoaded,true);
		}
		else
		{
			if (!chatPanel.IsOpen())
			{
				chatPanel.ShowUI();
			}
		    chatPanel.Show(_type, _tempIndex, _tempRoleid);
		}
	}

	

	private void OnPanelLoaded(GameObject panelGO)
	{
		chatPanel = panelGO.GetComponent<UIChatPanel>();
		GameUtility.AddChild(GameUI.dynamicPanel, panelGO.gameObject,true);

	    RectTransform tranform = panelGO.GetComponent<RectTransform>();
	    // Zeroing both offsets puts the panel's edges on its anchors, so it fills the area the
	    // anchors span.
	    tranform.offsetMin = Vector2.zero;
        tranform.offsetMax = Vector2.zero;

        chatPanel.ShowUI();
        // Applies the tab values that ShowChatPanel stored before the load started.
        chatPanel.Show(_type, _tempIndex, _tempRoleid);

	}
	#endregion

	/// <summary>
	/// 播报
	/// </summary>
	public void OnChatBroadcast(m_hdr hdr)
	{
		m_chat_broadcast_toc vo = (hdr as m_chat_broadcast_toc);

		// When ErrorTips returns true, the broadcast is dropped here.
		if (Errors.ErrorTips(vo.errno, vo.strerrno))
		{
			return ;
		}
		
		
		//所有人都要接收
		switch (vo.id)
		{
			
		// Only world-channel broadcasts are kept. AddBroadcastMsg stores them in both the
		// broadcast list and the combined list.
		case BaseChatDataMgr.KCHAT_CHANNEL_WORLD:

 		    ChatDataMgr.Instance.AddBroadcastMsg(vo);
			break;
		default  :
			break;
		}
		
		
	}

	private void OnChatMsg(m_hdr hdr)
	{
		m_chat_msg_toc vo = (hdr as m_chat_msg_toc);

		if (Errors.ErrorTips(vo.errno, vo.strerrno))
		{
		    return;
		}

        //自己
		switch (vo.id)
		{
		case BaseChatDataMgr.KCHAT_CHANNEL_MAP:
		case Game.k_chat.KCHAT_CHANNEL_ALLIANCE:
			
			// A voice plays immediately only when nothing is playing and the player is not
			// talking; otherwise the whole message waits in the voice queue. Map and alliance
			// messages are not stored in ChatDataMgr.
			if (vo.msg.msg.voices.Count > 0)
			{
				if (voiceMgr.playingVoice || voiceMgr.isTalking)
				{
					voiceMgr.voices.Enqueue(vo);
				}
				else
				{
					voiceMgr.PlayVoiceInChannel(vo);
				}
			}
			break;
		case BaseChatDataMgr.KCHAT_CHANNEL_SAME_CITY:

			if (vo.msg.msg.voices.Count > 0)
			{
				if (voiceMgr.playingVoice || voiceMgr.isTalking)
				{
					voiceMgr.voices.Enqueue(vo);
				}
				else
				{
					voiceMgr.PlayVoiceInChannel(vo);
				}
			}

			// Only the first image is shown, on the sender's role unit, and only if that unit is
			// found.
			if (vo.msg.msg.imgs.Count > 0)
			{
				Role role = UnitManager.ms_kSig.GetUnit(2u, vo.msg.sender.id) as Role;

				if (role != null)
				{
					role.ShowFace(vo.msg.msg.imgs[0].id);
				}
			}

			break;
		case BaseChatDataMgr.KCHAT_CHANNEL_WORLD:

        	// 等级不足
			if (Singleton<Global>.Instance.role.lv < OpenLVMgr.CHAT)
            { 
                // Below the chat opening level the message is dropped entirely, which also skips
                // the input reset at the end of this method.
                return;
            }
			
			// World voices are auto-played only when the player has no team. The message is stored
			// either way.
			if (vo.msg.msg.voices.Count > 0 && Singleton<TeamDataMgr>.Instance.HasTeam() == false)
			{
				if (voiceMgr.playingVoice || voiceMgr.isTalking)
				{
					voiceMgr.voices.Enqueue(vo);
				}
				else
				{
					voiceMgr.PlayVoiceInChannel(vo);
				}
				
			}
			
			ChatDataMgr.Instance.AddWorldMsg(vo);
			
			break;
			
			
		case BaseChatDataMgr.KCHAT_CHANNEL_GM:
			
		    // Messages to or from the GM id go to the GM list. Any other message on this channel
		    // is treated as a private chat.
		    if (vo.msg.sender.id == ChatDataMgr.Instance.gm_roleid 
                || vo.msg.receive_id == ChatDataMgr.Instance.gm_roleid)
            {
                ChatDataMgr.Instance.AddGMMsg(vo);
            }
            else
		    {
		        ChatDataMgr.Instance.AddPirsMsg(vo);
		    }
			
			
			break;
		case BaseChatDataMgr.KCHAT_CHANNEL_GUILD:
			ChatDataMgr.Instance.AddGuildMsg(vo);
			break;
		case BaseChatDataMgr.KCHAT_CHANNEL_TEAM:
			
			ChatDataMgr.Instance.AddTeamMsg(vo);
			break;
		default:
			break;
		}

        // The player's own message, including a locally built copy, clears the panel's input and
        // signals RESET_TEXT_INPUT to other listeners.
        if (vo.msg.sender.id == Singleton<Global>.Instance.role.id)
        {
            if (chatPanel != null)
            {
                chatPanel.ResetTextInput();
            }

            GameDispatcher.Dispatch("RESET_TEXT_INPUT");
        }
		
	}

    /// <summary>
    /// 发送给GM
    /// </summary>
    public void SendGM(string msg)
    {
        // The text is sent as a complaint message. A GM-channel copy is then built locally with
        // the GM id as receiver and the player as sender. OnChatMsg therefore puts it in the GM
        // list, which saves it to disk, and resets the input.
        m_system_complaints_tos protocol = new m_system_complaints_tos();
        protocol.title = "数码宝贝-客服邮件";
        protocol.content = msg;
        SendSocketMessage(protocol);

        //将自己发送的gm消息，当作服务器的发过来消息 处理
        m_chat_msg_toc vo = new m_chat_msg_toc();
        vo.msg.time = (uint)Singleton<Global>.Instance.systemTime;
        vo.id = BaseChatDataMgr.KCHAT_CHANNEL_GM;
        vo.msg.receive_id = ChatDataMgr.Instance.gm_roleid;
        vo.msg.sender.id = Singleton<Global>.Instance.role.id;
        vo.msg.sender.vip_lv = Singleton<Global>.Instance.role.vip_lv;
        vo.msg.sender.name = Singleton<Global>.Instance.role.name;
        vo.msg.sender.head_url = Singleton<Global>.Instance.role.head_url;
        vo.msg.sender.carrer = Singleton<Global>.Instance.role.carrer;
        vo.msg.msg.msg = msg;
        OnChatMsg(vo);
    }

    private void OnReponseSystemComplaints(m_hdr hdr)
    {
        
    }


    /// <summary>
    /// 发表情 
    /// </summary>
    public void SendFace(string faceName)
    {
        m_chat_msg_tos protocol = new m_chat_msg_tos();
        // Faces always go to the same-city channel, where OnChatMsg shows them over the sender's
        // role.
        protocol.id = BaseChatDataMgr.KCHAT_CHANNEL_SAME_CITY;
        protocol.msg.imgs.Add(new p_img() { id = faceName });
        SendSocketMessage(protocol);
    }

    public void ChatInChannel(string msg, int chatChannel = BaseChatDataMgr.KCHAT_CHANNEL_WORLD, uint role = 0)
    {
        m_chat_msg_tos protocol = new m_chat_msg_tos();
        protocol.id = (byte)chatChannel;
        // The target role is added even when it is the default 0.
        protocol.role_ids.Add(role);
        protocol.msg.msg = msg;
        SendSocketMessage(protocol);

        // Only GM-channel text gets a local copy. With role equal to gm_roleid it reaches
        // AddGMMsg. Any other role files it as a private chat under that role, or under the
        // player's own id when role is 0.
        if (chatChannel == BaseChatDataMgr.KCHAT_CHANNEL_GM)
        {
            m_chat_msg_toc vo = new m_chat_msg_toc();
            vo.msg.time = (uint)Singleton<Global>.Instance.systemTime;
            vo.id = (byte)chatChannel;
            vo.msg.receive_id = role;
            vo.msg.sender.id = Singleton<Global>.Instance.role.id;
            vo.msg.sender.name = Singleton<Global>.Instance.role.name;
            vo.msg.sender.vip_lv = Singleton<Global>.Instance.role.vip_lv;
            vo.msg.sender.head_url = Singleton<Global>.Instance.role.head_url;
            vo.msg.sender.carrer = Singleton<Global>.Instance.role.carrer;
            vo.msg.msg.msg = msg;
            OnChatMsg(vo);
        }
    }

    public void ChatVoiceInput(string msg, int chatChannel, uint role_id = 0)
    {

        // Empty text stops the send before any audio is fetched.
        if (string.IsNullOrEmpty(msg))
        {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("什么都没说");
            return;
        }

        byte[] voice = FNSdk.current.GetAudioBytes();

        if (voice == null)
        {
            GLogger.LogError("语音文件数据为空");
            return;
        }

        // The duration is rounded up to whole seconds, so a talk time of 3.2 becomes 4.
        VoiceInChannel(msg, voice, chatChannel, Mathf.CeilToInt(Singleton<ChatVoiceMgr>.Instance.talkTime), role_id);
    }

	public void VoiceInChannel(string msg, byte[] voice, int channel, int second, uint role_id = 0)
	{
		    //上传语音，返回 id
	        HttpHelper.UploadVoiceDelegate callBack = (success, voiceId) =>
	        {
		
	            // The chat message is sent only after the upload reports success. It carries the
	            // returned voice id, not the audio bytes.
	            if (success) //成功
	            {
	                // 发送语音文字聊天
	                m_chat_msg_tos protocol = new m_chat_msg_tos();
	                protocol.id = (byte)channel;
	                protocol.role_ids.Add(role_id);
	                p_voice voiceData = new p_voice();
	                voiceData.id = voiceId;
	                // The duration is narrowed to a byte for the protocol field.
	                voiceData.time = (byte)second;
	                protocol.msg.voices.Add(voiceData);
	                // 过滤内容
	                Singleton<FilterWordUtil>.Instance.SourctText = msg;
	                // Filter reads the SourctText set just above, and its '*'-masked result
	                // replaces the raw text in the outgoing message.
	                protocol.msg.msg = Singleton<FilterWordUtil>.Instance.Filter('*');
	                SendSocketMessage(protocol);

                    SingletonMonoBehaviour<TipsManager>.Instance.Tip("语音已发送");

                    // GM and map voice messages get a local copy through OnChatMsg. The copy has
                    // the filtered text and the same voice entry.
                    if (channel == BaseChatDataMgr.KCHAT_CHANNEL_GM || channel == BaseChatDataMgr.KCHAT_CHANNEL_MAP)
                    {
                        m_chat_msg_toc vo = new m_chat_msg_toc();
                        vo.msg.time = (uint)Singleton<Global>.Instance.systemTime;
                        vo.id = (byte)channel;
                        vo.msg.receive_id = role_id;
                        vo.msg.sender.id = Singleton<Global>.Instance.role.id;
                        vo.msg.sender.name = Singleton<Global>.Instance.role.name;
                        vo.msg.sender.head_url = Singleton<Global>.Instance.role.head_url;
                        vo.msg.sender.carrer = Singleton<Global>.Instance.role.carrer;
                        vo.msg.msg.msg = protocol.msg.msg;
                        vo.msg.msg.voices.Add(voiceData);
                        OnChatMsg(vo);
                    }
	            }
	            else // 失败
	            {
                    // A failed upload is reported with code 1410 and logged, and no chat message
                    // is sent.
                    APMSender.Send(1410, "上传音频文件失败");
	                GLogger.LogError("上传音频文件失败");
	            }
	        };

	        // The upload runs in HttpHelper, which calls the callback above when it finishes.
	        SingletonMonoBehaviour<HttpHelper>.Instance.UploadVoice(voice, callBack);
	}


    public void OnUpdate(float dt)
    {
        
    }

}

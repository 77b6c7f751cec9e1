/*
 * Handles team socket replies by updating TeamDataMgr, showing tips and opening panels, and sends
 * team requests for info, create, kick, leave, invite and invite responses. ShowTeamPanel either
 * requests team creation and returns, or records the current map and opens the ally panel for the
 * normal fight map or the team fight panel for any other map. Panels load lazily and are cached in
 * fields. Once loaded, each is parented to GameUI.dynamicPanel with zero offsets and shown, and
 * invite data is held in _tempInviteVo until the load finishes.
 */
using Game;

//队伍控制器
public class TeamController : BaseController<TeamController> {

    private UITeamAddPanel teamAddPanel;
    private UITeamInvitePanel invitePanel;
    public UITeamFightPanel teamFightPanel;
	private UIAllyFightPanel allFightPanel;

	protected override void InitListeners()
	{
		base.InitListeners();

		AddSocketListener("m_team_list_toc", OnReponseTeamList);
		AddSocketListener("m_team_info_toc", OnReponseTeamInfo);
		AddSocketListener("m_team_create_toc", OnReponseTeamCreate);
		AddSocketListener("m_team_break_toc", OnReponseTeamBreak);
		AddSocketListener("m_team_add_toc", OnReponseTeamAdd);
		AddSocketListener("m_team_del_toc", OnReponseTeamDel);
		AddSocketListener("m_team_kick_toc", OnReponseTeamKick);
		AddSocketListener("m_team_invite_toc", OnReponseTeamInvite);
		AddSocketListener("m_team_invite_notify_toc", OnReponseTeamInviteNotify);
		AddSocketListener("m_team_invite_rsp_toc", OnReponseTeamInvitRsp);

		// The two panel events are gated by OpenLVMgr level checks before reaching ShowTeamPanel.
		GameDispatcher.AddEventListener("LOGIN_SUCC", OnEnterGame);
		GameDispatcher.AddEventListener("SHOW_TEAM_FIGHT_PANEL", OnShowTeamFightPanel);
		GameDispatcher.AddEventListener("SHOW_PRIV_ROOM_PANEL", OnShowpPrivRoomPanel);
	}

	//进入游戏
	private void OnEnterGame()
	{
		// A nonzero team_id at login means the role is already in a team, so its details are
		// requested; 0 skips the request.
		if (Singleton<Global>.Instance.role.team_id != 0)
		{
			RequestTeamInfo();
		}
	}

	//显示组队混战面板
	private void OnShowTeamFightPanel()
	{
		if (!OpenLVMgr.CheckOpen(OpenLVMgr.TEAM_FIGHT))
			return;
		
		ShowTeamPanel(SceneDataManager.TEAM_FIGHT_MAP);
	}
	
	//显示私人房面板
	private void OnShowpPrivRoomPanel()
	{
		if (!OpenLVMgr.CheckOpen(OpenLVMgr.PRI_FIGHT))
			return;
		
		ShowTeamPanel(SceneDataManager.PRIVATE_ROOM_MAP);
	}

	//处理队伍列表
	private void OnReponseTeamList(m_hdr hdr)
	{
	}

	//请求队伍信息
	public void RequestTeamInfo()
	{
		m_team_info_tos tos = new m_team_info_tos();
		SendSocketMessage(tos);
	}

	private void OnReponseTeamInfo(m_hdr hdr)
	{
		m_team_info_toc vo = hdr as m_team_info_toc;
		// Replaces the whole team record in TeamDataMgr with the server's copy.
		Singleton<TeamDataMgr>.Instance.SetTeamInfo(vo.team);
	}

	//请求创建小队
	public void RequestTeamCreate(uint map)
	{
		m_team_create_tos tos = new m_team_create_tos();
		// The map id is narrowed to a byte. In an unchecked context, values above 255 wrap; for
		// example, 300 becomes 44.
		tos.map_id = (byte)map;
		SendSocketMessage(tos);
	}

	private void OnReponseTeamCreate(m_hdr hdr)
	{
	}

	private void OnReponseTeamBreak(m_hdr hdr)
	{
		// A broken team clears both the team record and the pending invite list.
		Singleton<TeamDataMgr>.Instance.SetTeamInfo(null);
		Singleton<TeamDataMgr>.Instance.CleanInviteList();
	}

	private void OnReponseTeamAdd(m_hdr hdr)
	{
		m_team_add_toc vo = hdr as m_team_add_toc;
		Singleton<TeamDataMgr>.Instance.AddTeamMember(vo.mb);
	}

	private void OnReponseTeamDel(m_hdr hdr)
	{
		m_team_del_toc vo = hdr as m_team_del_toc;
		Singleton<TeamDataMgr>.Instance.RemoveTeamMember(vo.id);
		// Every removal updates the member list, but team state is cleared only when the removed
		// id is the local role. The removal tip shows only when vo.request is false.
		if (vo.id == Singleton<Global>.Instance.role.id)
		{
			Singleton<TeamDataMgr>.Instance.SetTeamInfo(null);
			Singleton<TeamDataMgr>.Instance.CleanInviteList();
			if(!vo.request)
				SingletonMonoBehaviour<TipsManager>.Instance.Tip("你已被请出房间");
		}
	}

	private void OnReponseTeamKick(m_hdr hdr)
	{
		m_team_kick_toc vo = hdr as m_team_kick_toc;
		// The success tip appears only when Errors.ErrorTips returns false for the reply's error
		// fields.
		if (!Errors.ErrorTips(vo.errno, vo.strerrno))
		{
			SingletonMonoBehaviour<TipsManager>.Instance.Tip("成功移除");
		}
	}

	/// <summary>
	/// 踢玩家
	/// </summary>
	public void RequestTeamKick(uint id)
	{
		m_team_kick_tos tos = new m_team_kick_tos();
		tos.id = id;
		SendSocketMessage(tos);
	}

	/// <summary>
	/// 房主解散房间
	/// </summary>
	public void RequestTeamDel()
	{
		m_team_del_tos tos = new m_team_del_tos();
		SendSocketMessage(tos);
	}
	
	private void OnReponseTeamInvite(m_hdr hdr)
	{
		m_team_invite_toc vo = hdr as m_team_invite_toc;
		// The two branches split on reason when errno is nonzero. Reason 0 shows the generic
		// error, and a nonzero reason shows the decline message from inviteTip[reason - 1]; for
		// example, reason 2 reads inviteTip[1]. An errno of 0 shows nothing.
		if (vo.errno != 0 && vo.reason == 0)
		{
			Errors.ErrorTips(vo.errno, vo.strerrno);
		}
		
		if (vo.errno != 0 && vo.reason != 0)
		{
			SingletonMonoBehaviour<TipsManager>.Instance.Tip(string.Format("<color='#FFFFCC'>{0}</color>婉拒了您的邀请并表示：\n<color='#BDDEE8'>{1}</color>", vo.name, Singleton<TeamDataMgr>.Instance.inviteTip[vo.reason - 1]));
		}
	}

	public void RequestTeamInvite(uint id, uint map = 0)
	{
		m_team_invite_tos tos = new m_team_invite_tos();
		tos.id = id;
		tos.map_id = (byte)map;
		SendSocketMessage(tos);
		
		// The id is recorded as invited right after sending, without waiting for the reply.
		Singleton<TeamDataMgr>.Instance.AddToInvite(id);
	}

	private void OnReponseTeamInviteNotify(m_hdr hdr)
	{
		m_team_invite_notify_toc vo = hdr as m_team_invite_notify_toc;
		ShowTeamInvitePanel(vo);
	}

	private void OnReponseTeamInvitRsp(m_hdr hdr)
	{
		m_team_invite_rsp_toc vo = hdr as m_team_invite_rsp_toc;
		Errors.ErrorTips(vo.errno, vo.strerrno);
	}

	public void RequestTeamInvitRsp(uint teamId, uint inviteId, int result, uint mapId)
	{
		m_team_invite_rsp_tos tos = new m_team_invite_rsp_tos();
		tos.team_id = teamId;
		tos.invite_id = inviteId;
		// The result and the map id are both narrowed to bytes for the message.
		tos.reason = (byte)result;
		tos.map_id = (byte)mapId;
		SendSocketMessage(tos);
	}

	/// <summary>
	/// 显示对应地图的队伍面板
	/// </summary>
	/// <param name="map">地图</param>
	public void ShowTeamPanel(uint map)
	{
		//没有队伍则创建队伍
		if (!Singleton<TeamDataMgr>.Instance.HasTeam())
		{
			// Without a team, only creation is requested and no panel opens in this call. The
			// current map is set only when a team exists.
			BaseController<TeamController>.Instance.RequestTeamCreate(map);
			return;
		}
		
		Singleton<TeamDataMgr>.Instance.SetCurrentTeamMap(map);
		
		// The normal fight map uses the ally panel; every other map, including team fight and
		// private room, uses the team fight panel.
		if (map == SceneDataManager.NORMAL_FIGHT_MAP)
		{
			ShowAllyFightPanel();
		}
		else
		{
			ShowTeamFightPanel();
		}
	}

	/// <summary>
	/// 显示充房间添加玩家面板
	/// </summary>
	public void ShowTeamAddPanel()
	{
		if (teamAddPanel == null)
		{
			Singleton<ViewLoaderMgr>.Instance.Load<UITeamAddPanel>(AssetBundleURL.UI_TEAM_ADD_PANEL_PATH, OnPanelTeamAddLoaded, true);
		}
		else
		{
			// The add panel is reopened without any data being passed to it, unlike the other
			// panels.
			if(!teamAddPanel.IsOpen()) teamAddPanel.ShowUI();
		}
	}

	private void OnPanelTeamAddLoaded(UnityEngine.GameObject panelGO)
	{
		teamAddPanel = panelGO.GetComponent<UITeamAddPanel>();
		GameUtility.AddChild(GameUI.dynamicPanel,panelGO.gameObject, true);

		UnityEngine.RectTransform rect = panelGO.GetComponent<UnityEngine.RectTransform>();
		rect.offsetMax = UnityEngine.Vector2.zero;
		rect.offsetMin = UnityEngine.Vector2.zero;

		teamAddPanel.ShowUI();
	}

	/// <summary>
	/// 显示队伍邀请
	/// </summary>
	public void ShowTeamInvitePanel(m_team_invite_notify_toc vo)
	{
		if (invitePanel == null)
		{
			// The invite is stored so the load callback can show it once the panel exists.
			_tempInviteVo = vo;
			Singleton<ViewLoaderMgr>.Instance.Load<UITeamInvitePanel>(AssetBundleURL.UI_TEAM_INVITE_PANEL_PATH, OnPanelTeamInviteLoaded, true);
		}
		else
		{
			// When the panel already exists and is open, the new invite is not passed to it.
			if(!invitePanel.IsOpen())
			{
				invitePanel.ShowUI();
				invitePanel.Show(vo);
			}
		}
	}
	
	private m_team_invite_notify_toc _tempInviteVo;
	private void OnPanelTeamInviteLoaded(UnityEngine.GameObject panelGO)
	{
		invitePanel = panelGO.GetComponent<UITeamInvitePanel>();
		GameUtility.AddChild(GameUI.dynamicPanel,panelGO.gameObject, true);

		UnityEngine.RectTransform rect = panelGO.GetComponent<UnityEngine.RectTransform>();
		rect.offsetMax = UnityEngine.Vector2.zero;
		rect.offsetMin = UnityEngine.Vector2.zero;
		
		invitePanel.ShowUI();
		invitePanel.Show(_tempInviteVo);
	}

	public void ShowTeamFightPanel() {
		if (teamFightPanel == null) {
			Singleton<ViewLoaderMgr>.Instance.Load<UITeamFightPanel>(AssetBundleURL.UI_TEAM_FIGHT_PANEL, OnPanelTeamFightLoaded, true);
		}
		else {
			if(!teamFightPanel.IsOpen()) teamFightPanel.ShowUI();
			// The team fight and ally panels take no data from this controller and are only opened
			// and refreshed through Show().
			teamFightPanel.Show();
		}
	}

	private void OnPanelTeamFightLoaded(UnityEngine.GameObject panelGO) {
		teamFightPanel = panelGO.GetComponent<UITeamFightPanel>();
		GameUtility.AddChild(GameUI.dynamicPanel, panelGO.gameObject, true);

		UnityEngine.RectTransform rect = panelGO.GetComponent<UnityEngine.RectTransform>();
		rect.offsetMax = UnityEngine.Vector2.zero;
		rect.offsetMin = UnityEngine.Vector2.zero;
		
		teamFightPanel.ShowUI();
		teamFightPanel.Show();
	}
	
	public void ShowAllyFightPanel()
	{
		if(allFightPanel == null)
		{
			Singleton<ViewLoaderMgr>.Instance.Load<UIAllyFightPanel>(AssetBundleURL.UI_ALLY_FIGHT_PANEL, OnPanelAllyFightLoaded, true);
		}
		else
		{
			if(!allFightPanel.IsOpen()) allFightPanel.ShowUI();
			allFightPanel.Show();
		}
	}
	
	private void OnPanelAllyFightLoaded(UnityEngine.GameObject panelGO)
	{
		allFightPanel = panelGO.GetComponent<UIAllyFightPanel>();
		GameUtility.AddChild(GameUI.dynamicPanel,panelGO.gameObject, true);
		
		UnityEngine.RectTransform rect = panelGO.GetComponent<UnityEngine.RectTransform>();
		rect.offsetMax = UnityEngine.Vector2.zero;
		rect.offsetMin = UnityEngine.Vector2.zero;
		
		allFightPanel.ShowUI();
		allFightPanel.Show();
	}
}

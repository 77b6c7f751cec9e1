/*
 * Drives the map-battle client flow: socket handlers pass progress and kill or feedback messages
 * to the game HUD, and the battle-score message ends the fight by storing the score in
 * lastBattleScore and opening one result panel. Result panels load lazily through ViewLoaderMgr
 * and are cached in fields. When a load finishes, the panel is parented to GameUI.dynamicPanel and
 * filled from lastBattleScore, so that field must be set before any Show* method runs. Entering
 * the team-fight map arms an idle check that OnUpdate polls as hookTick runs down, and the battle
 * score disarms it. Stage values recorded on scene entry or by RoleStageChange go to
 * RaceController through ShowStageChange.
 */
using System.Collections.Generic;
using Game;
//地图战斗控制器
public class MapFightController : BaseController<MapFightController>, IUpdate
{
	/// <summary>
	/// Idle threshold compared against systemTime - lastOperateTime. A value of 0 means the
	/// vmap_afk_time setting has not been read yet, so the setting is parsed only once per
	/// controller.
	/// </summary>
	private float hookTime = 0;
	/// <summary>
	/// Arms the idle check in OnUpdate. It is set on team-fight map entry and by the idle alert's
	/// callback, and cleared when the alert shows or the battle score arrives.
	/// </summary>
	private bool canHookTip = false;
	/// <summary>
	/// Countdown in dt units between idle checks. It is reset to 3 after each check, so the time
	/// comparison runs at most once per 3 units rather than every frame.
	/// </summary>
	private float hookTick = 3;
	/// <summary>
	/// Overwritten by the MAP_LIKE event count and reset to 0 on every scene entry, so the initial
	/// 10 holds only until one of those runs.
	/// </summary>
	public int LastLikeCnt = 10;
	/// <summary>
	/// Latest score message, read by every panel-show path and by the static IsMyCamp. It is null
	/// until the first score arrives.
	/// </summary>
	private m_vmap_battle_score_toc lastBattleScore;

	private UITeamSettlePanel teamSettlePanel;
	private UIPersonalSettlePanel personalSettlePanel;
	private UIFightAchievementPanel fightAchievementPanel;
	private UIFightWinLosePanel fightWinLosePanel;

	protected override void InitListeners()
	{
		base.InitListeners();
		
		AddSocketListener("m_vmap_progress_toc", OnReponseProgress);
		AddSocketListener("m_vmap_battle_score_toc", OnReponseBattleScore);
		AddSocketListener("m_vmap_msg_toc", OnReponseMapMsg);

		GameDispatcher.AddEventListener("ENTER_GAME_SCENE", OnGameSceneEnter);
		GameDispatcher.AddEventListener<uint, int>("MAP_LIKE", OnMapLike);
		// Registers for per-frame OnUpdate calls, which drive the idle check.
		Singleton<UpdateManager>.Instance.AddUpdate(this);
	}

	private void OnMapLike(uint targetId, int cnt) {
		LastLikeCnt = cnt;
	}

	private void OnGameSceneEnter()
	{
		LastLikeCnt = 0;
		Singleton<TeamFightDataMgr>.Instance.CleanData();
		// Old and new stage values start equal to the role's current stage, so ShowStageChange
		// reports no change unless RoleStageChange runs later in the scene.
		lastolv = Singleton<Global>.Instance.role.stage_lv;
		lastolx = Singleton<Global>.Instance.role.stage_xp;
		lastlv = Singleton<Global>.Instance.role.stage_lv;
		lastxp = Singleton<Global>.Instance.role.stage_xp;
		if(SceneDataManager.TEAM_FIGHT_MAP == Singleton<GameScene>.Instance.sceneID)
		{
			// Only the first team-fight entry reads the setting; later entries keep the parsed
			// value.
			if(hookTime == 0f)
				hookTime = float.Parse(Singleton<Global>.Instance.GetETC("vmap_afk_time"));
			// Starting the idle clock at entry time keeps time spent before the map from counting
			// as idle.
			Singleton<Global>.Instance.lastOperateTime = Singleton<Global>.Instance.systemTime;
			canHookTip = true;
		}

	}

	private void OnReponseMapMsg(m_hdr hdr)
	{
		m_vmap_msg_toc msg = hdr as m_vmap_msg_toc;
		
		//屏幕特效
		if (msg.honor_type != 0)
		{
			// A nonzero honor_type selects a fight-message config, whose effect and effect_time
			// are shown as a screen effect; 0 shows nothing.
			ConfigFightMsg data = Singleton<SceneConfigMgr>.Instance.GetFightMsg(msg.honor_type);
			SingletonMonoBehaviour<UIRoot>.Instance.uiGamePanel.ShowUIHonorEffect(data.effect, (float)data.effect_time);
		}
		
		//反馈消息
		if (msg.feedback_type != 0 && msg.kill.type == 2)
		{
			// Feedback needs a nonzero feedback_type and kill.type 2. Type 3 feedback is dropped
			// outside the team-fight map unless the local role is the killer or the victim. For
			// example, outside that map a type-3 message between two other players returns here.
			if(msg.feedback_type == 3 && !Singleton<Global>.Instance.IsTeamFightMap() && msg.kill.id != Singleton<Global>.Instance.role.id && msg.dead.id != Singleton<Global>.Instance.role.id) return;
			SingletonMonoBehaviour<UIRoot>.Instance.uiGamePanel.ShowUIFeedBack(msg);
		}
	}

	private void OnReponseProgress(m_hdr hdr)
	{
		m_vmap_progress_toc vo = hdr as m_vmap_progress_toc;
		// Passes the blue and red kill totals and the kill and killed counts to the HUD unchanged.
		SingletonMonoBehaviour<UIRoot>.Instance.uiGamePanel.UpdateTeamScore(vo.blue_kill, vo.red_kill, vo.kill, vo.killed);
	}

	/// <summary>
	/// Stage level and xp before (lastolv, lastolx) and after (lastlv, lastxp) the latest change,
	/// consumed by ShowStageChange.
	/// </summary>
	int lastolv;
	int lastolx;
	int lastlv;
	int lastxp;
	public void RoleStageChange(int olv, int oxp, int lv, int xp)
	{
		lastolv = olv;
		lastolx = oxp;
		lastlv = lv;
		lastxp = xp;
	}

	private void OnReponseBattleScore(m_hdr hdr)
	{
		m_vmap_battle_score_toc vo = hdr as m_vmap_battle_score_toc;
		GameUI.CloseAlert();
		// Ending the battle stops the idle check. The HUD, joystick and control effects are closed
		// or reset before any result panel opens.
		canHookTip = false;
		lastBattleScore = vo;
		BaseController<GameController>.Instance.CloseGameUI();
		SingletonMonoBehaviour<UIJoyStick>.Instance.Reset();
		SingletonMonoBehaviour<UIRoot>.Instance.uiGamePanel.ResetControllEffect();
		
		// While RaceController's change panel is open, only the local role's ranking is shown.
		// Blues, then reds, then roles are searched and the first match wins. Roles carry no
		// change reason, so 0 is passed. If the role is in none of the lists, nothing is shown.
		if(BaseController<RaceController>.Instance.IsChangePanelOpen)
		{
			for(int i = 0; i < vo.blues.Count; i++)
			{
				if(vo.blues[i].id == Singleton<Global>.Instance.role.id)
				{
					BaseController<RaceController>.Instance.ShowStageChangeRanking(vo.blues[i].ranking, vo.blues[i].chg_stage_reason);
					return;
				}
			}
			
			for(int i = 0; i < vo.reds.Count; i++)
			{
				if(vo.reds[i].id == Singleton<Global>.Instance.role.id)
				{
					BaseController<RaceController>.Instance.ShowStageChangeRanking(vo.reds[i].ranking, vo.reds[i].chg_stage_reason);
					return;
				}
			}
			
			for(int i = 0; i < vo.roles.Count; i++)
			{
				if(vo.roles[i].id == Singleton<Global>.Instance.role.id)
				{
					BaseController<RaceController>.Instance.ShowStageChangeRanking(vo.roles[i].ranking, 0);
					return;
				}
			}
			
			return;
		}
		
		// A non-empty roles list selects the personal flow (achievement, then personal settle);
		// otherwise the win/lose panel opens. For example, roles.Count 0 with blues and reds
		// filled goes to ShowFightWinLosePanel.
		if(lastBattleScore.roles.Count > 0)
		{
			ShowAchievementPanel();
		}
		else
		{
			ShowWinLosePanel();
		}
	}
	
	public void ShowWinLosePanel()
	{	
		ShowFightWinLosePanel();
	}
	
	public void ShowStageChange()
	{
		// Both team lists are searched, each stopping at its first match, before the recorded
		// stage values are passed with 1 to RaceController.
		for(int i = 0; i < lastBattleScore.blues.Count; i++)
		{
			if(lastBattleScore.blues[i].id == Singleton<Global>.Instance.role.id)
			{
				BaseController<RaceController>.Instance.ShowStageChangeRanking(lastBattleScore.blues[i].ranking, lastBattleScore.blues[i].chg_stage_reason);
				break;
			}
		}
		
		for(int i = 0; i < lastBattleScore.reds.Count; i++)
		{
			if(lastBattleScore.reds[i].id == Singleton<Global>.Instance.role.id)
			{
				BaseController<RaceController>.Instance.ShowStageChangeRanking(lastBattleScore.reds[i].ranking, lastBattleScore.reds[i].chg_stage_reason);
				break;
			}
		}
		
		BaseController<RaceController>.Instance.OnRoleStageChange(lastolv, lastolx, lastlv, lastxp, 1);
	}


	public void ShowAchievementPanel()
	{
		// A qualifying achievement for the local role takes priority; without one, the settle
		// panel opens directly.
		p_vmap_battle_role achievement = CheckAchievementShare();
		if(achievement != null){
			ShowFightAchievementPanel(achievement);
		}else{
			ShowSettlePanel();
		}
	}
	
	public void ShowSettlePanel()
	{
		// Rechecks roles, so callers outside OnReponseBattleScore get the team settle panel when
		// the roles list is empty.
		if(lastBattleScore.roles.Count > 0)
		{
			ShowPersonalSettlePanel();
		}
		else
		{
			ShowTeamSettlePanel();
		}
	}

	private p_vmap_battle_role CheckAchievementShare()
	{
		// Looks for the local role in roles, blues and reds, in that order, and returns the first
		// entry that also qualifies. A non-qualifying match in one list does not stop the search
		// in the next. Returns null when no entry qualifies.
		for(int i = 0; i < lastBattleScore.roles.Count; i++)
		{
			if(lastBattleScore.roles[i].id == Singleton<Global>.Instance.role.id && CheckAchievementShare(lastBattleScore.roles[i]))
			{
				return lastBattleScore.roles[i];
			}
		}
		
		for(int i = 0; i < lastBattleScore.blues.Count; i++)
		{
			if(lastBattleScore.blues[i].id == Singleton<Global>.Instance.role.id && CheckAchievementShare(lastBattleScore.blues[i]))
			{
				return lastBattleScore.blues[i];
			}
		}
		
		for(int i = 0; i < lastBattleScore.reds.Count; i++)
		{
			if(lastBattleScore.reds[i].id == Singleton<Global>.Instance.role.id && CheckAchievementShare(lastBattleScore.reds[i]))
			{
				return lastBattleScore.reds[i];
			}
		}
		
		return null;
	}
	
	private bool CheckAchievementShare(p_vmap_battle_role role)
	{
		// Qualifies if any kill_score key with a positive count maps to a fight-message config
		// whose share is 1 or more. For example, {5:0, 7:2} with share 1 for key 7 returns true;
		// key 5 is skipped because its count is 0.
		foreach(var kv in role.kill_score)
		{
			if(kv.Value > 0)
			{
				ConfigFightMsg config = Singleton<SceneConfigMgr>.Instance.GetFightMsg(kv.Key);
				if(config.share >= 1)
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	private void ShowPersonalSettlePanel()
	{
		// The panel loads once and is cached in the callback. Later calls reopen it if it is
		// closed and refresh it with lastBattleScore.
		if(personalSettlePanel == null)
		{
			Singleton<ViewLoaderMgr>.Instance.Load<UIPersonalSettlePanel>(AssetBundleURL.UI_PERSONAL_SETTLE_PANEL, OnPersonalSettlePanelLoaded, true);
		}
		else
		{
			if(!personalSettlePanel.IsOpen()) personalSettlePanel.ShowUI();
			personalSettlePanel.Show(lastBattleScore);
		}
	}

	private void OnPersonalSettlePanelLoaded(UnityEngine.GameObject panelGO)
	{
		personalSettlePanel = panelGO.GetComponent<UIPersonalSettlePanel>();
		GameUtility.AddChild(GameUI.dynamicPanel,panelGO.gameObject, true);
		
		// Zero offsets place the rect's edges exactly on its anchors inside dynamicPanel.
		UnityEngine.RectTransform rect = panelGO.GetComponent<UnityEngine.RectTransform>();
		rect.offsetMax = UnityEngine.Vector2.zero;
		rect.offsetMin = UnityEngine.Vector2.zero;
		
		personalSettlePanel.ShowUI();
		// Data is read when loading finishes, so the panel shows the score that is current at that
		// moment.
		personalSettlePanel.Show(lastBattleScore);
	}

	public static bool IsMyCamp(uint id)
	{
		// Camp 1 is matched against blues and camp 2 against reds of the last score; any other
		// camp returns false. The method is static but reads the singleton's lastBattleScore, so a
		// score must have arrived first.
		if(Singleton<GameScene>.Instance.camp == 1)
		{
			for(int i = 0; i < BaseController<MapFightController>.Instance.lastBattleScore.blues.Count; i++)
			{
				if(BaseController<MapFightController>.Instance.lastBattleScore.blues[i].id == id)
				{
					return true;
				}
			}
		}
		
		if(Singleton<GameScene>.Instance.camp == 2)
		{
			for(int i = 0; i < BaseController<MapFightController>.Instance.lastBattleScore.reds.Count; i++)
			{
				if(BaseController<MapFightController>.Instance.lastBattleScore.reds[i].id == id)
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	public void ShowTeamSettlePanel()
	{
		if(teamSettlePanel == null)
		{
			Singleton<ViewLoaderMgr>.Instance.Load<UITeamSettlePanel>(AssetBundleURL.UI_TEAM_SETTLE_PANEL, OnTeamSettlePanelLoaded, true);
		}
		else
		{
			if(!teamSettlePanel.IsOpen()) teamSettlePanel.ShowUI();
			teamSettlePanel.Show(lastBattleScore);
		}
	}

	private void OnTeamSettlePanelLoaded(UnityEngine.GameObject panelGO)
	{
		teamSettlePanel = panelGO.GetComponent<UITeamSettlePanel>();
		GameUtility.AddChild(GameUI.dynamicPanel,panelGO.gameObject, true);
		
		UnityEngine.RectTransform rect = panelGO.GetComponent<UnityEngine.RectTransform>();
		rect.offsetMax = UnityEngine.Vector2.zero;
		rect.offsetMin = UnityEngine.Vector2.zero;
		
		teamSettlePanel.ShowUI();
		teamSettlePanel.Show(lastBattleScore);
	}

	private p_vmap_battle_role _tempAchievement;
	public void ShowFightAchievementPanel(p_vmap_battle_role achievement)
	{
		// Kept in a field because the panel may load asynchronously and the load callback needs
		// the achievement.
		_tempAchievement = achievement;
		if(fightAchievementPanel == null)
		{
			Singleton<ViewLoaderMgr>.Instance.Load<UIFightAchievementPanel>(AssetBundleURL.UI_FIGHT_ACHIEVEMENT_PANEL, OnFightAchievementPanelLoaded, true);
		}
		else
		{
			if(!fightAchievementPanel.IsOpen()) fightAchievementPanel.ShowUI();
			fightAchievementPanel.Show(_tempAchievement);
		}
	}
	
	private void OnFightAchievementPanelLoaded(UnityEngine.GameObject panelGO)
	{
		fightAchievementPanel = panelGO.GetComponent<UIFightAchievementPanel>();
		GameUtility.AddChild(GameUI.dynamicPanel,panelGO.gameObject, true);
		
		UnityEngine.RectTransform rect = panelGO.GetComponent<UnityEngine.RectTransform>();
		rect.offsetMax = UnityEngine.Vector2.zero;
		rect.offsetMin = UnityEngine.Vector2.zero;
		
		fightAchievementPanel.ShowUI();
		fightAchievementPanel.Show(_tempAchievement);
	}

	public void ShowFightWinLosePanel()
	{
		if(fightWinLosePanel == null)
		{
			Singleton<ViewLoaderMgr>.Instance.Load<UIFightWinLosePanel>(AssetBundleURL.UI_FIGHT_WIN_LOSE_PANEL, OnFightWinLosePanelLoaded, true);
		}
		else
		{
			if(!fightWinLosePanel.IsOpen()) fightWinLosePanel.ShowUI();
			fightWinLosePanel.Show(lastBattleScore);
		}
	}

	private void OnFightWinLosePanelLoaded(UnityEngine.GameObject panelGO)
	{
		fightWinLosePanel = panelGO.GetComponent<UIFightWinLosePanel>();
		GameUtility.AddChild(GameUI.dynamicPanel,panelGO.gameObject, true);
		
		UnityEngine.RectTransform rect = panelGO.GetComponent<UnityEngine.RectTransform>();
		rect.offsetMax = UnityEngine.Vector2.zero;
		rect.offsetMin = UnityEngine.Vector2.zero;
		
		fightWinLosePanel.ShowUI();
		fightWinLosePanel.Show(lastBattleScore);
	}

	//更新资源
	public void UpdateMapRes(m_vmap_res_toc vo)
	{
		// Resource updates are applied only on the team-fight map and ignored elsewhere.
		if(Singleton<Global>.Instance.IsTeamFightMap())
		{
			Singleton<TeamFightDataMgr>.Instance.UpdateRes(vo);
		}
	}

	//发送地图消息
	public void SendTeamCMD(string cmd)
	{
		// Builds a comma-joined line of cmd, role id, role name and camp. For example, cmd "x", id
		// 1001, name "a" and camp 2 give "x,1001,a,2".
		List<string> list = new List<string>();
		string msg = string.Empty;
		
		list.Add(cmd);
		list.Add(Singleton<Global>.Instance.role.id.ToString());
		list.Add(Singleton<Global>.Instance.role.name.ToString());
		list.Add(Singleton<GameScene>.Instance.camp.ToString());
		
		msg = string.Join(",", list.ToArray());
		
		RequestMapCmd(msg);
	}

	public void RequestMapCmd(string msg)
	{
		m_vmap_cmd_tos tos = new m_vmap_cmd_tos();
		tos.cmd = msg;
		SendSocketMessage(tos);
	}
	
	private void OnHookHandler(int flag, object args)
	{
		// Callback of the idle alert: re-arms the check and restarts the idle clock from now.
		canHookTip = true;
		Singleton<Global>.Instance.lastOperateTime = Singleton<Global>.Instance.systemTime;
	}

	public void OnUpdate(float dt)
	{
		// Idle polling runs only while armed, while the scene reports a game in progress, and on
		// the team-fight map.
		if(canHookTip && Singleton<GameScene>.Instance.IsGameing() && SceneDataManager.TEAM_FIGHT_MAP == Singleton<GameScene>.Instance.sceneID)
		{
			hookTick -= dt;
			if(hookTick < 0)
			{
				hookTick = 3;
				// For example, with hookTime 60, systemTime 1000 and lastOperateTime 930, the gap
				// of 70 exceeds 60 and the alert shows. The check then stays disarmed until the
				// alert callback runs.
				if(Singleton<Global>.Instance.systemTime - Singleton<Global>.Instance.lastOperateTime > hookTime)
				{
					GameUI.Alert("挂机会掉星哦，队友们需要你，上！", "确定", UIAlert.OK, OnHookHandler, "确定", "取消", null, true);
					canHookTip = false;
				}
			}
		}
	}
}

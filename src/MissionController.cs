/*
 * Relays mission and liveness messages between the server and the MissionDataMgr and
 * LivenessDataMgr singletons, and opens the mission, growth-guide and goto panels. On LOGIN_SUCC
 * it clears liveness data before requesting the mission list and liveness, and BUY_VIP_SUCCESS
 * requests liveness again. Requests go out through SendSocketMessage, and their replies come back
 * to the handlers bound in InitListeners. Handlers whose reply carries an error code act only when
 * Errors.ErrorTips returns false. Panels are loaded on first use and then reused.
 */
using UnityEngine;
using Game;

public class MissionController : BaseController<MissionController> {
    private UIMissionPanel mMissionPanel;
    private UIGrowupGuidePanel mGrowupGuidePanel;

    protected override void InitListeners() {
        base.InitListeners();
        AddSocketListener("m_mission_list_toc", OnReponseMissionList);
        AddSocketListener("m_mission_set_toc", OnReponseMissionSet);
        AddSocketListener("m_mission_rece_toc", OnReponseMissionRece);
        AddSocketListener("m_mission_commit_toc", OnReponseMissionCommit);
        AddSocketListener("m_mission_cancel_toc", OnReponseCancel);
        AddSocketListener("m_mission_liveness_toc", OnReponseLivenessInfo);
        AddSocketListener("m_mission_liveness_recv_toc", OnReponseLivenessRecv);
        GameDispatcher.AddEventListener("OPEN_MISSION_PANEL", OnOpenMissionPanel);
        GameDispatcher.AddEventListener("LOGIN_SUCC", OnEnterGame);
        // After a VIP purchase, liveness is refreshed by sending a new request.
        GameDispatcher.AddEventListener("BUY_VIP_SUCCESS", RequestLivenessInfo);
    }

    /// <summary>
    /// 请求活跃度
    /// </summary>
    public void RequestLivenessInfo() {
        // The request carries no fields; the reply arrives in OnReponseLivenessInfo.
        var mission_liveness = new m_mission_liveness_tos();

        this.SendSocketMessage(mission_liveness);
    }

    /// <summary>
    /// 活跃度信息
    /// </summary>
    private void OnReponseLivenessInfo(m_hdr hdr) {
        var mission_liveness = hdr as m_mission_liveness_toc;
        Singleton<LivenessDataMgr>.Instance.UpdateData(mission_liveness.daily, mission_liveness.total, mission_liveness.liveness_states);
    }

    /// <summary>
    /// 领取活跃度奖励
    /// </summary>
    public void RequestLivenessRecv(int id) {
        var mission_liveness = new m_mission_liveness_recv_tos();
        // The message field is a byte, so in the default unchecked context ids above 255 keep only
        // their low 8 bits; 256 would be sent as 0.
        mission_liveness.id = (byte)id;
        this.SendSocketMessage(mission_liveness);
    }

    /// <summary>
    /// 领取活跃度奖励
    /// </summary>
    private void OnReponseLivenessRecv(m_hdr hdr) {
        var mission_liveness = hdr as m_mission_liveness_recv_toc;
        // The item is marked finished and the tip is shown only on success; otherwise nothing
        // changes here.
        if (!Errors.ErrorTips(mission_liveness.errno, mission_liveness.strerrno)) {
            Singleton<LivenessDataMgr>.Instance.FinishItem(mission_liveness.id);
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("成功领取");
        }
    }

    private void CloseMissionPanel() {
        mMissionPanel.CloseUI();
    }

    public void ShowGoMissionPanel(int mission) {
        MissionConfig config = Singleton<MissionDataMgr>.Instance.GetMissionConfig(mission);
        // Opens the panel with the mission's game_goto command directly rather than through
        // ExecuteCMD, so no game events fire here.
        GotoController.Instance.OpenGotoPanel(config.game_goto);
    }

    /// <summary>
    /// 呼出任务系统面板
    /// </summary>
    private void OnOpenMissionPanel() {
        // The first call loads the panel asynchronously; later calls reuse the instance and only
        // show it when it is closed.
        if (mMissionPanel == null) {
			Singleton<ViewLoaderMgr>.Instance.Load<UIMissionPanel>(AssetBundleURL.UI_MISSION_PANEL_PATH, OnPanelLoaded, true);
        } else {
            if (!mMissionPanel.IsOpen()) {
                mMissionPanel.ShowUI();
            }
        }
    }

    private void OnPanelLoaded(GameObject panelGO) {
        mMissionPanel = panelGO.GetComponent<UIMissionPanel>();
        // The panel is attached under the dynamic UI layer with zero offsets so it sits on its
        // anchors without margin, and is then shown.
        GameUtility.AddChild(GameUI.dynamicPanel, mMissionPanel.gameObject, true);
        var rTransform = panelGO.GetComponent<RectTransform>();
        rTransform.offsetMax = Vector2.zero;
        rTransform.offsetMin = Vector2.zero;
        mMissionPanel.ShowUI();
    }

    public void ShowGrowUpGuidePanel() {
        if (mGrowupGuidePanel == null) {
			Singleton<ViewLoaderMgr>.Instance.Load<UIGrowupGuidePanel>(AssetBundleURL.UI_GROW_UP_GUIDE_PANEL, (panelGO) => {
                mGrowupGuidePanel = panelGO.GetComponent<UIGrowupGuidePanel>();
                // Set before ShowUI so the panel opens in POP_MULTI mode.
                mGrowupGuidePanel.showType = UI_SHOW_TYPE.POP_MULTI;
                // Places the panel centered under the dynamic UI layer.
                Singleton<UIManager>.Instance.SetParentAndMoveUI(panelGO.gameObject, UIManager.UI_POSITION_TYPE.CENTER, GameUI.dynamicPanel.transform);
                mGrowupGuidePanel.ShowUI();             
            }     , true);
        } else {
            if (!mGrowupGuidePanel.IsOpen()) {
                mGrowupGuidePanel.ShowUI();
            }
        }
    }

    /// <summary>
    /// 进游戏
    /// </summary>
    private void OnEnterGame() {
        // Cleared first so liveness data from before does not remain until the new reply arrives.
        Singleton<LivenessDataMgr>.Instance.Clean();
        RequestMissionList();
        RequestLivenessInfo();
    }

    /// <summary>
    /// 请求任务列表
    /// </summary>
    public void RequestMissionList() {
        var mission_list = new m_mission_list_tos();
        this.SendSocketMessage(mission_list);
    }

    /// <summary>
    /// 响应任务列表
    /// </summary>
    private void OnReponseMissionList(m_hdr hdr) {
        var mission_list = hdr as m_mission_list_toc;
        Singleton<MissionDataMgr>.Instance.UpdateCurrentMissions(mission_list.missions);
    }

    /// <summary>
    /// 响应设置当前任务
    /// </summary>
    private void OnReponseMissionSet(m_hdr hdr) {
        var mission_set = hdr as m_mission_set_toc;
        Singleton<MissionDataMgr>.Instance.SetMission(mission_set.type, mission_set.mission);
    }

    /// <summary>
    /// 检查任务，请求领取奖励
    /// </summary>
    public void RequestMissionRece() {
        var mission_rece = new m_mission_rece_tos();
        this.SendSocketMessage(mission_rece);
    }    

    /// <summary>
    /// 响应request rece
    /// </summary>
    private void OnReponseMissionRece(m_hdr hdr) {        
    }

    /// <summary>
    /// 提交任务
    /// </summary>
    public void RequestMissionCommit(uint id) {
        var mission_commit = new m_mission_commit_tos();
        // The commit reply carries this id back, and OnReponseMissionCommit uses it to look up the
        // mission config.
        mission_commit.id = id;
        this.SendSocketMessage(mission_commit);
    }

    /// <summary>
    /// 响应提交任务
    /// </summary>
    private void OnReponseMissionCommit(m_hdr hdr) {
        var mission_commit = hdr as m_mission_commit_toc;
        if (!Errors.ErrorTips(mission_commit.errno, mission_commit.strerrno)) {
            // The reply's id is cast to int for the config lookup. Only VIP missions get a success
            // tip; other missions finish without one.
            MissionConfig config = Singleton<MissionDataMgr>.Instance.GetMissionConfig((int)mission_commit.id);
            if(Singleton<MissionDataMgr>.Instance.IsVipMission(config.type)){
                SingletonMonoBehaviour<TipsManager>.Instance.Tip("成功领取奖励");
            }
        }      
    }

    /// <summary>
    /// 任务取消接受
    /// </summary>
    public void RequestMissionCancel() {
        var mission_cancel = new m_mission_cancel_tos();
        this.SendSocketMessage(mission_cancel);
    }

    /// <summary>
    /// 响应任务取消接受
    /// </summary>
    private void OnReponseCancel(m_hdr hdr) {        
    }

    /// <summary>
    /// 检查进入任务功能
    /// </summary>
    public void MissionExecute(p_mission mission) {
        // Only finished missions lead anywhere; any other state returns at once.
        if (mission.state != (int)MissionState.FINISHED) {
            return;
        }
        MissionConfig config = Singleton<MissionDataMgr>.Instance.GetMissionConfig(mission.id);
        // A mission with several conditions is logged but is still handled by its first condition
        // alone.
        if (config.conds.Count != 1) {
            GLogger.LogError("多任务条件任务");
        }
        f_listen um_m = config.conds[0];
        switch (um_m.id) {
            case (byte)MissionListenType.ENTER_MAP_FIGHT://进不同类型的副本
                // For map-fight missions, only the argument "1" starts a game; other arguments do
                // nothing.
                if (um_m.args == "1") {
                    LoginController.Instance.LoginWithStartGame(0, true, true);
                }
                break;
            case (byte)MissionListenType.JOIN_GUILD:
                // Guild-join missions start a game the same way, with map 0.
                LoginController.Instance.LoginWithStartGame(0, true, true);
                break;
            default:
                break;
        }
    }
}

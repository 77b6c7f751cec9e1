/*
 * Turns goto commands into actions. Entries are looked up by id in a table that is loaded on first
 * use: an entry with an icon opens the goto panel, and one without fires its game event. Three
 * match events start a game on fixed maps, and SHOW_GOTO_PANEL opens the panel directly. The panel
 * is loaded once, asynchronously, and then reused; the command that waits for that load is kept in
 * _tempCmd.
 */
using Game;
using UnityEngine;
using System.Collections.Generic;

public class GotoController : BaseController<GotoController> {
    private Dictionary<int, GotoDataConfig> gotoDic;
    /// <summary>
    /// 面板实例化添加到内存
    /// </summary>
    private UIGotoPanel gotoPanel;
    private string _tempCmd;

    /// <summary>
    /// Loaded on the first lookup; later calls reuse the same dictionary.
    /// </summary>
    private void InitConfig() {
        if (gotoDic == null) {
            gotoDic = XMLReader.ReadBinaryConfigs<int, GotoDataConfig>("f_goto");
        }
    }

    protected override void InitListeners() {
        base.InitListeners();
        GameDispatcher.AddEventListener("GOTO_FIGHT_NORMAL", OnGotoFightNormal);
        GameDispatcher.AddEventListener("GOTO_FIGHT_TEAM", OnGotoFightTeam);
        GameDispatcher.AddEventListener("GOTO_FIGHT_QUALIFYING", OnGotoFightQualifying);
        GameDispatcher.AddEventListener<string>("SHOW_GOTO_PANEL", OnShowGotoPanel);
    }

    //普通匹配
    void OnGotoFightNormal() {
        LoginController.Instance.LoginWithStartGame(SceneDataManager.NORMAL_FIGHT_MAP, true, true);
    }

    //组队竞技
    void OnGotoFightTeam() {
        LoginController.Instance.LoginWithStartGame(SceneDataManager.TEAM_FIGHT_MAP, true, true);
    }

    //个人赛
    void OnGotoFightQualifying() {
        var _config = Singleton<SceneConfigMgr>.Instance.GetMapConfig(SceneDataManager.INDIVIDUAL_QUALIFYING_MAP);
        if (_config != null) {
            // The level gate is read from the map config's coins condition. When the map config is
            // missing or the gate fails, no game starts.
            int lv = ConditionUtil.GetCondtionValue(ConditionUtil.ParseCondition(_config.coins), 7);
            if (!OpenLVMgr.CheckOpen(lv)) return;
            LoginController.Instance.LoginWithStartGame(SceneDataManager.INDIVIDUAL_QUALIFYING_MAP, true, true);
        }
    }

    void OnShowGotoPanel(string msg) {
        OpenGotoPanel(msg);
    }

    public GotoDataConfig GetGotoData(int id) {
        InitConfig();
        GotoDataConfig _config;
        // A missing id is logged and null is returned, so callers must check for null.
        if (!gotoDic.TryGetValue(id, out _config)) {
            GLogger.LogError("不存在前端动作 id:" + id);
        }
        return _config;
    }

    public void ExecuteCMD(string cmd) {
        if (string.IsNullOrEmpty(cmd)) return;
        // The first field of each parsed entry must be an integer id, or int.Parse throws.
        var msgCmdsArr = ConditionUtil.ParseCondition(cmd);
        for (int i = 0; i < msgCmdsArr.Count; i++) {
            GotoDataConfig _gotoData = GotoController.Instance.GetGotoData(int.Parse(msgCmdsArr[i][0]));
            if (_gotoData == null) continue;
            //可能有多个跳转，优先弹出有图标的跳转按钮
            if (!string.IsNullOrEmpty(_gotoData.icon)) {
                // Entries before the first icon entry have already fired their events. The panel
                // then receives the whole command string, not just this entry.
                OpenGotoPanel(cmd);
                return;
            }
            GameDispatcher.Dispatch(_gotoData.game_event);
        }
    }

    public void OpenGotoPanel(string cmd) {
        if (gotoPanel == null) {
            // Kept for OnPanelLoaded, which runs after the asynchronous load finishes.
            _tempCmd = cmd;
            Singleton<ViewLoaderMgr>.Instance.Load<UIGotoPanel>(AssetBundleURL.UI_GOTO_PANEL_PATH, OnPanelLoaded, true);
        } else {
            // An already open panel keeps its content and ignores the new command.
            if (!gotoPanel.IsOpen()) {
                gotoPanel.ShowUI();
                gotoPanel.Show(cmd);
            }
        }
    }

    void OnPanelLoaded(GameObject panelGO) {
        gotoPanel = panelGO.GetComponent<UIGotoPanel>();
        GameUtility.AddChild(GameUI.dynamicPanel, gotoPanel.gameObject, true);
        var rTransform = panelGO.GetComponent<RectTransform>();
        // Zeroing both offsets puts the panel's edges on its anchors, with no margin.
        rTransform.offsetMax = Vector2.zero;
        rTransform.offsetMin = Vector2.zero;
        gotoPanel.ShowUI();
        gotoPanel.Show(_tempCmd);
    }
}

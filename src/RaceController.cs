/*
 * Drives the race season UI. The f_race table is loaded from binary config on first lookup, race
 * info is requested on login and stored on the role, and the award reply shows a success tip.
 * ShowRacePanel picks one of three panels from that stored race state, and each panel is loaded
 * once through ViewLoaderMgr and reused afterwards. Stage-change values wait in fields across the
 * load callback, and ShowStageChangeRanking can update the ranking and change code before or after
 * the panel appears.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;

public class RaceController : BaseController<RaceController>
{
    Dictionary<int, ConfigRace> races;

    private UINewRacePanel newRacePanel;
    private UIRaceCommitPanel raceCommitPanel;
    private UIStageChangePanel stageChangePanel;

    /// <summary>
    /// True from the moment a stage-change panel is requested until it has been filled and shown,
    /// so IsChangePanelOpen also covers the loading period.
    /// </summary>
    private bool _isChangePanelLoaded = false;
    private int _tempolv;
    private int _tempoxp;
    private int _templv;
    private int _tempxp;
    /// <summary>
    /// Ranking and change code read by every ShowTip call made from here; ShowStageChangeRanking
    /// sets both.
    /// </summary>
    private int _tempranking;
    private int _change;
    public bool IsChangePanelOpen
    {
        get { return _isChangePanelLoaded || (stageChangePanel != null && stageChangePanel.IsOpen()); }
    }

    void InitConfigs()
    {
        // Loads the table only once; later calls reuse the dictionary.
        if (races == null)
        {
            races = XMLReader.ReadBinaryConfigs<int, ConfigRace>("f_race");
        }
    }

    protected override void InitListeners()
    {
        base.InitListeners();
        AddSocketListener("m_race_info_toc", OnResponseRaceInfo);
        AddSocketListener("m_race_award_toc", OnResponseRaceAward);
        GameDispatcher.AddEventListener(GameEvent.SHOW_RACE_PANEL, ShowRacePanel);
        GameDispatcher.AddEventListener(GameEvent.LOGIN_SUCC, OnEnterGame);
    }

    void OnEnterGame()
    {
        RequestRaceInfo();
    }

    public void RequestRaceInfo()
    {
        m_race_info_tos request = new m_race_info_tos();
        SendSocketMessage(request);
    }

    void OnResponseRaceInfo(m_hdr hdr)
    {
        m_race_info_toc m = hdr as m_race_info_toc;
        Global.Instance.role.race = m.race;
    }

    public void RequestRaceAward()
    {
        m_race_award_tos request = new m_race_award_tos();
        SendSocketMessage(request);
    }

    private void OnResponseRaceAward(m_hdr hdr)
    {
        m_race_award_toc m = hdr as m_race_award_toc;
        if (!Errors.ErrorTips(m.errno, m.strerrno))
        {
            TipsManager.Instance.Tip("成功领取赛季奖励");
        }
    }

    /// <summary>
    /// Returns null when no race has that id.
    /// </summary>
    public ConfigRace GetRaceConfig(int id)
    {
        InitConfigs();
        ConfigRace config;
        races.TryGetValue(id, out config);
        return config;
    }

    public void ShowRacePanel()
    {
        p_race race = Global.Instance.role.race;
        if (race != null)
        {
            // When last_stage_recv equals 3, the commit panel opens and the award is claimed at
            // once; closing that panel leads on to the new race panel.
            if (race.last_stage_recv == 3)
            {
                ShowRaceCommitPanel();
                RequestRaceAward();
            }
            else if (race.id != 0)
            {
                // PlayerPrefs keeps, per role id, the last race id whose intro was shown, so the
                // new race panel appears once per race. Example: role 42 with race.id 5 and stored
                // value 4 sees the panel and stores 5, and the next call opens the qualifying
                // panel.
                int showID = PlayerPrefs.GetInt(Global.Instance.role.id + "_show_race");
                if (showID != race.id)
                {
                    ShowNewRacePanel();
                    PlayerPrefs.SetInt(Global.Instance.role.id + "_show_race", race.id);
                }
                else
                {
                    UIPanelMgr.Instance.ShowQualifyingPanel();
                }
            }
            else
            {
                UIPanelMgr.Instance.ShowQualifyingPanel();
            }
        }
        else
        {
            UIPanelMgr.Instance.ShowQualifyingPanel();
        }
    }

    public void ShowNewRacePanel()
    {
        // The first call loads the panel and shows it in the callback; later calls only reopen the
        // cached instance.
        if (newRacePanel == null)
        {
            ViewLoaderMgr.Instance.Load<UINewRacePanel>(AssetBundleURL.UI_NEW_RACE_PANEL_PATH, OnPanelNewRaceLoaded);
        }
        else
        {
            if (!newRacePanel.IsOpen()) newRacePanel.ShowUI();
        }
    }

    private void OnPanelNewRaceLoaded(GameObject panelGO)
    {
        newRacePanel = panelGO.GetComponent<UINewRacePanel>();
        GameUtility.AddChild(GameUI.dynamicPanel, panelGO.gameObject);
        RectTransform rect = panelGO.GetComponent<RectTransform>();
        // Zero offsets make the panel's edges match its anchors inside the parent.
        rect.offsetMax = Vector2.zero;
        rect.offsetMin = Vector2.zero;
        newRacePanel.ShowUI();
    }

    public void ShowRaceCommitPanel()
    {
        if (raceCommitPanel == null)
        {
            ViewLoaderMgr.Instance.Load<UIRaceCommitPanel>(AssetBundleURL.UI_RACE_COMMIT_PANEL_PATH, OnPanelRaceCommitLoaded);
        }
        else
        {
            if (!raceCommitPanel.IsOpen()) raceCommitPanel.ShowUI();
        }
    }

    private void OnPanelRaceCommitLoaded(GameObject panelGO)
    {
        raceCommitPanel = panelGO.GetComponent<UIRaceCommitPanel>();
        GameUtility.AddChild(GameUI.dynamicPanel, panelGO.gameObject);
        RectTransform rect = panelGO.GetComponent<RectTransform>();
        rect.offsetMax = Vector2.zero;
        rect.offsetMin = Vector2.zero;
        raceCommitPanel.ShowUI();
    }

    public void OnRoleStageChange(int olv, int oxp, int lv, int xp, int ranking=0)
    {
        ShowStageChangePanel(olv, oxp, lv, xp, ranking);
    }

    /// <summary>
    /// 显示段位变化，已经显示过则取消
    /// </summary>
    public void ShowStageChangePanel(int olv, int oxp, int lv, int xp, int ranking)
    {
        _isChangePanelLoaded = true;
        if (stageChangePanel == null)
        {
            // The arguments are kept in fields because the panel only exists once
            // OnPanelStageChangeLoaded runs.
            _tempolv = olv;
            _tempoxp = oxp;
            _templv = lv;
            _tempxp = xp;
            _tempranking = ranking;
            ViewLoaderMgr.Instance.Load<UIStageChangePanel>(AssetBundleURL.UI_STAGE_CHANGE_PANEL, OnPanelStageChangeLoaded);
        }
        else
        {
            if (!stageChangePanel.IsOpen())
            {
                stageChangePanel.ShowUI();
                stageChangePanel.Show(olv, oxp, lv, xp, ranking);
                // ShowTip runs again after Show so the tip uses the ranking and change code stored
                // by ShowStageChangeRanking instead of the change 0 that Show passes.
                stageChangePanel.ShowTip(_tempranking, _change);
                _isChangePanelLoaded = false;
            }
        }
    }

    private void OnPanelStageChangeLoaded(GameObject panelGO)
    {
        stageChangePanel = panelGO.GetComponent<UIStageChangePanel>();
        GameUtility.AddChild(GameUI.dynamicPanel, panelGO.gameObject);
        RectTransform rect = panelGO.GetComponent<RectTransform>();
        rect.offsetMax = Vector2.zero;
        rect.offsetMin = Vector2.zero;
        stageChangePanel.ShowUI();
        stageChangePanel.Show(_tempolv, _tempoxp, _templv, _tempxp, _tempranking);
        stageChangePanel.ShowTip(_tempranking, _change);
        _isChangePanelLoaded = false;

    }

    public void ShowStageChangeRanking(int ranking, int change=0)
    {
        _tempranking = ranking;
        _change = change;
        // The values are stored even when the panel is not active, so the next show picks them up.
        if (stageChangePanel != null && stageChangePanel.gameObject.activeSelf)
        {
            stageChangePanel.ShowTip(_tempranking, change);
        }
    }
}

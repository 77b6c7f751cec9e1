/*
 * Opens the game's popup panels and keeps one instance of each. Seven panels are built in Awake by
 * adding their components to child objects found through the PropsProxy, and the attention panel
 * is built the same way on its first request. The others are loaded on first request through
 * ViewLoaderMgr. Each load callback stores the component, parents it under GameUI.dynamicPanel,
 * zeroes its rect offsets and shows it, and later requests reuse the stored instance. Arguments a
 * loaded panel needs are parked in fields until its callback runs, because the callback receives
 * only the GameObject.
 */
using UnityEngine;

public class UIPanelMgr : SingletonMonoBehaviour<UIPanelMgr> {

    public UIGameSettingPanel chooseServerPanel;
    public UIMailPanel mailPanel;

    public UISocialPanel socialPanel;

    public UIAddAttentionPanel addAttentionPanel;
    public UIDeadPanel deadPanel;

    public UIChooseCharacterPanel chooseCharacterPanel;

    public UISettingPanel settingPanel;
    public UITutorialPanel tutorialPanel;

    public UIRoleInfoPanel roleInfoPanel;

    public UIRoleResetNamePanel roleResetNamePanel;
    public UITeamFightScorePanel teamFightScorePanel;
    public UIStagePanel stagePanel;

    private UIInfoPanel infoDescPanel;

    private UIQualifyingPanel qualifyingPanel;
    

    private PropsProxy proxy;

    protected override void Awake() {
        base.Awake();
        // proxy must be fetched first, because every panel lookup here and in
        // ShowAddAttentionPanel goes through it.
        proxy = GetComponent<PropsProxy>();
        chooseServerPanel = proxy.GetGameObject("UIChooseServerPanel").AddComponent<UIGameSettingPanel>();
        // Each prebuilt panel gets POP_MULTI right after its component is added, before any Show
        // call can read it.
        chooseServerPanel.showType = UI_SHOW_TYPE.POP_MULTI;
        settingPanel = proxy.GetGameObject("UISettingPanel").AddComponent<UISettingPanel>();
        settingPanel.showType = UI_SHOW_TYPE.POP_MULTI;
		mailPanel = proxy.GetGameObject("UIMailPanel").AddComponent<UIMailPanel> ();
		mailPanel.showType = UI_SHOW_TYPE.POP_MULTI;
        socialPanel = proxy.GetGameObject("UISocialPanel").AddComponent<UISocialPanel>();
        socialPanel.showType = UI_SHOW_TYPE.POP_MULTI;
        deadPanel = proxy.GetGameObject("UIDeadPanel").AddComponent<UIDeadPanel>();
        deadPanel.showType = UI_SHOW_TYPE.POP_MULTI;
        chooseCharacterPanel = proxy.GetGameObject("UIChooseCharacterPanel").AddComponent<UIChooseCharacterPanel>();
        chooseCharacterPanel.showType = UI_SHOW_TYPE.POP_MULTI;
        teamFightScorePanel = proxy.GetGameObject("UITeamFightScorePanel ").AddComponent<UITeamFightScorePanel>();
        teamFightScorePanel.showType = UI_SHOW_TYPE.POP_MULTI;

        // Lets other code open the rename panel by dispatching this event instead of calling
        // ShowRoleResetNamePanel directly.
        GameDispatcher.AddEventListener("OPEN_RESET_NAME_PANEL", OnOpenResetNamePanel);
    }

    private void OnOpenResetNamePanel() {
        ShowRoleResetNamePanel();
    }


    /// <summary>
    /// 增加关注列表
    /// </summary>
    public void ShowAddAttentionPanel()
    {
        // Built lazily from a child of this object rather than loaded from an asset bundle, so
        // only the first call pays for AddComponent and later calls just show it.
        if(addAttentionPanel == null)
        {
            addAttentionPanel = proxy.GetGameObject("UIAddAttentionPanel").AddComponent<UIAddAttentionPanel>();
            addAttentionPanel.showType=UI_SHOW_TYPE.POP_MULTI;
        }
        addAttentionPanel.ShowUI();
    }

    /// <summary>
    ///角色信息 
    /// </summary>
    /// <param name="role"></param>
    Game.p_role_view _tempMyRole = null;
    /// <summary>
    /// _tempMyRole holds the role passed in while the panel is still loading, so
    /// OnPanelRoleInfoLoaded can apply it once the GameObject arrives.
    /// </summary>
    public void ShowRoleInfoPanel(Game.p_role_view role)
    {
        // While roleInfoPanel is null a load is requested and the role is stashed. Once loaded,
        // the panel is reopened only if closed, but its role data is replaced on every call.
        if (roleInfoPanel == null)
        {
            _tempMyRole = role;
            Singleton<ViewLoaderMgr>.Instance.Load<UIRoleInfoPanel>(AssetBundleURL.UI_ROLE_INFO_PANEL_PATH, OnPanelRoleInfoLoaded, true);
        }
        else
        {
            if (!roleInfoPanel.IsOpen())
            {
                roleInfoPanel.ShowUI();
            }
            roleInfoPanel.SetRoleData(role);
        }
    }

    private void OnPanelRoleInfoLoaded(GameObject panelGO)
    {
        roleInfoPanel = panelGO.GetComponent<UIRoleInfoPanel>();
        GameUtility.AddChild(GameUI.dynamicPanel, panelGO.gameObject, true);
        // Zeroing both offsets puts the panel's edges on its anchors, so with stretched anchors it
        // fills the dynamic panel.
        RectTransform panelRect = (panelGO).GetComponent<RectTransform>();
        panelRect.offsetMax = Vector2.zero;
        panelRect.offsetMin = Vector2.zero;
        roleInfoPanel.ShowUI();
        // Applies the role that was stored when the load was requested.
        roleInfoPanel.SetRoleData(_tempMyRole);
    }

    //死亡
    public void ShowDeadPeanl(Game.m_vmap_dead_toc ack_actor, UIDeadPanel.CloseHandler closeHandler = null)
    {
        // deadPanel already exists from Awake, so no load is needed, and closeHandler is passed
        // through unchanged and may be null.
        deadPanel.Show(ack_actor, closeHandler);
    }

    //设置页面
    public void ShowSettingPanel()
    {
        settingPanel.ShowUI();
        // The tween targets the child named Container, so the settings prefab must keep a child by
        // that name.
        UIManager.Instance.TweenOpen(settingPanel.transform.FindChild("Container").gameObject);
    }

    /// <summary>
    /// 新手引导面板
    /// </summary>
    public void ShowNewPlayPanel()
    {
        // The tutorial tween runs both after the first load and on a later reopen, and on reopen
        // only when the panel was closed.
        if (tutorialPanel == null)
        {
            Singleton<ViewLoaderMgr>.Instance.Load<UITutorialPanel>(AssetBundleURL.UI_TUTORIAL_PANEL_PATH, OnPanelLoaded, true);
        }
        else
        {
            if (!tutorialPanel.IsOpen())
            {
                tutorialPanel.showType = UI_SHOW_TYPE.POP_MULTI;
                tutorialPanel.ShowUI();
                UIManager.Instance.TweenOpen(tutorialPanel.transform.FindChild("Container").gameObject);
            }
        }
    }
    private void OnPanelLoaded(GameObject panelGO)
    {
        tutorialPanel = panelGO.GetComponent<UITutorialPanel>();
        // showType is set on both the load path and the reopen path before ShowUI reads it.
        tutorialPanel.showType = UI_SHOW_TYPE.POP_MULTI;
        GameUtility.AddChild(GameUI.dynamicPanel, panelGO.gameObject, true);
        RectTransform panelRect = (panelGO).GetComponent<RectTransform>();
        tutorialPanel.ShowUI();
        UIManager.Instance.TweenOpen(tutorialPanel.transform.FindChild("Container").gameObject);
    }

    /// <summary>
    /// 显示通用的内容说明
    /// </summary>
    string tempContent;
    /// <summary>
    /// tempContent and tempTitle carry the text across the asynchronous load to OnPanelInfoLoaded.
    /// </summary>
    string tempTitle;
    public void ShowInfoDescPanel(string content,string title="说明")
    {
        // Once the panel is loaded, content and title are applied only when it is not already
        // open, and ShowUI runs before Show so the panel is active when its text is set.
        if (infoDescPanel==null)
        {
            tempContent = content;
            tempTitle = title;
            Singleton<ViewLoaderMgr>.Instance.Load<UIInfoPanel>(AssetBundleURL.UI_INFO_PANEL_PATH, OnPanelInfoLoaded, true);
        }
        else
        {
            if (!infoDescPanel.IsOpen())
            {
                infoDescPanel.ShowUI();
                infoDescPanel.Show(content,title);
            }
        }
    }
    private void OnPanelInfoLoaded(GameObject panelGO)
    {
        infoDescPanel = panelGO.GetComponent<UIInfoPanel>();
        GameUtility.AddChild(GameUI.dynamicPanel, panelGO.gameObject, true);
        RectTransform panelRect = (panelGO).GetComponent<RectTransform>();
        panelRect.offsetMax = Vector2.zero;
        panelRect.offsetMin = Vector2.zero;
        infoDescPanel.ShowUI();
        infoDescPanel.Show(tempContent,tempTitle);
    }

    /// <summary>
    /// The stage and qualifying panels take no arguments, so their load callbacks only attach,
    /// stretch and show the panel.
    /// </summary>
    public void ShowStagePanel()
    {
        if (stagePanel == null)
        {
            Singleton<ViewLoaderMgr>.Instance.Load<UIStagePanel>(AssetBundleURL.UI_STAGE_PANEL_PATH, OnPanelStageLoaded, true);
        }
        else
        {
            if (!stagePanel.IsOpen())
            {
                stagePanel.ShowUI();
            }
        }
    }

    private void OnPanelStageLoaded(GameObject panelGO)
    {
        stagePanel = panelGO.GetComponent<UIStagePanel>();
        GameUtility.AddChild(GameUI.dynamicPanel, panelGO.gameObject, true);
        RectTransform panelRect = (panelGO).GetComponent<RectTransform>();
        panelRect.offsetMax = Vector2.zero;
        panelRect.offsetMin = Vector2.zero;
        stagePanel.ShowUI();
    }



    //------------------	排位赛-----------------
    public void ShowQualifyingPanel()
    {
        if (qualifyingPanel == null)
        {
            Singleton<ViewLoaderMgr>.Instance.Load<UIQualifyingPanel>(AssetBundleURL.UI_QUALIFYING_PANEL_PATH, OnPanelQualifyingLoaded, true);
        }
        else
        {
            if (!qualifyingPanel.IsOpen())
            {
                qualifyingPanel.ShowUI();
            }
        }
    }
    private void OnPanelQualifyingLoaded(GameObject panelGO)
    {
        qualifyingPanel = panelGO.GetComponent<UIQualifyingPanel>();
        GameUtility.AddChild(GameUI.dynamicPanel, panelGO.gameObject, true);
        RectTransform panelRect = (panelGO).GetComponent<RectTransform>();
        panelRect.offsetMax = Vector2.zero;
        panelRect.offsetMin = Vector2.zero;
        qualifyingPanel.ShowUI();
    }


    //------------------	修改角色名字-----------------
    public void ShowRoleResetNamePanel()
    {
        if (roleResetNamePanel == null)
        {
            // The rename panel follows the same load, attach and stretch steps as the other loaded
            // panels.
            Singleton<ViewLoaderMgr>.Instance.Load<UIRoleResetNamePanel>(AssetBundleURL.UI_ROLE_RESET_NAME_PANEL, OnRoleResetNameLoaded, true);
        }
        else
        {
            if (!roleResetNamePanel.IsOpen())
            {
                roleResetNamePanel.ShowUI();
            }
            // Show runs after the open check on both paths, so it is called even when the panel
            // was already open.
            roleResetNamePanel.Show();
        }
    }

    private void OnRoleResetNameLoaded(GameObject panelGO)
    {
        roleResetNamePanel = panelGO.GetComponent<UIRoleResetNamePanel>();
        GameUtility.AddChild(GameUI.dynamicPanel, panelGO.gameObject, true);
        RectTransform panelRect = (panelGO).GetComponent<RectTransform>();
        panelRect.offsetMax = Vector2.zero;
        panelRect.offsetMin = Vector2.zero;
        roleResetNamePanel.ShowUI();
        roleResetNamePanel.Show();
    }
}

/*
 * Sets up the root UI on wake. It finds the login, game, popup, update log, FPS and background
 * objects, attaches the game panel, the popup panel manager and the tips manager, and shows the
 * version. While enabled, it forwards ENTER_GAME_SCENE to the game panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRoot : SingletonMonoBehaviour<UIRoot>
{
    public GameObject loginPanel;
    public GameObject gamePanel;
    public GameObject popupPanel;
    public GameObject fps;
    public GameObject bg;
    public GameObject updateLogPanel;
    public Text versionText;
    public UIGamePanel uiGamePanel;
    protected override void Awake()
    {
        base.Awake();
        PropsProxy proxy = GetComponent<PropsProxy>();
        loginPanel = proxy.GetGameObject("LoginPanel");
        gamePanel = proxy.GetGameObject("GamePanel");
        popupPanel = proxy.GetGameObject("PopupContainer");
        // The popup container is activated here, and UIPanelMgr is added to it below, where it
        // finds its panels through that object's proxy.
        popupPanel.SetActive(true);
        updateLogPanel = proxy.GetGameObject("UpdateLogPanel");
        fps = proxy.GetGameObject("FPS");
        bg = proxy.GetGameObject("BG");
        versionText = proxy.Get<Text>("Version");
        GameUI.SetMatchMapLoading(proxy.GetGameObject("MatchMapLoading"));

        if (fps != null)
        {
            fps.AddComponent<FPSCounter>();
        }
        // The counter shows for every version type except the stable one.
        FPSCounter.show=ContextManager.versionType!=ContextManager.VERSION_STABLE;

        uiGamePanel = gamePanel.AddComponent<UIGamePanel>();
        if (uiGamePanel != null)
        {
            UIPanelMgr mgr = popupPanel.AddComponent<UIPanelMgr>();
        }
        this.AddComponent<TipsManager>();
        TipsManager.Instance.InitTipItem();

        // Version text is written only once ContextManager has finished initialising.
        if (ContextManager.inited)
            versionText.text = ContextManager.versionType + " v." + ContextManager.curentResVersion;
    }

    void OnEnable()
    {
        // Listeners are added on enable and removed on disable, so these events are ignored while
        // the root is inactive.
        GameDispatcher.AddEventListener("ENTER_GAME_SCENE", OnEnterGameScene);
        GameDispatcher.AddEventListener("ENTER_GAME", OnEnterGam);
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener("ENTER_GAME_SCENE", OnEnterGameScene);
        GameDispatcher.RemoveEventListener("ENTER_GAME", OnEnterGam);
    }

    void OnEnterGameScene()
    {
        uiGamePanel.OnEnterGameScene();
    }

    void OnEnterGam()
    {
    }
}

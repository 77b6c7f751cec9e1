/*
 * Sets up the main UI root and manages popup panels that are loaded on demand: GM, dead-character
 * choice and skin activation. Each panel is loaded once through ViewLoaderMgr and cached by its
 * load callback. Later calls show, toggle or skip the cached instance. On ENTER_GAME it either
 * retries a role sync that SendRoleInfoChange deferred because no role existed yet, or forwards
 * the SDK location result.
 */
using Game;
using UnityEngine;
using System;
public class GameController : BaseController<GameController> {
    protected UIRoot mUIRoot;
    protected Canvas mUIRootCanvas;
    protected UIGMCmdPanel mGMPanel;
    protected UIDeadChooseCharacterPanel deadChooseCharacterPanel;
    protected UIActiveSkinPanel activeSkinPanel;

    /// <summary>
    /// SendRoleInfoChange sets this when the role is missing, and OnEnterGame then retries the
    /// sync.
    /// </summary>
    protected bool roleInfoChange = false;

    protected override void InitListeners() {
        base.InitListeners();
        GameDispatcher.AddEventListener("ENTER_GAME", OnEnterGame);
    }

    void OnEnterGame() {
        //刚进来需要先显示一下游戏UI
        GameUtility.SetActiveSelf(SingletonMonoBehaviour<UIRoot>.Instance.uiGamePanel.gameObject, true);
        GameUtility.SetActiveSelf(SingletonMonoBehaviour<UIRoot>.Instance.uiGamePanel.gameObject, false);


        // Only one branch runs: a pending role sync takes priority over reporting the location.
        if (roleInfoChange) {
            SendRoleInfoChange();
        } else {
            string addStr = FNSdk.current.GetLocationResult();
            SingletonMonoBehaviour<SDKCallBackManager>.Instance.OnLocationSucc(addStr);
        }
    }

    public void InitMainUI(UnityEngine.Object mainUIAsset) {
        // Instantiates the main UI under GameUI.uiRoot as its first sibling, so siblings added
        // later draw on top of it.
        GameObject panelGO = GameObject.Instantiate(mainUIAsset) as GameObject;
        panelGO.name = "MainUI";
        UIManager.Instance.SetParentAndMoveUI(panelGO, UIManager.UI_POSITION_TYPE.CENTER_WITH_SCALE, GameUI.uiRoot.transform);
        panelGO.transform.SetAsFirstSibling();

        (panelGO.transform as RectTransform).anchoredPosition3D = Vector3.zero;

        mUIRoot = panelGO.AddComponent<UIRoot>();
        //挂载请求图片的脚本
        panelGO.AddComponent<HttpHelper>();

        // The scaleFactor getter reads this canvas, so it needs InitMainUI or the UIRootCanvas
        // setter to have run first.
        mUIRootCanvas = GameUI.uiRoot.GetComponent<Canvas>();
        // The prefab must contain a child named UIEffectLayer, otherwise this line throws.
        GameUI.uiEffectLayer = panelGO.transform.FindChild("UIEffectLayer").transform;
    }

    public Canvas UIRootCanvas {
        set {
            mUIRootCanvas = value;
        }
    }

    public float scaleFactor {
        get {
            return mUIRootCanvas.scaleFactor;
        }
    }

    public void ShowGameUI() {
        SingletonMonoBehaviour<UIRoot>.Instance.uiGamePanel.ShowUI();
    }

    /// <summary>
    /// 发送GM协议
    /// </summary>
    /// <param name="msg"></param>
    public void SendGMSocket(m_hdr msg) {
        SendSocketMessage(msg);
    }

    public void ShowGMPanel() {
        // The first call only starts the load, and the callback does not call ShowUI. Later calls
        // toggle the panel open or closed.
        if (mGMPanel == null) {
            Singleton<ViewLoaderMgr>.Instance.Load<UIGMCmdPanel>(AssetBundleURL.GM_PANEL_PATH, OnGmPanelLoaded, true);
        } else {
            if (!mGMPanel.IsOpen()) {
                mGMPanel.ShowUI();
            } else {
                mGMPanel.CloseUI(false);
            }
        }
    }

    void OnGmPanelLoaded(GameObject gmPanelGO) {
        mGMPanel = gmPanelGO.GetComponent<UIGMCmdPanel>();
        GameUtility.AddChild(GameUI.dynamicPanel, mGMPanel.gameObject, true);
        RectTransform rtf = mGMPanel.GetComponent<RectTransform>();
        // Zero offsets make the panel's edges match its anchors.
        rtf.offsetMin = Vector2.zero;
        rtf.offsetMax = Vector2.zero;
        mGMPanel.InitServerList();
    }

    public void CloseDeadChooseCharacterPanel() {
        if (deadChooseCharacterPanel != null) {
            deadChooseCharacterPanel.CloseUI(false);
        }
    }
    public void ShowDeadChooseCharacterPanel() {
        // Unlike the GM panel, an open panel is left as it is rather than closed.
        if (deadChooseCharacterPanel==null) {
			Singleton<ViewLoaderMgr>.Instance.Load<UIDeadChooseCharacterPanel>(AssetBundleURL.UI_DEAD_CHOOSE_CHARACTER_PANEL, OnDeadChooseCharacterPanelLoaded, true);
        } else {
            if (!deadChooseCharacterPanel.IsOpen()) {
                deadChooseCharacterPanel.ShowUI();
            }
        }
    }

    void OnDeadChooseCharacterPanelLoaded(GameObject gmPanelGO) {
        deadChooseCharacterPanel = gmPanelGO.GetComponent<UIDeadChooseCharacterPanel>();
        GameUtility.AddChild(GameUI.dynamicPanel, deadChooseCharacterPanel.gameObject, true);
        RectTransform rtf = deadChooseCharacterPanel.GetComponent<RectTransform>();
        rtf.anchoredPosition3D = new Vector3(0, 0, 0);
        UIManager.Instance.ScaleWithScreen(rtf);
        deadChooseCharacterPanel.ShowUI();
    }

    /// <summary>
    /// 添加GM信息
    /// </summary>
    /// <param name="msg"></param>
    public void AddGMMsg(string msg) {
        // Messages are dropped while the panel is not loaded or is inactive.
        if (mGMPanel != null && mGMPanel.gameObject.activeSelf) {
            mGMPanel.AddGMMsg(msg);
        }
    }

    public void QuitGame() {
        // The scene is cleared before the login panel is shown.
        Singleton<GameScene>.Instance.Clear(true);
        BaseController<LoginController>.Instance.ShowLoginPanel();
    }

    public void CloseGameUI() {
        SingletonMonoBehaviour<UIRoot>.Instance.uiGamePanel.CloseUI(false);
    }

    //只隐藏游戏UI，不做关闭操作
    public void DeadHideGameUI() {
        SingletonMonoBehaviour<UIRoot>.Instance.uiGamePanel.DeadHideGameUI();
    }

    /// <summary>
    /// 发送角色信息有变化的检查
    /// </summary>
    public void SendRoleInfoChange() {
        try {
            // With no role yet, the sync is deferred through roleInfoChange to the next
            // ENTER_GAME.
            if (Singleton<Global>.Instance.role != null) {
                this.roleInfoChange = false;
                BaseController<RoleController>.Instance.RequestRoleSync();
            } else {
                this.roleInfoChange = true;
            }
        } catch (Exception e) {
            GLogger.LogException(e);
        }
    }

    /// <summary>
    /// 显示激活皮肤的弹窗
    /// </summary>
    /// <param name="skinname"></param>
    public void ShowActiveSkinPanel(int skinid, string showimg, string skinname, string needGoodsIcon, string needGoodsNum) {
        if (activeSkinPanel == null) {
            // On first use the skin info is applied inside the load callback, using the arguments
            // captured from this call.
            Singleton<ViewLoaderMgr>.Instance.Load<UIActiveSkinPanel>(AssetBundleURL.UI_ACTIVE_SKIN_PANEL, (panelGO) => {
                activeSkinPanel = panelGO.GetComponent<UIActiveSkinPanel>();
                activeSkinPanel.showType = UI_SHOW_TYPE.POP_MULTI;
                UIManager.Instance.SetParentAndMoveUI(panelGO.gameObject, UIManager.UI_POSITION_TYPE.CENTER, GameUI.dynamicPanel.transform);
                activeSkinPanel.TweenShowUI(activeSkinPanel.transform.FindChild("ContentPanel").gameObject);
                activeSkinPanel.SetActiveSkinInfo(skinid, showimg, skinname, needGoodsIcon, needGoodsNum);
            }, true);
        } else {
            // If the panel is already open, the new skin info is ignored.
            if (!activeSkinPanel.IsOpen()) {
                activeSkinPanel.TweenShowUI(activeSkinPanel.transform.FindChild("ContentPanel").gameObject);
                activeSkinPanel.SetActiveSkinInfo(skinid, showimg, skinname, needGoodsIcon, needGoodsNum);
            }
        }
    }
}

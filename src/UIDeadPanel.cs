/*
 * Shows the death panel: who made the player fall, plus a revive countdown with a revive button
 * and a leave button. Show fills the panel from the server death message and arms the countdown.
 * Update then ticks it down each frame against Global.Instance.systemTime. Pressing a button or
 * letting the countdown run out closes the panel and calls the handler given to Show. Entering a
 * game scene while the main role is active again also closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using UnityEngine.Events;

public class UIDeadPanel : BaseUI {
    /// <summary>
    /// Set by Show and cleared on enable, on disable and when the countdown runs out; Update only
    /// ticks the countdown while it is true.
    /// </summary>
    private bool arenaFlag = false;

    public delegate void CloseHandler(int flag, object args);

    /// <summary>
    /// Show overwrites this with the message's relive_time, which is compared with
    /// Global.Instance.systemTime, so it holds a point in time rather than a duration.
    /// </summary>
    protected uint END_ARENA_TIME = 5000;

    private GameObject mContentPanel;
    private Text mOkButtonText;

    private Text mContent;
    private Button mOKButton;

    private Button mBackHome;

    /// <summary>
    /// Remaining time, clamped at zero and shown rounded up as whole seconds on both countdown
    /// labels.
    /// </summary>
    private float arenaTime = 5f;

    private GameObject NormalMapItem;
    private GameObject TeamFightItem;

    protected CloseHandler mCloseHandler;
    protected object margs;

    private Text TimeText;
    #region Mono

    private void Awake() {
        PropsProxy tPropsProxy = this.gameObject.GetComponent<PropsProxy>();
        mContentPanel = tPropsProxy.GetGameObject("Container");
        mOKButton = tPropsProxy.Get<Button>("OKButton");
        mOKButton.AddListener(OnButtonOKClick);

        mBackHome = tPropsProxy.Get<Button>("BackHome");
        mBackHome.AddListener(OnButtonCancelClick);

        mOkButtonText = tPropsProxy.Get<Text>("BtnText");

        mContent = tPropsProxy.Get<Text>("Content");

        NormalMapItem = tPropsProxy.GetGameObject("NormalMapItem");
        TeamFightItem = tPropsProxy.GetGameObject("TeamFightItem");
        TimeText = tPropsProxy.Get<Text>("TimeText");
    }

    private void OnEnable() {
        arenaFlag = false;
        GameDispatcher.AddEventListener("ENTER_GAME_SCENE", OnEnterGameScene);

    }

    private void OnDisable() {
        arenaFlag = false;
        GameDispatcher.RemoveEventListener("ENTER_GAME_SCENE", OnEnterGameScene);
    }

    /// <summary>
    /// The panel stays open on scene entry only while a game is running and the main role is null
    /// or still deactivated.
    /// </summary>
    private void OnEnterGameScene() {
        if (Global.GAME_SCENE.IsGameing()) {
            if (Global.GAME_SCENE.mainRole != null && !Global.GAME_SCENE.mainRole.IsDeActiveState()) {
                CloseUI();
            }
        } else {
            CloseUI();
        }
    }
    #endregion
    #region BaseUI
    /// <summary>
    /// Also closes the character-choose panel that Show opens on team fight maps.
    /// </summary>
    public override void CloseUI(bool playSound = false) {
        base.CloseUI(playSound);
        GameController.Instance.CloseDeadChooseCharacterPanel();
    }

    private void OnButtonOKClick() {
        OnAlertClose(UIAlert.OK);
    }

    /// <summary>
    /// Asks to leave the game, then closes through OnAlertClose with CANCEL, which skips the
    /// re-enter request made for OK.
    /// </summary>
    private void OnButtonCancelClick() {
        SceneController.Instance.RequestLeaveGame();
        OnAlertClose(UIAlert.CANCEL);
    }
    #endregion

    public void Show(Game.m_vmap_dead_toc vo, CloseHandler closeHandler)
    {
        ShowUI();

        // Team fight maps swap to the team fight layout; the individual qualifying map hides the
        // back-home button; any other map shows it.
        if (Global.Instance.IsTeamFightMap())
        {
            GameUtility.SetActiveSelf(NormalMapItem, false);
            GameUtility.SetActiveSelf(TeamFightItem, true);
            GameController.Instance.ShowDeadChooseCharacterPanel();
        }
        else
        {
            if (Global.GAME_SCENE.sceneID == SceneDataManager.INDIVIDUAL_QUALIFYING_MAP)
            {
                GameUtility.SetActiveSelf(NormalMapItem, true);
                GameUtility.SetActiveSelf(TeamFightItem, false);
                GameUtility.SetActiveSelf(mBackHome.gameObject,false);
            }
            else
            {
                GameUtility.SetActiveSelf(NormalMapItem, true);
                GameUtility.SetActiveSelf(TeamFightItem, false);
                GameUtility.SetActiveSelf(mBackHome.gameObject, true);

            }

        }

        string msg;
        // The killer is looked up among live units, so a unit that is already gone leaves the name
        // empty.
        BaseUnit kill_unit = UnitManager.ms_kSig.GetUnit(vo.ack_actor.type, vo.ack_actor.id);
        string name = string.Empty;
        if (kill_unit != null)
        {
            // Type 2 is read as role data and type 3 as monster data, whose display name comes
            // from the monster config; any other type leaves the name empty.
            if (vo.ack_actor.type == 2)
            {
                p_vmap_role killer = kill_unit.GetElementData<p_vmap_role>();
                name = killer.name;
            }
            else if (vo.ack_actor.type == 3)
            {
                p_vmap_monster killer = kill_unit.GetElementData<p_vmap_monster>();
                ConfigMonsterData config = SceneConfigMgr.Instance.GetMonsterConfig(killer.typeid);
                name = config.name;
            }
        }


        msg = string.Format(LanguageMgr.Get("你已被 {0} 击倒了"), "<color='#bd871e'>" + name + "</color>");

        mContent.text = msg;

        mCloseHandler = closeHandler;
        // The revive button is clickable only when the message allows reviving, but the countdown
        // still runs either way.
        mOKButton.SetEnabled(vo.is_relive);

        END_ARENA_TIME = vo.relive_time;
        // The subtraction runs in long so a past revive time goes negative instead of wrapping as
        // uint; for example relive_time 100 and system time 105 give -5, clamped to 0.
        long diff = (long)END_ARENA_TIME - (uint)Global.Instance.systemTime;
        if (diff > 0)
        {
            arenaTime = diff;
        }
        else
        {
            arenaTime = 0;
        }
        arenaFlag = true;

        mOkButtonText.text = string.Format(LanguageMgr.Get("立即复活（{0}秒）"), Mathf.CeilToInt(arenaTime));
        TimeText.text = Mathf.CeilToInt(arenaTime).ToString();
        UIManager.Instance.TweenOpen(mContentPanel);
    }

    /// <summary>
    /// While armed, recomputes the remaining time each frame. When it reaches zero it shows 0 and
    /// auto-revives once; clearing arenaFlag stops a second call.
    /// </summary>
    private void Update() {
        if (arenaFlag) {
            float diff = (float)((long)END_ARENA_TIME - (uint)Global.Instance.systemTime);
            if (diff > 0)
            {
                arenaTime = diff;
            }
            else
            {
                arenaTime = 0;
            }
            if (arenaTime > 0) {
                mOkButtonText.text = string.Format(LanguageMgr.Get("立即复活（{0}秒）"), Mathf.CeilToInt(arenaTime));
                TimeText.text = Mathf.CeilToInt(arenaTime).ToString();
            }
            else {
                mOkButtonText.text = string.Format(LanguageMgr.Get("立即复活（{0}秒）"), Mathf.CeilToInt(arenaTime));
                TimeText.text = Mathf.CeilToInt(arenaTime).ToString();
                AutoRequestRelive(UIAlert.OK);
                arenaFlag = false;
            }
        }
    }

    #region 按钮返回接口
    /// <summary>
    /// OK asks to re-enter the current scene before the handler runs. The handler receives margs,
    /// which nothing in this class assigns.
    /// </summary>
    protected void OnAlertClose(int buttonFlag) {

        CloseUI();
        if (buttonFlag == UIAlert.OK) {
            SceneController.Instance.RequestEnterGame(Global.GAME_SCENE.sceneID, false,false);
        }
        if (mCloseHandler != null) {
            mCloseHandler(buttonFlag, margs);
        }
    }

    /// <summary>
    /// Unlike OnAlertClose, the timed-out path makes no enter-game request itself and leaves that
    /// to the handler.
    /// </summary>
    protected void AutoRequestRelive(int buttonFlag)
    {
        CloseUI();
        if (mCloseHandler != null)
        {
            mCloseHandler(buttonFlag, margs);
        }
    }
    #endregion


}

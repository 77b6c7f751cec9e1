/*
 * Runs the in-battle HUD: the joystick, the skill buttons, the minimap, the team and ally
 * controls, the network, battery and clock readouts, and the full-screen color overlays. Awake
 * looks up every named child through a PropsProxy, attaches the runtime components and wires the
 * button listeners. OnEnable and OnDisable subscribe and unsubscribe the same set of
 * GameDispatcher events, which drive skill swaps, the cast bar and buff state. ShowUI picks the
 * normal or the team layout by moving shared widgets between parents. Update polls throttled tasks
 * on frame counters, and the buff-control counter and the skill buttons' change state are read
 * back by those polls and by the click handlers.
 */
using Game;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Fields are resolved once in Awake, and Unity runs Awake before OnEnable, so the event handlers
/// and OnBuffListChange called from OnEnable can rely on the skill buttons already existing.
/// </summary>
public class UIGamePanel : BaseUI 
{
    /// <summary>
    /// Attached in Awake with AddComponent, so it is null until Awake has run.
    /// </summary>
    public UIMapVoicePanel mapVoiceItem;
    UIMapAllyVoicePanel mapAllyVoiceItem;
    GameObject mRankView;
    UIJoyStick mJoyStick;    //摇杆
    UIMiniMap mMiniMap;      //小地图

    /// <summary>
    /// In the normal layout ShowUI makes this item the parent of the time text.
    /// </summary>
    public UIFightTimeItem mFightTimeItem;       //计时器
    UIFightLvXpItem mFightLvXpItem;

    /// <summary>
    /// Seconds left in the running screen-color fade. Update only interpolates while this is above
    /// zero, so zero means no fade is running.
    /// </summary>
    float screenColorFadeTimeTick = 0;
    /// <summary>
    /// Full length of the current fade, used as the denominator of the interpolation factor in
    /// Update.
    /// </summary>
    float screenColorFadeTime = 0;
    Color from;
    Color to;
    /// <summary>
    /// When true, Update deactivates the overlay on the frame the countdown reaches zero.
    /// </summary>
    bool endRemove = false;
    Image screenColor;
    #region 右下角技能按钮
    UISkillButton mSkill1;
    /// <summary>
    /// Polled every frame by Update, so holding the button keeps casting skill 1 at the held-fire
    /// rate.
    /// </summary>
    UIButtonPressed mSkill1Pressed;
    UISkillButton mSkill2;
    UISkillButton mSkill3;
    UISkillButton mSkill4;
    #endregion

    #region 右上角设置按钮
    /// <summary>
    /// OnGameSettingChange only flips the sign of its x position, so the group mirrors sides
    /// without losing its distance from the anchor.
    /// </summary>
    RectTransform BtnGroup; //设置与退出按钮存放游戏组
    Button mSettingBtn;//设置
    Button mQuitBtn;//退出游戏
    #endregion

    #region 左上角情绪按钮相关
    Button mFace1;
    /// <summary>
    /// Both face cooldowns start together in OnFaceCallBack, so sending either face locks both.
    /// </summary>
    UIButtonCD mFace1CD;
    Button mFace2;
    UIButtonCD mFace2CD;
    Button mFaceBtn;//情绪按钮
    GameObject faceItems;//情绪库
    #endregion

    //箭头指引相关
    Image mArrow;
    Sequence mArrowSQ;

    //WIFI图片
    GUIChangeSpriteImage mWifiIcon;
    /// <summary>
    /// Only the x scale of the battery icon's transform is changed, by the battery poll in Update.
    /// </summary>
    Image batterySprite;//电池图标
    RectTransform batteryTS;
    Text timeLabel;//当前时间
    protected GameObject mStatsPanel;
    protected Text wifi_lazy; //WiFi延迟数值
    /// <summary>
    /// Shown by CheckMainRoleHP, which plays either the "ani_red" or the "ani_white" clip on
    /// mRedMaskAnim.
    /// </summary>
    GameObject mRedMask;//红屏,红白屏显示
    Animation mRedMaskAnim;

    /// <summary>
    ///  更新的时间间隔，这些都可以每帧derta时间计算
    /// </summary>
    int batteryDelay;
    int batteryValue;
    /// <summary>
    /// These counters drop by one every Update. Each task runs when its counter falls below zero
    /// and reloads it, so task frequency is counted in frames, not seconds.
    /// </summary>
    int otherDelay;
    int redDelay;
    int skillDelay;
    bool isKeyDown;

    /// <summary>
    /// 在副本中，技能冷却会取消红白屏提示
    /// </summary>
    uint buffControllNum;

    #region 技能栏上的 loading 条相关
    /// <summary>
    /// Hidden in Awake and toggled only by the SHOW/REMOVE_SKILL_PROGRESS_BAR events.
    /// </summary>
    GameObject skilProgress;
    Image skilProgressBar;
    Text skilProgressText;
    #endregion

    //===============
    //===组队相关信息===
    //===============
    GameObject mNormalFightGO;
    /// <summary>
    /// ShowUI keeps exactly one of these two roots active, depending on whether the map is a team
    /// fight map.
    /// </summary>
    GameObject mTeamFightGO;
    RectTransform mTeamTimeParentTS;
    RectTransform mTeamWifiParentTS;
    RectTransform mTeamMiniMapParentTS;

    //成员item
    GUIDataTable mTeammbList;

    //设置
    Button mTeam_Btn_Setting;

    //成员分值
    Text mBlueScoreText;
    Text mRedScoreText;

    Text mKillText;
    Text mDeadText;

    //机动作战指令相关
    Button Team_CMD_1;
    Button Team_CMD_2;
    Button Team_CMD_3;
    Button Team_CMD_4;

    /// <summary>
    /// All four share OnCmdCallBack, so sending any command puts every command button on cooldown.
    /// </summary>
    UIButtonCD CmdCD1;
    UIButtonCD CmdCD2;
    UIButtonCD CmdCD3;
    UIButtonCD CmdCD4;

    /// <summary>
    /// ShowCmdEffect plays its effects under this item's parent, not under the item itself.
    /// </summary>
    UITeamCmdItem TeamCmdItem;

    UIFeedBackItem feedBackItem;

    /// <summary>
    /// ShowUI reparents this between the team time slot and mFightTimeItem on every call.
    /// </summary>
    RectTransform mTimeTextTS;

    //非小组状态
    RectTransform mNormalWifiParentTS;
    RectTransform mNormalMiniMapParentTS;

    //小组状态
    RectTransform mTeamMiniCampParentTS;//阵营地图

    Transform UIHonorEffectParent;

    /// <summary>
    /// Hidden by DeadHideGameUI and shown again by every ShowUI call.
    /// </summary>
    GameObject DeadHideGroup;

    Button Btn_AllyVoice;
    /// <summary>
    /// Gets a 12-second cooldown in Awake, started only through OnAllBtnBack.
    /// </summary>
    UIButtonCD Btn_Ally;//送羽翼

    /// <summary>
    /// Order matters here. The skill buttons and the joystick must be attached before
    /// InitDefaultJoySetting records their prefab positions as defaults. The closing
    /// OnGameSettingChange call then overwrites those positions with the saved settings.
    /// </summary>
    private void Awake()
    {
        var pp = this.gameObject.GetComponent<PropsProxy>();
        mNormalFightGO = pp.GetGameObject ("NormalFightGO");
        mTeamFightGO = pp.GetGameObject ("TeamFightGO");

        this.DeadHideGroup = pp.GetGameObject("DeadHideGroup");

        UIHonorEffectParent = pp.GetGameObject("UIHonorEffectParent").transform;

//===Team layout
        mTeamTimeParentTS = pp.Get<RectTransform> ("TeamTimeParent");
        mTeamWifiParentTS = pp.Get<RectTransform> ("TeamWifiParent");
        mTeamMiniMapParentTS = pp.Get<RectTransform>("TeamMiniMapParent");

        mTeammbList = pp.Get<GUIDataTable> ("TeammbList");
        // Set before any dataProvider is given, so every row UpdateTeamMember creates is rendered
        // with UITeamMemberItem.
        mTeammbList.tableItemRenderer = typeof(UITeamMemberItem);
        mTeam_Btn_Setting = pp.Get<Button> ("Team_Btn_Setting");
        mTeam_Btn_Setting.AddListener (OnBtnSettingClick);
        mBlueScoreText = pp.Get<Text> ("BlueScoreText");
        mRedScoreText = pp.Get<Text> ("RedScoreText");
        mKillText = pp.Get<Text> ("KillText");
        mDeadText = pp.Get<Text> ("DeadText");

        Team_CMD_1 = pp.Get<Button> ("Team_CMD_1");
        Team_CMD_1.AddListener (OnTeamCMD1Click);
        // The Button listener sends the command, and the UIButtonCD added here gets OnCmdCallBack
        // as its ClickHandler with a 3-second cdTime. The other three command buttons repeat this
        // same setup.
        CmdCD1 = Team_CMD_1.gameObject.AddComponent<UIButtonCD>();
        CmdCD1.ClickHandler = OnCmdCallBack;
        CmdCD1.cdTime = 3f;

        Team_CMD_2 = pp.Get<Button> ("Team_CMD_2");
        Team_CMD_2.AddListener (OnTeamCMD2Click);
        CmdCD2 = Team_CMD_2.gameObject.AddComponent<UIButtonCD>();
        CmdCD2.ClickHandler = OnCmdCallBack;
        CmdCD2.cdTime = 3f;

        Team_CMD_3 = pp.Get<Button> ("Team_CMD_3");
        Team_CMD_3.AddListener (OnTeamCMD3Click);
        CmdCD3 = Team_CMD_3.gameObject.AddComponent<UIButtonCD>();
        CmdCD3.ClickHandler = OnCmdCallBack;
        CmdCD3.cdTime = 3f;

        Team_CMD_4 = pp.Get<Button> ("Team_CMD_4");
        Team_CMD_4.AddListener (OnTeamCMD4Click);
        CmdCD4 = Team_CMD_4.gameObject.AddComponent<UIButtonCD>();
        CmdCD4.ClickHandler = OnCmdCallBack;
        CmdCD4.cdTime = 3f;


        TeamCmdItem = pp.GetGameObject ("TeamCmdItem").AddComponent<UITeamCmdItem>();
        // The command banner starts hidden. UpdateCmdItem passes its message and id to it through
        // SetData.
        GameUtility.SetActiveSelf (TeamCmdItem.gameObject,false);

        feedBackItem = pp.GetGameObject ("UIFeedBackItem").AddComponent<UIFeedBackItem>();

//===Norry layout	
        mTimeTextTS = pp.Get<RectTransform> ("TimeText");
        mNormalWifiParentTS = pp.Get<RectTransform> ("NormalWifiParent");
        mNormalMiniMapParentTS = pp.Get<RectTransform> ("NormalMiniMapParent");

//===Team Camp
        mTeamMiniCampParentTS = pp.Get<RectTransform> ("TeamMiniCampParent");
        
//===Normal layout
        mRankView = pp.GetGameObject("RankView");

        mJoyStick = pp.GetGameObject ("JoyStick").AddComponent<UIJoyStick>();
        mMiniMap = pp.GetGameObject ("MiniMap").AddComponent<UIMiniMap>();
        mFightTimeItem = pp.GetGameObject("FightTimeItem").AddComponent<UIFightTimeItem>();
        mArrow = pp.Get<Image>("Arrow");
        screenColor = pp.Get<Image>("ScreenColor");
        mWifiIcon = pp.Get<GUIChangeSpriteImage>("WifiIcon");
        batterySprite = pp.Get<Image>("BattryIcon");
        batteryTS = batterySprite.rectTransform;

        wifi_lazy = pp.Get<Text>("wifi_lazy");

        timeLabel = pp.Get<Text>("TimeLabel");

        mapVoiceItem = pp.GetGameObject("MapVoicePanel").AddComponent<UIMapVoicePanel>();
        mapAllyVoiceItem = pp.GetGameObject("MapAllyVoicePanel").AddComponent<UIMapAllyVoicePanel>();

        mFace1 = pp.Get<Button>("Face1");
        mFace1.AddListener(OnFaceItemClick);
        mFace1CD = mFace1.gameObject.AddComponent<UIButtonCD>();
        // This string travels back as the data argument of OnFaceCallBack and is forwarded to
        // ChatController.SendFace as the face to send.
        mFace1CD.data = "face1";
        mFace1CD.ClickHandler = OnFaceCallBack;

        mFace2 = pp.Get<Button>("Face2");
        mFace2.AddListener(OnFaceItemClick);
        mFace2CD = mFace2.gameObject.AddComponent<UIButtonCD>();
        mFace2CD.data = "face2";
        mFace2CD.ClickHandler = OnFaceCallBack;

        faceItems = pp.GetGameObject("FaceItems");
        // The face picker starts closed. OnFaceBtnClick toggles it, and picking a face closes it.
        faceItems.SetActive(false);

        mFaceBtn = pp.Get<Button>("Btn_face");
        mFaceBtn.AddListener(OnFaceBtnClick);

        mSkill1 = pp.GetGameObject ("Btn_skill1").AddComponent<UISkillButton>();
        mSkill1Pressed = mSkill1.gameObject.AddComponent<UIButtonPressed>();
        mSkill1.SetClickHandler(OnSkill1);
        mSkill2 = pp.GetGameObject ("Btn_skill2").AddComponent<UISkillButton>();
        mSkill2.SetClickHandler(OnSkill2);
        mSkill3 = pp.GetGameObject ("Btn_skill3").AddComponent<UISkillButton>();
        mSkill3.SetClickHandler(OnSkill3);
        // Skill 3 stays hidden until CheckSkillIcon swaps it in for skill 1. Skill 4 stays hidden
        // until OnMainRoleSkillChange finds a fourth skill id it accepts.
        mSkill3.Hide();
        mSkill4 = pp.GetGameObject("Btn_skill4").AddComponent<UISkillButton>();
        mSkill4.SetClickHandler(OnSkill4);
        mSkill4.Hide();
        mSettingBtn = pp.Get<Button>("Btn_Setting");
        mSettingBtn.AddListener(OnBtnSettingClick);
        mQuitBtn  = pp.Get<Button>("Btn_Quit");
        mQuitBtn.AddListener(OnBtnQuitClick);

        BtnGroup = pp.Get<RectTransform> ("BtnGroup");

        mStatsPanel = pp.GetGameObject("StatsPanel");

        mFightLvXpItem = pp.GetGameObject ("FightXPItem").AddComponent<UIFightLvXpItem>();

        BaseController<RankController>.Instance.InitUIRankView(mRankView);
        mRedMask = pp.GetGameObject("RedMask");
        mRedMaskAnim = mRedMask.GetComponent<Animation>();
        // Registered here once rather than in OnEnable, so layout changes are handled even while
        // the panel is disabled.
        GameDispatcher.AddEventListener("GAME_SETTINGS_CHANGE", OnGameSettingChange);

        this.skilProgress = pp.GetGameObject("SkillProgressBar");
        this.skilProgressBar = pp.Get<Image>("SkillLoadingBar");
        this.skilProgressText = pp.Get<Text>("SkillPrgoressText");
        GameUtility.SetActiveSelf(skilProgress, false);

        RectTransform Btn_skill1RT = mSkill1.GetComponent<RectTransform>();
        RectTransform Btn_skill2RT = mSkill2.GetComponent<RectTransform>();
        RectTransform Btn_skill3RT = mSkill3.GetComponent<RectTransform>();
        RectTransform joystickRT = mJoyStick.mBG.GetComponent<RectTransform>();
        // Captures the prefab-authored anchored positions of skills 1–3 and of the joystick
        // background as the default joystick layout.
        GameSettings.InitDefaultJoySetting(Btn_skill1RT.anchoredPosition, Btn_skill2RT.anchoredPosition, Btn_skill3RT.anchoredPosition, joystickRT.anchoredPosition);

        Button btn_Ally = pp.Get<Button>("Btn_Ally");
        btn_Ally.AddListener(OnAllBtnClick);
        Btn_Ally = btn_Ally.gameObject.AddComponent<UIButtonCD>();
        Btn_Ally.ClickHandler = OnAllBtnBack;
        // Twelve-second cooldown, started from OnAllBtnBack through the UIButtonCD click handler.
        Btn_Ally.cdTime = 12f;
        Btn_AllyVoice = pp.Get<Button>("Btn_AllyVoice");

        GameObject allyArrow = pp.GetGameObject("AllyArrow");
        BaseController<AllyController>.Instance.SetAllyArrow(allyArrow);

        // Applies the saved layout last, once every RectTransform it touches has been resolved.
        OnGameSettingChange();
    }

    void OnAllBtnClick()
    {
        // Only sends the request. The cooldown is started separately by the UIButtonCD
        // ClickHandler OnAllBtnBack.
        BaseController<AllyController>.Instance.RequestBallSet();
    }

    public void ShowUIHonorEffect(string url, float time)
    {
        Singleton<EffectManager>.Instance.PlayUIEffect(url, this.UIHonorEffectParent,time);
    }

    public void ShowUIFeedBack(m_vmap_msg_toc vo)
    {
        // Plain forward to UpdateFeedBackItem, which passes the message to the feedback item's
        // SetData.
        UpdateFeedBackItem(vo); 
    }

    void OnTeamCMD1Click()
    {
        // Each of the four team command buttons sends one fixed command key through
        // MapFightController.
        BaseController<MapFightController>.Instance.SendTeamCMD ("CMD_ACK");
    }

    void OnTeamCMD2Click()
    {
        BaseController<MapFightController>.Instance.SendTeamCMD ("CMD_DEF");
    }

    void OnTeamCMD3Click()
    {
        BaseController<MapFightController>.Instance.SendTeamCMD ("CMD_PULLOUT");
    }

    void OnTeamCMD4Click()
    {
        BaseController<MapFightController>.Instance.SendTeamCMD ("CMD_RALLY");
    }

    void OnCmdCallBack(object data)
    {
        // Shared handler for all four command buttons, so any one click locks the whole row for
        // its 3-second cooldown.
        CmdCD1.StartCD();
        CmdCD2.StartCD();
        CmdCD3.StartCD();
        CmdCD4.StartCD();
    }

    //送羽翼
    void OnAllBtnBack(object data)
    {
        Btn_Ally.StartCD();
    }

    public void UpdateTeamScore(uint blue,uint red,uint kill,uint killed)
    {
        // The "blue" label always shows the player's own side. For example, with blue=5, red=8 and
        // camp=2, the blue label reads "8" and the red label reads "5". Any camp other than 1
        // swaps them this way.
        mBlueScoreText.text = Singleton<GameScene>.Instance.camp == 1 ? blue.ToString() : red.ToString();
        mRedScoreText.text = Singleton<GameScene>.Instance.camp == 1 ? red.ToString() : blue.ToString();
        mKillText.text = kill.ToString();
        mDeadText.text = killed.ToString();
    }

    public void ShowCmdEffect(string path,float time=2)
    {		
        // Uses the command item's parent as the effect anchor, with a default lifetime of 2.
        Singleton<EffectManager>.Instance.PlayUIEffect (path, TeamCmdItem.transform.parent, time);
    }

    public void UpdateCmdItem(string msg,uint id)
    {
        TeamCmdItem.SetData (msg,id);
    }

    public void UpdateFeedBackItem(m_vmap_msg_toc vo)
    {
        feedBackItem.SetData (vo);
    }

    /// <summary>
    /// 死亡状态下隐藏UI
    /// </summary>
    public void DeadHideGameUI()
    {
        GameUtility.SetActiveSelf(this.DeadHideGroup, false);
    }

    public override void ShowUI ()
    {
        // Each call restores DeadHideGroup and then lays out the shared widgets again, so
        // switching between map types moves them back to the right slots.
        base.ShowUI ();

        GameUtility.SetActiveSelf(this.DeadHideGroup, true);

        if(Singleton<Global>.Instance.IsTeamFightMap ())
        {
			GameUtility.SetActiveSelf (this.mNormalFightGO, false);
			GameUtility.SetActiveSelf (this.mTeamFightGO, true);

            //Time UI layout
            this.mTimeTextTS.SetParent (mTeamTimeParentTS);
            this.mTimeTextTS.anchoredPosition = Vector3.zero;

            this.mWifiIcon.transform.SetParent(mTeamWifiParentTS);
            // Transform.SetParent keeps the world position by default, so the anchored position is
            // zeroed to snap the widget into its new slot.
            mWifiIcon.GetComponent<RectTransform> ().anchoredPosition = Vector3.zero;

            // Team maps use a separate minimap slot for camp 2, and every other camp uses the team
            // minimap parent.
            if(Singleton<GameScene>.Instance.camp == 2)
            {
                mMiniMap.transform.SetParent(mTeamMiniCampParentTS);
                // Scale is reset because reparenting with world position kept can change local
                // scale to match the new parent.
                mMiniMap.GetComponent<RectTransform>().localScale = Vector3.one;
                mMiniMap.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
            }
            else
            {
                mMiniMap.transform.SetParent(mTeamMiniMapParentTS);
                mMiniMap.GetComponent<RectTransform>().localScale = Vector3.one;
                mMiniMap.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
            }
            	
        }else
        {
			GameUtility.SetActiveSelf (this.mNormalFightGO, true);
			GameUtility.SetActiveSelf (this.mTeamFightGO, false);
            //Time UI layout
            this.mTimeTextTS.SetParent (mFightTimeItem.transform);
            this.mTimeTextTS.anchoredPosition = Vector3.zero;

            this.mWifiIcon.transform.SetParent(mNormalWifiParentTS);
            mWifiIcon.GetComponent<RectTransform> ().anchoredPosition = Vector3.zero;

            //小地图
            mMiniMap.transform.SetParent(mNormalMiniMapParentTS);
            mMiniMap.GetComponent<RectTransform>().localScale = Vector3.one;
            mMiniMap.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        }
    }

    public void UpdateTeamMember(List<p_vmap_role> members)
    {
        // While the list is inactive the update is dropped, not queued. The first update assigns
        // dataProvider and later ones go through UpdateDataProvider.
        if(mTeammbList.isActiveAndEnabled)
        {
            if(mTeammbList.dataProvider != null)
            {
                mTeammbList.UpdateDataProvider(members.ToArray());
            }else
            {
                mTeammbList.dataProvider = members.ToArray();
            }
        }
    }

    #region 读条
    void OnShowSkillProgressBar(string loadingName)
    {
        GameUtility.SetActiveSelf(this.skilProgress, true);
        // A null or empty name shows the built-in default caption instead.
        if(string.IsNullOrEmpty(loadingName))
        {
            this.skilProgressText.text = "施法中";
        } else
        {
            this.skilProgressText.text = loadingName;
        }
    }

    void OnUpdateSkillProgressBar(float progress)
    {
        // Written straight to Image.fillAmount, which Unity clamps to the 0–1 range.
        this.skilProgressBar.fillAmount = progress;
    }

    void OnRemoveSkillProgressBar()
    {
        GameUtility.SetActiveSelf(this.skilProgress, false);
    }
    #endregion  // 技能栏上的 loading 条相关

    void OnEnable()
    {
        // Handlers are subscribed only while the panel is enabled. OnDisable removes this exact
        // set with matching type parameters.
        GameDispatcher.AddEventListener<string>("SHOW_SKILL_PROGRESS_BAR", OnShowSkillProgressBar);
        GameDispatcher.AddEventListener<float>("UPDATE_SKILL_PROGRESS_BAR", OnUpdateSkillProgressBar);
        GameDispatcher.AddEventListener("REMOVE_SKILL_PROGRESS_BAR", OnRemoveSkillProgressBar);

        GameDispatcher.AddEventListener("MAIN_ROLE_SKILL_CHANGE", OnMainRoleSkillChange);
        GameDispatcher.AddEventListener<string>("CHANGE_SKILL", OnChangeSkill);
        GameDispatcher.AddEventListener<int,float,float>("BEGIN_CONTINUS_SKILL",OnBeginContinusSkill);
        GameDispatcher.AddEventListener<int,float>("END_CONTINUS_SKILL",OnEndContinusSkill);
        GameDispatcher.AddEventListener("ROLE_FIGHT_LVXP_CHANGE", OnMainRoleDataUpdate);
        GameDispatcher.AddEventListener<string>("UI_BEGIN_BUFF_CONTROLL", OnUIBeginBuffControll);
        GameDispatcher.AddEventListener<string>("UI_END_BUFF_CONTROLL", OnUIEndBuffControll);
        GameDispatcher.AddEventListener("MAINROLE_BUFF_LIST_CHANGE", OnBuffListChange);
        GameDispatcher.AddEventListener<Buff>("BUFF_CHANGE_NORMAL_SKILL", OnBuffChangeNormalSkill);
        GameDispatcher.AddEventListener<int>("BEGIN_USE_SKILL", OnSkillUseBegin);
        // Events missed while the panel was disabled are not replayed, so the skill-disable
        // overlay is synced to the current buffs at once.
        OnBuffListChange();
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener<string>("SHOW_SKILL_PROGRESS_BAR", OnShowSkillProgressBar);
        GameDispatcher.RemoveEventListener<float>("UPDATE_SKILL_PROGRESS_BAR", OnUpdateSkillProgressBar);
        GameDispatcher.RemoveEventListener("REMOVE_SKILL_PROGRESS_BAR", OnRemoveSkillProgressBar);

        GameDispatcher.RemoveEventListener("MAIN_ROLE_SKILL_CHANGE", OnMainRoleSkillChange);
        GameDispatcher.RemoveEventListener<string>("CHANGE_SKILL", OnChangeSkill);
        GameDispatcher.RemoveEventListener<int, float, float>("BEGIN_CONTINUS_SKILL",OnBeginContinusSkill);
        GameDispatcher.RemoveEventListener<int, float>("END_CONTINUS_SKILL",OnEndContinusSkill);
        GameDispatcher.RemoveEventListener("ROLE_FIGHT_LVXP_CHANGE", this.OnMainRoleDataUpdate);
        GameDispatcher.RemoveEventListener<string>("UI_BEGIN_BUFF_CONTROLL", OnUIBeginBuffControll);
        GameDispatcher.RemoveEventListener<string>("UI_END_BUFF_CONTROLL", OnUIEndBuffControll);
        GameDispatcher.RemoveEventListener("MAINROLE_BUFF_LIST_CHANGE", OnBuffListChange);
        GameDispatcher.RemoveEventListener<Buff>("BUFF_CHANGE_NORMAL_SKILL", OnBuffChangeNormalSkill);
        GameDispatcher.RemoveEventListener<int>("BEGIN_USE_SKILL", OnSkillUseBegin);
        // Also hides and stops the red/white mask, so it is not left showing when the panel is
        // re-enabled.
        isKeyDown = false;
        ResetControllEffect();
    }

    void OnUIBeginBuffControll(string param)
    {
        // Counts the control buffs currently active. Any non-zero count makes CheckMainRoleHP show
        // the white warning mask.
        this.buffControllNum ++;
    }

    void OnUIEndBuffControll(string param)
    {
        // The guard keeps the unsigned counter from wrapping below zero when an end event has no
        // matching begin.
        if(this.buffControllNum > 0)
        {
            this.buffControllNum --;
        }
    }

    void OnSkillUseBegin(int skillid)
    {
        // Counts down the uses granted by a buff-changed skill 1. For example, with useCount 2,
        // the first cast of the current id leaves 1 and the second leaves 0 and restores the
        // default skill. Casts of any other id do not count.
        if(this.mSkill1.useCount > 0)
        {
            if(this.mSkill1.GetCurrentSkillID() == skillid)
            {
                this.mSkill1.useCount -= 1;

                if(this.mSkill1.useCount <= 0)
                {
                    this.mSkill1.ResetChangeSkill();
                }
            }
        }
    }

    void OnBuffChangeNormalSkill(Buff buff)
    {
        // The use count is set before ChangeSkill. The buff's configBuff.cnt is passed as the
        // change duration and 0 as the continuous-break time.
        this.mSkill1.useCount = buff.changeNormalSkillUseCount;
        this.mSkill1.ChangeSkill(buff.changeNormalSkillID, (float)buff.configBuff.cnt,0, UISkillButton.CHANGE_SKILL_RESULT_TYPE.BUFF_CHANGE_NORMAL_SKILL);
    }

    void OnBuffListChange()
    {
        // With no main role yet, the overlay state is left as it is.
        var mainRole = Singleton<GameScene>.Instance.mainRole;
        if (mainRole != null)
        {
            if (mainRole.CheckBuffCanUseSkill())
            {
                RemoveDisableSkillEffect();
            }
            else
            {
                PlayDisableSkillEffect();
            }
        }
    }

    /// <summary>
    /// The main role's skill array is read as index 2 → skill 1, index 1 → skill 2, index 0 → skill
    /// 3, and index 3 → skill 4. A fourth id is accepted only when its decimal form ends in "0":
    /// 12340 shows skill 4, while 12341 hides it.
    /// </summary>
    void OnMainRoleSkillChange()
    {

        if (this.mSkill1.defaultSkillID != Singleton<GameScene>.Instance.mainRole.skills[2] && this.mSkill1.changeSkillType == UISkillButton.CHANGE_SKILL_RESULT_TYPE.BUFF_CHANGE_NORMAL_SKILL)
        {
            //快速攻击变化时，当前图标没有变化，如果还有当前英雄技能变更为快速攻击，则同步当前技能
            this.mSkill1.ResetChangeSkill();
        }
        // A buff-changed skill 1 is reset above only when its default id is about to change.
        // Assigning the new defaults comes after that check.
        this.mSkill1.defaultSkillID = Singleton<GameScene>.Instance.mainRole.skills[2];
        this.mSkill2.defaultSkillID = Singleton<GameScene>.Instance.mainRole.skills[1];
        this.mSkill3.defaultSkillID = Singleton<GameScene>.Instance.mainRole.skills[0];

        if (Singleton<GameScene>.Instance.mainRole.skills.Length > 3)
        {
            int id = Singleton<GameScene>.Instance.mainRole.skills[3];
            if (id.ToString().EndsWith("0"))
            {
                this.mSkill4.defaultSkillID = id;
                this.mSkill4.Show();
            }
            else
            {
                this.mSkill4.Hide();
            }
        }
        else
        {
            this.mSkill4.Hide();
        }
    }
    void OnBeginContinusSkill(int skillid,float time,float continuousBreakTime)
    {
        // Routes the temporary skill to whichever button owns the skill id, with skill 1 as the
        // fallback. The CANCEL_SKILL type makes the next press on that button cancel the skill
        // rather than cast.
        if(this.mSkill2.defaultSkillID == skillid)
        {
            this.mSkill2.ChangeSkill(skillid, time, continuousBreakTime, UISkillButton.CHANGE_SKILL_RESULT_TYPE.CANCEL_SKILL);
        }else
        {
            this.mSkill1.ChangeSkill(skillid, time, continuousBreakTime, UISkillButton.CHANGE_SKILL_RESULT_TYPE.CANCEL_SKILL);
        }
    }

    void OnEndContinusSkill(int skillid,float time)
    {
        // Uses the same routing as OnBeginContinusSkill, so the button that took the change is the
        // one restored.
        if(this.mSkill2.defaultSkillID == skillid)
        {
            this.mSkill2.ResetChangeSkill();
        }else
        {
            this.mSkill1.ResetChangeSkill();
        }
    }

    public void FadeInOutScreenColor(Color from,Color to,float time,bool endRemove)
    {
        // Shows the overlay, jumps to `from` and starts the countdown, and Update then
        // interpolates toward `to`. A time of 0 or less never starts the countdown, so the overlay
        // stays on `from` and endRemove is not applied.
        if(this.screenColor != null)
        {
            screenColor.gameObject.SetActive(true);
        }

        this.from = from;
        this.to = to;
        this.screenColorFadeTime = time;
        this.screenColorFadeTimeTick = time;
        this.endRemove = endRemove;
        this.screenColor.color = from;
    }

    public void FadeInOutScreenColor(Color to, float time, bool endRemove)
    {
        if (this.screenColor != null)
        {
            screenColor.gameObject.SetActive(true);
        }

        // Starts from the overlay's current color, so a new fade continues smoothly from wherever
        // a previous one stopped.
        this.from = this.screenColor.color;
        this.to = to;
        this.screenColorFadeTime = time;
        this.screenColorFadeTimeTick = time;
        this.endRemove = endRemove;
    }

    /// <summary>
    /// Fades the current color to the same color with alpha 0 over `time`, then deactivates the
    /// overlay. It has no effect when the overlay is already inactive.
    /// </summary>
    public void RemoveScreenColor(float time)
    {
        if (this.screenColor.gameObject.activeSelf == true)
        {
            if (this.screenColor != null)
            {
                screenColor.gameObject.SetActive(true);
            }

            this.from = this.screenColor.color;
            this.to = this.screenColor.color;
            this.to.a = 0;
            this.screenColorFadeTime = time;
            this.screenColorFadeTimeTick = time;
            this.endRemove = true;
        }
    }

    /// <summary>
    /// Hides the overlay at once with no fade.
    /// </summary>
    public void RemoveScreenColor()
    {
        if (this.screenColor != null)
        {
            this.screenColor.gameObject.SetActive(false);
        }
    }

    void OnChangeSkill(string key)
    {
        // A null or empty key restores the default skill 1.
        if(string.IsNullOrEmpty(key))
        {
            this.mSkill1.ResetChangeSkill();
        }else
        {
            // The key is "id,duration". For example, "1001,3.5" gives id 1001 and 3.5. The
            // invariant culture makes '.' the decimal mark whatever the device locale.
            string[] arr = key.Split(',');
            this.mSkill1.ChangeSkill(int.Parse(arr[0]), float.Parse(arr[1], System.Globalization.CultureInfo.InvariantCulture),0,UISkillButton.CHANGE_SKILL_RESULT_TYPE.CHANGE_SKILL);
        }
    }

    #region 情绪按钮相关
    void OnFaceBtnClick()
    {
        // Toggles on activeInHierarchy, so an open picker under an inactive parent counts as
        // closed and is set active again.
        faceItems.SetActive(!faceItems.activeInHierarchy);
    }

    void OnFaceItemClick()
    {
        faceItems.SetActive(false);
    }

    void OnFaceCallBack(object data)
    {
        mFace2CD.StartCD();
        mFace1CD.StartCD();
        // The data is the "face1" or "face2" string set in Awake.
        BaseController<ChatController>.Instance.SendFace(data.ToString());
    }
    #endregion 情绪按钮相关

    #region 央采用区域
    /// <summary>
    /// Mirrors the controls for left- or right-handed play. Using Mathf.Abs with a chosen sign
    /// makes repeated calls idempotent: calling it twice leaves the side unchanged instead of
    /// flipping back. Saved button and joystick positions are applied after that, and InitJoystick
    /// is called last so the joystick works from its final placement.
    /// </summary>
    public void OnGameSettingChange()
    {
        RectTransform Btn_skill1RT = mSkill1.GetComponent<RectTransform>();
        RectTransform Btn_skill2RT = mSkill2.GetComponent<RectTransform>();
        RectTransform Btn_skill3RT = mSkill3.GetComponent<RectTransform>();
        RectTransform faceItemsRT = faceItems.GetComponent<RectTransform>();
        // Takes the second child of the face picker, so faceItems must have at least two children.
        RectTransform bg = faceItems.transform.GetChild(1).GetComponent<RectTransform>();
        RectTransform joystickRT = mJoyStick.GetComponent<RectTransform>();
        RectTransform joyStickBgRT = mJoyStick.mBG.GetComponent<RectTransform>();
        if (GameSettings.useJoystickLeft == true)
        {
            //调整摇杆区域到左下角
            joystickRT.offsetMax = new Vector2(0, 0);
            joystickRT.offsetMin = new Vector2(0, 0);
            //调整按钮组在右下角
            BtnGroup.anchoredPosition = new Vector2(Mathf.Abs(BtnGroup.anchoredPosition.x), BtnGroup.anchoredPosition.y);
            faceItemsRT.anchoredPosition = new Vector2(-Mathf.Abs(faceItemsRT.anchoredPosition.x), faceItemsRT.anchoredPosition.y);
            bg.localRotation = Quaternion.identity;
        }
        else
        {
            //调整摇杆区域到右下角
            joystickRT.offsetMin = new Vector2(0, 0);
            joystickRT.offsetMax = new Vector2(0, 0);
            //调整按钮组在左下角
            BtnGroup.anchoredPosition = new Vector2(-Mathf.Abs(BtnGroup.anchoredPosition.x), BtnGroup.anchoredPosition.y);
            faceItemsRT.anchoredPosition = new Vector2(Mathf.Abs(faceItemsRT.anchoredPosition.x), faceItemsRT.anchoredPosition.y);
            bg.localRotation = new Quaternion(0, 180, 0, 0);
        }
        Btn_skill1RT.anchoredPosition = new Vector2(GameSettings.skill1BtnPos.x, GameSettings.skill1BtnPos.y);
        Btn_skill2RT.anchoredPosition = new Vector2(GameSettings.skill2BtnPos.x, GameSettings.skill2BtnPos.y);
        Btn_skill3RT.anchoredPosition = new Vector2(GameSettings.skill3BtnPos.x, GameSettings.skill3BtnPos.y);
        joyStickBgRT.anchoredPosition = new Vector2(GameSettings.joyBgPos.x, GameSettings.joyBgPos.y);
        mJoyStick.InitJoystick();
    }
    #endregion

    public void OnEnterGameScene()
    {
        // Refreshes the skill icons and ally buttons first. The quit button then shows only on
        // maps whose group is 4, and is left as it is when there is no map data.
        OnMainRoleDataUpdate();
        if (Singleton<GameScene>.Instance.mapData != null)
        {
            GameUtility.SetActiveSelf(this.mQuitBtn.gameObject, Singleton<GameScene>.Instance.mapData.group == 4);
        }
    }

    /// <summary>
    /// 点击设置操作
    /// </summary>
    void OnBtnSettingClick()
    {
        SingletonMonoBehaviour<UIPanelMgr>.Instance.ShowSettingPanel();
    }

    /// <summary>
    /// 退出游戏按钮被点击
    /// </summary>
    void OnBtnQuitClick()
    {
        // Only the OK result in OnQuitAlertClick leaves the game. Cancel or any other flag does
        // nothing.
        GameUI.Alert("中途退出游戏不会有奖励哦，是否退出", "", UIAlert.OK | UIAlert.CANCEL, OnQuitAlertClick);
    }

    void OnQuitAlertClick(int flag, object args)
    {
        if (flag == UIAlert.OK)
        {
            BaseController<SceneController>.Instance.RequestLeaveGame();
        }
    }

    void ArrowEffectEnd()
    {
        // Hides the guidance arrow.
        this.mArrow.gameObject.SetActive(false);
    }

    void OnMainRoleDataUpdate()
    {
        // Called from the ROLE_FIGHT_LVXP_CHANGE event and from OnEnterGameScene.
        CheckSkillIcon();
        CheckAlly();
    }

    /// <summary>
    /// 更新羽翼信息
    /// </summary>
    private void CheckAlly()
    {
        // Ally controls exist only on the normal fight map. Once an ally id is set (non-zero), the
        // voice button replaces the pick-ally button. On any other scene both are hidden.
        if(Singleton<GameScene>.Instance.sceneID == SceneDataManager.NORMAL_FIGHT_MAP)
        {
            bool isSetAlly = BaseController<AllyController>.Instance.GetAllyId() != 0;

            GameUtility.SetActiveSelf(this.Btn_Ally.gameObject, !isSetAlly);
            GameUtility.SetActiveSelf(this.Btn_AllyVoice.gameObject, isSetAlly);
        }else
        {
            GameUtility.SetActiveSelf(this.Btn_Ally.gameObject, false);
            GameUtility.SetActiveSelf(this.Btn_AllyVoice.gameObject, false);
        }
    }

    /// <summary>
    /// 检测是否是大招技能
    /// </summary>
    void CheckSkillIcon()
    {
        // The swap only happens on a change of state. When speedup becomes 2 while skill 3 is
        // hidden, skill 3 replaces skill 1 and the ready effect plays once. When it leaves 2,
        // skill 1 comes back. Repeated polls in the same state do nothing.
        if(Singleton<GameScene>.Instance.mainRole != null)
        {
            p_vmap_role role = Singleton<GameScene>.Instance.mainRole.GetElementData<p_vmap_role> ();
            if(role.speedup == 2)
            {
                if(!mSkill3.gameObject.activeInHierarchy)
                {
                    mSkill3.Show();
                    mSkill1.Hide();

                    PlayBigSkillReadyEffect();
                }
            }else
            {
                if(mSkill3.gameObject.activeInHierarchy)
                {
                    mSkill3.Hide();
                    mSkill1.Show();
                }
            }
        }
    }

    /// <summary>
    /// How a press resolves depends on the button's change state. CANCEL_SKILL presses are ignored
    /// until both the save time since the change and the break window have passed, and then they
    /// end the running skill without casting. BUFF_CHANGE_NORMAL_SKILL keeps the changed id only
    /// while the role still reports it. Any other change is reset, but the id read on the first
    /// line is still cast.
    /// </summary>
    void OnSkill1()
    {
        int skillid = this.mSkill1.GetCurrentSkillID();
        if(this.mSkill1.changeSkillID != 0)//处于变推状态优先使用变身技能
        {
            if (this.mSkill1.changeSkillType == UISkillButton.CHANGE_SKILL_RESULT_TYPE.CANCEL_SKILL)
            {
                if (Time.realtimeSinceStartup - this.mSkill1.changeSkillStartTime < this.mSkill1.changeSkillSaveTime)
                {
                    return;//未超过冷却时间
                }
                if (!this.mSkill1.isOverContinuousBreakTime())
                {
                    return;//未超过打断判定时间
                }
                this.mSkill1.ResetChangeSkill();
                if (Singleton<GameScene>.Instance.mainRole != null)
                {
                    Singleton<GameScene>.Instance.mainRole.EndSkill(true);
                }
                return;
            }
            else if (this.mSkill1.changeSkillType == UISkillButton.CHANGE_SKILL_RESULT_TYPE.BUFF_CHANGE_NORMAL_SKILL)
            {
                if (Singleton<GameScene>.Instance.mainRole != null && Singleton<GameScene>.Instance.mainRole.GetBuffChangeNormalSkillID() != skillid)
                {
                    // For example, if the button still shows a buff skill but the role's buff
                    // skill id no longer matches it, the default skill is cast instead.
                    skillid = this.mSkill1.defaultSkillID;
                }
            }
            else
            {
                this.mSkill1.ResetChangeSkill();
            }
        }
        if (Singleton<GameScene>.Instance.mainRole != null)
        {
            Singleton<GameScene>.Instance.mainRole.UseSkill(skillid, false);
            // After casting, skills whose config has keep_walk false also call SpeedDown on the
            // scene.
            ConfigSkillData cfg = Singleton<SceneConfigMgr>.Instance.GetSkillConfig(skillid);
            if (cfg.keep_walk == false)
            {
                Singleton<GameScene>.Instance.SpeedDown();
            }
        }
    }

    /// <summary>
    /// Same flow as OnSkill1 without the buff-change branch, so any non-cancel change is reset
    /// before casting the id read first.
    /// </summary>
    void OnSkill2()
    {
        int skillid = this.mSkill2.GetCurrentSkillID();
        if (this.mSkill2.changeSkillID != 0)//处于变推状态优先使用变身技能
        {
            if (this.mSkill2.changeSkillType == UISkillButton.CHANGE_SKILL_RESULT_TYPE.CANCEL_SKILL)
            {
                if (Time.realtimeSinceStartup - this.mSkill2.changeSkillStartTime < this.mSkill2.changeSkillSaveTime)
                {
                    return;//未超过冷却时间
                }
                if (!this.mSkill2.isOverContinuousBreakTime())
                {
                    return;//未超过打断判定时间
                }
                this.mSkill2.ResetChangeSkill();
                if (Singleton<GameScene>.Instance.mainRole != null)
                {
                    Singleton<GameScene>.Instance.mainRole.EndSkill(true);
                }
                return;
            }
            else
            {
                this.mSkill2.ResetChangeSkill();
            }
        }
        if (Singleton<GameScene>.Instance.mainRole != null)
        {
            Singleton<GameScene>.Instance.mainRole.UseSkill(skillid, false);
            ConfigSkillData cfg = Singleton<SceneConfigMgr>.Instance.GetSkillConfig(skillid);
            if (cfg.keep_walk == false)
            {
                Singleton<GameScene>.Instance.SpeedDown();
            }
        }
    }

    void OnSkill3()
    {
        if(Singleton<GameScene>.Instance.mainRole != null)
        {
            p_vmap_role role = Singleton<GameScene>.Instance.mainRole.GetElementData<p_vmap_role> ();
            //点击大招按钮
            if(role.speedup == 2)
            {
                Singleton<GameScene>.Instance.mainRole.UseSkill(this.mSkill3.GetCurrentSkillID(), false);
            }
        }
    }

    void OnSkill4()
    {
        if(Singleton<GameScene>.Instance.mainRole != null)
        {
            // Casts only when the button reports the skill is ready. Otherwise the press is
            // ignored.
            if(this.mSkill4.isSkillReady())
            {
                Singleton<GameScene>.Instance.mainRole.UseSkill(this.mSkill4.GetCurrentSkillID(), false);
            }
        }
    }

    void OnQuitGame()
    {
        // Leaves at once without the confirmation alert used by the quit button.
        BaseController<SceneController>.Instance.RequestLeaveGame();
    }

    #region 红屏，红白屏相关
    /// <summary>
    /// Hides the mask and stops its clip. Called from OnDisable and once the game end time has
    /// passed.
    /// </summary>
    public void ResetControllEffect()
    {
        if (this.mRedMask != null)
        {
            GameUtility.SetActiveSelf(this.mRedMask, false);
            if (this.mRedMaskAnim != null && this.mRedMaskAnim.isPlaying)
            {
                this.mRedMaskAnim.Stop();
            }
        }
    }

    /// <summary>
    /// 屏幕红色白色显示
    /// </summary>
    void CheckMainRoleHP()
    {
        bool isRed = false;
        bool isWarning = false;
        // Compares the global system time, cast to uint, with the scene's end time.
        if ((uint)Singleton<Global>.Instance.systemTime > Singleton<GameScene>.Instance.endTime)
        {
            ResetControllEffect();
        }
        else if (Singleton<GameScene>.Instance.mainRole == null || Singleton<GameScene>.Instance.mainRole.state == UNIT_STATE.DEAD)
        {
            if(this.mRedMask != null && this.mRedMask.activeInHierarchy == true)
            {
                this.mRedMask.SetActive(false);
                if(this.mRedMaskAnim != null && this.mRedMaskAnim.isPlaying == true)
                {
                    this.mRedMaskAnim.Stop();
                }
            }
            return;
        }
        else
        {
            p_vmap_role role = Singleton<GameScene>.Instance.mainRole.GetElementData<p_vmap_role>();
            if (role == null)
            {
                return;
            }

            // For example, hp 150 and max_hp 1000 give 0.15, which is at or under 0.2 and so red.
            // Exactly 0.2 also counts as red.
            float num = (float)role.hp / (float)role.max_hp;
            if (num <= 0.2f)
            {
                isRed = true;
            }
            else
            {
                isRed = false;
            }
            if (buffControllNum > 0)
            {
                isWarning = true;
            }
            else
            {
                isWarning = false;
            }
        }
        if (isRed)
        {
            // A clip is started only when the mask goes from inactive to active. While the mask
            // stays active, the clip already running is kept.
            if (this.mRedMask != null && !this.mRedMask.activeInHierarchy)
            {
                GameUtility.SetActiveSelf(this.mRedMask, true);
                if (this.mRedMaskAnim != null && this.mRedMaskAnim.isPlaying)
                {
                    this.mRedMaskAnim.Stop();
                }
                if (this.mRedMaskAnim != null && !this.mRedMaskAnim.isPlaying)
                {
                    this.mRedMaskAnim.Play("ani_red");
                }
            }
        }
        else if (isWarning)
        {
            if (this.mRedMask != null && !this.mRedMask.activeInHierarchy)
            {
                GameUtility.SetActiveSelf(this.mRedMask, true);
                if (this.mRedMaskAnim != null && this.mRedMaskAnim.isPlaying)
                {
                    this.mRedMaskAnim.Stop();
                }
                if (this.mRedMaskAnim != null && !this.mRedMaskAnim.isPlaying)
                {
                    this.mRedMaskAnim.Play("ani_white");
                }
            }
        }
        else if (this.mRedMask != null && this.mRedMask.activeInHierarchy)
        {
            GameUtility.SetActiveSelf(this.mRedMask, false);
            if (this.mRedMaskAnim != null && this.mRedMaskAnim.isPlaying)
            {
                this.mRedMaskAnim.Stop();
            }
        }
    }
    #endregion

    void PlayBigSkillReadyEffect()
    {
        // Clears any skill-disable overlays before playing the one-second ready effect on skill 3.
        this.RemoveDisableSkillEffect();
        Singleton<EffectManager>.Instance.PlayUIEffect(AssetBundleURL.UIEFFECT_BIG_SKILL_READY, this.mSkill3.transform, 1f);
    }

    /// <summary>
    /// Handles for the disable overlays on skills 1 and 2. Null means no overlay is playing, which
    /// lets PlayDisableSkillEffect avoid stacking duplicates and RemoveDisableSkillEffect release
    /// each overlay once.
    /// </summary>
    protected Effect disableSkill1Effect = null;
    protected Effect disableSkill2Effect = null;

    void PlayDisableSkillEffect()
    {
        if (this.disableSkill1Effect == null)
        {
            // Played with time -1 and kept until RemoveDisableSkillEffect releases it.
            this.disableSkill1Effect = Singleton<EffectManager>.Instance.PlayUIEffect(AssetBundleURL.UIEFFECT_SKILL_DISABLE, this.mSkill1.transform, -1);
        }
        if (this.disableSkill2Effect == null)
        {
            this.disableSkill2Effect = Singleton<EffectManager>.Instance.PlayUIEffect(AssetBundleURL.UIEFFECT_SKILL_DISABLE, this.mSkill2.transform, -1);
        }
    }

    void RemoveDisableSkillEffect()
    {
        if (this.disableSkill1Effect != null)
        {
            // Each handle is set to null after Release, so a second removal call does nothing.
            this.disableSkill1Effect.Release();
            this.disableSkill1Effect = null;
        }
        if (this.disableSkill2Effect != null)
        {
            this.disableSkill2Effect.Release();
            this.disableSkill2Effect = null;
        }
    }

    Vector3 dirVect = new Vector3(0, 0, -1);
    /// <summary>
    /// All counters are decremented first and each task fires below zero, so a reload of N runs the
    /// task every N+1 frames: the mask check every 11 frames, ping every 31, battery every 501, and
    /// held skill 1 every 5.
    /// </summary>
    void Update()
    {
        this.batteryDelay--;
        this.otherDelay--;
        this.redDelay--;
        this.skillDelay--;

        if (this.redDelay < 0)
        {
            this.redDelay = 10;
            CheckMainRoleHP();
        }

        if (this.batteryDelay < 0)
        {
            this.batteryDelay = 500;
            // update battery
            int power_percent = (int)FNSdk.current.GetPower();

            // The battery percentage becomes the icon's x scale. For example, a power value of 65
            // gives a scale of 0.65, and y and z are kept.
            this.batteryTS.localScale = new Vector3((float)power_percent / 100, this.batteryTS.localScale.y, this.batteryTS.localScale.z);
        }

        if(this.otherDelay < 0)
        {
            this.otherDelay = 30;
            // Ping time is converted from seconds to milliseconds. Under 100 ms is good, 100–499
            // ms is normal, and 500 ms or more is bad and is shown as the fixed text ">500ms". For
            // example, 0.123 s gives 123 and the normal band.
            int pingVal = (int)(Singleton<Global>.Instance.ping.pingTime*1000);

            if (pingVal >= 100)
            {
                if (pingVal >= 500)
                {
                    this.wifi_lazy.color = ColorUtil.WIFI_BAD;
                    this.wifi_lazy.text = ">500ms";
                    // In the bad band the sprite is only swapped when the icon already has one.
                    if (this.mWifiIcon.sprite)
                    {
                        this.mWifiIcon.SetSprite("tex_xinhao_buhao");
                    }
                }
                else
                {
                    this.wifi_lazy.color = ColorUtil.WIFI_NORMAL;
                    this.wifi_lazy.text = pingVal + "ms";
                    this.mWifiIcon.SetSprite("tex_xinhao_zhengchang");
                }
            }
            else
            {
                this.wifi_lazy.text = pingVal + "ms";
                this.wifi_lazy.color = ColorUtil.WIFI_GOOD;
                this.mWifiIcon.SetSprite("tex_xinhao_hao");
            }
        }

        // Holding skill 1 repeats OnSkill1 every five frames, paced by skillDelay.
        if(this.mSkill1Pressed.IsPressed() == true && this.skillDelay < 0)
        {
            this.skillDelay = 4;
            OnSkill1();
        }

        //屏幕整体颜色变换处理
        if(this.screenColorFadeTimeTick > 0)
        {
            screenColorFadeTimeTick -= Time.deltaTime;
            // The interpolation factor is elapsed time over total time. For example, with a
            // 2-second fade and 1.5 s left, t is 0.25. On the last frame t can go past 1, and
            // Color.Lerp clamps it, so the fade ends exactly on `to`.
            screenColor.color = Color.Lerp(from, to, (screenColorFadeTime - screenColorFadeTimeTick) / screenColorFadeTime);
            if((screenColorFadeTimeTick <= 0) && endRemove == true)
            {
                screenColor.gameObject.SetActive(false);
            }
        }
    }
}

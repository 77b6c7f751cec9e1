/*
 * The main lobby panel shown after login: it fills the player's name, level, ID and head icon,
 * shows a drag-to-rotate 3D preview of the role, and gates most buttons by role level. Awake looks
 * up every child by name through a PropsProxy, attaches helper components, registers hot-point
 * badges and wires click handlers, most of which open other panels through events or controllers.
 * OnEnable subscribes to game events and runs an initial refresh, and OnDisable removes the same
 * set; the debug-mode and nickname listeners are added in Awake and removed only in OnDestroy. The
 * flag _hideBar, written by HideBar, is shared with the limit-time refreshes so later updates keep
 * the last show/hide request. CloseUI releases the preview unit, which the next UpdateViewer call
 * creates again.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/***************** 登录界面 ******************/
public class UILoginPanel : BaseUI
{
    /// <summary>
    /// Public, and HideBar shows or hides it by its argument alone, with no level gate.
    /// </summary>
    public Button mStartGameBtn; //开始游戏btn
    private Button teamFightBtn; //团队战btn
    private Button PrivateRoomBtn; //主题房间btn

    private Text mRoleIDText; //玩家名
    private Text mRoleLvText; //玩家等级

    private Text mRoleIDInfoText; //玩家ID.

    private UIStageSmallItem stageSmallItem; //关卡进度图标

    private GameObject mRoleInfoItemGO;
    private GameObject mToolBarGO;
    private GameObject mFightModeBarGO;
    private GameObject mTopBarGO;
    /// <summary>
    /// Shown only from role level 3, through HideBar.
    /// </summary>
    private GameObject mSpecialBarGO; //右上角的几个按钮

    private Button mVipDayAwakeBtn;
    /// <summary>
    /// Held while the VIP button is visible, so ShowVipDayAwakeIcon plays the effect once and can
    /// release it on hide.
    /// </summary>
    private Effect vipDayAwakeEffect;

    //模型显示界面
    private RawImage mShowCarImage;
    /// <summary>
    /// Created lazily by UpdateViewer and released and set to null in CloseUI; the null checks in
    /// the drag and load callbacks cover the time in between.
    /// </summary>
    private UIUnitViewer mShowCarViewer;//用作显示的单位
    private UIViewerDataModel mShowCarData;

    private Button toolMoreBtn;

    private UIChatViewII chatView; //聊天窗

    private Button mQQlink;
    private UIHeadIcon roleHeadIcon; //角色头像
    private UIBoxView boxView;//宝箱容器
    private GUIDataTable sysBuffList; //系统buff列表
    private Button shareBtn;//分享
    private Button chooseBtn;//选择角色按钮
    private Button taskBtn;//任务
    private Button magicHouseBtn;//秘宝屋
    private Button socityBtn;//社交
    private Button newPlayBtn;//新手指引
    private Button rankBtn;//排行榜
    private Button firstPayBtn;//首冲
    private Button LimitTimePayBtn;//限时充值
    private Button LimitTimeShopBtn;//限时购买
    /// <summary>
    /// Kept as a field because OnLimitTimeShopData writes its endTime; the pay counterpart stays a
    /// local in Awake because only its text is set there.
    /// </summary>
    private UILimitTimeItem LimitTimeShopItem;//限时购买扩展
    private Button guildBtn;//公会按钮
    private Button equipBtn;//装备按钮
    private Button tishenBtn;//体验按钮
    private Button systemBuffBtn;
    private Button diyBtn;
    private UISystemBuffTip systemBuffTip;
    private Button mGMBtn;

    private void Awake()
    {
        // Every widget is fetched by its child name, so renaming a child in the prefab means
        // changing the matching string here.
        var proxy = GetComponent<PropsProxy>();
        mStartGameBtn = proxy.Get<Button>("Btn_EnterGame");
        teamFightBtn = proxy.Get<Button>("TeamFightBtn");
        PrivateRoomBtn = proxy.Get<Button>("PrivateRoomBtn");
        mQQlink = proxy.Get<Button>("QQLink");
        // The QQ link starts hidden and gets no click listener in this method.
        mQQlink.gameObject.SetActiveSelf(false);

        mRoleIDText = proxy.Get<Text>("RoleIDText");
        mRoleLvText = proxy.Get<Text>("RoleLvText");
        mRoleIDInfoText = proxy.Get<Text>("RoleIDInfoText");
        stageSmallItem = proxy.GetGameObject("UIStageSmallItem").AddComponent<UIStageSmallItem>();
        toolMoreBtn = proxy.Get<Button>("ToolMoreBtn");
        
        mShowCarImage = proxy.Get<RawImage>("ShowCar");
        // raycastTarget must be on for the Dragger to receive drag input on the image; the image
        // stays disabled until UpdateViewer gives it a render texture.
        mShowCarImage.raycastTarget = true;
        var dragger = mShowCarImage.gameObject.AddComponent<Dragger>();
        dragger.onDragUpdate = OnDragUpdate;
        mShowCarImage.enabled = false;
        roleHeadIcon = proxy.GetGameObject("icon").gameObject.AddComponent<UIHeadIcon>();
        shareBtn = proxy.Get<Button>("ShareBtn");
        chooseBtn = proxy.Get<Button>("ChooseBtn");
        taskBtn = proxy.Get<Button>("TaskBtn");
        magicHouseBtn = proxy.Get<Button>("MagicHouseBtn");
        socityBtn = proxy.Get<Button>("SocityBtn");
        newPlayBtn = proxy.Get<Button>("NewPlayBtn");
        rankBtn = proxy.Get<Button>("RankBtn");
        firstPayBtn = proxy.Get<Button>("FirstPayBtn");
        LimitTimePayBtn = proxy.Get<Button>("LimitTimePayBtn");
        // The limit-time component lives on the button's own GameObject and shows its countdown in
        // the named Text.
        UILimitTimeItem LimitTimePayItem = LimitTimePayBtn.gameObject.AddComponent<UILimitTimeItem>();
        LimitTimePayItem.TimeLimit = proxy.Get<Text>("LimitTimePayText");
        LimitTimeShopBtn = proxy.Get<Button>("LimitTimeShopBtn");
        LimitTimeShopItem = LimitTimeShopBtn.gameObject.AddComponent<UILimitTimeItem>();
        LimitTimeShopItem.TimeLimit = proxy.Get<Text>("LimitTimeShopText");
        guildBtn = proxy.Get<Button>("GuildBtn");
        equipBtn = proxy.Get<Button>("EquipBtn");
        tishenBtn = proxy.Get<Button>("tishenBtn");
        diyBtn = proxy.Get<Button>("diyBtn");
        systemBuffBtn = proxy.Get<Button>("SystemBuffBtn");
        systemBuffTip = systemBuffBtn.gameObject.AddComponent<UISystemBuffTip>();

        // These buttons only need a click handler, so they stay locals instead of fields.
        var craftBtn = proxy.Get<Button>("JingjiBtn");
        var CarlibBtn = proxy.Get<Button>("CarlibBtn");
        var PengqiBtn = proxy.Get<Button>("PengqiBtn");
        var activityBtn = proxy.Get<Button>("ActivityBtn");
        var settingBtn = proxy.Get<Button>("SettingBtn");
        var emailBtn = proxy.Get<Button>("EmailBtn");
        var roleIcon = proxy.Get<Button>("RoleIcon");
        var RoleInfoItem = proxy.Get<Button>("RoleInfoItem");
        mVipDayAwakeBtn = proxy.Get<Button>("VipDayAwakeBtn");

        mGMBtn = proxy.Get<Button>("GMBtn");
        mGMBtn.onClick.AddListener(OnGMBtnClick);
        // GM button visibility follows isDebug now and again on each DEBUG_MODE_CHANGE; this
        // listener is added here, not in OnEnable, so it keeps working while the panel is
        // disabled.
        mGMBtn.gameObject.SetActive(ApplicationManager.isDebug);
        GameDispatcher.AddEventListener(GameEvent.DEBUG_MODE_CHANGE, OnDebugModeChange);
        sysBuffList = proxy.Get<GUIDataTable>("SysBuffList");
        // Rows are built as UISysBuffItem; OnBuffListChange fills the data.
        sysBuffList.tableItemRenderer = typeof(UISysBuffItem);
        // The tip toggles the buff list's parent object, not the list itself.
        systemBuffTip.buffList = sysBuffList.transform.parent.gameObject;
        // Each badge is a child called "Point" under its button, handed to HotPointMgr with a
        // group key and a sub key.
        Transform point;
        point = taskBtn.transform.FindChild("Point");
        Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.MISSION, "all", point.gameObject);
        point = tishenBtn.transform.FindChild("Point");
        Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.MISSIONGROWUP, HotPointMgr.MISSION_GROWUP, point.gameObject);
        point = guildBtn.transform.FindChild("Point");
        Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.GUILD_GROUP, "all", point.gameObject);
        point = chooseBtn.transform.FindChild("Point");
        // The career badge and the active-skin badge share the same Point object on chooseBtn;
        // each registration also passes chooseBtn and a callback that deactivates only its own
        // key.
        Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.CARRER, "all", point.gameObject, chooseBtn, () =>
        {
            Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.CARRER, "all");
        });
        Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.ACTIVE_SKIN, HotPointMgr.ACTIVE_SKIN_PET_BUTTON, point.gameObject, chooseBtn, () =>
        {
            Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.ACTIVE_SKIN, HotPointMgr.ACTIVE_SKIN_PET_BUTTON);
        });
        point = activityBtn.transform.FindChild("Point");
        Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.NOTICE_GROUP, "all", point.gameObject);
        point = equipBtn.transform.FindChild("Point");
        Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.SLINE, "all", point.gameObject);
        point = emailBtn.transform.FindChild("Point");
        // The mail badge goes to MailDataMgr instead of HotPointMgr.
        Singleton<MailDataMgr>.Instance.SetMailBtnPoint(point.gameObject);
        // The social badge is a separate named object, not a child of socityBtn.
        var socialPoint = proxy.GetGameObject("SocityPoint");
        Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.SOCIAL_GROUP, "all", socialPoint);

        guildBtn.AddListener(OnGuildBtnClick);
        equipBtn.AddListener(OnEquipBtnClick);
        diyBtn.AddListener(OnOpenDIYSettingPanel);
        tishenBtn.AddListener(OnTishenClick);
        LimitTimePayBtn.AddListener(OnOpenLimitTimePayPanel);
        LimitTimeShopBtn.AddListener(OnOpenLimitTimeShopPanel);
        firstPayBtn.AddListener(OnOpenFirstPayPanel);
        RoleInfoItem.AddListener(OnOpenRoleInfo);
        teamFightBtn.AddListener(OnShowTeamPanel);
        PrivateRoomBtn.AddListener(OnShowPrivateRoomPanel);
        // This button only shows the "not yet open" tip.
        craftBtn.AddListener(OnNotFunction);
        taskBtn.AddListener(OnOpenMissionPanel);
        socityBtn.AddListener(OnOpenSocialPanel);
        chooseBtn.AddListener(OnChooseBtnClick);
        rankBtn.AddListener(OnShowRankPanel);
        magicHouseBtn.AddListener(OnOpenPackPanel);
        shareBtn.AddListener(OnOpenSharePanel);
        activityBtn.AddListener(OnOpenActivityPanel);
        emailBtn.AddListener(OnOpenMailPanel);
        settingBtn.AddListener(OnOpenGameSettingPanel);
        newPlayBtn.AddListener(OnOpenNewPlayPanel);
        mVipDayAwakeBtn.AddListener(OnVipDayAwakeBtnClick);

        mStartGameBtn.AddListener(OnStartGame);
        mRoleInfoItemGO = proxy.GetGameObject("RoleInfoItem");
        mToolBarGO = proxy.GetGameObject("ToolBar");
        mFightModeBarGO = proxy.GetGameObject("FightModeBar");
        mTopBarGO = proxy.GetGameObject("TopBar");
        mSpecialBarGO = proxy.GetGameObject("SpecialBar");
        chatView = proxy.GetGameObject("ChatView").AddComponent<UIChatViewII>();
        boxView = proxy.GetGameObject("BoxView").AddComponent<UIBoxView>();

        // Added in Awake and removed in OnDestroy, so the name label stays current even while the
        // panel is disabled.
        GameDispatcher.AddEventListener(GameEvent.NICK_NAME_CHANGE, OnNickNameChange);
    }

    /// <summary>
    /// true shows the button and starts the effect only if none is held, so repeated calls don't
    /// stack effects; false hides it and releases the effect so the next show plays a fresh one.
    /// </summary>
    public void ShowVipDayAwakeIcon(bool show)
    {
        if(show)
        {
            mVipDayAwakeBtn.gameObject.SetActiveSelf(true);

            if(vipDayAwakeEffect == null)
                vipDayAwakeEffect = Singleton<EffectManager>.Instance.PlayUIEffect(AssetBundleURL.UIEFFECT_VIP_DAY_AWARDS, mVipDayAwakeBtn.transform, -1);
        }
        else
        {
            mVipDayAwakeBtn.gameObject.SetActiveSelf(false);

            if(vipDayAwakeEffect != null)
            {
                vipDayAwakeEffect.Release();
                vipDayAwakeEffect = null;
            }
        }
    }

    //检查是否可以打开社交面板
    private bool CheckSocialPanel()
    {
        // True when no social panel exists yet or the existing one is not open.
        return SingletonMonoBehaviour<UIPanelMgr>.Instance.socialPanel == null || SingletonMonoBehaviour<UIPanelMgr>.Instance.socialPanel.IsOpen() == false;
    }

    /// <summary>
    /// Builds the preview asset path: a current skin with non-zero id gives, for example, id 1005 →
    /// "assetbundles/actor/1005"; otherwise the role career's config resolves the resource from the
    /// level-1 model set.
    /// </summary>
    public string GetSkinResource()
    {
        ConfigRoleSkin skin = Singleton<RoleDataMgr>.Instance.GetCurrentCarrerSkin();

        if (skin != null && skin.id != 0)
        {
            return string.Format("assetbundles/actor/{0}", skin.id);
        }
        else
        {
            // Fallback used when no skin is set or the skin id is 0.
            ConfigCarrerData config = Singleton<SceneConfigMgr>.Instance.GetCarrerConfig(Singleton<Global>.Instance.role.carrer);
            var carrerSet = Singleton<RoleDataMgr>.Instance.GetLvModel(1);
            return string.Format("assetbundles/actor/{0}", config.GetResource(carrerSet));
        }
    }

    private void OnDragUpdate(Vector2 delta)
    {
        if (mShowCarViewer != null)
        {
            // Horizontal drag only: dragging 10 units to the right lowers the angle by 10, and
            // vertical movement is ignored.
            mShowCarViewer.angle -= delta.x;
        }
    }

    public void UpdateViewer()
    {
        // A new data model on each call, with an id taken from the shared static counter and
        // post-incremented, so counter 7 gives this model id 7 and leaves 8 for the next.
        mShowCarData = new UIViewerDataModel();
        mShowCarData.id = UIUnitViewer.VIEW_PLAYER_ID++;
        mShowCarData.carrer = Singleton<Global>.Instance.role.carrer;
        mShowCarData.resource = GetSkinResource();
        if (mShowCarViewer == null)
        {
            // The first call creates the viewer unit; later calls reuse it and only push the new
            // data model.
            mShowCarViewer = UnitManager.ms_kSig.CreateUnit((uint)UNIT_TYPE.UI_UNIT_VIEWER, mShowCarData.id, true) as UIUnitViewer;
            mShowCarViewer.cameraLookAtOffsetFactor = 0.6f;
            mShowCarViewer.showAnimation = (int)ANIM_STATE.SHOW1;
            // After loading, OnViewerLoaded sets the start angle to 25.
            mShowCarViewer.OnLoaded = OnViewerLoaded;
            mShowCarViewer.InitDataModel(mShowCarData);
        }
        else
        {
            mShowCarViewer.showAnimation = (int)ANIM_STATE.SHOW1;
            mShowCarViewer.UpdateDataModel(mShowCarData);
        }
        mShowCarImage.enabled = true;
        // The image is enabled and given the viewer's 512x512 render texture after both the create
        // and the update path.
        mShowCarImage.texture = mShowCarViewer.GetViewRenderTexture(512, 512);
    }

    private void OnViewerLoaded()
    {
        if (mShowCarViewer != null)
        {
            mShowCarViewer.angle = 25;
        }
    }

    /// <summary>
    /// The last value passed to HideBar, where true means the bars are shown; OnRoleLvChange
    /// re-applies it and the limit-time refreshes read it.
    /// </summary>
    private bool _hideBar = true;   //是否启动开始游戏功能
   
    /// <summary>
    /// false hides every listed element; true shows each one whose level gate passes, e.g. a level
    /// 3 role sees the tool bar, task and special bar, while team fight and rank wait for level 4.
    /// </summary>
    public void HideBar(bool value)
    {
        _hideBar = value;
        mStartGameBtn.gameObject.SetActiveSelf(value);
        mRoleInfoItemGO.gameObject.SetActiveSelf(value && CheckLv(2));
        mToolBarGO.gameObject.SetActiveSelf(value && CheckLv(2));
        mTopBarGO.gameObject.SetActiveSelf(value && CheckLv(2));
        chooseBtn.gameObject.SetActiveSelf(value && CheckLv(2));
        newPlayBtn.gameObject.SetActiveSelf(value && CheckLv(2));
        // These run after _hideBar is set above, so they use the new value; moving them earlier
        // would use the old one.
        OnLimitTimePayData();
        OnLimitTimeShopData();
        if (ApplicationManager.IsShowPayUI())
        {
            // Needs pay UI enabled, value true, the first-pay level and first_pay_time equal to 0.
            firstPayBtn.gameObject.SetActiveSelf(value && CheckLv(OpenLVMgr.FIRST_PAY) && Singleton<Global>.Instance.role.first_pay_time == 0);
        }
        else
        {
            firstPayBtn.gameObject.SetActiveSelf(false);
        }
        tishenBtn.gameObject.SetActiveSelf(value && CheckLv(2));
        diyBtn.gameObject.SetActiveSelf(value && CheckLv(2));
        taskBtn.gameObject.SetActiveSelf(value && CheckLv(3));
        magicHouseBtn.gameObject.SetActiveSelf(value && CheckLv(3));
        socityBtn.gameObject.SetActiveSelf(value && CheckLv(3));

        equipBtn.gameObject.SetActiveSelf(value && CheckLv(OpenLVMgr.SLINE));
        boxView.gameObject.SetActiveSelf(value && CheckLv(OpenLVMgr.BOX));
        chatView.gameObject.SetActiveSelf(value && CheckLv(OpenLVMgr.CHAT));
        mSpecialBarGO.gameObject.SetActiveSelf(value && CheckLv(3));
        teamFightBtn.gameObject.SetActiveSelf(value && CheckLv(4));
        rankBtn.gameObject.SetActiveSelf(value && CheckLv(4));
        guildBtn.gameObject.SetActiveSelf(value && CheckLv(OpenLVMgr.GUILD));
        PrivateRoomBtn.gameObject.SetActiveSelf(value && CheckLv(OpenLVMgr.ALLY_LOGIN_PANEL_BTN));


    }

    /// <summary>
    /// Inclusive: a level 4 role passes CheckLv(4).
    /// </summary>
    private bool CheckLv(int lv)
    {
        return Singleton<Global>.Instance.role.lv >= lv;
    }

    /// <summary>
    /// Subscribes to role, shop and buff events, then refreshes everything once so the panel is
    /// correct even if no event arrives.
    /// </summary>
    void OnEnable()
    {
        GameDispatcher.AddEventListener(GameEvent.LOGIN_SUCC, OnEnterGame);
        GameDispatcher.AddEventListener<bool>(GameEvent.HIDE_LOGIN_PANEL_BAR, HideBar);
        GameDispatcher.AddEventListener(GameEvent.ROLE_LV_CHANGE, OnRoleLvChange);
        GameDispatcher.AddEventListener(GameEvent.ROLE_FACADE_CHANGE, UpdateViewer);
        GameDispatcher.AddEventListener(GameEvent.CARRER_SWITCH_UPDATE, OnCarrerChange);
        GameDispatcher.AddEventListener(GameEvent.ROLE_DATA_UPDATE, OnRoleDataUpdate);
        GameDispatcher.AddEventListener(GameEvent.CARRER_SET_UPDATE, UpdateViewer);
        GameDispatcher.AddEventListener(GameEvent.SYSTEM_BUFF_LIST_UPDATE, OnBuffListChange);
        GameDispatcher.AddEventListener(GameEvent.FEATURE_USED_CHANGE, OnRoleDataUpdate);
        GameDispatcher.AddEventListener(GameEvent.ROLE_STAGE_UPDATE, OnStageChange);
        GameDispatcher.AddEventListener(GameEvent.LIMIT_TIME_PAY_DATA_CHANGE, OnLimitTimePayData);
        GameDispatcher.AddEventListener<int>(ShopDataMgr.SHOP_GOODS_UPDATE, OnLimitTimeShopData);
        GameDispatcher.AddEventListener(ShopDataMgr.SHOP_GOODS_ITEM_UPDATE, OnLimitTimeShopData);

        // HideBar(true) resets the flag on each enable, so a hide request made before the panel
        // was disabled does not carry over.
        HideBar(true);
        UpdateViewer();
        OnRoleLvChange();
        OnBuffListChange();
        OnStageChange();
    }

    /// <summary>
    /// Removes exactly the listeners added in OnEnable, using the same generic forms.
    /// </summary>
    void OnDisable()
    {
        GameDispatcher.RemoveEventListener(GameEvent.LOGIN_SUCC, OnEnterGame);
        GameDispatcher.RemoveEventListener<bool>(GameEvent.HIDE_LOGIN_PANEL_BAR, HideBar);
        GameDispatcher.RemoveEventListener(GameEvent.ROLE_LV_CHANGE, OnRoleLvChange);
        GameDispatcher.RemoveEventListener(GameEvent.ROLE_FACADE_CHANGE, UpdateViewer);
        GameDispatcher.RemoveEventListener(GameEvent.CARRER_SWITCH_UPDATE, OnCarrerChange);
        GameDispatcher.RemoveEventListener(GameEvent.ROLE_DATA_UPDATE, OnRoleDataUpdate);
        GameDispatcher.RemoveEventListener(GameEvent.CARRER_SET_UPDATE, UpdateViewer);
        GameDispatcher.RemoveEventListener(GameEvent.FEATURE_USED_CHANGE, OnRoleDataUpdate);
        GameDispatcher.RemoveEventListener(GameEvent.SYSTEM_BUFF_LIST_UPDATE, OnBuffListChange);
        GameDispatcher.RemoveEventListener(GameEvent.ROLE_STAGE_UPDATE, OnStageChange);
        GameDispatcher.RemoveEventListener(GameEvent.LIMIT_TIME_PAY_DATA_CHANGE, OnLimitTimePayData);
        GameDispatcher.RemoveEventListener<int>(ShopDataMgr.SHOP_GOODS_UPDATE, OnLimitTimeShopData);
        GameDispatcher.RemoveEventListener(ShopDataMgr.SHOP_GOODS_ITEM_UPDATE, OnLimitTimeShopData);
    }

    //刷新限时充值数据
    void OnLimitTimePayData()
    {
        // The button needs pay UI enabled and non-empty data from PayController, then also
        // _hideBar and the LIMIT_TIME_PAY level.
        if(ApplicationManager.IsShowPayUI() && !BaseController<PayController>.Instance.isEmptyDuos())
        {
            LimitTimePayBtn.gameObject.SetActiveSelf(_hideBar && CheckLv(OpenLVMgr.LIMIT_TIME_PAY));
        }
        else
        {
            LimitTimePayBtn.gameObject.SetActiveSelf(false);
        }
    }
    //刷新限时商城数据
    void OnLimitTimeShopData(int id)
    {
        // SHOP_GOODS_UPDATE carries a shop id; only an update for the time shop's id refreshes the
        // button.
        if(id == Singleton<ShopDataMgr>.Instance.TimeShopID)
        {
            OnLimitTimeShopData();
        }
    }
    void OnLimitTimeShopData()
    {
        // No level gate here: when the time shop is shown, only _hideBar decides visibility.
        if (Singleton<ShopDataMgr>.Instance.IsShowTimeShop())
        {
            LimitTimeShopBtn.gameObject.SetActiveSelf(_hideBar);
            // The countdown end comes from the time shop's data on each refresh.
            LimitTimeShopItem.endTime = Singleton<ShopDataMgr>.Instance.GetShopData(Singleton<ShopDataMgr>.Instance.TimeShopID).ends;
        }
        else
        {
            LimitTimeShopBtn.gameObject.SetActiveSelf(false);
        }
    }
    /// <summary>
    /// Handles both ROLE_DATA_UPDATE and FEATURE_USED_CHANGE: refreshes the name and the head icon
    /// with its border.
    /// </summary>
    void OnRoleDataUpdate()
    {
        OnNickNameChange();
        roleHeadIcon.SetHeadIcon(Singleton<Global>.Instance.GetMyHeadIconUrl(), Singleton<Global>.Instance.role.feature.border);
    }
    /// <summary>
    /// A career switch reloads the 3D preview and the head icon together.
    /// </summary>
    void OnCarrerChange()
    {
        UpdateViewer();
        roleHeadIcon.SetHeadIcon(Singleton<Global>.Instance.GetMyHeadIconUrl(), Singleton<Global>.Instance.role.feature.border);
    }
    void OnChangeName()
    {
    }
    void OnNickNameChange()
    {
        mRoleIDText.text = Singleton<Global>.Instance.role.name;
    }

    void OnStageChange()
    {
    }

    //测试功能的gm按钮响应
    void OnGMBtnClick()
    {
        // Checked again at click time, so a click arriving after debug mode is turned off does
        // nothing.
        if(ApplicationManager.isDebug)
            BaseController<GameController>.Instance.ShowGMPanel();
    }

    private void OnDebugModeChange()
    {
        mGMBtn.gameObject.SetActive(ApplicationManager.isDebug);
    }

    /// <summary>
    /// Only the two listeners added in Awake are removed here; the OnEnable set is removed by
    /// OnDisable, which Unity calls before OnDestroy.
    /// </summary>
    void OnDestroy()
    {
        GameDispatcher.RemoveEventListener(GameEvent.DEBUG_MODE_CHANGE, OnDebugModeChange);
        GameDispatcher.RemoveEventListener(GameEvent.NICK_NAME_CHANGE, OnNickNameChange);
    }

    void OnOpenQQGroup()
    {
        ApplicationManager.OpenQQ();
    }

    //打开邮件面板
    void OnOpenMailPanel()
    {
        // Opens through an event; whichever listener handles OPEN_MAIL_PANEL shows the panel.
        GameDispatcher.Dispatch(GameEvent.OPEN_MAIL_PANEL);
    }

    //打开公会面板
    void OnGuildBtnClick()
    {
        GameDispatcher.Dispatch(GameEvent.SHOW_GUILD_PANEL);
    }

    //打开阵容面板
    void OnEquipBtnClick()
    {
        BaseController<SlineController>.Instance.ShowSlinePanel();
    }

    //打开体验面板
    void OnTishenClick()
    {
        BaseController<MissionController>.Instance.ShowGrowUpGuidePanel();
    }

    //打开DIY系统面板
    void OnOpenDIYSettingPanel()
    {
        // The DIY button opens the head-icon chooser panel.
        BaseController<RoleController>.Instance.ShowChooseHeadIconPanel();
    }


    void OnSystemBuffClick()
    {
    }

    //首冲奖励
    void OnOpenFirstPayPanel()
    {
        GameDispatcher.Dispatch(GameEvent.OPEN_FIRST_PAY_PANEL);
    }
    //限时充值
    void OnOpenLimitTimePayPanel()
    {
        BaseController<PayController>.Instance.ShowTimeLimitPayPanel();
    }
        //限时购买
    void OnOpenLimitTimeShopPanel()
    {
        BaseController<ShopController>.Instance.ShowTimeShopPanel();
    }

    //打开角色信息
    public void OnOpenRoleInfo()
    {
        BaseController<RoleController>.Instance.ShowMyInfoPanel();
    }

    public void OnOpenGameSettingPanel()
    {
        SingletonMonoBehaviour<UIPanelMgr>.Instance.ShowSettingPanel();
    }

    public void OnOpenNewPlayPanel()
    {
        SingletonMonoBehaviour<UIPanelMgr>.Instance.ShowNewPlayPanel();
    }
    
    //显示排行榜面板
    private void OnShowRankPanel()
    {
        GameDispatcher.Dispatch(GameEvent.SHOW_RANK_PANEL);
    }

    void OnOpenSharePanel()
    {
        BaseController<ShareController>.Instance.ShowSharePanel();
    }

    //打开秘宝屋
    void OnOpenPackPanel()
    {
        GameDispatcher.Dispatch(GameEvent.SHOW_PACK_PANEL);
    }

    //点击选择角色按钮
    private void OnChooseBtnClick()
    {
        BaseController<RoleController>.Instance.ShowChooseCharacterPanel();
    }

    //打开社交面板
    void OnOpenSocialPanel()
    {
        GameDispatcher.Dispatch(GameEvent.OPEN_SOCIAL_PANEL);
    }

    //打开任务界面
    void OnOpenMissionPanel()
    {
        GameDispatcher.Dispatch(GameEvent.OPEN_MISSION_PANEL);        
    }
    void OnOpenActivityPanel()
    {
        GameDispatcher.Dispatch(GameEvent.OPEN_NOTICE_PANEL);
    }
    void OnNotFunction()
    {
        // Used for buttons whose feature is not open yet.
        SingletonMonoBehaviour<TipsManager>.Instance.Tip("此功能暂未开放，敬请期待");
    }

    void OnVipDayAwakeBtnClick()
    {
        BaseController<PartyController>.Instance.OpenVipDayAwakePanel();
    }

    /// <summary>
    /// Runs on LOGIN_SUCC and fills the header, e.g. level 12 → "Lv.12" and the role id after
    /// "ID:", then refreshes the icon and the preview.
    /// </summary>
    void OnEnterGame()
    {
        OnNickNameChange();
        mRoleLvText.text = string.Format("Lv.{0}", Singleton<Global>.Instance.role.lv);
        mRoleIDInfoText.text = string.Format("ID:{0}", Singleton<Global>.Instance.role.id);
        roleHeadIcon.SetHeadIcon(Singleton<Global>.Instance.GetMyHeadIconUrl(), Singleton<Global>.Instance.role.feature.border);
        UpdateViewer();
    }

    void OnRoleLvChange()
    {
        // Guards the role being null when this runs from OnEnable before login data exists.
        if (mRoleLvText != null && Singleton<Global>.Instance.role != null)
        {
            mRoleLvText.text = string.Format("Lv.{0}", Singleton<Global>.Instance.role.lv);
        }
        //显示启动按钮
        HideBar(_hideBar);
    }

    void OnBuffListChange()
    {
        // A null list leaves the table's previous data in place; otherwise the list is copied to
        // an array for the table.
        if (Singleton<SystemBuffDataMgr>.Instance.sysBuffList != null)
        {
            sysBuffList.dataProvider = Singleton<SystemBuffDataMgr>.Instance.sysBuffList.ToArray();
        }
    }

    void OnBtnSigninClick()
    {
        GameDispatcher.Dispatch(GameEvent.OPEN_SIGNIN_PANEL);
    }

    public void OnStartGame()
    {
        // When the box tip applies, the player is asked first and this call returns;
        // OnStartGameConfirm then repeats the same map choice on OK.
        if(BaseController<BoxController>.Instance.CheckOpenTip())
        {
            GameUI.Alert("当前宝箱位已满，进入游戏本局不会获得宝箱，是否继续", "提示", UIAlert.OK | UIAlert.CANCEL, OnStartGameConfirm, "确定", "取消", null, true);
            return;
        }
        // Roles at or above the ALLY level go to the normal map; lower roles go to the new-player
        // map.
        if (Singleton<Global>.Instance.role.lv >= OpenLVMgr.ALLY)
        {
            EnterGame((int)SceneDataManager.NORMAL_FIGHT_MAP);
        }
        else
        {
            EnterGame((int)SceneDataManager.NEW_PLAYER_FIGHT_MAP);
        }
    }

    private void OnStartGameConfirm(int flag, object args)
    {
        // Cancel or any other flag does nothing.
        if(flag == UIAlert.OK)
        {
            if (Singleton<Global>.Instance.role.lv >= OpenLVMgr.ALLY)
            {
                EnterGame((int)SceneDataManager.NORMAL_FIGHT_MAP);
            }
            else
            {
                EnterGame((int)SceneDataManager.NEW_PLAYER_FIGHT_MAP);
            }
        }
    }

    //显示队伍面板
    private void OnShowTeamPanel()
    {
        BaseController<RaceController>.Instance.ShowRacePanel();
    }

    //显示主题房间面板
    private void OnShowPrivateRoomPanel()
    {
        // Same box check as OnStartGame; on OK the confirm callback opens the team panel with the
        // normal fight map.
        if(BaseController<BoxController>.Instance.CheckOpenTip())
        {
            GameUI.Alert("当前宝箱位已满，进入游戏本局不会获得宝箱，是否继续", "提示", UIAlert.OK | UIAlert.CANCEL, OnShowPrivateRoomPanelConfirm, "确定", "取消", null, true);
            return;
        }
        BaseController<TeamController>.Instance.ShowTeamPanel(SceneDataManager.NORMAL_FIGHT_MAP);
    }

    private void OnShowPrivateRoomPanelConfirm(int flag, object args)
    {
        if(flag == UIAlert.OK)
        {
            BaseController<TeamController>.Instance.ShowTeamPanel(SceneDataManager.NORMAL_FIGHT_MAP);
        }
    }

    private void OnFightGame()
    {
        // Starts a team-fight map login with the same flags as EnterGame.
        BaseController<LoginController>.Instance.LoginWithStartGame(SceneDataManager.TEAM_FIGHT_MAP, true, matchMap: true);
    }

    private void EnterGame(int mapId)
    {
        // The map id is cast to uint for LoginWithStartGame; the flags are the same for every map.
        BaseController<LoginController>.Instance.LoginWithStartGame((uint)mapId, true, matchMap: true);
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // The login scene is shown together with the panel and hidden again in CloseUI.
        BaseController<LoginController>.Instance.loginScene.SetActiveSelf(true);
    }

    public override void CloseUI(bool playSound = false)
    {
        // The base class always gets false, whatever playSound was passed in.
        base.CloseUI(false);
        if (mShowCarViewer != null)
        {
            // Released and then set to null, so the next UpdateViewer creates a new unit instead
            // of updating a released one.
            mShowCarViewer.Release(true);
            mShowCarViewer = null;
        }
        BaseController<LoginController>.Instance.loginScene.SetActiveSelf(false);
    }
}

/*
 * Drives a character-selection screen where a scrolling grid of career configs feeds
 * OnSelectedChangeHandler. That handler sets currentCarrer and currentSkin, then calls UpdateUI,
 * which toggles the unlock, fight and switch controls, loads three skill icons and rebuilds the 3D
 * preview through UpdateViewer. A skin shop panel opens over the same screen, fills its list from
 * the tab bar's selected level and sends each picked skin back into the same preview. The preview
 * unit is created lazily, rendered into mShowCarImage, turned by dragging and released in CloseUI.
 * currentCarrer, currentSkin and the tab index are shared state read by GetSkinResource,
 * LoadShowEffects and OnLoadedHandler, so they must be set before the viewer refreshes.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIChooseCharacterPanel : BaseUI
{

    /// <summary>
    /// Career grid whose selection drives the panel through OnSelectedChangeHandler; ShowUI fills
    /// it and CloseUI empties it and resets its selection to -1.
    /// </summary>
    GUIDataGridII ScrollView;
    public RawImage mShowCarImage;
    /// <summary>
    /// Preview unit created on the first UpdateViewer call and released and set to null in CloseUI;
    /// OnDragUpdate and OnLoadedHandler check it for null because of that.
    /// </summary>
    public UIUnitViewer mShowCarViewer;
    /// <summary>
    /// A new model is built on every UpdateViewer call, and each one takes the next id from
    /// UIUnitViewer.VIEW_PLAYER_ID.
    /// </summary>
    UIViewerDataModel mShowCarData;

    GUIIcon CarrNameImg;
    Text SkillTitleText;
    Text SkillInfoText;
    Text SkillTipText;

    Button mSkill1;
    GUIIcon mSkill1Icon;
    UIButtonPressed mSkill1Pressed;

    Button mSkill2;
    GUIIcon mSkill2Icon;
    UIButtonPressed mSkill2Pressed;

    Button mSkill3;
    GUIIcon mSkill3Icon;
    UIButtonPressed mSkill3Pressed;

    Image mChangeSkillTimeBar;

    GameObject mSkillInfoItem;

    Button mUnlocktButton;
    Button mFightButton;
    Image mFightImg;

    GameObject mUnlockItem;

    UICoinItem mCoinItem;

    /// <summary>
    /// Career currently shown; it stays null until the grid first selects, and UpdateUI returns
    /// early while it is null.
    /// </summary>
    ConfigCarrerData currentCarrer;

    GUIDataTable mCondition;

    Button mSkinShopButton;
    GameObject mSkinShopPanel;

    GUIDataGridII mSkinShopList;

    Text mSkinDescText;
    Text mSkinNameText;

    GUITabBar mSkinShopTabBar;

    /// <summary>
    /// Root of the normal screen, hidden while the skin shop panel is open and shown again by
    /// CloseSkinShopPanel.
    /// </summary>
    GameObject mHiddenRoot;

    /// <summary>
    /// Buffer reused on every tab change; the config manager fills it for the chosen level and the
    /// empty placeholder is appended after each fill.
    /// </summary>
    List<ConfigRoleSkin> shopSkins;

    /// <summary>
    /// Placeholder skin shared by every rebuild; its lv is set only once, from the tab that was
    /// selected when it was first created.
    /// </summary>
    ConfigRoleSkin emptySkin;

    /// <summary>
    /// Skin shown in the preview; id 0 marks the default skin, and the model resource then comes
    /// from the career config instead of the skin id.
    /// </summary>
    ConfigRoleSkin currentSkin;

    UISkinFragmentBar skinFragmentsBar;

    /// <summary>
    /// Skill ids read from currentCarrer.skillDic[1] in UpdateUI and shown by the three skill
    /// buttons.
    /// </summary>
    int defaultSkill;
    int secondSkill;
    int speedUpSkill;

    /// <summary>
    /// Resolves named children through PropsProxy and wires every handler; GUIIcon, Dragger,
    /// UIButtonPressed and the coin and fragment bars are added as components here at runtime.
    /// </summary>
    void Awake()
    {
        shopSkins = new List<ConfigRoleSkin>();
        var mProsProxy = GetComponent<PropsProxy>();
        ScrollView = mProsProxy.Get<GUIDataGridII>("ScrollView");
        ScrollView.tableItemRenderer = typeof(UIChooseCharacterItem);
        ScrollView.selectedChangeHandler = OnSelectedChangeHandler;
        mShowCarImage = mProsProxy.Get<RawImage>("ShowCar");
        // Raycasts are turned on so the raw image receives the pointer drags that the added
        // Dragger reports to OnDragUpdate.
        mShowCarImage.raycastTarget = true;
        var dragger = mShowCarImage.gameObject.AddComponent<Dragger>();
        dragger.onDragUpdate = OnDragUpdate;
        CarrNameImg = mProsProxy.GetGameObject("CarrNameImg").AddComponent<GUIIcon>();
        SkillTitleText = mProsProxy.Get<Text>("SkillTitleText");
        SkillInfoText = mProsProxy.Get<Text>("SkillInfoText");
        SkillTipText = mProsProxy.Get<Text>("SkillTipText");
        mSkillInfoItem = mProsProxy.GetGameObject("SkillInfoItem");
        mSkinShopList = mProsProxy.Get<GUIDataGridII>("ShopSkinsList");
        mSkinShopList.tableItemRenderer = typeof(UISkinShopItem);
        mSkinShopList.selectedChangeHandler = OnSkinSelectedChange;
        mSkinShopList.beforeItemClickHandler = OnCheckItemClickHandler;
        mSkinShopTabBar = mProsProxy.Get<GUITabBar>("tabBar");
        mSkinShopTabBar.tabButtonCanSelected = OnTabButtonCanSelected;
        mSkinShopTabBar.buttonSelectedChange = OnSkinShopTabBarChange;
        mSkinDescText = mProsProxy.Get<Text>("SkinDesc");

        mSkinNameText = mProsProxy.Get<Text>("SkinName");

        mSkinShopButton = mProsProxy.Get<Button>("SkinShopButton");
        mSkinShopPanel = mProsProxy.GetGameObject("UISkinShopPanel");
        mHiddenRoot = mProsProxy.GetGameObject("HiddenShowUI");
        mSkinShopButton.AddListener(OnOpenSkinShopPanel);

        // Registers the shop button's first child as the marker for this hot-point key pair; the
        // callback deactivates that same key pair.
        Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.ACTIVE_SKIN, HotPointMgr.ACTIVE_SKIN_SHOP_BUTTON, mSkinShopButton.transform.GetChild(0).gameObject, mSkinShopButton, delegate ()
        {
            Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.ACTIVE_SKIN, HotPointMgr.ACTIVE_SKIN_SHOP_BUTTON);
        });
        var CloseSkinShopBtn = mProsProxy.Get<Button>("CloseSkinShopBtn");
        CloseSkinShopBtn.AddListener(CloseSkinShopPanel);

        var mLeftBtn = mProsProxy.Get<Button>("LeftArrow");
        var mRightBtn = mProsProxy.Get<Button>("RightArrow");
        mLeftBtn.AddListener(OnChangeCarrerLeft);
        mRightBtn.AddListener(OnChangeCarrerRight);

        mSkill1 = mProsProxy.Get<Button>("Btn_skill1");
        mSkill1Icon = mSkill1.gameObject.AddComponent<GUIIcon>();
        mSkill1Pressed = mSkill1.gameObject.AddComponent<UIButtonPressed>();
        // Skill info is driven by pointer down rather than click; Update then hides the info box
        // once no skill button reports being pressed.
        EventTriggerListener.Get(mSkill1.gameObject).OnPointerDownHandler += OnSkill1;

        mSkill2 = mProsProxy.Get<Button>("Btn_skill2");
        mSkill2Icon = mSkill2.gameObject.AddComponent<GUIIcon>();
        mSkill2Pressed = mSkill2.gameObject.AddComponent<UIButtonPressed>();
        EventTriggerListener.Get(mSkill2.gameObject).OnPointerDownHandler += OnSkill2;

        mSkill3 = mProsProxy.Get<Button>("Btn_skill3");
        mSkill3Icon = mSkill3.gameObject.AddComponent<GUIIcon>();
        mSkill3Pressed = mSkill3.gameObject.AddComponent<UIButtonPressed>();
        EventTriggerListener.Get(mSkill3.gameObject).OnPointerDownHandler += OnSkill3;

        mUnlockItem = mProsProxy.GetGameObject("UnlockItem");
        mFightImg = mProsProxy.Get<Image>("FightImg");
        mFightButton = mProsProxy.Get<Button>("FightButton");
        mFightButton.AddListener(OnFightBtnClick);
        mUnlocktButton = mProsProxy.Get<Button>("UnlocktButton");
        mUnlocktButton.AddListener(OnUnlickBtnClick);

        mCoinItem = mProsProxy.GetGameObject("CoinItem").AddComponent<UICoinItem>();
        skinFragmentsBar = mProsProxy.GetGameObject("SkinFragmentsBar").AddComponent<UISkinFragmentBar>();

        mCondition = mProsProxy.Get<GUIDataTable>("Condition");
        mCondition.tableItemRenderer = typeof(UIChooseConditionItem);
    }

    /// <summary>
    /// Handlers are attached only while the panel is enabled, and both career events lead to the
    /// same UpdateUI refresh.
    /// </summary>
    void OnEnable()
    {
        GameDispatcher.AddEventListener("CARRER_SWITCH_UPDATE", OnCarrerSwitchUpdate);
        GameDispatcher.AddEventListener("CARRER_SET_UPDATE", OnCarrerSwitchUpdate);
        GameDispatcher.AddEventListener<ConfigRoleSkin>("ON_USE_SKIN", OnUseSkin);
    }
    void OnDisable()
    {
        GameDispatcher.RemoveEventListener("CARRER_SWITCH_UPDATE", OnCarrerSwitchUpdate);
        GameDispatcher.RemoveEventListener("CARRER_SET_UPDATE", OnCarrerSwitchUpdate);
        GameDispatcher.RemoveEventListener<ConfigRoleSkin>("ON_USE_SKIN", OnUseSkin);
    }

    //收到服务器考试更改皮肤
    void OnUseSkin(ConfigRoleSkin skin)
    {
        // Selects the entry in the skin list that is the same object as the used skin; with no
        // data, or when the skin is not in the list, the selection is left unchanged.
        if (mSkinShopList.dataProvider != null)
        {
            for (int i = 0; i < mSkinShopList.dataProvider.Length; i++)
            {
                if (mSkinShopList.dataProvider[i] == skin)
                {
                    this.mSkinShopList.selectIndex = i;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Tab indices above 1 are refused with a tip, so only tabs 0 and 1 (skin levels 1 and 2) can
    /// be selected.
    /// </summary>
    bool OnTabButtonCanSelected(int index)
    {
        if (index > 1)// 战纹暂不可选
        {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("暂未开放");
        }

        return index > 1 ? false : true;
    }

    void OnSkinSelectedChange(object obj)
    {

        // Id 0 is the default skin, which hides the description box; any other skin shows its
        // description and name.
        this.currentSkin = obj as ConfigRoleSkin;

        //当选择到了默认皮肤时
        if (this.currentSkin.id == 0)
        {
            GameUtility.SetActiveSelf(mSkinDescText.transform.parent.gameObject, false);
        }
        else
        {
            GameUtility.SetActiveSelf(mSkinDescText.transform.parent.gameObject, true);
            this.mSkinDescText.text = this.currentSkin.desc;
            // Group 1 names are shown as plain text; names in every other group are colored
            // through HtmlUtil.
            if (currentSkin.group == 1)
            {
                this.mSkinNameText.text = this.currentSkin.name;
            }
            else
            {
                this.mSkinNameText.text = HtmlUtil.Color(this.currentSkin.name, "#91f37f");
            }
        }

        UpdateViewer();

        // Hides the second child of the selected tab button, the same marker
        // OnSkinShopTabBarChange may switch on for the other tab.
        GameUtility.SetActiveSelf(mSkinShopTabBar.buttonGroups[mSkinShopTabBar.selectedIndex].transform.GetChild(1).gameObject, false);
    }

    /// <summary>
    /// Returning false blocks the click, so the empty placeholder cell can't become the selection;
    /// null or non-skin data is let through.
    /// </summary>
    bool OnCheckItemClickHandler(object _data)
    {
        var data = _data as ConfigRoleSkin;
        if (data != null && data.empty)
        {
            return false;
        }
        return true;

    }

    /// <summary>
    /// Rebuilds the skin list for the selected tab, where tab index i maps to skin level i+1; with
    /// no tab selected (-1), currentSkin falls back to level 1.
    /// </summary>
    void OnSkinShopTabBarChange()
    {
        if (this.mSkinShopTabBar.selectedIndex == -1)
        {
            this.currentSkin = Singleton<RoleDataMgr>.Instance.GetCurrentCarrerSkin((int)this.currentCarrer.id, 1);
        }
        else
        {
            this.currentSkin = Singleton<RoleDataMgr>.Instance.GetCurrentCarrerSkin((int)this.currentCarrer.id, this.mSkinShopTabBar.selectedIndex + 1);
        }

        // A marker on a tab other than the current one is switched on when that level has skins
        // that can be activated; it is never switched off here.
        if (this.mSkinShopTabBar.selectedIndex != 0 && Singleton<SceneConfigMgr>.Instance.HasCanActiveSkin(currentSkin.carrer, 1))
        {
            GameUtility.SetActiveSelf(this.mSkinShopTabBar.buttonGroups[0].transform.GetChild(1).gameObject, true);
        }


        if (this.mSkinShopTabBar.selectedIndex != 1 && Singleton<SceneConfigMgr>.Instance.HasCanActiveSkin(currentSkin.carrer, 2))
        {
            GameUtility.SetActiveSelf(this.mSkinShopTabBar.buttonGroups[1].transform.GetChild(1).gameObject, true);
        }

        // With no tab selected, selectedIndex + 1 passes level 0 here, unlike the level-1 fallback
        // used for currentSkin above.
        Singleton<SceneConfigMgr>.Instance.GetRoleSkinsByCarrerLv(shopSkins, (int)this.currentCarrer.id, this.mSkinShopTabBar.selectedIndex + 1);

        //手动加一个空的皮肤,用于显示需要显示的空白格子
        if (emptySkin == null)
        {
            emptySkin = new ConfigRoleSkin();
            emptySkin.empty = true;
            emptySkin.lv = this.mSkinShopTabBar.selectedIndex + 1;
        }

        // Appended last so the placeholder shows as a trailing blank cell after the real skins.
        shopSkins.Add(emptySkin);



        this.mSkinShopList.dataProvider = shopSkins.ToArray();

        // Matches on both id and lv, so a default skin with id 0 and lv 2 only selects the entry
        // with id 0 and lv 2; if nothing matches, selectIndex is not set here.
        for (int i = 0; i < shopSkins.Count; i++)
        {
            if (shopSkins[i].id == this.currentSkin.id && currentSkin.lv == shopSkins[i].lv)
            {
                this.mSkinShopList.selectIndex = i;
                break;
            }
        }



    }

    void OnCarrerSwitchUpdate()
    {
        this.UpdateUI();
    }

    /// <summary>
    /// Asks the shop controller for the owned skin list, swaps the visible roots, and builds the
    /// tab's list at once from the data already held locally.
    /// </summary>
    void OnOpenSkinShopPanel()
    {
        BaseController<ShopController>.Instance.RequestMySkinList();
        GameUtility.SetActiveSelf(mHiddenRoot, false);
        GameUtility.SetActiveSelf(mSkinShopPanel, true);
        this.OnSkinShopTabBarChange();

    }

    /// <summary>
    /// Restores the normal screen and resets currentSkin to the career's level-1 skin before
    /// refreshing, so a skin browsed in the shop is not kept in the preview.
    /// </summary>
    public void CloseSkinShopPanel()
    {
        GameUtility.SetActiveSelf(mHiddenRoot, true);
        GameUtility.SetActiveSelf(mSkinShopPanel, false);
        this.currentSkin = Singleton<RoleDataMgr>.Instance.GetCurrentCarrerSkin((int)this.currentCarrer.id, 1);
        UpdateViewer();
    }

    void OnChangeCarrerLeft()
    {
        // Stops at the first career; index 0 does not move further left.
        if (ScrollView.selectIndex > 0)
        {
            ScrollView.selectIndex--;
        }
    }

    void OnChangeCarrerRight()
    {
        // Stops at the last career; with 4 careers, index 3 no longer advances, and a grid with no
        // data is ignored.
        if (ScrollView.dataProvider != null && ScrollView.selectIndex < ScrollView.dataProvider.Length - 1)
        {
            ScrollView.selectIndex++;
        }
    }

    void OnFightBtnClick()
    {
        // A switch is requested only when the shown career differs from the role's current one;
        // the panel redraws when a CARRER_SWITCH_UPDATE event arrives.
        if (currentCarrer.id != Singleton<Global>.Instance.role.carrer)
        {
            BaseController<RoleController>.Instance.RequestCarrerSwitch(currentCarrer.id);
        }
    }

    /// <summary>
    /// The first field of the first parsed coins condition picks the path: 102 only shows a tip,
    /// 103 opens the pay panel unless pay UI is turned off, and any other code or an empty coins
    /// string requests the unlock.
    /// </summary>
    void OnUnlickBtnClick()
    {
        if (!string.IsNullOrEmpty(currentCarrer.coins))
        {
            var coins = ConditionUtil.ParseCondition(currentCarrer.coins);
            
            if (int.Parse(coins[0][0]) == 102)
            {
                SingletonMonoBehaviour<TipsManager>.Instance.Tip(LanguageMgr.Get("参与活动获得"));
                return;
            }
            else if(int.Parse(coins[0][0]) == 103)
            {
                if (!ApplicationManager.IsShowPayUI())
                {
                    return;
                }
                BaseController<PayController>.Instance.ShowPayPanel(0);
                return;

            }
        }
        
        BaseController<RoleController>.Instance.RequestCarrerSet(currentCarrer.id);
        
    }

    /// <summary>
    /// Button 1 shows skillDic[1][2], button 2 shows [1][1] and button 3 shows [1][0], matching the
    /// assignments in UpdateUI.
    /// </summary>
    void OnSkill1(GameObject go) =>  ShowSkillInfo(defaultSkill);

    void OnSkill2(GameObject go) => ShowSkillInfo(secondSkill);

    void OnSkill3(GameObject go) => ShowSkillInfo(speedUpSkill);

    /// <summary>
    /// currentSkin is chosen for the new career at the tab's level, or level 1 with no tab, before
    /// UpdateUI, so the preview uses it; the skin list is rebuilt only while the shop panel is
    /// open.
    /// </summary>
    void OnSelectedChangeHandler(object data)
    {
        currentCarrer = data as ConfigCarrerData;
        if (this.mSkinShopTabBar.selectedIndex == -1)
        {
            this.currentSkin = Singleton<RoleDataMgr>.Instance.GetCurrentCarrerSkin((int)this.currentCarrer.id, 1);
        }
        else
        {
            this.currentSkin = Singleton<RoleDataMgr>.Instance.GetCurrentCarrerSkin((int)this.currentCarrer.id, this.mSkinShopTabBar.selectedIndex + 1);
        }

        UpdateUI();

        if (mSkinShopPanel.gameObject.activeSelf)
        {
            OnSkinShopTabBarChange();
        }
    }

    /// <summary>
    /// Sets one of three button states: a locked career shows the unlock item and its condition
    /// table, the career in use shows the fight image, and any other career shows the fight button.
    /// </summary>
    void UpdateUI()
    {
        if (currentCarrer == null)
        {
            return;
        }

        if (Singleton<RoleDataMgr>.Instance.IsLockCarrer(currentCarrer.id))
        {
            GameUtility.SetActive(mFightImg.gameObject, false);
            GameUtility.SetActive(mFightButton.gameObject, false);
            GameUtility.SetActive(mUnlockItem, true);
            // When coins is empty, mCondition.dataProvider is not reassigned and keeps whatever it
            // held before.
            if (!string.IsNullOrEmpty(currentCarrer.coins))
            {
                var coins = ConditionUtil.ParseCondition(currentCarrer.coins);
                mCondition.dataProvider = coins.ToArray();
            }
        }
        else if (Singleton<RoleDataMgr>.Instance.IsFightCarrer(currentCarrer.id))
        {
            GameUtility.SetActive(mFightImg.gameObject, true);
            GameUtility.SetActive(mFightButton.gameObject, false);
            GameUtility.SetActive(mUnlockItem, false);
        }
        else
        {
            GameUtility.SetActive(mFightImg.gameObject, false);
            GameUtility.SetActive(mFightButton.gameObject, true);
            GameUtility.SetActive(mUnlockItem, false);
        }
        // The preview is refreshed before the skill icons load, so it reflects the currentSkin set
        // by the caller.
        this.UpdateViewer();
        // skillDic[1] must hold at least three ids; index 2 is the default skill and is the one
        // described first.
        defaultSkill = currentCarrer.skillDic[1][2];
        secondSkill = currentCarrer.skillDic[1][1];
        speedUpSkill = currentCarrer.skillDic[1][0];
        string resource = Singleton<SceneConfigMgr>.Instance.GetSkillConfig(defaultSkill).resource;
        mSkill1Icon.Load(AssetBundleURL.GetCarrerSkillIcon(resource));
        resource = Singleton<SceneConfigMgr>.Instance.GetSkillConfig(secondSkill).resource;
        mSkill2Icon.Load(AssetBundleURL.GetCarrerSkillIcon(resource));
        resource = Singleton<SceneConfigMgr>.Instance.GetSkillConfig(speedUpSkill).resource;
        mSkill3Icon.Load(AssetBundleURL.GetCarrerSkillIcon(resource));
        this.ShowSkillInfo(defaultSkill);
    }

    /// <summary>
    /// Fills the title, description and tip texts from the config for the id; called from UpdateUI
    /// and the three pointer-down handlers.
    /// </summary>
    void ShowSkillInfo(int id)
    {
        ConfigSkillData config = Singleton<SceneConfigMgr>.Instance.GetSkillConfig(id);
        SkillTitleText.text = config.name;
        SkillInfoText.text = config.desc;
        SkillTipText.text = config.tip;
    }

    /// <summary>
    /// The non-default skin's id comes first; otherwise the career config resource is used, at the
    /// shop tab's level while the shop is open or at GetLvModel(1) when it is closed; skin id 5
    /// gives "assetbundles/actor/5".
    /// </summary>
    public string GetSkinResource()
    {
        if (this.currentSkin != null && this.currentSkin.id != 0)
        {
            return "assetbundles/actor/" + this.currentSkin.id;
        }
        else
        {
            string resource;
            var carrerConfig = Singleton<SceneConfigMgr>.Instance.GetCarrerConfig(this.currentCarrer.id);
            if (this.mSkinShopPanel.activeSelf)
            {
                resource = carrerConfig.GetResource(this.mSkinShopTabBar.selectedIndex + 1);
            }
            else
            {
                int lv = Singleton<RoleDataMgr>.Instance.GetLvModel(1);
                resource = carrerConfig.GetResource(lv);
            }
            return "assetbundles/actor/" + resource;
        }

    }

    void OnDragUpdate(Vector2 delta)
    {
        if (mShowCarViewer != null)
        {
            // Horizontal drag turns the model: a drag of +10 on x lowers the angle by 10.
            mShowCarViewer.angle -= delta.x;
        }
    }

    /// <summary>
    /// Preloads the display buff's effects, loads the name image, builds a new data model, creates
    /// or updates the viewer, and points the raw image at its render texture.
    /// </summary>
    public void UpdateViewer()
    {
        LoadShowEffects();

        // Shop tabs above 0 load a name image keyed by career and tab, such as "3_1" for career 3
        // on tab 1; otherwise the key is just "3".
        if (mSkinShopPanel.activeSelf && mSkinShopTabBar.selectedIndex > 0)
        {
            CarrNameImg.Load(AssetBundleURL.GetCarrerNameImg(currentCarrer.id + "_" + mSkinShopTabBar.selectedIndex));
        }
        else
        {
            CarrNameImg.Load(AssetBundleURL.GetCarrerNameImg(currentCarrer.id.ToString()));
        }
        mShowCarData = new UIViewerDataModel();
        mShowCarData.id = UIUnitViewer.VIEW_PLAYER_ID++;

        mShowCarData.resource = GetSkinResource();
        mShowCarData.carrer = currentCarrer.id;

        // The first call creates the unit and registers OnLoadedHandler; later calls reuse it and
        // only push the new data model.
        if (mShowCarViewer == null)
        {
            mShowCarViewer = UnitManager.ms_kSig.CreateUnit((uint)UNIT_TYPE.UI_UNIT_VIEWER
                , mShowCarData.id, true) as UIUnitViewer;
            mShowCarViewer.openReflection = true;
            mShowCarViewer.showAnimation = (int)ANIM_STATE.READY;
            mShowCarViewer.OnLoaded = OnLoadedHandler;
            mShowCarViewer.InitDataModel(mShowCarData);
        }
        else
        {
            // Buffs are removed only when the resource path changes, so a refresh on the same
            // model keeps its display buff.
            if (mShowCarViewer.loadResUrl != mShowCarData.resource)
            {
                mShowCarViewer.RemoveBuffs();
            }
            mShowCarViewer.UpdateDataModel(mShowCarData);
        }

        mShowCarViewer.cameraDistPlayer = 2.15f;
        mShowCarViewer.cameraLookAtOffsetFactor = 0.32f;
        mShowCarViewer.UpdateCameraViewPosition();
        // Camera values are set again on every refresh before the 1024x512 render texture is
        // fetched and shown.
        mShowCarImage.texture = mShowCarViewer.GetViewRenderTexture(1024, 512);
    }

    /// <summary>
    /// Picks the resource the same way GetSkinResource does, but as an int, and adds its display
    /// buff when one is configured; a buff id of 0 means none, and int.Parse throws on a
    /// non-numeric resource.
    /// </summary>
    void OnLoadedHandler()
    {
        if (mShowCarViewer != null)
        {
            mShowCarImage.enabled = true;
            int resource = 0;
            if (this.currentSkin != null && this.currentSkin.id != 0)
            {
                resource = this.currentSkin.id;
            }
            else
            {
                var carrerConfig = Singleton<SceneConfigMgr>.Instance.GetCarrerConfig(this.currentCarrer.id);
                if (this.mSkinShopPanel.activeSelf)
                {
                    resource = int.Parse(carrerConfig.GetResource(this.mSkinShopTabBar.selectedIndex + 1));
                }
                else
                {
                    int lv = Singleton<RoleDataMgr>.Instance.GetLvModel(1);
                    resource = int.Parse(carrerConfig.GetResource(lv));
                }
            }



            int buffID = Singleton<SceneConfigMgr>.Instance.GetBuffShowID(resource);
            if (buffID != 0)
            {
                mShowCarViewer.AddBuff(buffID, null, true);
            }
        }
    }

    /// <summary>
    /// Uses the same resource choice as OnLoadedHandler and preloads the effects of that display
    /// buff; if no raw buff is found, nothing is preloaded.
    /// </summary>
    void LoadShowEffects()
    {
        int resource = 0;

        if (this.currentSkin != null && this.currentSkin.id != 0)
        {
            resource = this.currentSkin.id;
        }
        else
        {
            var carrerConfig = Singleton<SceneConfigMgr>.Instance.GetCarrerConfig(this.currentCarrer.id);
            if (this.mSkinShopPanel.activeSelf)
            {
                resource = int.Parse(carrerConfig.GetResource(this.mSkinShopTabBar.selectedIndex + 1));
            }
            else
            {
                int lv = Singleton<RoleDataMgr>.Instance.GetLvModel(1);
                resource = int.Parse(carrerConfig.GetResource(lv));
            }
        }

        int buffID = Singleton<SceneConfigMgr>.Instance.GetBuffShowID(resource);
        Buff buff = Singleton<BuffManager>.Instance.GetRawBuff(buffID);
        if (buff != null)
        {
            buff.PreLoadEffects();
        }
    }

    /// <summary>
    /// Fills the grid with every career config, then selects and scrolls to the role's current
    /// career; if no entry matches, the selection is not set here.
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
        var carrerList = Singleton<SceneConfigMgr>.Instance.GetCarrerConfigList();
        ScrollView.dataProvider = carrerList.ToArray();

        for (int i = 0; i < carrerList.Count; i++)
        {
            if (carrerList[i].id == Singleton<Global>.Instance.role.carrer)
            {
                ScrollView.selectIndex = i;
                ScrollView.GoToItem(i);
            }
        }
    }

    /// <summary>
    /// Releases the preview unit and clears the grid and its selection, so the next ShowUI starts
    /// with a new viewer and fresh data.
    /// </summary>
    public override void CloseUI(bool playSound = false)
    {
        if (mShowCarViewer != null)
        {
            mShowCarViewer.Release(true);
            mShowCarViewer = null;
        }
        ScrollView.dataProvider = null;
        ScrollView.selectIndex = -1;
        base.CloseUI(playSound);
    }

    /// <summary>
    /// Polled every frame: the skill info box stays visible only while one of the skill buttons is
    /// held.
    /// </summary>
    void Update()
    {
        if (mSkill1Pressed.IsPressed()
            || mSkill2Pressed.IsPressed()
            || mSkill3Pressed.IsPressed())
        {
            GameUtility.SetActiveSelf(mSkillInfoItem, true);
        }
        else
        {
            GameUtility.SetActiveSelf(mSkillInfoItem, false);
        }
    }
}

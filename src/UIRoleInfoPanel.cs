/*
 * Shows a player's profile card (name, level, age, guild, city, fans, sex icon, stage badge) and
 * changes its layout depending on whether the viewed role is the local player's own. SetRoleData
 * fills every field, refreshes the follow and block labels, and applies the role's themed
 * background. A nonzero theme is loaded from an asset bundle and finished in
 * DownLoadThemeComplete. currentInfoBGFeatureID, mCurrentBG and mDefaultBG keep the background,
 * the text colour and the star row in step. Social, role-data and feature events reach the panel
 * only while it is enabled.
 */
using Game;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class UIRoleInfoPanel : BaseUI
{
    /// <summary>
    /// 细节
    /// </summary>
    #region Field

    public UIHeadIcon mIcon;
    public GUIChangeSpriteImage mSexIcon;
    public Text mRoleNameText;
    public Text mRoleLvText;
    public Text mRoleOldText;
    public Text mRoleGroupText;
    public Text mRoleIDText;
    public Text mPosText;
    public Text mFansText;
    public Text mOppoText;
    public Button mFoucsBtn;
    public Button mChatBtn;
    private Text mFoucsBtnText;
    private Text mBlackBtnText;
    public Button mBlackBtn;
    public Button mHeadIconBtn;
    public Button mNoteNameBtn;//备注话的打开按钮
    private GameObject mNoteNameItem;
    private Text mNoteRoleNameText;
    private InputField mNoteNameInputField;
    private Button mNoteOKBtn;

    /// <summary>
    /// 玩家数据
    /// </summary>
    private p_role_view mRole;
    private bool mNoteNameChange;//是否修改了备注名字

    /// <summary>
    /// 默认细节
    /// </summary>
    private GameObject mDefaultBG;
    /// <summary>
    /// Colour of the first theme Text, captured in Awake; it is put back on every theme text when
    /// the feature id returns to 0.
    /// </summary>
    private Color mDefaultThemeColor;
    /// <summary>
    /// 当前细节
    /// </summary>
    private GameObject mCurrentBG;
    private GameObject container;
    private Text[] themeTexts;


    /// <summary>
    /// Feature id of the applied background. It starts at 0, so a first ChangeThemeSkin call with
    /// id 0 does nothing and the scene's default background stays as it is.
    /// </summary>
    private int currentInfoBGFeatureID;
    /// <summary>
    /// Set on each themed request; when true the panel stays hidden until the bundle callback shows
    /// it again.
    /// </summary>
    private bool loadedShow;


    private GameObject BtnGroup;
    private GameObject HeadChangeIcon;
    private Text TitleText;

    private UIStageSmallItem stageSmallItem;
    private Button StageBtn;

    #endregion

    #region Mono




    /// <summary>
    /// Finds every widget by name through PropsProxy and wires the handlers; SetRoleData depends on
    /// these references. The head icon and the stage badge get their behaviour components added
    /// here.
    /// </summary>
    private void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;
        var p = gameObject.GetComponent<PropsProxy>();
        mIcon = p.GetGameObject("HeadIcon").AddComponent<UIHeadIcon>();
        mSexIcon = p.Get<GUIChangeSpriteImage>("SexIcon");
        this.BtnGroup = p.GetGameObject("BtnGroup");
        this.HeadChangeIcon = p.GetGameObject("HeadChangeIcon"); 
        mRoleNameText = p.Get<Text>("RoleNameText");
        mRoleLvText = p.Get<Text>("RoleLvText ");
        mRoleOldText = p.Get<Text>("RoleOldText");
        mRoleGroupText = p.Get<Text>("RoleGroupText");
        mRoleIDText = p.Get<Text>("RoleIDText");
        mPosText = p.Get<Text>("PosText");
        mFansText = p.Get<Text>("FansText");
        mOppoText = p.Get<Text>("OppoText");
        this.TitleText = p.Get<Text>("TitleText");

        mFoucsBtn = p.Get<Button>("FoucsBtn");
        mFoucsBtnText = mFoucsBtn.GetComponentInChildren<Text>();
        mBlackBtn = p.Get<Button>("BlackBtn");
        mBlackBtnText = mBlackBtn.GetComponentInChildren<Text>();
        mChatBtn = p.Get<Button>("ChatBtn");
        StageBtn = p.Get<Button>("StageBtn");
        stageSmallItem = p.GetGameObject("UIStageSmallItem").AddComponent<UIStageSmallItem>();

        mFoucsBtn.AddListener(OnFoucsBtnClick);
        mBlackBtn.AddListener(OnBlackBtnClick);
        mChatBtn.AddListener(OnChatBtnClick);
        StageBtn.AddListener(OnStageBtnClick);

        mHeadIconBtn = p.Get<Button>("HeadIconButton");
        mNoteNameBtn = p.Get<Button>("NoteNameBtn");
        mHeadIconBtn.AddListener(OnHeadIconClick);
        mNoteNameBtn.AddListener(OnNoteNameBtnClick);//点击修改备注事件注册

        mNoteNameItem = p.GetGameObject("NoteNameItem");
        mNoteRoleNameText = p.Get<Text>("NoteRoleNameText");
        mNoteNameInputField = p.Get<InputField>("NoteNameInputField");
        mNoteNameInputField.onValidateInput += GameUtility.OnNoteNameInput;
        mNoteOKBtn = p.Get<Button>("NoteOKBtn");
        mNoteOKBtn.AddListener(OnOtherNoteOKClick);   


        mDefaultBG = p.GetGameObject("InfoBG_0");
        container = mDefaultBG.transform.parent.gameObject;
        GameObject logicContent = p.GetGameObject("LogicContent");
        // Passing true also collects texts under inactive objects, so they are themed too. Reading
        // [0] needs at least one Text under LogicContent.
        themeTexts = logicContent.GetComponentsInChildren<Text>(true);
        mDefaultThemeColor = themeTexts[0].color;
    }

    /// <summary>
    /// Id 0 restores the default colour and background. Any other id sets every theme text to the
    /// config's theme_color and starts loading that id's background prefab. Passing the current id
    /// does nothing, which is why SetRoleData calls ChangeSkinLogic itself afterwards.
    /// </summary>
    public void ChangeThemeSkin(int id,bool showLoading=true,bool loadedShow=false)
    {
        if (this.currentInfoBGFeatureID != id)
        {
            currentInfoBGFeatureID = id;
            ConfigFeatureData cfgFeatureData = null;
            if (id != 0)
            {
                cfgFeatureData = Singleton<FeatureDataMgr>.Instance.GetFeatureConfigByID(id);
            }
            for (int i = 0; i < themeTexts.Length; i++)
            {
                if (id==0)
                {
                    themeTexts[i].color = mDefaultThemeColor;
                }
                else
                {
                    themeTexts[i].color = ColorUtil.HexToColor(cfgFeatureData.theme_color);
                }
            }

            // The old custom background is removed before either branch runs. During a download
            // only mDefaultBG is left, and it may be inactive.
            if (mCurrentBG!=null)
            {
                GameUtility.Destroy(mCurrentBG);
                mCurrentBG = null;
            }
            if (id==0)
            {
                GameUtility.SetActiveSelf(mDefaultBG, true);
            }
            else
            {
                this.loadedShow = loadedShow;
                if (loadedShow)
                {
                    // Deactivating the panel runs OnDisable, so the event listeners stay off until
                    // DownLoadThemeComplete activates it again.
                    GameUtility.SetActiveSelf(this.gameObject, false);
                }

                if (showLoading)
                {
                    GameUI.ShowWaitLoading("正在加载UI资源");
                }
                SingletonMonoBehaviour<AssetLoaderMgr>.Instance.LoadAssetBundle(AssetBundleURL.GetInfoBGPrefab(cfgFeatureData.id.ToString()), DownLoadThemeComplete, null);
            }
        }
    }

    /// <summary>
    /// Hides the wait overlay even if none was shown and brings the panel back if ChangeThemeSkin
    /// hid it. It then uses the loaded prefab as mCurrentBG, or falls back to the default
    /// background on failure, and refreshes the stars for whichever background is now active.
    /// </summary>
    private void DownLoadThemeComplete(bool succ, object userData, AssetBundleLoadOperation op)
    {
        GameUI.HideWaitLoading();
        if (this.loadedShow && this.gameObject.activeSelf==false)
        {
            GameUtility.SetActiveSelf(this.gameObject, true);
        }
        if (succ)
        {
            AssetBundleLoadAssetOperationFull full = op as AssetBundleLoadAssetOperationFull;
            GameObject prefab = full.GetAsset<GameObject>();
            this.mCurrentBG = UnityEngine.Object.Instantiate(prefab);
            GameUtility.AddChild(this.container, this.mCurrentBG, true);
            RectTransform rectTransform = this.mCurrentBG.GetComponent<RectTransform>();
            // Zeroing the anchored position puts the prefab at the container's origin; being first
            // among siblings makes it draw behind the other children.
            rectTransform.anchoredPosition3D = new Vector3(0f, 0f, 0f);
            rectTransform.SetAsFirstSibling();
            GameUtility.SetActiveSelf(mDefaultBG, false);
        }
        else
        {
            GameUtility.SetActiveSelf(mDefaultBG, true);
        }

        ChangeSkinLogic();
    }


    /// <summary>
    /// Shows StageBtnBg only on the own card and lights the StarBgGroup stars from the viewed
    /// role's stage. It returns early when neither background is present, such as mid-download
    /// after the old one was removed. It needs mRole to be set and a StarBgGroup child in the
    /// active background.
    /// </summary>
    private void ChangeSkinLogic()
    {
        GameObject currentActiveGO;
        if (mDefaultBG.activeSelf)
        {
            currentActiveGO = mDefaultBG;
        }
        else
        {
            currentActiveGO = mCurrentBG;
        }
        if (currentActiveGO == null)
        {
            return;
        }
        Transform stageRoot = currentActiveGO.transform.FindChild("StageBtnBg");
        if (stageRoot!=null)
        {
            GameUtility.SetActiveSelf(stageRoot.gameObject, mRole.id == Singleton<Global>.Instance.role.id);
        }
        
        GameObject starRoot = currentActiveGO.transform.FindChild("StarBgGroup").gameObject;//星星背景组件
        List<Image> starImageList = new List<Image>();
        for (int i = 0; i < starRoot.transform.childCount; i++)
        {
            starImageList.Add(starRoot.transform.GetChild(i).GetComponent<Image>());
        }

        ConfigStageData cfgStageData;
        cfgStageData = Singleton<StageDataMgr>.Instance.GetStage(mRole.stage_lv);
        for (int i = 0; i < starImageList.Count; i++)
        {
            // A star is lit when its index is below xp - 1 and xp is at most 6. For example, xp 4
            // lights stars 0, 1 and 2, while xp 1 or xp 7 lights none.
            starImageList[i].enabled = (i < cfgStageData.xp - 1) && cfgStageData.xp <= 6;
        }
    }

    private void OnEnable()
    {
        GameDispatcher.AddEventListener("SOCIAL_STATE_UPDATE", OnSocialStateUpdate);
        GameDispatcher.AddEventListener("ROLE_DATA_UPDATE", OnRoleDataUpdate);
        GameDispatcher.AddEventListener("FEATURE_USED_CHANGE", this.OnFeatureUsedUpdate);
    }

    private void OnDisable()
    {
        GameDispatcher.RemoveEventListener("SOCIAL_STATE_UPDATE", OnSocialStateUpdate);
        GameDispatcher.RemoveEventListener("ROLE_DATA_UPDATE", OnRoleDataUpdate);
        GameDispatcher.RemoveEventListener("FEATURE_USED_CHANGE", this.OnFeatureUsedUpdate);
    }

    /// <summary>
    /// Reapplies the local player's head border and theme only when the viewed role is the own one
    /// or no role is set. The theme is applied without the loading overlay and without hiding the
    /// panel.
    /// </summary>
    private void OnFeatureUsedUpdate()
    {
        if (mRole != null && mRole.id != Global.Instance.role.id)
        {
            return;
        }
        mIcon.SetHeadIcon(Global.Instance.GetMyHeadIconUrl(), Global.Instance.role.feature.border);

        this.ChangeThemeSkin(Global.Instance.role.feature.ui,false,false);
    }

    /// <summary>
    /// Any role data change rebuilds the card through RoleController once a role has been shown.
    /// </summary>
    private void OnRoleDataUpdate()
    {
        if (mRole!=null)
        {
            RoleController.Instance.ShowMyInfoPanel();
        }
    }


    /// <summary>
    /// For another player, sets the follow and block labels from SocialDataMgr and shows the note
    /// button only when that role is followed. On the own card the note button is always shown and
    /// the labels are left alone. It needs mRole, which SetRoleData sets before calling it.
    /// </summary>
    private void OnSocialStateUpdate()
    {
        if (mRole.id != Global.Instance.role.id)
        {
            if (Singleton<SocialDataMgr>.Instance.IsAttention(mRole.id))
            {
                mFoucsBtnText.text = "取消关注";
                GameUtility.SetActiveSelf(mNoteNameBtn.gameObject, true);
            }
            else
            {
                mFoucsBtnText.text = "关注";
                GameUtility.SetActiveSelf(mNoteNameBtn.gameObject, false);
            }
            if (Singleton<SocialDataMgr>.Instance.IsBlack(mRole.id))
            {
                mBlackBtnText.text = "取消屏蔽";
            }
            else
            {
                mBlackBtnText.text = "屏蔽";
            }
        }
        else
        {
            GameUtility.SetActiveSelf(mNoteNameBtn.gameObject, true);
        }
    }

  
    private void OnHeadIconClick()
    {
        RoleController.Instance.ShowChooseHeadIconPanel();
    }

    /// <summary>
    /// The own card opens the rename panel; another player's card opens the inline note editor.
    /// </summary>
    private void OnNoteNameBtnClick()
    {
        if (mRole.id==Global.Instance.role.id)
        {
            this.OpenNoteNamePanel();
        }
        else
        {
            OpenOtherNoteNamePanel();//当前玩家发起修改备注名称
        }
    }
 
    private void OnGroupBtnClick()
    {
    }

    /// <summary>
    /// Removes the relation if the role is already followed, otherwise sets it. Code 1 here pairs
    /// with IsAttention, as 4 in OnBlackBtnClick pairs with IsBlack.
    /// </summary>
    private void OnFoucsBtnClick()
    {
        if (Singleton<SocialDataMgr>.Instance.IsAttention(mRole.id))
        {
            SocialController.Instance.RequestSocialDel(mRole.id, 1);
        }
        else
        {
            SocialController.Instance.RequestSocialSet(mRole.id, 1);
        }
    }

    private void OnBlackBtnClick()
    {
        if (Singleton<SocialDataMgr>.Instance.IsBlack(mRole.id))
        {
            SocialController.Instance.RequestSocialDel(mRole.id, 4);
        }
        else
        {
            SocialController.Instance.RequestSocialSet(mRole.id, 4);
        }
    }

    /// <summary>
    /// Adds the role as a chat contact before opening its private chat tab, then closes this panel.
    /// </summary>
    private void OnChatBtnClick()
    {
        ChatDataMgr.Instance.AddContact(ChatDataMgr.Instance.CreateContact(mRole));
        ChatController.Instance.ShowChatPanel(ChatController.NORMAL_TYPE, UIChatPanel.TAB_INDEX_PRIV, mRole.id);
        CloseUI(false);
    }

    private void OnStageBtnClick()
    {
        if (Singleton<StageDataMgr>.Instance.CheckOpen())
        {
            SingletonMonoBehaviour<UIPanelMgr>.Instance.ShowStagePanel();
        }
    }

    #endregion

    #region method


    /// <summary>
    /// Must run after Awake. The title, head icon source, button groups, head change and stage
    /// access differ between the own role and other roles. It ends by applying the role's theme
    /// with overlay and hidden-until-loaded, then calls ChangeSkinLogic directly so the stars are
    /// right even when the theme id is unchanged.
    /// </summary>
    public void SetRoleData(p_role_view role)
    {
        mRole = role;
        if (mRole.id != Singleton<Global>.Instance.role.id)
        {
            GameUtility.SetActiveSelf(HeadChangeIcon, false);
            GameUtility.SetActiveSelf(BtnGroup, true);
            this.mHeadIconBtn.enabled = false;
            this.TitleText.text = "资料";
            mIcon.SetHeadIcon(Global.Instance.GetHeadIconUrl(mRole.head_url, mRole.carrer.ToString()), mRole.feature.border);
            StageBtn.enabled = false;
        }
        else
        {
            GameUtility.SetActiveSelf(HeadChangeIcon, true);
            GameUtility.SetActiveSelf(BtnGroup, false);
            this.mHeadIconBtn.enabled = true;
            this.TitleText.text = "个人信息";
            mIcon.SetHeadIcon(Global.Instance.GetMyHeadIconUrl(), Global.Instance.role.feature.border);
            StageBtn.enabled = true;
        }
        stageSmallItem.SetStage(mRole.stage_lv, mRole.stage_xp, false);
        GameUtility.SetActiveSelf(stageSmallItem.gameObject, Singleton<StageDataMgr>.Instance.CheckOpen());
        mRoleIDText.text = string.Format("ID:{0}", role.id);
        if (Global.Instance.role.vip_lv > 0)
        {
            mRoleNameText.text = string.Format("称呼：{0}", HtmlUtil.Color(mRole.name, HtmlUtil.VIP_COLOR));
        }
        else
        {
            mRoleNameText.text = string.Format("称呼：{0}", mRole.name);
        }
        // Progress is the local role's xp over the experience for its level, as a float division.
        // For example, 241 of 1000 gives ceil(24.1) = 25.
        float cur_xp = Singleton<Global>.Instance.role.xp;
        int lv_xp = Singleton<RoleDataMgr>.Instance.GetLvExp(Singleton<Global>.Instance.role.lv);
        // Another player's view carries no experience, so only the own card shows the percentage.
        if (mRole.id == Singleton<Global>.Instance.role.id)
        {
            mRoleLvText.text = string.Format("等级：{0} ({1}%)", role.lv, Mathf.CeilToInt(cur_xp/lv_xp * 100));
        }
        else
        {
            mRoleLvText.text = string.Format("等级：{0}", role.lv);
        }
        mRoleOldText.text = string.Format("年龄：{0}", role.age);
        
        if (string.IsNullOrEmpty(role.guild_name))
        {
            mRoleGroupText.text = "公会：无";
        }
        else
        {
            mRoleGroupText.text = string.Format("公会：{0}", role.guild_name);
        }   
        mPosText.text = ConfigManager.Instance.GetCity(role.city.ToString());
        mFansText.text = role.fans.ToString();
        mOppoText.text = "-";


        // Sex 0 hides the icon, 1 picks one sprite, and every other value picks the other sprite.
        if (role.sex == 0)
        {
            mSexIcon.enabled = false;
        }
        else
        {
            if (role.sex == 1)
            {
                mSexIcon.enabled = true;
                mSexIcon.sprite = mSexIcon.GetSprite("tex_paihangbang_31");
            }
            else
            {
                mSexIcon.enabled = true;
                mSexIcon.sprite = mSexIcon.GetSprite("tex_paihangbang_08");
            }
        }

        OnSocialStateUpdate();

        this.ChangeThemeSkin(role.feature.ui,true,true);
        ChangeSkinLogic();


    }




    #region 别人修改备注名字

    /// <summary>
    /// The note is sent only when CheckName accepts the text (second argument false); rejected text
    /// leaves the editor open.
    /// </summary>
    private void OnOtherNoteOKClick()
    {
        if (GameUtility.CheckName(mNoteNameInputField.text, false))
        {
            SocialController.Instance.RequestSocialNoteName(mRole.id, mNoteNameInputField.text);
            CloseOtherNoteNamePanel();
        }
    }

    #endregion

    #region 自己修改备注名字
    /// <summary>
    /// 自己修改备注名字  修改后要刷新界面
    /// </summary>
    private void OpenNoteNamePanel()
    {
        SingletonMonoBehaviour<UIPanelMgr>.Instance.ShowRoleResetNamePanel();
    }
    #endregion

    #region 备注修改
    /// <summary>
    /// 别人修改备注名字 修改后要界面重开
    /// </summary>
    private void OpenOtherNoteNamePanel()
    {
        mNoteRoleNameText.text = string.Format("称呼：{0}", mRole.name);
        mNoteNameInputField.text = mRole.notename;
        GameUtility.SetActiveSelf(mNoteNameItem, true);
    }

    private void CloseOtherNoteNamePanel()
    {
        GameUtility.SetActiveSelf(mNoteNameItem, false);
    }
    #endregion



    #endregion
}

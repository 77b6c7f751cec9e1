/*
 * Shows another player's profile from a p_role_view: head icon, text stats, sex icon, follow,
 * block, chat and note-name controls, and a themed background. SetRoleData is the entry point.
 * Every button and event handler reads mRole, so SetRoleData has to run first. Social and
 * note-name changes come back through dispatcher events subscribed while the panel is enabled.
 * Theme backgrounds load asynchronously, and DownLoadThemeComplete swaps them in.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

public class UIOtherInfoPanel : BaseUI
{
    public UIHeadIcon mIcon;
    public GUIChangeSpriteImage mSexIcon;
    public Text mRoleNameText;
    public Text mRoleLvText;
    public Text mRoleOldText;
    public Text mRoleGroupText;
    public Text mRoleIDText;
    public Text mPosText;
    public Text mStarText;
    public Text mFansText;
    public Text mOppoText;

    public Button mHeadIcon;
    public Button mNoteNameBtn;
    public Button mGroupBtn;
    public Button mFoucsBtn;
    public Button mChatBtn;
    private Text mFoucsBtnText;
    private Text mBlackBtnText;
    public Button mBlackBtn;

    private GameObject mNoteNameItem;
    private Text mNoteRoleNameText;
    private InputField mNoteNameInputField;
    private Button mNoteOKBtn;

    private Game.p_role_view mRole;

    private bool mNoteNameChange = false;

    private GameObject mDefaultBG;
    private Color mDefaultThemeColor;

    private GameObject mCurrentBG;
    private GameObject container;

    private Text[] themeTexts;
    
    void Awake()
    {
        PropsProxy proxy = this.gameObject.GetComponent<PropsProxy>();      

        mIcon = proxy.GetGameObject("HeadIcon").AddComponent<UIHeadIcon>();
        mSexIcon = proxy.Get<GUIChangeSpriteImage>("SexIcon"); 
        mRoleNameText = proxy.Get<Text>("RoleNameText");
        mRoleLvText = proxy.Get<Text>("RoleLvText ");
        mRoleOldText = proxy.Get<Text>("RoleOldText");
        mRoleGroupText = proxy.Get<Text>("RoleGroupText");
        mRoleIDText = proxy.Get<Text>("RoleIDText");
        mPosText = proxy.Get<Text>("PosText");
        mStarText = proxy.Get<Text>("StarText");
        mFansText = proxy.Get<Text>("FansText");
        mOppoText = proxy.Get<Text>("OppoText");

        mHeadIcon = proxy.Get<Button>("HeadIcon");
        mNoteNameBtn = proxy.Get<Button>("NoteNameBtn");
        mGroupBtn = proxy.Get<Button>("GroupBtn");
        // The group button is hidden as soon as it is found.
        GameUtility.SetActiveSelf(mGroupBtn.gameObject, false);
        mFoucsBtn = proxy.Get<Button>("FoucsBtn");
        mFoucsBtnText = mFoucsBtn.GetComponentInChildren<Text>();
        mBlackBtn = proxy.Get<Button>("BlackBtn");
        mBlackBtnText = mBlackBtn.GetComponentInChildren<Text>();
        mChatBtn = proxy.Get<Button>("ChatBtn");

        mNoteNameBtn.AddListener(OnNoteNameBtnClick);
        mGroupBtn.AddListener(OnGroupBtnClick);
        mFoucsBtn.AddListener(OnFoucsBtnClick);
        mBlackBtn.AddListener(OnBlackBtnClick);
        mChatBtn.AddListener(OnChatBtnClick);

        mNoteNameItem = proxy.GetGameObject("NoteNameItem");
        mNoteRoleNameText = proxy.Get<Text>("NoteRoleNameText");
        mNoteNameInputField = proxy.Get<InputField>("NoteNameInputField");
        // Every character typed into the note field passes through GameUtility.OnNoteNameInput
        // before it is accepted.
        mNoteNameInputField.onValidateInput += GameUtility.OnNoteNameInput;
        mNoteOKBtn = proxy.Get<Button>("NoteOKBtn");
        mNoteOKBtn.AddListener(OnNoteOKClick);

        mDefaultBG = proxy.GetGameObject("InfoBG_0");
        // Loaded theme backgrounds are parented under the default background's parent.
        container = this.mDefaultBG.transform.parent.gameObject;
        
        GameObject logicContent = proxy.GetGameObject("LogicContent");
        // Collects every Text under LogicContent, including inactive ones, so themes recolor them
        // all. The first one's color is kept as the default theme color, so at least one Text must
        // exist.
        themeTexts = logicContent.GetComponentsInChildren<Text>(true);
            
        mDefaultThemeColor = themeTexts[0].color;
    }
    void OnEnable()
    {
        GameDispatcher.AddEventListener("SOCIAL_STATE_UPDATE", OnSocialStateUpdate);
        GameDispatcher.AddEventListener<uint, string>("PLAYER_NOTE_NAME_UPDATE", OnNoteNameUpdate);       
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener("SOCIAL_STATE_UPDATE", OnSocialStateUpdate);
        GameDispatcher.RemoveEventListener<uint, string>("PLAYER_NOTE_NAME_UPDATE", OnNoteNameUpdate);        
    }

    /// <summary>
    /// Starts at 0, so an initial ChangeThemeSkin(0) is a no-op and leaves the default background
    /// as it is.
    /// </summary>
    int currentInfoBGFeatureID;

    /// <summary>
    /// Keeps the loadedShow argument so the asynchronous completion knows whether to reactivate the
    /// panel.
    /// </summary>
    bool loadedShow;
    /// <summary>
    /// change SkinAsset
    /// </summary>
    public void ChangeThemeSkin(int id, bool showLoading = true, bool loadedShow = false)
    {
        // Re-requesting the current theme id does nothing, which avoids a duplicate bundle load.
        if(this.currentInfoBGFeatureID != id)
        {
            this.currentInfoBGFeatureID = id;
            ConfigFeatureData data = null;
            if(id != 0)
            {
                data = Singleton<FeatureDataMgr>.Instance.GetFeatureConfigByID(id);
            }
            // Id 0 restores the stored default color. Any other id applies the feature's hex theme
            // color to every collected text.
            for(int i = 0; i < this.themeTexts.Length; ++i)
            {
                if(id == 0)
                {
                    this.themeTexts[i].color = this.mDefaultThemeColor;
                }
                else
                {
                    this.themeTexts[i].color = ColorUtil.HexToColor(data.theme_color);
                }
            }

            // Id 0 drops any loaded background, shows the default one and loads nothing.
            if (id == 0)
            {
                if (this.mCurrentBG != null)
                {
                    GameUtility.Destroy(this.mCurrentBG);
                }
                GameUtility.SetActiveSelf(this.mDefaultBG, true);
                return;
            }

            this.loadedShow = loadedShow;
            // With loadedShow, the panel stays hidden until the bundle finishes, so it never
            // appears with the old background.
            if (loadedShow)
            {
                GameUtility.SetActiveSelf(this.gameObject, false);
            }
            if (showLoading)
            {
                GameUI.ShowWaitLoading("正在加载UI资源");
            }
            SingletonMonoBehaviour<AssetLoaderMgr>.Instance.LoadAssetBundle(AssetBundleURL.GetInfoBGPrefab(data.id.ToString()), this.DownLoadThemeComplete);
        }
    }

    /// <summary>
    /// The wait indicator is hidden on every completion, even when none was shown. The panel is
    /// reactivated if it was hidden for loading.
    /// </summary>
    private void DownLoadThemeComplete(bool succ, object userData, AssetBundleLoadOperation op)
    {
        GameUI.HideWaitLoading();
        if (loadedShow)
        {
            if(!base.gameObject.activeSelf)
            {
                GameUtility.SetActiveSelf(this.gameObject, true);
            }
        }
        if (succ)
        {
            AssetBundleLoadAssetOperationFull aop = op as AssetBundleLoadAssetOperationFull;
            GameObject obj = aop.GetAsset<GameObject>();
            // On success, the new background replaces any previous one. It is placed at the
            // container origin and made the first sibling so it draws behind the rest. On failure,
            // the default background is shown again.
            if (this.mCurrentBG != null)
            {
                GameUtility.Destroy(this.mCurrentBG);
            }
            mCurrentBG = Instantiate(obj);
            
            GameUtility.AddChild(container, mCurrentBG, true);

            RectTransform rect = mCurrentBG.GetComponent<RectTransform>();
            rect.anchoredPosition3D = new Vector3(0f, 0f, 0f);
            rect.SetAsFirstSibling();
            GameUtility.SetActiveSelf(this.mDefaultBG, false);
        }
        else
        {
            GameUtility.SetActiveSelf(this.mDefaultBG, true);
        }
        
    }

    private void OnNoteNameUpdate(uint roleId, string noteName)
    {
        // Only a note for the role on display is applied; updates for other players are ignored.
        if (roleId == mRole.id)
        {
            mRole.notename = noteName;
            UpdateNoteName();            
        }
    }

    /// <summary>
    /// The note-name button appears only while the player is followed. Both button labels switch
    /// between their on and off wording.
    /// </summary>
    private void OnSocialStateUpdate()
    {
        if (Singleton<SocialDataMgr>.Instance.IsAttention(mRole.id))
        {
            mFoucsBtnText.text = "取消关注";
            GameUtility.SetActiveSelf(this.mNoteNameBtn.gameObject, true);
        }
        else
        {
            mFoucsBtnText.text = "关注";
            GameUtility.SetActiveSelf(this.mNoteNameBtn.gameObject, false);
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


    private void OnNoteNameBtnClick()
    {
        OpenNoteNamePanel();
    }

    private void OnGroupBtnClick()
    {
    }

    /// <summary>
    /// Sends a toggle request only; the label changes later, when SOCIAL_STATE_UPDATE runs
    /// OnSocialStateUpdate.
    /// </summary>
    private void OnFoucsBtnClick()
    {
        if (Singleton<SocialDataMgr>.Instance.IsAttention(mRole.id))
        {
            BaseController<SocialController>.Instance.RequestSocialDel(mRole.id, (byte)SocialGroupType.Attended);
        }
        else
        {
            BaseController<SocialController>.Instance.RequestSocialSet(mRole.id, (byte)SocialGroupType.Attended);
        }
    }
    private void OnBlackBtnClick()
    {
        if (Singleton<SocialDataMgr>.Instance.IsBlack(mRole.id))
        {
            BaseController<SocialController>.Instance.RequestSocialDel(mRole.id, (byte)SocialGroupType.BlackList);
        }
        else
        {
            BaseController<SocialController>.Instance.RequestSocialSet(mRole.id, (byte)SocialGroupType.BlackList);
        }
    }

    private void OnChatBtnClick()
    {
        // The role is added as a chat contact before the panel closes.
        ChatDataMgr.Instance.AddContact(ChatDataMgr.Instance.CreateContact(mRole));

        CloseUI(false);
    }

    /// <summary>
    /// Fills every field from the role. Guild, star and the last stat show fixed placeholders. The
    /// method ends by syncing the social buttons and requesting the role's theme, with the loading
    /// indicator on and the panel hidden until it loads.
    /// </summary>
    public void SetRoleData(p_role_view role)
    {
        mRole = role;

        mIcon.SetHeadIcon(Singleton<Global>.Instance.GetHeadIconUrl(mRole.head_url, mRole.carrer.ToString()), (int)mRole.feature.border);
       
        mRoleIDText.text = string.Format("ID:{0}", role.id);
        UpdateNoteName();
        mRoleLvText.text = string.Format("Lv：{0}", role.lv);
        mRoleOldText.text = string.Format("年龄：{0}", role.age);
        mRoleGroupText.text = string.Format("公会：{0}", "暂无");       

        mPosText.text = ConfigManager.Instance.GetCity(role.city.ToString());

        mStarText.text = "-";
        mFansText.text = role.fans.ToString();
        mOppoText.text = "-";

        //sex
        if (role.sex == 0)
        {
            mSexIcon.enabled = false;
        }
        else if (role.sex == 1)
        {
            mSexIcon.enabled = true;
            mSexIcon.image.sprite = mSexIcon.GetSprite("tex_paihangbang_31");
        }
        else
        {
            mSexIcon.enabled = true;
            mSexIcon.image.sprite = mSexIcon.GetSprite("tex_paihangbang_08");
        }

        OnSocialStateUpdate();
        
    //Theme id
        this.ChangeThemeSkin(role.feature.ui, true, true);
    }

    /// <summary>
    /// Without a note, the role name alone is shown. With a note, "name(note)" is shortened to 16
    /// by GetShortName; name "Ann" with note "Boss" gives "Ann(Boss)". VIP level above 0 wraps the
    /// text in the VIP color.
    /// </summary>
    private void UpdateNoteName()
    {
        if (string.IsNullOrEmpty(mRole.notename))
        { 
            mRoleNameText.text = string.Format("称呼：{0}", mRole.name);
            if (mRole.vip_lv > 0)
            {
                mRoleNameText.text = string.Format("称呼：{0}", HtmlUtil.Color(mRole.name, HtmlUtil.VIP_COLOR));
            }
        }
        else
        {
            mRoleNameText.text = string.Format("称呼：{0}", GameUtility.GetShortName(mRole.name + "(" + mRole.notename + ")", 16));
            if (mRole.vip_lv > 0)
            {
                mRoleNameText.text = string.Format("称呼：{0}", HtmlUtil.Color(GameUtility.GetShortName(mRole.name + "(" + mRole.notename + ")", 16), HtmlUtil.VIP_COLOR));
            }
        }
    }

    private void OnNoteOKClick()
    {        
        // Only a name that passes CheckName is sent, and the editor closes right away. The
        // displayed name changes only when PLAYER_NOTE_NAME_UPDATE comes back.
        if (GameUtility.CheckName(mNoteNameInputField.text, false))
        {
            BaseController<SocialController>.Instance.RequestSocialNoteName(mRole.id, mNoteNameInputField.text);
            CloseNoteNamePanel();
        }        
    }

    private void OpenNoteNamePanel()
    {  
        mNoteRoleNameText.text = string.Format("称呼：{0}", mRole.name);
        // The input is prefilled with the current note so it can be edited rather than retyped.
        mNoteNameInputField.text = mRole.notename;
        GameUtility.SetActiveSelf(this.mNoteNameItem, true);
    }

    private void CloseNoteNamePanel()
    {
        GameUtility.SetActiveSelf(this.mNoteNameItem, false);
    }
}

/*
 * Lets the player change the music, sound and voice toggles, drag the joystick and two skill
 * buttons to new positions, pick a language and manage phone binding. Awake wires every control
 * and loads the current GameSettings into them, and only then sets mAwakeInit, which gates the
 * save and layout handlers. Changes are written back to GameSettings through OnGameSettingsChange,
 * which also runs whenever the panel closes. A language choice is only kept in lanChange until the
 * save button closes the panel and the player confirms a restart.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UISettingPanel : BaseUI
{
    private int mRolenameLength = 12;

    private Toggle gameMusicToggle;
    private Toggle gameSoundToggle;
    private Toggle gameVoiceToggle;

    private Button mTextLink;

    private Button updateGameSettingBtn;
    private Dropdown LanguageDropDown;

    protected bool mAwakeInit;
    private RectTransform mJoyTS,
        mBtn1TS, mBtn2TS;
    /// <summary>
    /// These hold the width and height of the joystick's parent rect and the width divided by 1280,
    /// used to convert between stored positions and on-screen anchored positions.
    /// </summary>
    private float jyw,
    jyh, jyscale;

    private Button mJoyStickPosBtn;
    private Button mJoyStickResetBtn;

    private Button mClearKeyChainBtn;

    /// <summary>
    /// Holds the language picked in the dropdown but not yet applied; it is compared with
    /// ContextManager.language when saving.
    /// </summary>
    private string lanChange = "";

    //绑定账号
    private Text AccountLable;
    private Button AccountBindBtn;
    private Text AccountBindBtnText;
    private GUIChangeSpriteImage PhoneIcon;
    private Text PhoneNumberText;

    void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();
        mTextLink = proxy.Get<Button>("QQLink");

        gameMusicToggle = proxy.Get<Toggle>("MuiscToggle");
        gameMusicToggle.gameObject.AddComponent<UIToggleBtn>();
        gameSoundToggle = proxy.Get<Toggle>("SoundToggle");
        gameSoundToggle.gameObject.AddComponent<UIToggleBtn>();
        gameVoiceToggle = proxy.Get<Toggle>("VoiceToggle");
        gameVoiceToggle.gameObject.AddComponent<UIToggleBtn>();
        mJoyTS = proxy.Get<RectTransform>("Joy");
        mJoyTS.gameObject.AddComponent<GUIDragDropItem>();
        mBtn1TS = proxy.Get<RectTransform>("Btn1");
        mBtn1TS.gameObject.AddComponent<GUIDragDropItem>();
        mBtn2TS = proxy.Get<RectTransform>("Btn2");
        mBtn2TS.gameObject.AddComponent<GUIDragDropItem>();


        AccountLable = proxy.Get<Text>("AccountLable");
        AccountBindBtn = proxy.Get<Button>("AccountBindBtn");
        AccountBindBtn.AddListener(OnBindPhonePanel);
        AccountBindBtnText = AccountBindBtn.gameObject.GetComponentInChildren<Text>();

        PhoneIcon = proxy.Get<GUIChangeSpriteImage>("PhoneIcon");
        PhoneNumberText = proxy.Get<Text>("PhoneNumberText");


        updateGameSettingBtn = proxy.Get<Button>("UpdateGameSettingBtn");

        mJoyStickPosBtn = proxy.Get<Button>("JoyStickPosBtn");
        mJoyStickResetBtn = proxy.Get<Button>("JoyStickResetBtn");

        mJoyStickPosBtn.AddListener(OnJoyStickPosBtnClick);
        mJoyStickResetBtn.AddListener(OnJoyStickResetBtnClick);

        // The QQ link button only gets a handler where it is supported and is hidden everywhere
        // else.
        if (ApplicationManager.IsSupportQQLink())
            mTextLink.AddListener(OnOpenQQGroup);
        else
            GameUtility.SetActiveSelf(mTextLink.gameObject, false);

        LanguageDropDown = proxy.Get<Dropdown>("LanguageDropDown");
        lanChange = ContextManager.language;
        // Matches the dropdown to the current language, and any other language leaves the dropdown
        // as authored.
        switch (ContextManager.language)
        {
            case "Chinese":
                LanguageDropDown.captionText.text = "中文";
                LanguageDropDown.value = 0;
                break;
            case "English":
                LanguageDropDown.captionText.text = "English";
                LanguageDropDown.value = 1;
                break;
        }

        mClearKeyChainBtn = proxy.Get<Button>("ClearKeyChainBtn");

        // The key chain clearing button is shown and wired only in debug builds.
        if (ApplicationManager.isDebug)
        {
            GameUtility.SetActiveSelf(mClearKeyChainBtn.gameObject, true);
            mClearKeyChainBtn.onClick.AddListener(OnClearKeyChainData);
        }
        else
        {
            GameUtility.SetActiveSelf(mClearKeyChainBtn.gameObject, false);
        }

        LanguageDropDown.onValueChanged.AddListener(OnLanguageChange);
        //背景音乐
        gameMusicToggle.onValueChanged.AddListener(OnGameSettingsChange);
        //消息提醒
        gameSoundToggle.onValueChanged.AddListener(OnGameSettingsChange);
        //语音
        gameVoiceToggle.onValueChanged.AddListener(OnGameSettingsChange);
        jyw = mJoyTS.parent.GetComponent<RectTransform>().sizeDelta.x;
        jyh = mJoyTS.parent.GetComponent<RectTransform>().sizeDelta.y;
        // For example, a parent 640 wide gives a jyscale of 0.5.
        jyscale = jyw / 1280;
        updateGameSettingBtn.AddListener(OnSaveGameSettings);

        // This runs before mAwakeInit is set, so toggle changes fired while filling the toggles
        // don't save, and the joystick rects are placed before anything reads them back.
        InitGameSettings();
        mAwakeInit = true;
    }

    private void OnEnable()
    {
        GameDispatcher.AddEventListener<string>("BIND_PHONE_INFO", OnBindPhoneInfo);
        // Re-syncs the language each time the panel opens, which discards a choice that was not
        // saved. The phone bind check then asks the SDK for bind info, and the answer arrives as
        // BIND_PHONE_INFO.
        lanChange = ContextManager.language;
        if (LanguageDropDown != null)
        {
            switch (ContextManager.language)
            {
                case "Chinese":
                    LanguageDropDown.captionText.text = "中文";
                    LanguageDropDown.value = 0;
                    break;
                case "English":
                    LanguageDropDown.captionText.text = "English";
                    LanguageDropDown.value = 1;
                    break;
                default:
                    break;
            }
        }

        CheckAccountBindBtn();
    }

    private void OnDisable()
    {
        GameDispatcher.RemoveEventListener<string>("BIND_PHONE_INFO", OnBindPhoneInfo);
    }

    void OnBindPhoneInfo(string msg)
    {
        // A message of "0" means no phone is bound, and any other value is shown as the bound
        // number.
        if (msg == "0")
        {
            PhoneIcon.SetSprite("nobind");
            PhoneNumberText.text = "未绑定";
            AccountBindBtnText.text = "绑定";
        }
        else
        {
            PhoneIcon.SetSprite("bind");
            PhoneNumberText.text = msg;
            AccountBindBtnText.text = "更换";
        }
    }


    /// <summary>
    /// 检验绑定手机按钮
    /// </summary>
    void CheckAccountBindBtn()
    {
        // Without phone-bind support, the label and button are hidden and no bind info is
        // requested.
        var isSupport = ApplicationManager.IsSupportPhoneBind();
        GameUtility.SetActiveSelf(AccountLable.gameObject, isSupport);
        GameUtility.SetActiveSelf(AccountBindBtn.gameObject, isSupport);
        if (isSupport)
        {
            FNSdk.current.SenselessGetBindInfo();
        }
    }
    void OnBindPhonePanel()
    {
        FNSdk.current.SenseLessAccountSet();
    }

    void OnJoyStickPosBtnClick()
    {
        // Switches sides by flipping the current value, while reset always goes back to the left
        // side with default positions.
        OnJoyChange(!GameSettings.useJoystickLeft);
    }
    void OnJoyStickResetBtnClick()
    {
        OnJoyChange(true);
    }

    void OnLanguageChange(int index)
    {
        string lan = string.Empty;
        // Index 0 and 1 map to the same names the language switches in Awake and OnEnable check,
        // and any other index leaves lanChange empty.
        switch (index)
        {
            case 0:
                lan = SystemLanguage.Chinese.ToString();
                break;
            case 1:
                lan = SystemLanguage.English.ToString();
                break;
        }
        lanChange = lan;
    }

    private void OnAlertClick(int flag, object arg)
    {
        if (flag == UIAlert.OK)
        {
            // arg is the lanChange value passed into the alert, so the saved language is the one
            // chosen when save was pressed, and the app then restarts to apply it.
            ContextManager.language = arg.ToString();
            ContextManager.SaveLangeuage();

            FNSdk.current.ReStartApp();
        }
    }

    private void OnOpenQQGroup()
    {
        ApplicationManager.OpenQQ();
    }

    void InitGameSettings()
    {
        gameMusicToggle.isOn = GameSettings.music_enable;
        gameSoundToggle.isOn = GameSettings.sound_enable;

        gameVoiceToggle.isOn = GameSettings.voice_enable;
        ResetJoyStickPos();
    }

    void ResetJoyStickPos()
    {
        // Stored positions are scaled by jyscale and shifted down by half the parent height. For
        // example, jyscale 0.5, jyh 360 and a stored (200, 100) give anchored (100, -130).
        mJoyTS.anchoredPosition = new Vector2(GameSettings.joyBgPos.x * jyscale, GameSettings.joyBgPos.y * jyscale - (jyh) / 2);
        mBtn1TS.anchoredPosition = new Vector2(GameSettings.skill1BtnPos.x * jyscale, GameSettings.skill1BtnPos.y * jyscale - (jyh) / 2);
        mBtn2TS.anchoredPosition = new Vector2(GameSettings.skill2BtnPos.x * jyscale, GameSettings.skill2BtnPos.y * jyscale - (jyh) / 2);
    }

    void OnJoyChange(bool toggle)
    {
        // The guard stops layout changes before Awake has measured the parent and filled the
        // controls.
        if (!mAwakeInit) return;
        GameSettings.useJoystickLeft = toggle;
        // The left side uses the defaults as they are. The right side mirrors each default across
        // the vertical axis by negating x, so (300, 100) becomes (-300, 100).
        if (GameSettings.useJoystickLeft)
        {
            GameSettings.skill1BtnPos = GameSettings.defaultS1Pos;
            GameSettings.skill2BtnPos = GameSettings.defaultS2Pos;
            GameSettings.skill3BtnPos = GameSettings.defaultS3Pos;
            GameSettings.joyBgPos = GameSettings.defaultJYPos;
        }
        else
        {
            GameSettings.skill1BtnPos = new Vector2(-GameSettings.defaultS1Pos.x, GameSettings.defaultS1Pos.y);
            GameSettings.skill2BtnPos = new Vector2(-GameSettings.defaultS2Pos.x, GameSettings.defaultS2Pos.y);
            GameSettings.skill3BtnPos = new Vector2(-GameSettings.defaultS3Pos.x, GameSettings.defaultS3Pos.y);
            GameSettings.joyBgPos = new Vector2(-GameSettings.defaultJYPos.x, GameSettings.defaultJYPos.y);
        }
        ResetJoyStickPos();
        // Saves right away, so the new layout is read back from the moved rects and persisted.
        OnGameSettingsChange(true);
    }

    /// <summary>
    /// 清空keychain数据
    /// </summary>
    void OnClearKeyChainData()
    {
        FNSdk.current.ClearSDKCacheData();
    }

    void OnGameSettingsChange(bool toggle)
    {
        // Ignores calls during Awake. The bool argument is not used, so toggle events and direct
        // calls behave the same.
        if (!mAwakeInit) return;

        GameSettings.music_enable = gameMusicToggle.isOn;
        GameSettings.sound_enable = gameSoundToggle.isOn;

        GameSettings.voice_enable = gameVoiceToggle.isOn;

        // Turning music off stops it, while turning it on hands control to GameScene.IsGameing.
        if (!GameSettings.music_enable)
        {
            SoundManager.Instance.StopMusic(true);
        }
        else
        {
            GameScene.Instance.IsGameing();
        }
        if (!GameSettings.voice_enable)
            SoundManager.Instance.StopVoice();

        //竖直比例重新决定
        GameSettings.joyBgPos = new Vector2(mJoyTS.anchoredPosition.x / jyscale, (mJoyTS.anchoredPosition.y + (jyh) / 2) / jyscale);
        // These lines invert ResetJoyStickPos: x is divided by jyscale, and y has half the height
        // added back before dividing, so anchored (100, -130) with jyscale 0.5 and jyh 360 returns
        // (200, 100). Skill 3 takes skill 1's position because it has no rect of its own here.
        GameSettings.skill1BtnPos = new Vector2(mBtn1TS.anchoredPosition.x / jyscale, (mBtn1TS.anchoredPosition.y + (jyh) / 2) / jyscale);
        GameSettings.skill3BtnPos = GameSettings.skill1BtnPos;
        GameSettings.skill2BtnPos = new Vector2(mBtn2TS.anchoredPosition.x / jyscale, (mBtn2TS.anchoredPosition.y + (jyh) / 2) / jyscale);
        GameSettings.SaveSettings();
    }

    void OnSaveGameSettings()
    {
        CloseUI(false);
        // CloseUI runs first, which saves the other settings, and the language alert only appears
        // when the chosen language differs from the current one.
        if (ContextManager.language != lanChange)
        {
            GameUI.Alert(LanguageMgr.Get("需要重启游戏才生效，是否切换语言?"), "", UIAlert.OK | UIAlert.CANCEL, OnAlertClick, "确  定", "取  消", lanChange, true);
        }
    }


    public override void CloseUI(bool playSound = false)
    {
        // Every close path, including the save button, persists the current toggles and layout
        // before the base class closes the panel.
        OnGameSettingsChange(true);
        base.CloseUI(playSound);
    }
}

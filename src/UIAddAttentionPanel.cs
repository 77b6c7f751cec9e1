/*
 * Lets the player look up another role by numeric ID and follow it. Awake wires the ID field and
 * buttons, and shows the player's own QR code from SocialController. Finishing an edit sends a
 * role-view request, and the "SOCIAL_ROLE_VIEW" event fills the role card (name, head icon, sex
 * icon, city) and sets the follow button's label. The follow button sends a social-set request for
 * the stored roleId, and "SOCIAL_STATE_UPDATE" refreshes that label from SocialDataMgr. roleId is
 * shared by the view handler, the follow button and the clear and show paths, and both of those
 * paths reset it to 0.
 */
using UnityEngine;
using Game;
using UnityEngine.UI;

public class UIAddAttentionPanel : BaseUI
{

    Button mAddAttentionBtn;
    Button mScanBtn;

    Text mFoucsText;

    InputField mRoleIDInput;
    Button mInputCleanBtn;

    GameObject mRoleItems;

    UIHeadIcon mIcon;
    GUIChangeSpriteImage mSexIcon;
    RawImage mRawImage;

    Text NameText;
    Text PosText;

    /// <summary>
    /// ShowUI resets the controls only once Awake has set this flag, because the control fields are
    /// null until Awake has looked them up.
    /// </summary>
    bool isAwake = false;
    /// <summary>
    /// ID of the role on the card, or 0 when no card is shown; OnAddAttention sends it and
    /// OnSocialStateUpdate checks it.
    /// </summary>
    uint roleId;

	// Use this for initialization
	void Awake () {
        PropsProxy proxy = GetComponent<PropsProxy>();

        mAddAttentionBtn = proxy.Get<Button>("AddAttentioButton");
        mFoucsText = mAddAttentionBtn.GetComponentInChildren<Text>();
        mScanBtn = proxy.Get<Button>("ScanBtn");
        mRoleIDInput = proxy.Get<InputField>("playerIDInput");
        mInputCleanBtn = proxy.Get<Button>("InputCleanBtn");
      
        mRoleItems = proxy.GetGameObject("RoleItems");
      
        mIcon = proxy.GetGameObject("Icon").AddComponent<UIHeadIcon>();
        mSexIcon = proxy.Get<GUIChangeSpriteImage>("SexIcon");
        NameText = proxy.Get<Text>("NameText");
        PosText = proxy.Get<Text>("PosText");


        // onValidateInput runs GameUtility.OnRoleIDInput on each typed character before the
        // character enters the field.
        mRoleIDInput.onValidateInput += GameUtility.OnRoleIDInput;
        // onEndEdit fires when editing finishes, so one lookup is requested per edit and not per
        // keystroke; the handler reads mRoleIDInput.text rather than its argument.
        mRoleIDInput.onEndEdit.AddListener(OnInputChangeed);

        mAddAttentionBtn.AddListener(OnAddAttention);
        mScanBtn.AddListener(OnScanBtnClick);
        mInputCleanBtn.AddListener(OnInputCleanClick);

        mRawImage = proxy.Get<RawImage>("RawImage");
        // The QR code texture is fetched once, in Awake, and is not refreshed when the panel is
        // shown again.
        mRawImage.texture = SocialController.Instance.GetPlayerQRCode();

        isAwake = true;

	}


    //事件处理
    void OnEnable()
    {
        // These listeners are paired with the removals in OnDisable, so a hidden panel ignores
        // role views and follow-state changes.
        GameDispatcher.AddEventListener<Game.p_role_view>("SOCIAL_ROLE_VIEW",OnSocialRoleView);
        GameDispatcher.AddEventListener("SOCIAL_STATE_UPDATE", OnSocialStateUpdate);
     }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener<Game.p_role_view>("SOCIAL_ROLE_VIEW", OnSocialRoleView);
        GameDispatcher.RemoveEventListener("SOCIAL_STATE_UPDATE", OnSocialStateUpdate);
    }

    void OnInputChangeed(string value)
    {
        // The old card is hidden first and reappears only when a SOCIAL_ROLE_VIEW event arrives.
        GameUtility.SetActiveSelf(mRoleItems, false);

        string text = mRoleIDInput.text;

        if (!string.IsNullOrEmpty(text))
        {

            uint id;

            try
            {
                // UInt32.Parse throws on text that is not a number or is above 4294967295, for
                // example "5000000000"; the catch then returns with no request sent and the clear
                // button unchanged.
                id = System.UInt32.Parse(text);
                SocialController.Instance.RequestRoleView(id);
            }
            catch(System.Exception e)
            {
                return;
            }

            GameUtility.SetActiveSelf(mInputCleanBtn.gameObject, true);
        }
        else
        {
            GameUtility.SetActiveSelf(mInputCleanBtn.gameObject, false);
        }
    }
                                                                                                            
    void OnSocialStateUpdate()
    {
        // 已关注 ("followed") disables the button so the same role cannot be followed again, and 关注
        // ("follow") re-enables it; OnSocialRoleView ends with the same check.
        if (SocialDataMgr.Instance.IsAttention(this.roleId))
        {
            mFoucsText.text = "已关注";
            mAddAttentionBtn.enabled = false;
        }
        else
        {
            mFoucsText.text = "关注";
            mAddAttentionBtn.enabled = true;
        }
    }

    void OnSocialRoleView(p_role_view role)
    {
        // Writes the server's id back into the field, so input such as "00123" is shown as "123".
        mRoleIDInput.text = role.id.ToString();

        GameUtility.SetActiveSelf(mRoleItems, true);
        
        GameUtility.SetActiveSelf(mInputCleanBtn.gameObject, true);

        // Stored here so that a later follow click or state update applies to this role.
        this.roleId = role.id;


        NameText.text = role.name;

        // A vip_lv above 0 replaces the plain name with the same name wrapped by HtmlUtil.Color in
        // VIP_COLOR.
        if (role.vip_lv > 0)
        {
            NameText.text = HtmlUtil.Color(role.name, HtmlUtil.VIP_COLOR);
        }

      
        mIcon.SetHeadIcon(Global.Instance.GetHeadIconUrl(role.head_url,role.carrer.ToString()), role.feature.border);

        // sex 0 hides the icon, 1 selects one sprite, and any other value selects the other
        // sprite.
        if (role.sex == 0)
        {
            mSexIcon.enabled = false;
        }
        else if (role.sex == 1)
        {
            mSexIcon.enabled = true;
            mSexIcon.sprite = mSexIcon.GetSprite("tex_paihangbang_31");
        }
        else
        {
            mSexIcon.enabled = true;
            mSexIcon.sprite = mSexIcon.GetSprite("tex_paihangbang_08");
        }

        // The numeric city is turned into a string key for ConfigManager.GetCity.
        PosText.text = ConfigManager.Instance.GetCity(role.city.ToString());
       
        if (SocialDataMgr.Instance.IsAttention(this.roleId))
        {
            mFoucsText.text = "已关注";
            mAddAttentionBtn.enabled = false;
        }
        else
        {
            mFoucsText.text = "关注";
            mAddAttentionBtn.enabled = true;
        }

      
    }

    public override void ShowUI()
    {
        base.ShowUI();

        if (isAwake)
        {
            // Same reset as OnInputCleanClick, so each showing of the panel starts with an empty
            // field and no card.
            mRoleIDInput.text = "";
            GameUtility.SetActiveSelf(mRoleItems, false);
            GameUtility.SetActiveSelf(mInputCleanBtn.gameObject, false);
            this.roleId = 0;
        }
    }


    //-------------------------按钮事件
    void OnInputCleanClick()
    {
        mRoleIDInput.text = "";
        GameUtility.SetActiveSelf(mRoleItems, false);
        GameUtility.SetActiveSelf(mInputCleanBtn.gameObject, false);
        this.roleId = 0;
    }

    void OnAddAttention()
    {
        // The 1 matches the group value that UISocialAttentionPanel uses for its list.
        SocialController.Instance.RequestSocialSet(this.roleId, 1);
    }

    void OnScanBtnClick()
    {
        SocialController.Instance.GetScanQRCode();
    }

    
}

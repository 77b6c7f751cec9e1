/*
 * Renders one team slot as a data-grid row. Setting data with a p_team_mb switches between a
 * filled view and an empty-slot view. When filled, the row draws the member's name, head icon,
 * stage, career, sex icon and leader mark. Its buttons act according to how the local role relates
 * to this member and to the team leader: remove or kick, open the add-member panel, open career
 * choice, or send a social set request. While enabled, it refreshes on social state events and
 * updates the career icon on career switch events when the row shows the local role.
 */
using Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class UITeamFightItem : MonoBehaviour, IDataRenderer, IPointerClickHandler
{
    static Color onlineColor = new Color(89f / 255, 157f / 255, 187f / 255);
    static Color offlineColor = new Color(136f / 255, 136f / 255, 136f / 255);
    /// <summary>
    /// oneColor is transparent white and twoColor is opaque white; the index setter alternates them
    /// by row.
    /// </summary>
    static Color oneColor = new Color(1, 1, 1, 0);
    static Color twoColor = new Color(1, 1, 1, 1);

    Text NameText;
    GUIChangeSpriteImage SexIcon;
    public UIHeadIcon mIcon;
    Image friendIcon;
    Text NoteNameText;
    Button FocusBtn;
    Image mBg;

    GameObject HasDataItem;
    GameObject NoDataItem;

    Button QuitBtn;
    Button AddBtn;

    GUIAltasIcon CarrerIcon;
    Button CarrerChangeBtn;
    Image CarrerChangeImg;
    Image HeaderIcon;

    UIStageSmallItem stageSmallItem;

    /// <summary>
    /// A null _data means the slot is empty.
    /// </summary>
    p_team_mb _data;
    int _index;

    private void Awake()
    {
        PropsProxy proxy = this.GetComponent<PropsProxy>();

        mBg = this.GetComponent<Image>();

        NameText = proxy.Get<Text>("NameText");
        NoteNameText = proxy.Get<Text>("NoteNameText");
        // The icon, career icon and stage item components are added at runtime onto named child
        // objects.
        mIcon = proxy.GetGameObject("Icon").AddComponent<UIHeadIcon>();
        CarrerIcon = proxy.GetGameObject("CarrerIcon").AddComponent<GUIAltasIcon>();
        CarrerIcon.assetbundleUrl = AssetBundleURL.CARRER_ICON_PATH;
        SexIcon = proxy.Get<GUIChangeSpriteImage>("SexIcon");

        friendIcon = proxy.Get<Image>("friendIcon");

        HasDataItem = proxy.GetGameObject("HasDataItem");
        NoDataItem = proxy.GetGameObject("NoDataItem");

        CarrerChangeImg = proxy.Get<Image>("CarrerChangeImg");
        HeaderIcon = proxy.Get<Image>("HeaderIcon");

        QuitBtn = proxy.Get<Button>("QuitBtn");
        QuitBtn.AddListener(OnQuitBtnClick);

        AddBtn = proxy.Get<Button>("AddBtn");
        AddBtn.AddListener(OnAddBtnClick);

        // The career change button is fetched from the same "CarrerIcon" object that carries the
        // GUIAltasIcon.
        CarrerChangeBtn = proxy.Get<Button>("CarrerIcon");
        CarrerChangeBtn.AddListener(OnCarrerChangeBtnClick);
        FocusBtn = proxy.Get<Button>("FocusBtn");
        FocusBtn.AddListener(OnFocusClick);

        stageSmallItem = proxy.GetGameObject("UIStageSmallItem").AddComponent<UIStageSmallItem>();
    }

    void OnEnable()
    {
        GameDispatcher.AddEventListener(GameEvent.SOCIAL_STATE_UPDATE, OnSocialStateUpdate);
        GameDispatcher.AddEventListener(GameEvent.CARRER_SWITCH_UPDATE, OnCarrerSwitchUpdate);
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener(GameEvent.SOCIAL_STATE_UPDATE, OnSocialStateUpdate);
        GameDispatcher.RemoveEventListener(GameEvent.CARRER_SWITCH_UPDATE, OnCarrerSwitchUpdate);
    }

    private void OnCarrerSwitchUpdate()
    {
        // Acts only on the local role's own row. It copies the new career into _data so a later
        // UpdateUI draws the same icon.
        if (_data != null && Singleton<Global>.Instance.role.id == _data.id)
        {
            _data.carrer = Singleton<Global>.Instance.role.carrer;
            CarrerIcon.SetIcon(_data.carrer.ToString());
        }
    }

    void OnNoteNameUpdate(uint roleId, string noteName)
    {
        // Refreshes only the row showing the renamed role.
        if (roleId == _data.id)
        {
            UpdateUI();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicking any filled row other than the local role's own requests that member's role
        // info.
        if (_data != null && Singleton<Global>.Instance.role.id != _data.id)
        {
            BaseController<RoleController>.Instance.RequestRoleInfo(_data.id);
        }
    }

    void OnSocialStateUpdate()
    {
        if (_data != null)
        {
            UpdateUI();
        }
    }

    void OnQuitBtnClick()
    {
        // On its own row the local role sends RequestTeamDel. On another member's row only the
        // team leader can kick; anyone else gets no action.
        if (Singleton<Global>.Instance.role.id == _data.id)
        {
            BaseController<TeamController>.Instance.RequestTeamDel();
        }
        else if (Singleton<TeamDataMgr>.Instance.IsTeamHeader(Singleton<Global>.Instance.role.id))
        {
            BaseController<TeamController>.Instance.RequestTeamKick(_data.id);
        }
    }

    void OnAddBtnClick()
    {
        BaseController<TeamController>.Instance.ShowTeamAddPanel();
    }

    void OnCarrerChangeBtnClick()
    {
        GameDispatcher.Dispatch(GameEvent.SHOW_TEAM_CARRER_CHOOSE);
    }

    void OnFocusClick()
    {
        BaseController<SocialController>.Instance.RequestSocialSet(_data.id, 1);
    }

    void UpdateUI()
    {
        if (_data != null)
        {
            GameUtility.SetActiveSelf(HasDataItem, true);
            GameUtility.SetActiveSelf(NoDataItem, false);
        }
        else
        {
            GameUtility.SetActiveSelf(HasDataItem, false);
            GameUtility.SetActiveSelf(NoDataItem, true);
            return;
        }

        NameText.text = _data.name;
        // The name is drawn in onlineColor whatever the member's state.
        NameText.color = onlineColor;


        NoteNameText.color = onlineColor;
        // The note name text is cleared on every refresh.
        NoteNameText.text = "";

        
        // The head icon URL is built from head_url and the career number as a string; the border
        // comes from the member's feature.
        mIcon.SetHeadIcon(Singleton<Global>.Instance.GetHeadIconUrl(_data.head_url, _data.carrer.ToString()), _data.feature.border);

        stageSmallItem.SetStage(_data.stage_lv, _data.stage_xp, false);

        // The friend mark shows only for mutual attention.
        friendIcon.enabled = Singleton<SocialDataMgr>.Instance.IsMutualAttention(_data.id);
        CarrerIcon.SetIcon(_data.carrer.ToString());
        // Sex 0 hides the icon; 1 and any other value each pick a different sprite.
        if (_data.sex == 0) 
        {
            SexIcon.enabled = false;
        }
        else if (_data.sex == 1) 
        {
            SexIcon.enabled = true;
            SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_31");
        }
        else 
        {
            SexIcon.enabled = true;
            SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_08");
        }

        // Only the local role's own row can open career choice.
        if (Singleton<Global>.Instance.role.id == _data.id)
        {
            CarrerChangeBtn.enabled = true;
            GameUtility.SetActiveSelf(CarrerChangeImg.gameObject, true);
        }
        else 
        {
            CarrerChangeBtn.enabled = false;
            GameUtility.SetActiveSelf(CarrerChangeImg.gameObject, false);
        }

        if (Singleton<TeamDataMgr>.Instance.IsTeamHeader(_data.id))
        {
            GameUtility.SetActiveSelf(HeaderIcon.gameObject, true);
        }
        else 
        {
            GameUtility.SetActiveSelf(HeaderIcon.gameObject, false);
        }

        // The quit button shows only to the team leader and only on other members' rows.
        // Non-leaders never see it on any row.
        if (Singleton<TeamDataMgr>.Instance.IsTeamHeader(Singleton<Global>.Instance.role.id))
        {
            if (Singleton<Global>.Instance.role.id == _data.id)
            {
                GameUtility.SetActiveSelf(QuitBtn.gameObject, false);
            }
            else 
            {
                GameUtility.SetActiveSelf(QuitBtn.gameObject, true);
            }
        }
        else 
        {
            GameUtility.SetActiveSelf(QuitBtn.gameObject, false);
        }
    }

    #region IDataRenderer implementation

    public object data
    {
        set
        {
            // The `as` cast turns any value that is not a p_team_mb into null, which renders the
            // empty slot.
            _data = value as p_team_mb;
            UpdateUI();
        }
        get
        {
            return _data;
        }
    }

    public int index
    {
        set
        {
            _index = value;
            // Uses the getter right after storing, so odd indexes get opaque white and even ones
            // transparent. For example, index 3 gives twoColor.
            mBg.color = (index % 2 != 0) ? twoColor : oneColor;
        }
        get
        {
            return _index;
        }
    }

    public void SetSelected(bool value)
    {

    }

    #endregion
}

/*
 * Renders one row of the team invite list for either a friend (p_social) or a guild member
 * (p_guild_mb). Each row shows the name coloured by online state, a mutual-follow mark, head,
 * stage, note name, sex icon, team status text, and an invite button with a cooldown. Clicking the
 * row requests role info; clicking invite sends a team invite for the current team map when both
 * the cooldown and the invite-time check allow it. While enabled, the row redraws on social, role
 * extension, note name, team invite and team info events. For guild members, online means time ==
 * 0, and team and map state come from a separate role extension lookup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Game;

public class UITeamAddItem : MonoBehaviour, IDataRenderer, IPointerClickHandler
{
    private Text NameText;
    /// <summary>
    /// Colours use 0–1 channels built from 0–255 values. The same pair colours both the name and
    /// the note name.
    /// </summary>
    private static Color onlineColor = new Color(89f / 255f, 157f / 255f, 187f / 255);
    private static Color offlineColor = new Color(136f / 255f, 136f / 255f, 136f / 255);
    private GUIChangeSpriteImage SexIcon;
    private Image friendIcon;
    public UIHeadIcon mIcon;    
    private Text StateText;
    private Text NoteNameText;
    private Text AddedText;
    private UnityEngine.UI.Button AddBtn;
    private GUICDButton cdItem;
    /// <summary>
    /// Row background tints: oneColor is fully transparent and twoColor is opaque white, alternated
    /// by the index setter.
    /// </summary>
    private static Color oneColor = new Color(1f, 1f, 1f, 0f);
    private static Color twoColor = new Color(1f, 1f, 1f, 1f);
    private Image mBg;

    private UIStageSmallItem stageSmallItem;
    /// <summary>
    /// Cached casts of _data, reassigned by each handler before use. Only the one matching the
    /// current data type is meaningful.
    /// </summary>
    private p_social social;
    private p_guild_mb guildmb;
    private object _data;
    private int _index;
    
    void Awake()
    {
        PropsProxy proxy = this.GetComponent<PropsProxy>();
        mBg = this.GetComponent<Image>();
        NameText = proxy.Get<Text>("NameText");
        friendIcon = proxy.Get<Image>("friendIcon");
        StateText = proxy.Get<Text>("StateText");
        NoteNameText = proxy.Get<Text>("NoteNameText");
        AddedText = proxy.Get<Text>("AddedText");
        mIcon = proxy.GetGameObject("Icon").AddComponent<UIHeadIcon>();
        SexIcon = proxy.Get<GUIChangeSpriteImage>("SexIcon");
        AddBtn = proxy.Get<UnityEngine.UI.Button>("AddBtn");
        this.cdItem = AddBtn.gameObject.AddComponent<GUICDButton>();
        AddBtn.AddListener(OnAddBtnClick);
        stageSmallItem = proxy.GetGameObject("UIStageSmallItem").AddComponent<UIStageSmallItem>();
    }

    void OnEnable()
    {
        // SOCIAL_STATE_UPDATE and ROLE_EX_UPDATE share one handler. Every listener is removed in
        // OnDisable, so hidden rows do not redraw.
        GameDispatcher.AddEventListener(GameEvent.SOCIAL_STATE_UPDATE, OnSocialStateUpdate);
        GameDispatcher.AddEventListener(GameEvent.ROLE_EX_UPDATE, OnSocialStateUpdate);
        GameDispatcher.AddEventListener<uint, string>(GameEvent.PLAYER_NOTE_NAME_UPDATE, OnNoteNameUpdate);
        GameDispatcher.AddEventListener(GameEvent.TEAM_INVITE_UPDATE, OnTeamInviteUpdate);
        GameDispatcher.AddEventListener(GameEvent.TEAM_INFO_UPDATE, OnTeamInfoUpdate);
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener(GameEvent.SOCIAL_STATE_UPDATE, OnSocialStateUpdate);
        GameDispatcher.RemoveEventListener(GameEvent.ROLE_EX_UPDATE, OnSocialStateUpdate);
        GameDispatcher.RemoveEventListener<uint, string>(GameEvent.PLAYER_NOTE_NAME_UPDATE, OnNoteNameUpdate);
        GameDispatcher.RemoveEventListener(GameEvent.TEAM_INVITE_UPDATE, OnTeamInviteUpdate);
        GameDispatcher.RemoveEventListener(GameEvent.TEAM_INFO_UPDATE, OnTeamInfoUpdate);
    }

    void OnTeamInfoUpdate()
    {
        // UpdateUI does nothing when _data is null, because both of its type checks fail on null.
        this.UpdateUI();
    }

    void OnTeamInviteUpdate()
    {
        this.UpdateUI();
    }

    /// <summary>
    /// Only friend rows react. The note name is written into the data object itself, because `as`
    /// only works on reference types, so any other holder of that object sees the change.
    /// </summary>
    void OnNoteNameUpdate(uint roleId, string noteName)
    {
        if (_data is p_social)
        {
            social = _data as p_social;
            if (roleId == social.id)
            {
                social.notename = noteName;
                UpdateUI();
            }
        }
    }

    /// <summary>
    /// A single data object matches at most one of the two checks, so one click sends at most one
    /// role info request.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (_data != null && _data is p_social)
        {
            social = _data as p_social;
            BaseController<RoleController>.Instance.RequestRoleInfo(social.id);
        }

        if (_data != null && _data is p_guild_mb)
        {
            guildmb = _data as p_guild_mb;
            BaseController<RoleController>.Instance.RequestRoleInfo(guildmb.id);
        }
    }

    void OnSocialStateUpdate()
    {
        if (_data != null)
            UpdateUI();
    }

    void OnAddBtnClick()
    {
        if (_data is p_social)
        {
            social = _data as p_social;
            // Both the button cooldown and TeamDataMgr's invite-time check must pass; if either
            // one fails, the wait tip is shown and no request is sent.
            if (!cdItem.IsCD() && Singleton<TeamDataMgr>.Instance.CheckInviteTime(social.id))
            {
                BaseController<TeamController>.Instance.RequestTeamInvite(social.id, Singleton<TeamDataMgr>.Instance.CurrentUITeamMap);
            }
            else
            {
                TipsManager.Instance.Tip("请休息一会再邀请吧");
            }
        }

        if (_data is p_guild_mb)
        {
            guildmb = _data as p_guild_mb;
            if (!cdItem.IsCD() && Singleton<TeamDataMgr>.Instance.CheckInviteTime(guildmb.id))
            {
                BaseController<TeamController>.Instance.RequestTeamInvite(guildmb.id, Singleton<TeamDataMgr>.Instance.CurrentUITeamMap);
            }
            else
            {
                TipsManager.Instance.Tip("请休息一会再邀请吧");
            }
        }
    }

    void UpdateUI()
    {
        if (_data is p_social)
        {
            social = _data as p_social;

            NameText.text = social.name;
            // Friend rows take online state straight from social.online, while guild rows derive
            // it from time == 0.
            NameText.color = social.online ? onlineColor : offlineColor;
            NoteNameText.color = social.online ? onlineColor : offlineColor;

            friendIcon.enabled = Singleton<SocialDataMgr>.Instance.IsMutualAttention(social.id);
            mIcon.SetHeadIcon(Singleton<Global>.Instance.GetHeadIconUrl(social.head_url, social.carrer.ToString()), social.feature.border);
            stageSmallItem.SetStage(social.stage_lv, social.stage_xp, false);
            // An empty or null note name clears the text so that no label prefix is left behind.
            if (string.IsNullOrEmpty(social.notename))
            {
                NoteNameText.text = "";
            }
            else
            {
                NoteNameText.text = string.Format("备注名：{0}", social.notename);
            }

            // Sex values: 0 hides the icon, 1 uses one sprite, and any other value uses the second
            // sprite.
            if (social.sex == 0) //未知
            {
                SexIcon.enabled = false;
            }
            else if (social.sex == 1) //男
            {
                SexIcon.enabled = true;
                SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_31");
            }
            else //女
            {
                SexIcon.enabled = true;
                SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_08");
            }
            // Status text priority: team member, then already in a team, then online and idle on
            // map 0 (blank, or the mismatch text when CanInvite is false), and otherwise blank.
            bool canInvite = Singleton<TeamDataMgr>.Instance.CanInvite(social);
            if (Singleton<TeamDataMgr>.Instance.IsTeamMember(social.id))
            {
                AddedText.text = "已进组";
            }
            else if (social.team)
            {
                AddedText.text = "组队中";
            }
            else if (social.map_id == 0 && social.online)
            {
                if (canInvite)
                {
                    AddedText.text = string.Empty;
                }
                else
                {
                    AddedText.text = "段位不匹配";
                }
            }
            else
            {
                AddedText.text = string.Empty;
            }

            // The invite button shows only for a friend who is online, on map_id 0, not in a team,
            // and passes CanInvite. For example, an online idle friend who fails CanInvite gets
            // the mismatch text and no button.
            if (social.map_id == 0 && social.online && !social.team)
            {
                if (canInvite)
                {
                    // 是否CD
                    GameUtility.SetActiveSelf(AddBtn.gameObject, true);
                    // The cooldown shown on the button is set from the invite time that
                    // TeamDataMgr stores for this role.
                    this.cdItem.SetSystemTimeCD(Singleton<TeamDataMgr>.Instance.GetInviteTime(social.id));
                }
                else
                {
                    GameUtility.SetActiveSelf(AddBtn.gameObject, false);
                }
            }
            else
            {
                GameUtility.SetActiveSelf(AddBtn.gameObject, false);
            }

            // Online with map_id 0 shows the online state, online with any other map shows the
            // in-game state, and offline shows grey.
            if (social.online)
            {
                if (social.map_id == 0)
                {
                    StateText.text = "<color='#08B7B1FF'>在线</color>";
                }
                else
                {
                    StateText.text = "<color='#EC7687FF'>游戏中</color>";
                }
            }
            else
            {
                StateText.text = "<color='#888888FF'>离线</color>";
            }
        }

        if (_data is p_guild_mb)
        {
            guildmb = _data as p_guild_mb;

            NameText.text = guildmb.name;
            NameText.color = (guildmb.time == 0) ? onlineColor : offlineColor;
            NoteNameText.color = (guildmb.time == 0) ? onlineColor : offlineColor;


            friendIcon.enabled = Singleton<SocialDataMgr>.Instance.IsMutualAttention(guildmb.id);
            mIcon.SetHeadIcon(Singleton<Global>.Instance.GetHeadIconUrl(guildmb.head_url, guildmb.carrer.ToString()), guildmb.feature.border);
            stageSmallItem.SetStage(guildmb.stage_lv, guildmb.stage_xp, false);
            // Guild rows have no note name, so the text is always cleared.
            NoteNameText.text = "";

            if (guildmb.sex == 0) //未知
            {
                SexIcon.enabled = false;
            }
            else if (guildmb.sex == 1) //男
            {
                SexIcon.enabled = true;
                SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_31");
            }
            else //女
            {
                SexIcon.enabled = true;
                SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_08");
            }

            bool canInvite = Singleton<TeamDataMgr>.Instance.CanInvite(guildmb);
            // Team and map state for guild members come from the role extension record, and
            // ROLE_EX_UPDATE triggers a redraw when it changes.
            p_role_ex role = Singleton<SocialDataMgr>.Instance.GetRoleEx(guildmb.id);
            if (role != null)
            {
                if (Singleton<TeamDataMgr>.Instance.IsTeamMember(guildmb.id))
                {
                    AddedText.text = "已进组";
                }
                else if (role.team)
                {
                    AddedText.text = "组队中";
                }
                else if (role.map_id == 0 && guildmb.time == 0)
                {
                    if (canInvite)
                    {
                        AddedText.text = string.Empty;
                    }
                    else
                    {
                        AddedText.text = "段位不匹配";
                    }
                }
                else
                {
                    AddedText.text = string.Empty;
                }

                if (role.map_id == 0 && guildmb.time == 0 && !role.team)
                {
                    if (canInvite)
                    {
                        // 是否CD
                        GameUtility.SetActiveSelf(AddBtn.gameObject, true);
                        this.cdItem.SetSystemTimeCD(Singleton<TeamDataMgr>.Instance.GetInviteTime(guildmb.id));
                    }
                    else
                    {
                        GameUtility.SetActiveSelf(AddBtn.gameObject, false);
                    }
                }
                else
                {
                    GameUtility.SetActiveSelf(AddBtn.gameObject, false);
                }

                if (guildmb.time == 0)
                {
                    if (role.map_id == 0)
                    {
                        StateText.text = "<color='#08B7B1FF'>在线</color>";
                    }
                    else
                    {
                        StateText.text = "<color='#EC7687FF'>游戏中</color>";
                    }
                }
                else
                {
                    StateText.text = "<color='#888888FF'>离线</color>";
                }
            }
            else
            {
                AddedText.text = string.Empty;
                GameUtility.SetActiveSelf(AddBtn.gameObject, false);
                StateText.text = "<color='#888888FF'>离线</color>";
            }
        }
    }

    public object data
    {
        get
        {
            return _data;
        }
        set
        {
            _data = value;
            if (_data != null)
                UpdateUI();
            else
            {
                // Null data writes only the literal name text; every other field keeps what it
                // showed before.
                NameText.text = "null";
            }
        }
    }

    public int index
    {
        get
        {
            return _index;
        }
        set
        {
            _index = value;
            // Odd indexes get the opaque background and even ones the transparent one: index 3
            // gives 3 % 2 = 1, which is twoColor.
            mBg.color = (index % 2 != 0) ? twoColor : oneColor;
        }
    }

    public void SetSelected(bool value)
    {
       
    }
}

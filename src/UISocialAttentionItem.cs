/*
 * Shows one p_social row of the social panel and its action buttons. Which buttons appear depends
 * on the row's group and on SocialDataMgr's attention state. Setting data redraws the row. While
 * the item is enabled, it also redraws on SOCIAL_STATE_UPDATE and on note name changes for its
 * role, so the follow buttons and the mutual icon stay current. Button presses go through
 * SocialController, SceneController and RoleController; the list itself is reloaded only by those
 * controllers' replies.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System;

public class UISocialAttentionItem : MonoBehaviour, IDataRenderer, IPointerClickHandler
{
    private Text NameText;
    /// <summary>
    /// Name, note name and distance colors for online and offline roles.
    /// </summary>
    static Color onlineColor = new Color(0.34901962f, 0.6156863f, 0.73333335f);
    static Color offlineColor = new Color(0.53333336f, 0.53333336f, 0.53333336f);
    private GUIChangeSpriteImage SexIcon;
    public UIHeadIcon mIcon;
    private Image friendIcon;
    private Text LenText;
    private Text StateText;
    private Text NoteNameText;

    private Button EnterGameBtn;
    private Button ChatBtn;
    private Button FocusBtn;
    private Button CancelFocusBtn;
    private Button QuitBlackBtn;

    /// <summary>
    /// Alternating row backgrounds: oneColor is fully transparent and twoColor is opaque white.
    /// </summary>
    static Color oneColor = new Color(1f, 1f, 1f, 0f);
    static Color twoColor = new Color(1f, 1f, 1f, 1f);
    private Image mBg;

    private p_social _data;
    private int _index;

    private void Awake()
    {
        PropsProxy pg = GetComponent<PropsProxy>();
        mBg = GetComponent<Image>();
        NameText = pg.Get<Text>("NameText");
        LenText = pg.Get<Text>("LenText");
        StateText = pg.Get<Text>("StateText");
        NoteNameText = pg.Get<Text>("NoteNameText");
        mIcon = pg.GetGameObject("Icon").AddComponent<UIHeadIcon>();
        SexIcon = pg.Get<GUIChangeSpriteImage>("SexIcon");
        friendIcon = pg.Get<Image>("friendIcon");

        EnterGameBtn = pg.Get<Button>("EnterGameBtn");
        EnterGameBtn.AddListener(OnEnterGameClick);
        ChatBtn = pg.Get<Button>("ChatBtn");
        ChatBtn.AddListener(OnChatClick);
        FocusBtn = pg.Get<Button>("FocusBtn");
        FocusBtn.AddListener(OnFocusClick);
        CancelFocusBtn = pg.Get<Button>("CancelFocusBtn");
        CancelFocusBtn.AddListener(OnCancelFocusClick);
        QuitBlackBtn = pg.Get<Button>("QuitBlackBtn");
        QuitBlackBtn.AddListener(OnQuitBlackClick);

        stageSmallItem = pg.GetGameObject("UIStageSmallItem").AddComponent<UIStageSmallItem>();
    }
    
    /// <summary>
    /// Subscribing only while enabled means hidden items ignore updates, and OnDisable removes the
    /// same handlers it adds here.
    /// </summary>
    private void OnEnable()
    {
        GameDispatcher.AddEventListener("SOCIAL_STATE_UPDATE", OnSocialStateUpdate);
        GameDispatcher.AddEventListener<uint, string>("PLAYER_NOTE_NAME_UPDATE", OnNoteNameUpdate);
    }
    private void OnDisable()
    {
        GameDispatcher.RemoveEventListener("SOCIAL_STATE_UPDATE", OnSocialStateUpdate);
        GameDispatcher.RemoveEventListener<uint, string>("PLAYER_NOTE_NAME_UPDATE", OnNoteNameUpdate);
    }

    /// <summary>
    /// Writes the new note name into the cached p_social itself, so the change also shows if the
    /// row is drawn again later.
    /// </summary>
    private void OnNoteNameUpdate(uint roleId, string noteName)
    {
        if (this._data != null && roleId == this._data.id)
        {
            this._data.notename = noteName;
            this.UpdateUI();
        }
    }

    /// <summary>
    /// Clicking anywhere on the row requests full info for that role.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (_data != null)
        {
            BaseController<RoleController>.Instance.RequestRoleInfo(_data.id);
        }
    }

    private void OnSocialStateUpdate()
    {
        if (_data != null)
        {
            UpdateUI();
        }
    }

    private void OnEnterGameClick()
    {
        BaseController<SceneController>.Instance.RequestJoin(_data.id, _data.map_id);
    }

    UIStageSmallItem stageSmallItem;

    private void OnChatClick()
    {

    }

    private void OnFocusClick()
    {
        BaseController<SocialController>.Instance.RequestSocialSet(_data.id, 1);
    }

    private void OnCancelFocusClick()
    {
        BaseController<SocialController>.Instance.RequestSocialDel(_data.id, 1);
    }

    private void OnQuitBlackClick()
    {
        BaseController<SocialController>.Instance.RequestSocialDel(_data.id, 4);
    }

    /// <summary>
    /// Applies the shared styling first, then shows or hides the buttons by group. The switch at
    /// the end overrides the earlier parts per group.
    /// </summary>
    private void UpdateUI()
    {
        NameText.text = _data.name;
        NameText.color = _data.online ? onlineColor : offlineColor;
        if (_data.vip_lv > 0 && _data.online)
        {
            NameText.text = HtmlUtil.Color(_data.name, HtmlUtil.VIP_COLOR);
        }
        NoteNameText.color = _data.online ? onlineColor : offlineColor;

        mIcon.SetHeadIcon(Global.Instance.GetHeadIconUrl(_data.head_url, _data.carrer.ToString()), _data.feature.border);
        if (string.IsNullOrEmpty(_data.notename))
        {
            NoteNameText.text = "";
        }
        else
        {
            NoteNameText.text = string.Format("备注名：{0}", _data.notename);
        }
        // The friend icon shows only for mutual follows in SocialDataMgr's attention list.
        this.friendIcon.enabled = Singleton<SocialDataMgr>.Instance.IsMutualAttention(_data.id);
        // A sex of 0 hides the icon, 1 picks one sprite and any other value picks the other.
        if (_data.sex == 0)
        {
            SexIcon.enabled = false;
        }
        else if(_data.sex == 1)
        {
            SexIcon.enabled = true;
            SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_31");
        }
        else
        {
            SexIcon.enabled = true;
            SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_08");
        }
        ChatBtn.gameObject.SetActive(false);

        // Group 1 rows need the role to be online. Group 8 rows show the button whenever the map
        // id is nonzero and is not a team fight map.
        if ((1 == _data.group &&
                _data.online &&
                _data.map_id != 0 &&
                !Global.Instance.IsTeamFightMap((uint)_data.map_id))
            || (8 == _data.group && _data.map_id != 0 && !Global.Instance.IsTeamFightMap((uint)_data.map_id)))
        {
            EnterGameBtn.gameObject.SetActive(true);
        }
        else
        {
            EnterGameBtn.gameObject.SetActive(false);
        }
        // In group 2 exactly one of FocusBtn and CancelFocusBtn is shown, depending on whether the
        // role is already followed.
        if (2 == _data.group && !Singleton<SocialDataMgr>.Instance.IsAttention(_data.id))
        {
            FocusBtn.gameObject.SetActive(true);
        }
        else
        {
            FocusBtn.gameObject.SetActive(false);
        }
        if (2 == _data.group && Singleton<SocialDataMgr>.Instance.IsAttention(_data.id))
        {
            CancelFocusBtn.gameObject.SetActive(true);
        }
        else
        {
            CancelFocusBtn.gameObject.SetActive(false);
        }
        if (4 == _data.group)
        {
            QuitBlackBtn.gameObject.SetActive(true);
        }
        else
        {
            QuitBlackBtn.gameObject.SetActive(false);
        }

        stageSmallItem.gameObject.SetActive(2 == _data.group || 1 == _data.group);

        // Group 1 hides all three follow buttons again. Groups 1 and 8 show online, in-game or
        // offline, where in-game means online with a nonzero map id.
        switch (_data.group)
        {
            case 1:
                FocusBtn.gameObject.SetActive(false);
                CancelFocusBtn.gameObject.SetActive(false);
                QuitBlackBtn.gameObject.SetActive(false);
                LenText.color = _data.online ? onlineColor : offlineColor;
                LenText.text = string.Empty;
                stageSmallItem.SetStage(_data.stage_lv, _data.stage_xp, false);
                if (_data.online)
                {
                    if (_data.map_id == 0)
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
                break;
            case 2:
                LenText.color = _data.online ? onlineColor : offlineColor;
                LenText.text = string.Empty;
                stageSmallItem.SetStage(_data.stage_lv, _data.stage_xp, false);
                StateText.color = _data.online ? onlineColor : offlineColor;
                // Shows the role's attention and fans counts, which UpdateLocalFans adjusts after
                // follows.
                StateText.text = string.Format("关注 {0} | 粉丝 {1}", _data.attention, _data.fans);
                break;
            case 8:
                LenText.color = _data.online ? onlineColor : offlineColor;
                LenText.text = _data.misc.ToString();
                if (_data.online)
                {
                    if (_data.map_id == 0)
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
                break;
            case 4:
                LenText.color = _data.online ? onlineColor : offlineColor;
                // ctime is read as seconds after the Unix epoch and shown as year/month/day.
                DateTime dt = (new DateTime(1970, 1, 1)).AddSeconds(_data.ctime);
                LenText.text = dt.ToString("yyyy/M/dd");
                StateText.text = "";
                break;
            default: break;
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
            // A null value, or one that is not a p_social, shows the literal text "null" and
            // leaves the other fields unchanged.
            _data = value as p_social;
            if (_data != null)
            {
                UpdateUI();
            }
            else
            {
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
            // Even indexes get the transparent background and odd ones the white background, so
            // index 3 is opaque.
            mBg.color = (index % 2 == 0) ? oneColor : twoColor;
        }
    }

    public void SetSelected(bool value)
    {
    }
}

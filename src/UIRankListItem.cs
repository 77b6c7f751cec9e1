/*
 * Renders one row of a ranking grid from either a p_social or a p_rank_row. Setting data redraws
 * the row. Setting index sets the alternating background and the rank badge. Clicking a row asks
 * RoleController for that player's info unless the row is the local role. While the row is enabled
 * it listens for note-name changes and redraws a social row whose player was renamed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Game;

/// <summary>
/// 排行列表
/// </summary>
public class UIRankListItem : MonoBehaviour, IDataRenderer, IPointerClickHandler
{
    static readonly Color onlineColor = new Color(89 / 255f, 157 / 255f, 187 / 255f);
    static readonly Color offlineColor = new Color(136 / 255f, 136 / 255f, 136 / 255f);

    /// <summary>
    /// oneColor is fully transparent white and twoColor is opaque white; the index setter
    /// alternates between them.
    /// </summary>
    static readonly Color oneColor = new Color(255 / 255f, 255 / 255f, 255 / 255f, 0 / 255f);
    static readonly Color twoColor = new Color(255 / 255f, 255 / 255f, 255 / 255f, 255 / 255f);

    private Text NameText;
    private GUIChangeSpriteImage SexIcon;
    public UIHeadIcon mIcon;
    private Image friendIcon;
    private Text NoteNameText;
    private UIStageSmallItem stageSmallItem;

    private Text IndexText;
    private GUIChangeSpriteImage IndexImg;

    private Image mBg;

    private object _data;
    private int _index;

    /// <summary>
    /// The head icon and stage badge components are added to their child objects here, so each row
    /// sets them up once when it wakes.
    /// </summary>
    void Awake()
    {
        PropsProxy props = GetComponent<PropsProxy>();

        mBg = GetComponent<Image>();
        NameText = props.Get<Text>("NameText");
        NoteNameText = props.Get<Text>("NoteNameText");
        mIcon = props.GetGameObject("Icon").AddComponent<UIHeadIcon>();
        SexIcon = props.Get<GUIChangeSpriteImage>("SexIcon");
        friendIcon = props.Get<Image>("friendIcon");
        IndexText = props.Get<Text>("IndexText");
        IndexImg = props.Get<GUIChangeSpriteImage>("IndexImg");
        stageSmallItem = props.GetGameObject("UIStageSmallItem").AddComponent<UIStageSmallItem>();
    }

    void OnEnable()
    {
        // Subscribed in OnEnable and removed in OnDisable, so rows that are disabled or reused do
        // not get note-name updates.
        GameDispatcher.AddEventListener<uint,string>(GameEvent.PLAYER_NOTE_NAME_UPDATE, OnNoteNameUpdate);
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener<uint, string>(GameEvent.PLAYER_NOTE_NAME_UPDATE, OnNoteNameUpdate);
    }

    /// <summary>
    /// Writes the new note name onto the held p_social object itself before redrawing, so the
    /// change stays with that data object.
    /// </summary>
    void OnNoteNameUpdate(uint roleId, string noteName)
    {
        if (_data != null && _data is p_social)
        {
            p_social p = _data as p_social;
            if (roleId == p.id)
            {
                p.notename = noteName;
                UpdateUI();
            }
        }
    }

    #region IPointerClickHandler implementation
    /// <summary>
    /// Handles both data types the same way and skips the request when the row belongs to the local
    /// role.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (_data != null)
        {
            if (_data is Game.p_social)
            {
                Game.p_social ss = _data as Game.p_social;
                if (ss.id != Global.Instance.role.id)
                    RoleController.Instance.RequestRoleInfo(ss.id);
            }
            if (_data is Game.p_rank_row)
            {
                Game.p_rank_row ss = _data as Game.p_rank_row;
                if (ss.role_id != Global.Instance.role.id)
                    RoleController.Instance.RequestRoleInfo(ss.role_id);
            }
        }
    }
    #endregion

    void UpdateUI()
    {
        // The social branch shows a note name but does not update the stage badge.
        if (_data is Game.p_social)
        {
            Game.p_social p = _data as Game.p_social;

            if (p.vip_lv > 0)
            {
                NameText.text = HtmlUtil.Color(p.name, HtmlUtil.VIP_COLOR);
            }
            else
            {
                NameText.text = HtmlUtil.Color(p.name, "#599DBB");
            }

            mIcon.SetHeadIcon(Global.Instance.GetHeadIconUrl(p.head_url, p.carrer.ToString()),p.feature.border);
            if (string.IsNullOrEmpty(p.notename))
            {
                NoteNameText.text = "";
            }
            else
                NoteNameText.text = string.Format("备注名：{0}", p.notename);

            friendIcon.enabled = SocialDataMgr.Instance.IsMutualAttention(p.id);

            // Sex 0 hides the icon, 1 uses one sprite, and any other value uses the other sprite.
            if (p.sex == 0)
            {
                SexIcon.enabled = false;
            }
            else if (p.sex == 1)
            {
                SexIcon.enabled = true;
                SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_31");
            }
            else
            {
                SexIcon.enabled = true;
                SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_08");
            }
        }
        else if (_data is Game.p_rank_row)
        {
            // A rank row carries its data as strings: elements[0] is the name, elements[1] the
            // second argument to GetHeadIconUrl, elements[2] the sex, elements[3] the head url,
            // elements[4] and elements[5] the stage values, args[0] the VIP level and args[1] the
            // icon border. int.Parse throws if any of the numeric strings is not a number.
            Game.p_rank_row p = _data as Game.p_rank_row;

            int vip_lv = int.Parse(p.args[0]);

            if (vip_lv > 0)
                NameText.text = HtmlUtil.Color(p.elements[0], HtmlUtil.VIP_COLOR);
            else
                NameText.text = HtmlUtil.Color(p.elements[0], "#599DBB");

            stageSmallItem.SetStage(int.Parse(p.elements[4]),int.Parse(p.elements[5]),false);
            mIcon.SetHeadIcon(Global.Instance.GetHeadIconUrl(p.elements[3], p.elements[1] + ""), int.Parse(p.args[1]));
            NoteNameText.text = "";
            friendIcon.enabled = SocialDataMgr.Instance.IsMutualAttention(p.role_id);
            int sexValue = int.Parse(p.elements[2]);
            if (sexValue == 0)
            {
                SexIcon.enabled = false;
            }
            else if (sexValue == 1)
            {
                SexIcon.enabled = true;
                SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_31");
            }
            else
            {
                SexIcon.enabled = true;
                SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_08");
            }
        }
    }

    #region IDataRenderer implementation
    public object data
    {
        get { return _data; }
        set
        {
            _data = value;
            if (_data != null)
            {
                UpdateUI();
            }
            else
            {
                // A null value only sets the name text to "null"; the other widgets keep what they
                // last showed.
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

            // Odd indexes get the opaque background and even ones the transparent one, which gives
            // alternating stripes.
            mBg.color = index % 2 != 0 ? twoColor : oneColor;
      

            // Indexes 0 to 2 show a badge sprite named after the index ("0", "1" or "2"). From
            // index 3 on, the text shows the 1-based rank, so index 5 shows "6".
            if (index > 2)
            {
                GameUtility.SetActiveSelf(IndexImg.gameObject, false);
                IndexText.text = (_index + 1).ToString();
            }
            else
            {
                GameUtility.SetActiveSelf(IndexImg.gameObject, true);
                IndexText.text = string.Empty;
                IndexImg.SetSprite((_index).ToString());
                IndexImg.SetNativeSize();
            }
           
        }
    }

    public void SetSelected(bool value)
    {
    }
    #endregion
}

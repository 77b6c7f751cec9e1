/*
 * Renders one player's row in a battle score list. The owning grid sets data, which stores a
 * p_vmap_battle_role and calls UpdateUI, and sets index, which alternates the row background.
 * UpdateUI fills the name, level, kill/death, score, sex icon, silver with bonus, follow state and
 * multi-kill badges from that record. While enabled, the row redraws on SOCIAL_STATE_UPDATE so its
 * follow and mutual-follow icons stay current. Clicking the row requests that player's role info,
 * and the follow button sends a social set request.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 团战信息条目显示单个成员
/// </summary>
public class UITeamFightScoreItem : MonoBehaviour, IDataRenderer, IPointerClickHandler
{

    private Text NameText;
    private GUIChangeSpriteImage SexIcon;
    public GUIChangeSpriteImage mIcon;
    private Image friendIcon;
    private Text KillText;
    private Text LvText;
    private Text goldText;
    private Text FocusText;
    private GUIChangeSpriteImage RewardIcon;
    private Text RewardText;
    private GameObject IconMvp;
    private GameObject IconGod;
    private GameObject IconKillMax;
    private GameObject Icon3Kill;
    private GameObject Icon5Kill;

    private Text ScoringText;

    private Button FocusBtn;

    private Image mBg;
    private Game.p_vmap_battle_role _data;
    private int _index;

    static Color onlineColor = new Color(89 / 255f, 157 / 255f, 187 / 255f);
    static Color offlineColor = new Color(136 / 255f, 136 / 255f, 136 / 255f);
    /// <summary>
    /// Fully transparent and fully opaque white, used for alternating row backgrounds in the index
    /// setter.
    /// </summary>
    static Color oneColor = new Color(1, 1, 1, 0);
    static Color twoColor = new Color(1, 1, 1, 1);

    void Awake()
    {
        PropsProxy proxy = this.GetComponent<PropsProxy>();
        mBg = this.GetComponent<Image>();
        NameText = proxy.Get<Text>("NameText");
        KillText = proxy.Get<Text>("KillText");
        ScoringText = proxy.Get<Text>("ScoringText");
        FocusText = proxy.Get<Text>("FocusText");
        goldText = proxy.Get<Text>("GlodText");
        LvText = proxy.Get<Text>("LvText");
        RewardIcon = proxy.Get<GUIChangeSpriteImage>("RewardIcon");
        RewardText = proxy.Get<Text>("RewardText");
        IconMvp = proxy.GetGameObject("IconMvp");
        IconGod = proxy.GetGameObject("IconGod");
        IconKillMax = proxy.GetGameObject("IconKillMax");
        Icon3Kill = proxy.GetGameObject("Icon3Kill");
        Icon5Kill = proxy.GetGameObject("Icon5Kill");
        mIcon = proxy.Get<GUIChangeSpriteImage>("Icon");
		SexIcon = proxy.Get<GUIChangeSpriteImage>("SexIcon");
        friendIcon = proxy.Get<Image>("friendIcon");

        FocusBtn = proxy.Get<Button>("FocusBtn");
        FocusBtn.AddListener(OnFocusClick);
    }

    void OnEnable()
    {
        // Subscribes only while enabled, so social updates redraw only rows that are visible.
        GameDispatcher.AddEventListener("SOCIAL_STATE_UPDATE", OnSocialStateUpdate);
    }
	void OnDisable()
    {
        GameDispatcher.RemoveEventListener("SOCIAL_STATE_UPDATE", OnSocialStateUpdate);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (_data != null)
        {
            BaseController<RoleController>.Instance.RequestRoleInfo(_data.id);
        }
    }

    void OnSocialStateUpdate()
    {
        // Redraws only rows that hold data; an empty row has nothing to refresh.
        if (_data != null)
        {
            UpdateUI();
        }
    }

    void OnFocusClick()
    {
        // Sends social set value 1 for this row's player. UpdateUI shows the button only for other
        // players not yet followed.
        BaseController<SocialController>.Instance.RequestSocialSet(_data.id, 1);
    }

    void UpdateUI()
    {
		// Names of players with any VIP level are wrapped in the VIP color.
		if (_data.vip_lv > 0) {
			NameText.text = HtmlUtil.Color(_data.name, HtmlUtil.VIP_COLOR);
		} else {
			NameText.text = _data.name;
		}

        LvText.text = _data.lv.ToString();
        // Kills and times killed, e.g. 5 and 2 give "5/2".
        KillText.text = string.Format("{0}/{1}", _data.kill, _data.killed);
        friendIcon.enabled = Singleton<SocialDataMgr>.Instance.IsMutualAttention(_data.id);
        mIcon.SetSprite(_data.carrer.ToString());

        // Score is shown with one decimal place, e.g. 12.34 shows as "12.3".
        ScoringText.text = _data.score.ToString("0.0");

        // Sex 0 hides the icon, 1 uses one sprite and any other value uses the other.
        if (_data.sex == 0)
        {
            SexIcon.enabled = false;
        }
        else if(_data.sex == 1)
        {
            //男
            SexIcon.enabled = true;
            SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_31");
        }
        else
        {
            //女
            SexIcon.enabled = true;
			SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_08");
        }

        // Zero silver hides the whole silver group. A bonus is added in green, e.g. silver 100
        // with bonus 20 shows "100+20".
        if (_data.silver == 0)
        {
            GameUtility.SetActiveSelf(goldText.transform.parent.gameObject, false);
        }
        else
        {
            GameUtility.SetActiveSelf(goldText.transform.parent.gameObject, true);
            if (_data.bonus_silver > 0)
            {
                goldText.text = _data.silver + HtmlUtil.Color("+" + _data.bonus_silver.ToString(), "#4CA559FF");
            }
            else
            {
                goldText.text = _data.silver.ToString();
            }
            
        }

        // The local player's own row hides both follow widgets. Other rows show the button until
        // the player is followed, then the followed text.
        if (Singleton<Global>.Instance.role.id != _data.id)
        {
            if (Singleton<SocialDataMgr>.Instance.IsAttention(_data.id) == false)
            {
                GameUtility.SetActiveSelf(FocusBtn.gameObject, true);
                GameUtility.SetActiveSelf(FocusText.gameObject, false);
            }
            else
            {
                GameUtility.SetActiveSelf(FocusBtn.gameObject, false);
                GameUtility.SetActiveSelf(FocusText.gameObject, true);
            }
        }
        else
        {
            GameUtility.SetActiveSelf(FocusBtn.gameObject, false);
            GameUtility.SetActiveSelf(FocusText.gameObject, false);
        }
        
        // Each kill_score key sets one badge: 3 for Icon3Kill, 5 for Icon5Kill, 7 for IconGod and
        // 99 for IconKillMax. A missing key leaves the count at 0, so its badge is hidden.
        byte killValue = 0;        
       _data.kill_score.TryGetValue(3, out killValue);
        GameUtility.SetActiveSelf(Icon3Kill, killValue > 0);

        killValue = 0;
        _data.kill_score.TryGetValue(5, out killValue);
        GameUtility.SetActiveSelf(Icon5Kill, killValue > 0);

        killValue = 0;
        _data.kill_score.TryGetValue(7, out killValue);
        GameUtility.SetActiveSelf(IconGod, killValue > 0);

        killValue = 0;
        _data.kill_score.TryGetValue(99, out killValue);
        GameUtility.SetActiveSelf(IconKillMax, killValue > 0);
    }

    public object data
    {
        get
        {
            return _data;
        }
        set
        {
            // A value of any other type becomes null; the name then shows "null" and the other
            // widgets keep their earlier content.
            _data = value as Game.p_vmap_battle_role;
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
            // Odd rows get the opaque background and even rows the transparent one, e.g. index 0
            // is clear and index 1 is filled.
            mBg.color = (index % 2) != 0 ? twoColor : oneColor;
        }
    }

    public void SetSelected(bool value)
    {

    }
}

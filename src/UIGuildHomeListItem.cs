/*
 * Renders one member row in the guild member grids. It shows rank, name, head icon, sex, online
 * state, position icon and monthly and weekly activity. The grid sets data and index, and both
 * call UpdateUI. Clicking the row opens that member's role info, except for the player's own row.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UIGuildHomeListItem : MonoBehaviour, IDataRenderer, IPointerClickHandler 
{
	GUIChangeSpriteImage RankIcon;
	Text RankText;

	Image ItemBG;

	Text NameText;

	Text RaceActiceText;

	Text StateText;

	Image friendIcon;

	UIHeadIcon Icon;

	GUIChangeSpriteImage SexIcon;

	Text WeekActiceText;

	GUIChangeSpriteImage PosIcon;

	Game.p_guild_mb _data;
	int _index;
	bool _selected;
	
	void Awake()
	{
		var proxy = this.GetComponent<PropsProxy>();
		ItemBG = this.GetComponent<Image>();
		
		NameText = proxy.Get<Text>("NameText");
		
		RaceActiceText = proxy.Get<Text>("RaceActiceText");
		WeekActiceText = proxy.Get<Text>("WeekActiceText");
		
		StateText = proxy.Get<Text>("StateText");
		
		Icon = proxy.GetGameObject("Icon").AddComponent<UIHeadIcon>();

		SexIcon = proxy.Get<GUIChangeSpriteImage>("SexIcon");

		PosIcon = proxy.Get<GUIChangeSpriteImage>("PosIcon");

		RankIcon = proxy.Get<GUIChangeSpriteImage>("RankIcon");
		RankText = proxy.Get<Text>("RankIDText");
	}

	void UpdateUI()
	{
		if (_data == null) return;
		if (RankIcon != null)
		{
			// The rank comes from the row index. Indexes 0 to 2 show a sprite named "1" to "3"
			// next to the number. From index 3 on, the icon is hidden and only the number shows,
			// so index 4 shows "5". Prefabs without a RankIcon skip this part.
			if (index > 2)
			{
				RankIcon.gameObject.SetActive(false);
				RankText.text = (index + 1).ToString();
			}
			else
			{
				RankIcon.gameObject.SetActive(true);
				RankIcon.sprite = RankIcon.GetSprite((index + 1).ToString());
				RankIcon.SetNativeSize();
				RankText.text = (index + 1).ToString();
			}
		}

		NameText.text = _data.name; 
		if (_data.vip_lv > 0) {
			NameText.text = HtmlUtil.Color(_data.name, HtmlUtil.VIP_COLOR);	
		}
		Icon.SetHeadIcon(Global.Instance.GetHeadIconUrl(_data.head_url, _data.carrer.ToString()), _data.feature.border);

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
		
		// A nonzero time marks the member offline; zero means online.
		if (_data.time != 0)
		{
			StateText.text = "<color='#888888FF'>离线</color>";
		}
		else
		{
			StateText.text = "<color='#08B7B1FF'>在线</color>";
		}
		
		// The position value is turned into a sprite name by GuildDataMgr.GetPosIcon, and the
		// image is resized to that sprite.
		PosIcon.SetSprite(GuildDataMgr.Instance.GetPosIcon(_data.position));
		PosIcon.SetNativeSize();
		// monthly_ln fills the race activity text and weekly_ln fills the weekly one.
		RaceActiceText.text = _data.monthly_ln.ToString();
		WeekActiceText.text = _data.weekly_ln.ToString();
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (_data != null && _data.id != Global.Instance.role.id)
		{
			BaseController<RoleController>.Instance.RequestRoleInfo(_data.id);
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
			// A value of another type becomes null and skips the redraw.
			_data = value as Game.p_guild_mb;
			if (_data != null)
			{
				UpdateUI();
			}
		}
	}
	
	public int index {
		get
		{
			return _index;
		}
		set
		{
			_index = value;
			if (ItemBG != null)
			{
				// Odd indexes enable the background, which gives the list alternating stripes.
				if (_index % 2 != 0)
				{
					ItemBG.enabled = true;
				}
				else
				{
					ItemBG.enabled = false;
				}
			}
			// Setting the index redraws the row so the rank follows it. UpdateUI returns early
			// while no data is set.
			UpdateUI();
		}
	}
	
	public void SetSelected(bool value)
	{
		_selected = value;
	}
}

/*
 * Renders one join request row in the apply grid: name, head icon, sex icon, online state and
 * stage. The row has allow and reject buttons. Clicking anywhere else on the row opens the
 * applicant's role info. The grid drives it through the data and index properties, and each of
 * them triggers a redraw.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UIGuildDisposeApplyListItem : MonoBehaviour, IDataRenderer, IPointerClickHandler 
{
	Image ItemBG;

	Text NameText;

	Text StateText;

	UIHeadIcon Icon;

	GUIChangeSpriteImage SexIcon;

	UIStageSmallItem UIStageSmallItem;

	Button AllowBtn;
	Button RejectBtn;

	Game.p_guild_req _data;
	int _index;
	bool _selected;
	
	void Awake()
	{
		var proxy = this.GetComponent<PropsProxy>();
		ItemBG = this.GetComponent<Image>();
		
		NameText = proxy.Get<Text>("NameText");
		
		StateText = proxy.Get<Text>("StateText");

		Icon = proxy.GetGameObject("Icon").AddComponent<UIHeadIcon>();
		
		SexIcon = proxy.Get<GUIChangeSpriteImage>("SexIcon");

		UIStageSmallItem = proxy.GetGameObject("UIStageSmallItem").AddComponent<UIStageSmallItem>();

		AllowBtn = proxy.Get<Button>("AllowBtn");
		AllowBtn.AddListener(OnAllowBtnClick);
		RejectBtn = proxy.Get<Button>("RejectBtn");
		RejectBtn.AddListener(OnRejectBtnClick);
	}

	void OnAllowBtnClick()
	{
		// Both buttons send the request id, with true for allow and false for reject. The row
		// itself is not changed here; it changes when the parent list is redrawn.
		BaseController<GuildController>.Instance.RequestGuildReqDeal(_data.id, true);
	}

	void OnRejectBtnClick()
	{
		BaseController<GuildController>.Instance.RequestGuildReqDeal(_data.id, false);
	}
	
	void UpdateUI()
	{
		if (_data == null) return;
		NameText.text = _data.name; 
		// A vip_lv above 0 wraps the name in the VIP color.
		if (_data.vip_lv > 0) {
			NameText.text = HtmlUtil.Color(_data.name, HtmlUtil.VIP_COLOR);	
		}
		Icon.SetHeadIcon(Global.Instance.GetHeadIconUrl(_data.head_url, _data.carrer.ToString()), _data.feature.border);
		
		// A sex of 0 hides the icon. A value of 1 picks one sprite, and every other value picks
		// the second.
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
		
		if (_data.online)
		{
			StateText.text = "<color='#08B7B1FF'>在线</color>";
		}
		else
		{
			StateText.text = "<color='#888888FF'>离线</color>";
		}

		UIStageSmallItem.SetStage(_data.stage_lv, _data.stage_xp, false);
	}
	
	public void OnPointerClick(PointerEventData eventData)
	{
		// A click on the player's own request does nothing.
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
			// A value that is not a p_guild_req becomes null and skips the redraw, so the row
			// keeps its old content on screen.
			_data = value as Game.p_guild_req;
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
				// Odd indexes show the background, so rows 1, 3, 5 are striped and rows 0, 2, 4
				// are plain.
				if (_index % 2 != 0)
				{
					ItemBG.enabled = true;
				}
				else
				{
					ItemBG.enabled = false;
				}
			}
			UpdateUI();
		}
	}
	
	public void SetSelected(bool value)
	{
		_selected = value;
	}
}

/*
 * Renders one guild member row in the member management grid and lets the viewer change that
 * member's position or remove them. The grid sets data and index, and both setters redraw through
 * UpdateUI. UpdateUI does nothing until data holds a p_guild_mb. While enabled, the row listens
 * for GUILD_MB_INFO_UPDATE and fetches its member again from GuildDataMgr when the id matches.
 * Position changes and removals both go through a confirm alert before GuildController sends the
 * request.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Game;
using UnityEngine.EventSystems;
public class UIGuildMBListItem : MonoBehaviour, IDataRenderer, IPointerClickHandler
{
	Image ItemBG; // 0 1行为一组
    
    Text NameText;
    Text StateText;
    UIHeadIcon Icon;
    GUIChangeSpriteImage SexIcon;
    UIStageSmallItem UIStageSmallItem;
    Text RaceActiceText;
    Text WeekActiceText;
    Dropdown PosDropDown;
    Button RejectBtn;

    void Awake ()
	{
		PropsProxy proxy = GetComponent<PropsProxy>();
		ItemBG = GetComponent<Image>();

        NameText = proxy.Get<Text>("NameText");
        StateText = proxy.Get<Text>("StateText");
        Icon = proxy.GetGameObject("Icon").AddComponent<UIHeadIcon>();
        SexIcon = proxy.Get<GUIChangeSpriteImage>("SexIcon");
        UIStageSmallItem = proxy.GetGameObject("UIStageSmallItem").AddComponent<UIStageSmallItem>();
        RaceActiceText = proxy.Get<Text>("RaceActiceText");
        WeekActiceText = proxy.Get<Text>("WeekActiceText");
        PosDropDown = proxy.Get<Dropdown>("PosDropDown");
        // The three options are turned into position keys by GuildDataMgr.GetPosKey and back into
        // indexes by GetPosDownIndex, so this order must match those two mappings.
        List<Dropdown.OptionData> datas = new List<Dropdown.OptionData>();
        datas.Add(new Dropdown.OptionData() { text = "会长" });
        datas.Add(new Dropdown.OptionData() { text = "副会长" });
        datas.Add(new Dropdown.OptionData() { text = "成员" });
        PosDropDown.options = datas;
        PosDropDown.onValueChanged.AddListener(OnPosDownChanged);

        RejectBtn = proxy.Get<Button>("RejectBtn");
        RejectBtn.AddListener(OnRejectBtnClick);
    }
    
    void OnEnable()
    {
        GameDispatcher.AddEventListener<uint>(GameEvent.GUILD_MB_INFO_UPDATE, OnMBInfoUpdate);
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener<uint>(GameEvent.GUILD_MB_INFO_UPDATE, OnMBInfoUpdate);
    }

    void OnMBInfoUpdate(uint id)
    {
        if (_data != null && _data.id == id)
        {
            // Replaces the row's record with the manager's current one; if GetGuildMB returns
            // null, UpdateUI draws nothing.
            _data = Singleton<GuildDataMgr>.Instance.GetGuildMB(_data.id);
            UpdateUI();
        }
    }

    /// <summary>
    /// Assigning PosDropDown.value, as UpdateUI and the cancel branch both do, also fires this
    /// handler; the position check below then sees no change and shows no alert.
    /// </summary>
    void OnPosDownChanged (int value)
    {
        // handler is null on every call, so the coalescing expression below always builds a new
        // lambda.
        UIAlert.CloseHandler handler = null;
        uint pos = Singleton<GuildDataMgr>.Instance.GetPosKey(value);

        if (pos!=_data.position)
        {
            string desc = string.Format("{0} 更改为{1}?", HtmlUtil.Color(_data.name, "#ff0000"), Singleton<GuildDataMgr>.Instance.GetPosName(pos));
            string title = "移出公会";
            int flag = UIAlert.CANCEL | UIAlert.OK;
            GameUI.Alert(desc, title, flag, handler ?? (handler = (int flage, object args) =>
            {
                if (flage == UIAlert.OK)
                {
                    BaseController<GuildController>.Instance.RequestGuildSet(_data.id, pos);
                }
                else
                {
                    // Cancel moves the dropdown back to the member's current position, and the
                    // re-entry into this method that this causes does nothing.
                    PosDropDown.value = Singleton<GuildDataMgr>.Instance.GetPosDownIndex(_data.position);
                }
            }), "更改", "取消");
        }
    }

    void OnRejectBtnClick()
    {
        GameUI.Alert(string.Format("是否把{0}移出公会?", _data.name), "移出公会", UIAlert.CANCEL | UIAlert.OK,
        	(int flag, object args) =>
 		   {
				if (flag == UIAlert.OK)
				{
					BaseController<GuildController>.Instance.RequestGuildKick(_data.id);
				}
		   }, "移出","取消");
    }

    void UpdateUI ()
	{
		if (_data == null)
		{
			return;
		}
        NameText.text = _data.name;
        if (_data.vip_lv > 0)
        {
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
        // A non-zero time marks the member as offline, and 0 marks them as online.
        if (_data.time != 0)
        {
            StateText.text = "<color='#888888FF'>离线</color>";
        }
        else
        {
            StateText.text = "<color='#08B7B1FF'>在线</color>";
        }
        UIStageSmallItem.SetStage(_data.stage_lv, _data.stage_xp);
        RaceActiceText.text = _data.monthly_ln.ToString();
        WeekActiceText.text = _data.weekly_ln.ToString();

        PosDropDown.value = Singleton<GuildDataMgr>.Instance.GetPosDownIndex(_data.position);

        // Rows for other members are editable according to the viewer's rank; on the viewer's own
        // row both controls are turned off.
        if (_data.id != Global.Instance.role.id)
        {
            // info is the viewer's own member record, which the rank comparison below needs.
            p_guild_mb info = Singleton<GuildDataMgr>.Instance.GetGuildMB(Global.Instance.role.id);
            // Only the leader gets an active position dropdown.
            if (Singleton<GuildDataMgr>.Instance.IsLeader(Global.Instance.role.id))
            {
                PosDropDown.enabled = true;
            }
            else
            {
                PosDropDown.enabled = false;
            }

            // The remove button appears only when the viewer's position number is smaller than the
            // member's. For example, 1 against 3 shows it, and equal numbers hide it.
            if (info.position < _data.position)
            {
                GameUtility.SetActiveSelf(RejectBtn.gameObject, true);
            }
            else
            {
                GameUtility.SetActiveSelf(RejectBtn.gameObject, false);
            }
            
        }
        else
        {
            PosDropDown.enabled = false;
            GameUtility.SetActiveSelf(RejectBtn.gameObject, false);
        }
	}

    /// <summary>
    /// Tapping any row except the viewer's own requests that member's role info.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (_data != null)
        {
            if (_data.id != Global.Instance.role.id)
            {
                BaseController<RoleController>.Instance.RequestRoleInfo(_data.id);
            }
        }
    }

	p_guild_mb _data;
	public System.Object data
	{
		get
		{
			return _data;
		}
		set
		{
			// A value of any other type leaves _data null, and the row is not redrawn.
			_data = value as p_guild_mb;
			if (_data != null)
			{
				UpdateUI();
			}
		}
	}
	
	int _index;
	public int index
	{
		get
		{
			return _index;
		}
		set
		{
			_index = value;

			if (ItemBG != null)
			{
				// Odd rows show the background image and even rows hide it; for example, index 3
				// shows it and index 4 hides it.
				if ((_index % 2) != 0)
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

	bool _selected;
	/// <summary>
	/// The selection flag is only stored; nothing in this row reads it.
	/// </summary>
	public void SetSelected(bool value)
	{
		_selected = value;
	}
}

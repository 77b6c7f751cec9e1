/*
 * Guild settings form. Awake looks up widgets through PropsProxy and fills the stage dropdown from
 * StageDataMgr. OnEnable copies the current guild info into the fields, and the OK button sends
 * the values to GuildController and closes the panel. Settings are keyed by GuildSetEnum values
 * cast to byte; they are read from guildInfo.conds as bytes and sent back as strings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Game;



public class UIGuildSettingItem : MonoBehaviour
{
	
	private UIGuildHeadIcon GuildHeadItem;
	private InputField GuildNameInputField;
	private InputField GuildInfoInputField;
	private Button SkinBtn;
	private Toggle ApplyToggle;
	private InputField lvInputField;
	private Dropdown StageDropDown;
	private Button OKBtn;
	
	void Awake()
    {
		PropsProxy prop;
		prop = GetComponent<PropsProxy>();
		GuildHeadItem = prop.GetGameObject("GuildHeadItem").AddComponent<UIGuildHeadIcon>();
		GuildNameInputField = prop.Get<InputField> ("GuildNameInputField");
		// Appends the shared validator to any existing delegate instead of replacing it; the name
		// field is then disabled, so here it only displays the name.
		GuildNameInputField.onValidateInput = GuildNameInputField.onValidateInput + GameUtility.OnGuildNameIput;
        GuildNameInputField.enabled = false;
		GuildInfoInputField = prop.Get<InputField> ("GuildInfoInputField");
		GuildInfoInputField.onValidateInput = GuildInfoInputField.onValidateInput + GameUtility.OnGuildInfoIput;
		SkinBtn = prop.Get<Button> ("SkinBtn");
		SkinBtn.AddListener (OnSkinBtnClick);
		ApplyToggle = prop.Get<Toggle> ("ApplyToggle");
		ApplyToggle.onValueChanged.AddListener (OnToggleChange);
		lvInputField = prop.Get<InputField>("lvInputField");
		StageDropDown = prop.Get<Dropdown>("StageDropDown");
		// Options follow dictionary enumeration order, and both UpdateUI and OnOKBtnClick treat
		// option index i as stage value i+1, so that order must match the stage numbering.
		List<Dropdown.OptionData> list = new List<Dropdown.OptionData>();
		Dictionary<int, ConfigStageData> data = Singleton<StageDataMgr>.Instance.GetStages();
		foreach(var v in data)
		{
			list.Add(new Dropdown.OptionData(){text = v.Value.name});
		}
		StageDropDown.options = list;
		OKBtn = prop.Get<Button> ("OKBtn");
		OKBtn.AddListener (OnOKBtnClick);
	}

	void OnEnable()
    {
		UpdateUI ();
    }
    void OnDisable()
    {

    }

    void OnToggleChange(bool value)
    {

    }

    void UpdateUI()
    {
        if (Singleton<GuildDataMgr>.Instance.guildInfo != null)
        {
            GuildNameInputField.text = Singleton<GuildDataMgr>.Instance.guildInfo.name;
            GuildInfoInputField.text = Singleton<GuildDataMgr>.Instance.guildInfo.announce;
            GuildHeadItem.SetHeadIcon(Singleton<GuildDataMgr>.Instance.guildInfo.icon.crest, Singleton<GuildDataMgr>.Instance.guildInfo.icon.border, Singleton<GuildDataMgr>.Instance.guildInfo.icon.board);
            
			Dictionary<byte, byte> conds = Singleton<GuildDataMgr>.Instance.guildInfo.conds;
			// A missing Apply entry and a value of 0 both mean off; any other value means on.
			if (conds.ContainsKey((byte)GuildSetEnum.Apply) == false || conds[(byte)GuildSetEnum.Apply] == 0)
			{
				ApplyToggle.isOn = false;
			}
			else
			{
				ApplyToggle.isOn = true;
			}
			if (conds.ContainsKey((byte)GuildSetEnum.Stage))
			{
				// Stage values are 1-based while dropdown indices are 0-based; Max maps a stage of
				// 0 to the first option. Example: stage 3 selects index 2.
				StageDropDown.value = Mathf.Max(0, (int)conds[(byte)GuildSetEnum.Stage] - 1);
			}
			else
			{
				StageDropDown.value = 0;
			}
			if (conds.ContainsKey((byte)GuildSetEnum.Lv))
			{
				lvInputField.text = Convert.ToString(conds[(byte)GuildSetEnum.Lv]);
			}
			else
			{
				lvInputField.text = "0";
			}
        }
    }

    #region OnClick
	void OnSkinBtnClick()
    {
        GameDispatcher.Dispatch("SHOW_GUILD_SKIN_DIY_PANEL");
    }

	void OnOKBtnClick()
    {
        if (string.IsNullOrEmpty(GuildNameInputField.text))
        {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("请输入公会名称");
            return;
        }

        Game.p_guild guildInfo = Singleton<GuildDataMgr>.Instance.guildInfo;
        Dictionary<byte, string> dic = new Dictionary<byte, string>();

        // Name and announcement are sent only when they changed; apply, stage and level are always
        // sent.
        if (GuildNameInputField.text != guildInfo.name)
        {
            dic[(byte)GuildSetEnum.GuildName] = GuildNameInputField.text;
        }

        if (GuildInfoInputField.text != guildInfo.announce)
        {
            dic[(byte)GuildSetEnum.Announce] = GuildInfoInputField.text;
        }
        dic[(byte)GuildSetEnum.Apply] = ApplyToggle.isOn ? "1" : "0";
		// Converts the index back to the 1-based stage value, the inverse of UpdateUI.
		dic[(byte)GuildSetEnum.Stage] = (StageDropDown.value + 1).ToString();
		dic[(byte)GuildSetEnum.Lv] = lvInputField.text.ToString();
        BaseController<GuildController>.Instance.RequestGuildSetting(dic);
        BaseController<GuildController>.Instance.CloseGuildPanelItemPanel();
    }
	#endregion
}

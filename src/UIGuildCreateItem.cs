/*
 * Drives the guild creation form, whose widgets are all found by name through the PropsProxy in
 * Awake. Two text fields get input filters, a label shows the creation cost, and a preview shows
 * the crest icon set held in GuildDataMgr.localIconItem. The preview follows that icon set through
 * an event listener that is live only while the component is enabled. The create click checks both
 * fields, builds a cost text from the same guild_create_coin setting as the label, and sends the
 * create request only after the player confirms.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIGuildCreateItem : MonoBehaviour 
{
	InputField GuildNameInputField;
	InputField GuildInfoInputField;
	Button CreateBtn;
	Button SkinBtn;

	GUICoinTextItem UICoinTextItem;
	UIGuildHeadIcon GuildHeadItem;
	
	void Awake()
	{
		var proxy = this.GetComponent<PropsProxy>();
		
		GuildNameInputField = proxy.Get<InputField>("GuildNameInputField");
		GuildNameInputField.onValidateInput += GameUtility.OnGuildNameIput;

		GuildInfoInputField = proxy.Get<InputField>("GuildInfoInputField");
		GuildInfoInputField.onValidateInput += GameUtility.OnGuildInfoIput;
		
		CreateBtn = proxy.Get<Button>("CreateBtn");
		CreateBtn.AddListener(OnCreateBtnClick);

		SkinBtn = proxy.Get<Button>("SkinBtn");
		SkinBtn.AddListener(OnSkinBtnClick);
		
		UICoinTextItem = proxy.GetGameObject("UICoinTextItem").AddComponent<GUICoinTextItem>();
		UICoinTextItem.ShowCoinText(Global.Instance.GetETC("guild_create_coin"));

		GuildHeadItem = proxy.GetGameObject("GuildHeadItem").AddComponent<UIGuildHeadIcon>();
		Game.p_guild_icon_items dItem = GuildDataMgr.Instance.localIconItem;
		GuildHeadItem.SetHeadIcon(dItem.crest, dItem.border, dItem.board);
	}
	
	void OnEnable()
	{
		// CheckCreateTip runs on every enable, not only on the first show.
		BaseController<GuildController>.Instance.CheckCreateTip();

		GameDispatcher.AddEventListener(GuildDataMgr.GUILD_LOCAL_ICON_UPDATE, OnIconUpdate);
		// The listener is removed in OnDisable, so this refresh picks up icon changes made while
		// the form was hidden. Awake has already created GuildHeadItem by the time OnEnable runs.
		OnIconUpdate();
	}

	void OnDisable()
	{
		GameDispatcher.RemoveEventListener(GuildDataMgr.GUILD_LOCAL_ICON_UPDATE, OnIconUpdate);
	}

	void OnIconUpdate()
	{
		Game.p_guild_icon_items dItem = GuildDataMgr.Instance.localIconItem;
		GuildHeadItem.SetHeadIcon(dItem.crest, dItem.border, dItem.board);
	}
	
	void OnSkinBtnClick()
	{
		GameDispatcher.Dispatch(GameEvent.SHOW_GUILD_SKIN_DIY_PANEL);
	}

	void OnCreateBtnClick()
	{
		if (string.IsNullOrEmpty(GuildNameInputField.text))
		{
			TipsManager.Instance.Tip("请输入公会名称");
			return;
		}

		if (string.IsNullOrEmpty(GuildInfoInputField.text))
		{
			TipsManager.Instance.Tip("请输入公会宣言");
			return;
		}
		
		// The name is checked before the declaration. A null result from CheckInput ends the click
		// here with no tip from this method.
		if (GameUtility.CheckInput(GuildNameInputField.text) == null) return;
		if (GameUtility.CheckInput(GuildInfoInputField.text) == null) return;
		
		List<string[]> conditions = ConditionUtil.ParseCondition(Global.Instance.GetETC("guild_create_coin"));
		// The cost text joins GetCondtionValue(..., 1) with the coin name of the first parsed
		// condition. The setting must therefore parse to at least one condition, or conditions[0]
		// throws.
		string condtion = string.Format("{0}{1}", ConditionUtil.GetCondtionValue(Global.Instance.GetETC("guild_create_coin"), 1), ConditionUtil.GetCoinName(conditions[0]));

		GameUI.Alert(string.Format("是否消耗{0}创建公会?", condtion), "创建公会", UIAlert.CANCEL|UIAlert.OK,
			delegate(int flag, object args) {
			if (flag == UIAlert.OK)
			{
				// The texts and icon ids are read when OK is pressed, not at the create click, so
				// edits made while the alert is open are what gets sent. RequestGuildCreate takes
				// border, board, crest, which is a different order from SetHeadIcon.
				Game.p_guild_icon_items dItem = GuildDataMgr.Instance.localIconItem;
				BaseController<GuildController>.Instance.RequestGuildCreate(GuildNameInputField.text, GuildInfoInputField.text, dItem.border, dItem.board, dItem.crest);
			}
		},"创建","取消");
	}
}

/*
 * Popup that hosts the player's DIY customization views, including this skin chooser. Awake
 * attaches each view component to a named child object. Enabling the panel dispatches
 * HIDE_LOGIN_PANEL_BAR with false, and disabling it dispatches true.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

public class UIDIYSettingPanel : BaseUI
{
	protected UIChooseHeadBorderView headBorderView;
	protected UIChooseChatBGView chatItemBGView;
	protected GUITabBar tabBar;
	protected UIChooseSkinView skinView;
	
	void Awake()
	{
		showType = UI_SHOW_TYPE.POP_MULTI;

		var proxy = this.gameObject.GetComponent<PropsProxy>();
		tabBar = proxy.Get<GUITabBar>("tabBar");
		tabBar.buttonSelectedChange = OnIndexChanged;

		headBorderView = proxy.GetGameObject("HeadBorderView").AddComponent<UIChooseHeadBorderView>();
		chatItemBGView = proxy.GetGameObject("ChatItemBGView").AddComponent<UIChooseChatBGView>();
		proxy.GetGameObject("SelfInfoPanelBGView").AddComponent<UIChooseInfoBGView>();
		proxy.GetGameObject("HeadView").AddComponent<UIChooseHeadIconView>();
		skinView = proxy.GetGameObject("SkinView").AddComponent<UIChooseSkinView>();
	}

	void OnEnable()
	{
		GameDispatcher.Dispatch<bool>("HIDE_LOGIN_PANEL_BAR", false);
	}

	void OnDisable()
	{
		GameDispatcher.Dispatch<bool>("HIDE_LOGIN_PANEL_BAR", true);
	}

	void OnIndexChanged()
	{
		// Every switch to a tab after the first asks the server for the feature list again.
		if (tabBar.selectedIndex > 0)
		{
			BaseController<FeatureController>.Instance.RequestFeatureList();
		}
	}

	public override void CloseUI(bool playSound = false)
	{
		// Besides the base close, the panel destroys the info background viewer panel and then
		// destroys itself.
		base.CloseUI(playSound);
		BaseController<RoleController>.Instance.DestroyInfoBGViwerPanel();
		Destory();
	}
}

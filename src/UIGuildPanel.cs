/*
 * Hosts the guild screen and manages its sub-panels as a stack. OpenPanel hides the current top
 * and shows the new panel. ClosePanel hides the top and then either reveals the panel beneath it
 * or, when none is left, closes the whole UI. Show clears the stack, opens the root GuildItem, and
 * picks the no-guild, call or joined layout from GuildDataMgr. While the panel is enabled,
 * dispatcher events push the skin, setting, apply-list and member-list panels, and GUILD_INFO_SET
 * rebuilds the screen through Show.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIGuildPanel : BaseUI
{
    /// <summary>
    /// Only the top entry is active; the entries below it stay hidden until they are popped back
    /// to.
    /// </summary>
    Stack<GameObject> panels = new Stack<GameObject>();

    GUITabBar NoGuildTopBar;
    GUITabBar HasGuildTopBar;

    GameObject GuildItem;
    GameObject NoGuildItem;
    GameObject HasCallItem;
    GameObject HasGuildItem;

    UIGuildApplyItem applyItem;
    UIGuildCreateItem createItem;
    UIGuildCollectItem collectItem;

    UIGuildCallItem callItem;

    UIGuildHomeItem homeItem;
    UIGuildDetailInfoItem detailInfoItem;
    UIGuildStoreItem storeItem;
    UIGuildShopItem shopItem;

    UIGuildSettingItem settingItem;
    UIGuildDisposeApplyItem disposeApplyItem;
    UIGuildHeadChooseItem headChooseItem;

    UIGuildMBItem mbItem;

    Button CloseButton;
    Button InfoButton;

    void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy proxy = GetComponent<PropsProxy>();

        CloseButton = proxy.Get<Button>("CloseButton");
        CloseButton.AddListener(OnCloseBtnClick);

        GuildItem = proxy.GetGameObject("GuildItem");
        NoGuildItem = proxy.GetGameObject("NoGuildItem");
        HasGuildItem = proxy.GetGameObject("HasGuildItem");
        HasCallItem = proxy.GetGameObject("HasCallGuildItem");
        
        applyItem = proxy.GetGameObject("GuildApplyItem").AddComponent<UIGuildApplyItem>();
        createItem = proxy.GetGameObject("GuildCreateItem").AddComponent<UIGuildCreateItem>();
        collectItem = proxy.GetGameObject("GuildCollectItem").AddComponent<UIGuildCollectItem>();
        callItem = proxy.GetGameObject("GuildCallItem").AddComponent<UIGuildCallItem>();

        homeItem = proxy.GetGameObject("GuildHomeItem").AddComponent<UIGuildHomeItem>();
        detailInfoItem = proxy.GetGameObject("GuildDetailInfoItem").AddComponent<UIGuildDetailInfoItem>();
        storeItem = proxy.GetGameObject("GuildStoreItem").AddComponent<UIGuildStoreItem>();
        shopItem = proxy.GetGameObject("GuildShopItem").AddComponent<UIGuildShopItem>();

        settingItem = proxy.GetGameObject("SettingItem").AddComponent<UIGuildSettingItem>();
        disposeApplyItem = proxy.GetGameObject("ApplyListItem").AddComponent<UIGuildDisposeApplyItem>();
        headChooseItem = proxy.GetGameObject("HeadChooseItem").AddComponent<UIGuildHeadChooseItem>();

        mbItem = proxy.GetGameObject("MBListItem").AddComponent<UIGuildMBItem>();

        NoGuildTopBar = proxy.Get<GUITabBar>("NoGuildTopBar");
        HasGuildTopBar = proxy.Get<GUITabBar>("HasGuildTopBar");

		proxy.GetGameObject("CoinItem").AddComponent<UICoinItem>();

        GameObject infoBtn = proxy.GetGameObject("InfoBtn");
        Transform pointer = infoBtn.transform.Find("SocityPoint");
        // The two markers on the info button and the one on the secret button all belong to
        // HotPointMgr.GUILD_GROUP but use separate keys, so each one can be lit on its own.
        Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.GUILD_GROUP, HotPointMgr.GUILD_GROUP_REQ, pointer.gameObject);
        Transform pointerII = infoBtn.transform.Find("SocityPointII");
        Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.GUILD_GROUP, HotPointMgr.GUILD_GROUP_WELFARE, pointerII.gameObject);
        GameObject secretBtn = proxy.GetGameObject("SecretBtn");
        Transform pointerIII = secretBtn.transform.Find("SocityPoint");
        Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.GUILD_GROUP, HotPointMgr.GUILD_GROUP_SECRET, pointerIII.gameObject);

		InfoButton = proxy.Get<Button>("InfoButton");
		InfoButton.AddListener(OnInfoButtonClick);
    }

	void OnInfoButtonClick ()
	{
		string infoDesc = Singleton<Global>.Instance.GetETC ("guild_explain_all");
		// Removes double quotes and turns each literal backslash followed by n into a line break,
		// so the text a\nb shows as two lines.
		infoDesc = infoDesc.Replace ("\"", "").Replace ("\\n", "\n");
		UIPanelMgr.Instance.ShowInfoDescPanel (infoDesc, "玩法说明");
	}

    void OnCloseBtnClick()
    {
        ClosePanel();
    }

    /// <summary>
    /// Needs at least one open panel, because Stack.Pop throws on an empty stack; the close button
    /// relies on Show having pushed GuildItem.
    /// </summary>
    public void ClosePanel()
    {
        GameObject panel = panels.Pop();
        GameUtility.SetActiveSelf(panel, false);
        // Popping the root leaves the stack empty, and then the whole guild UI closes.
        if (panels.Count == 0)
        {
            CloseUI();
        }
        else
        {
            panel = panels.Peek();
            GameUtility.SetActiveSelf(panel, true);
        }
    }

    public void OpenPanel(GameObject go)
    {
        // Only the previous top has to be hidden, because older entries were already hidden when
        // the panels above them were pushed.
        if (panels.Count > 0)
        {
            GameObject panel = panels.Peek();
            GameUtility.SetActiveSelf(panel, false);
        }
        panels.Push(go);
        GameUtility.SetActiveSelf(go, true);
    }

    void ResetPanel()
    {
        // Hides every stacked panel so that Show can start again from the root.
        while (panels.Count > 0)
        {
            GameObject panel = panels.Pop();
            GameUtility.SetActiveSelf(panel, false);
        }
    }

	void OnEnable ()
    {
        // The same event is sent with true in OnDisable, so the two values are paired around the
        // time this panel is enabled.
        GameDispatcher.Dispatch<bool>("HIDE_LOGIN_PANEL_BAR", false);

        GameDispatcher.AddEventListener(GameEvent.SHOW_GUILD_SKIN_DIY_PANEL, ShowSkinPanel);
		GameDispatcher.AddEventListener (GameEvent.SHOW_GUILD_SETTING_PANEL, ShowSettingPanel);
		GameDispatcher.AddEventListener (GameEvent.SHOW_GUILD_APPLY_PANEL, ShowApplyListPanel);
		GameDispatcher.AddEventListener (GameEvent.SHOW_GUILD_MB_LIST_PANEL, ShowMBListPanel);
		GameDispatcher.AddEventListener (GameEvent.GUILD_INFO_SET, OnCreateSuccess);
	}

	void OnDisable ()
    {
        GameDispatcher.Dispatch<bool>("HIDE_LOGIN_PANEL_BAR", true);

        GameDispatcher.RemoveEventListener(GameEvent.SHOW_GUILD_SKIN_DIY_PANEL, ShowSkinPanel);
		GameDispatcher.RemoveEventListener (GameEvent.SHOW_GUILD_SETTING_PANEL, ShowSettingPanel);
		GameDispatcher.RemoveEventListener (GameEvent.SHOW_GUILD_APPLY_PANEL, ShowApplyListPanel);
		GameDispatcher.RemoveEventListener (GameEvent.SHOW_GUILD_MB_LIST_PANEL, ShowMBListPanel);
		GameDispatcher.RemoveEventListener (GameEvent.GUILD_INFO_SET, OnCreateSuccess);
	}

	/// <summary>
	/// GUILD_INFO_SET rebuilds the whole screen, so the layout switches right away and any open
	/// sub-panels are dropped.
	/// </summary>
	void OnCreateSuccess ()
	{
		Show();
	}

	public void Show ()
	{		
		ResetPanel();
		OpenPanel(GuildItem);
		// A guildId of 0 means no guild. A non-zero id with state 1 shows the call layout; any
		// other state, or a missing guildInfo, shows the joined layout.
		if (Singleton<GuildDataMgr>.Instance.guildId != 0)
		{
			if (Singleton<GuildDataMgr>.Instance.guildInfo != null &&
			    Singleton<GuildDataMgr>.Instance.guildInfo.state == 1)
			{
				GameUtility.SetActiveSelf(HasCallItem, true);
				GameUtility.SetActiveSelf(HasGuildItem, false);
			}
			else
			{
				GameUtility.SetActiveSelf(HasCallItem, false);
				GameUtility.SetActiveSelf(HasGuildItem, true);

				// Resets the tab bar and its pages so the home page is shown, whichever tab was
				// open last time.
				HasGuildTopBar.selectedIndex = 0;
				GameUtility.SetActiveSelf(homeItem.gameObject, true);
				GameUtility.SetActiveSelf(detailInfoItem.gameObject, false);
				GameUtility.SetActiveSelf(storeItem.gameObject, false);
                GameUtility.SetActiveSelf(shopItem.gameObject, false);
            }
			GameUtility.SetActiveSelf(NoGuildItem, false);
		}
		else
		{
			GameUtility.SetActiveSelf(HasCallItem, false);
			GameUtility.SetActiveSelf(HasGuildItem, false);
			GameUtility.SetActiveSelf(NoGuildItem, true);

			// The no-guild view likewise reopens on its first page, the apply item.
			NoGuildTopBar.selectedIndex = 0;
			GameUtility.SetActiveSelf(applyItem.gameObject, true);
			GameUtility.SetActiveSelf(collectItem.gameObject, false);
			GameUtility.SetActiveSelf(createItem.gameObject, false);
		}
	}

    /// <summary>
    /// Each Show handler pushes its sub-panel on top of the current one, so ClosePanel returns to
    /// the panel that was open when the event arrived.
    /// </summary>
    void ShowSkinPanel ()
    {
        OpenPanel(headChooseItem.gameObject);
    }

    void ShowSettingPanel ()
	{
		OpenPanel(settingItem.gameObject);
	}

	void ShowApplyListPanel ()
	{
		OpenPanel(disposeApplyItem.gameObject);
	}

	void ShowMBListPanel ()
	{
		OpenPanel(mbItem.gameObject);
	}
}

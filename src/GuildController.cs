/*
 * Connects the guild UI to the game server. Each public Request method fills a `_tos` message and
 * sends it over the socket. The handlers registered in InitListeners cast the matching `_toc`
 * reply and pass its data to the GuildDataMgr singleton, mostly only when Errors.ErrorTips reports
 * no error. Some replies also post local chat notices, send follow-up requests or update hot
 * points from the guild's hot bit mask. The main guild panel and the tutorial panel are loaded
 * asynchronously on first use and cached in fields. One-time tutorial prompts are remembered in
 * PlayerPrefs keys built from the role id.
 */
using DG.Tweening;
using Game;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuildController :BaseController<GuildController>
{
    /// <summary>
    /// Null until the asset bundle load finishes. After that the same instance is reopened instead
    /// of being loaded again.
    /// </summary>
    UIGuildPanel guildPanel;
    UIGuildTutorialPanel tutorialPanel;
    /// <summary>
    /// Holds the requested tutorial type across the asynchronous panel load, so the load callback
    /// knows what to show. If several requests arrive before the load completes, the callback shows
    /// the type stored last.
    /// </summary>
    uint _tempTutorialType;
    /// <summary>
    /// Maps server reply names to handlers and subscribes to two global events. ROLE_LV_CHANGE and
    /// LOGIN_PANEL_SHOWED are not registered here; OnLoginSucc subscribes to them only while the
    /// new-play prompt is still pending.
    /// </summary>
    protected override void InitListeners()
    {
        base.InitListeners();
        AddSocketListener("m_guild_list_toc", OnReponseGuildList);
        AddSocketListener("m_guild_search_toc", OnReponseGuildSearch);

        AddSocketListener("m_guild_info_toc", OnReponseGuildInfo);
        AddSocketListener("m_guild_create_toc", OnReponseGuildCreate);

        AddSocketListener("m_guild_req_toc", OnReponseGuildReq);
        AddSocketListener("m_guild_req_list_toc", OnReponseGuildReqList);
        AddSocketListener("m_guild_req_deal_toc", OnReponseGuildReqDeal);
        AddSocketListener("m_guild_req_self_toc", OnReponseGuildReqSelf);

        AddSocketListener("m_guild_set_toc", OnReponseGuildSet);
        AddSocketListener("m_guild_del_toc", OnReponseGuildDel);
        AddSocketListener("m_guild_kick_toc", OnReponseGuildKick);
        AddSocketListener("m_guild_setting_toc", OnReponseGuildSetting);
        AddSocketListener("m_guild_icon_list_toc", OnReponseGuildIconList);

        AddSocketListener("m_guild_sinfo_toc", OnReponseGuildSinfo);


        AddSocketListener("m_guild_secret_info_toc", OnReponseGuildSecretInfo);
        AddSocketListener("m_guild_secret_roll_toc", OnReponseGuildSecretRoll);
        AddSocketListener("m_guild_hot_toc", OnReponseGuildHot);

        AddSocketListener("m_guild_goods_list_toc", OnReponseGuildGoodsList);
        AddSocketListener("m_guild_goods_buy_toc", OnReponseGuildGoodsBuy);
        AddSocketListener("m_guild_goods_refresh_toc", OnReponseGuildRefresh);
        AddSocketListener("m_guild_bonus_draw_toc", OnReponseGuildBonusDraw);

        GameDispatcher.AddEventListener("SHOW_GUILD_PANEL", OnShowGuildPanel);
        GameDispatcher.AddEventListener("LOGIN_SUCC", OnLoginSucc);
    }

   

    /// <summary>
    /// Runs on every level change while subscribed. The prompt appears once the level reaches
    /// OpenLVMgr.GUILD, but only while the login panel is active in the hierarchy.
    /// </summary>
    void OnRoleLvChange()
    {
        if(CheckNeedNewPlay() && SingletonMonoBehaviour<UIRoot>.Instance.loginPanel.activeInHierarchy)
            ShowNewPlayTip();
    }

    void OnLoginPanelShowed()
    {
        if (CheckNeedNewPlay())
            ShowNewPlayTip();
    }

    /// <summary>
    /// Writes the flag first, so later CheckNeedNewPlay and CheckNeedTip calls for this role return
    /// false. It then removes both event subscriptions, so the prompt cannot fire twice.
    /// </summary>
    void ShowNewPlayTip()
    {
        PlayerPrefs.SetString(Singleton<Global>.Instance.role.id + "guild_new_play", "true");
        GameDispatcher.RemoveEventListener("ROLE_LV_CHANGE", OnRoleLvChange);
        GameDispatcher.RemoveEventListener("LOGIN_PANEL_SHOWED", OnLoginPanelShowed);
        ShowGuildTutorialPanel(UIGuildTutorialPanel.TYPE_NEW_PLAY);
    }

    /// <summary>
    /// True only when this role's new-play flag is unset and the level is at least OpenLVMgr.GUILD.
    /// The flag lives in PlayerPrefs, so it is per device as well as per role.
    /// </summary>
    bool CheckNeedNewPlay()
    {
        var result = PlayerPrefs.GetString(Singleton<Global>.Instance.role.id + "guild_new_play");
        if (String.IsNullOrEmpty(result) && Singleton<Global>.Instance.role.lv >= OpenLVMgr.GUILD)
            return true;
        return false;
    }


    /// <summary>
    /// Mirrors CheckNeedNewPlay but tests level below OpenLVMgr.GUILD. It decides whether to wait
    /// for a later level-up rather than whether to show the prompt now.
    /// </summary>
    bool CheckNeedTip()
    {
        var result = PlayerPrefs.GetString(Singleton<Global>.Instance.role.id + "guild_new_play");
        if (String.IsNullOrEmpty(result) && Singleton<Global>.Instance.role.lv < OpenLVMgr.GUILD)
            return true;
        return false;
    }

    /// <summary>
    /// Sets the flag before showing the tutorial, so each role sees the create tip at most once on
    /// this device, even if the panel is never closed.
    /// </summary>
    public void CheckCreateTip()
    {
        var result = PlayerPrefs.GetString(Singleton<Global>.Instance.role.id + "guild_create");
        if (String.IsNullOrEmpty(result))
        {
            PlayerPrefs.SetString(Singleton<Global>.Instance.role.id + "guild_create", "true");
            ShowCreateTip();
        }
    }

    void ShowCreateTip()
    {
        ShowGuildTutorialPanel(UIGuildTutorialPanel.TYPE_CREATE);
    }

    /// <summary>
    /// On the first call this only starts the load, and OnPanelGuildTutorialPanelLoaded does the
    /// showing. Later calls reopen the cached panel if it is closed, then switch it to the new
    /// type.
    /// </summary>
    public void ShowGuildTutorialPanel(uint type)
    {
        _tempTutorialType = type;
        if (tutorialPanel == null)
        {
            Singleton<ViewLoaderMgr>.Instance.Load<UIGuildTutorialPanel>(AssetBundleURL.UI_GUILD_TUTORIAL_PANEL, OnPanelGuildTutorialPanelLoaded, true);
        }
        else
        {
            if(!tutorialPanel.IsOpen())
                tutorialPanel.ShowUI();
            tutorialPanel.Show(_tempTutorialType);
        }
    }

    /// <summary>
    /// Parents the panel under the dynamic UI root. Zeroing both offsets makes the rect's edges sit
    /// exactly on its anchors. ShowUI opens the panel before Show fills it with the stored type.
    /// </summary>
    void OnPanelGuildTutorialPanelLoaded(GameObject panelGO)
    {
        tutorialPanel = panelGO.GetComponent<UIGuildTutorialPanel>();
        GameUtility.AddChild(GameUI.dynamicPanel, panelGO.gameObject, true);
        RectTransform rectTransform = panelGO.GetComponent<RectTransform>();
        rectTransform.offsetMax = Vector2.zero;
        rectTransform.offsetMin = Vector2.zero;

        tutorialPanel.ShowUI();
        tutorialPanel.Show(_tempTutorialType);
    }

    /// <summary>
    /// Arms the level and login-panel listeners only for roles still below the unlock level with no
    /// flag. A role already in a guild (guildId not 0) also fetches its guild info right away.
    /// </summary>
    void OnLoginSucc()
    {
        if(CheckNeedTip())
        {
            GameDispatcher.AddEventListener("ROLE_LV_CHANGE", OnRoleLvChange);
            GameDispatcher.AddEventListener("LOGIN_PANEL_SHOWED", OnLoginPanelShowed);
        }

        if(Singleton<GuildDataMgr>.Instance.guildId != 0)
            RequestGuildInfo();
    }

    /// <summary>
    /// Both arguments are narrowed by casts, so out-of-range values wrap. For example, state 300 is
    /// sent as byte 44, and page 65536 as ushort 0.
    /// </summary>
    public void RequestGuildList(uint state, uint page = 1)
    {
        m_guild_list_tos data = new m_guild_list_tos();
        data.state = (byte)state;
        data.page = (ushort)page;
        this.SendSocketMessage(data);
    }

    /// <summary>
    /// Page 1 replaces the stored list, and any other page goes to UpdateGuildList. Callers should
    /// therefore request page 1 first, so stale entries are cleared.
    /// </summary>
    void OnReponseGuildList(m_hdr hdr)
    {
        m_guild_list_toc data = (m_guild_list_toc)hdr;
        if (data.page == 1)
            Singleton<GuildDataMgr>.Instance.SetGuildList(data);
        else
            Singleton<GuildDataMgr>.Instance.UpdateGuildList(data);
    }

    public void RequestGuildSearch(uint id)
    {
        m_guild_search_tos data = new m_guild_search_tos();
        data.id = id;
        this.SendSocketMessage(data);
    }

    /// <summary>
    /// Only a reply with no error tip updates the search result; otherwise ErrorTips has already
    /// shown the error.
    /// </summary>
    void OnReponseGuildSearch(m_hdr hdr)
    {
        m_guild_search_toc data = (m_guild_search_toc)hdr;
        if(!Errors.ErrorTips(data.errno, data.strerrno))
            Singleton<GuildDataMgr>.Instance.SetSearchGuild(data.guild);
            
    }

    void OnReponseGuildSinfo(m_hdr hdr)
    {
        m_guild_sinfo_toc data = (m_guild_sinfo_toc)hdr;
        Singleton<GuildDataMgr>.Instance.UpdateGuildSinfo(data.guild);
    }

    public void RequestGuildInfo()
    {
        m_guild_info_tos data = new m_guild_info_tos();
        this.SendSocketMessage(data);
    }

    void OnReponseGuildInfo(m_hdr hdr)
    {
        m_guild_info_toc data = (m_guild_info_toc)hdr;
        Singleton<GuildDataMgr>.Instance.SetGuildInfo(data.guild);
    }

    public void RequestGuildSet(uint id,uint pos)
    {
        m_guild_set_tos data = new m_guild_set_tos();
        data.mb_id = id;
        data.position = (byte)pos;
        this.SendSocketMessage(data);
    }

    /// <summary>
    /// The notice is posted only when guild info is loaded and the member is not yet in the guild.
    /// That happens before GuildMBSet, so a join announces the name but a position change of an
    /// existing member stays silent.
    /// </summary>
    void OnReponseGuildSet(m_hdr hdr)
    {
        m_guild_set_toc data = (m_guild_set_toc)hdr;
        if (!Errors.ErrorTips(data.errno, data.strerrno))
        {
            if (Singleton<GuildDataMgr>.Instance.guildInfo != null && !Singleton<GuildDataMgr>.Instance.IsGuildMB(data.mb.id))
                SendMBChangeMsg(string.Format("欢迎" + TextExRichUtil.Color("{0}", "00ff00") + "加入公会", data.mb.name));
            Singleton<GuildDataMgr>.Instance.GuildMBSet(data.mb);
        }
    }

    public void RequestGuildDel()
    {
        m_guild_del_tos data = new m_guild_del_tos();
        this.SendSocketMessage(data);
    }


    /// <summary>
    /// Looks up the member before GuildMBDel removes it, because the notice needs its name and id.
    /// </summary>
    void OnReponseGuildDel(m_hdr hdr)
    {
        m_guild_del_toc data = (m_guild_del_toc)hdr;
        if (!Errors.ErrorTips(data.errno, data.strerrno))
        {
            var mb = Singleton<GuildDataMgr>.Instance.GetGuildMB(data.mb_id);
            // When the removed member is the player, the role's guild id and hot mask are reset.
            // CheckHot runs with hot 0 before CleanGuildInfo, so the leader check still sees the
            // old guild data and can clear the request and welfare points. After that the main
            // panel is refreshed if it was loaded.
            if (mb.id == Singleton<Global>.Instance.role.id)
            {
                Singleton<Global>.Instance.role.guild_id = 0;
                Singleton<GuildDataMgr>.Instance.hot = 0;
                CheckHot();
                Singleton<GuildDataMgr>.Instance.CleanGuildInfo();
                if (BaseController<GuildController>.Instance.guildPanel != null)
                    BaseController<GuildController>.Instance.guildPanel.Show();
            }
            
            // The request flag chooses between the wording for leaving voluntarily and for being
            // removed. In both, the member's name is colored green.
            if(data.request)
                SendMBChangeMsg(string.Format(TextExRichUtil.Color("{0}", "00ff00") + "退出了公会", mb.name));
            else
                SendMBChangeMsg(string.Format(TextExRichUtil.Color("{0}", "00ff00") + "被移出了公会", mb.name));
            Singleton<GuildDataMgr>.Instance.GuildMBDel(data.mb_id);
        }
    }

    public void RequestGuildKick(uint id)
    {
        m_guild_kick_tos data = new m_guild_kick_tos();
        data.mb_id = id;
        this.SendSocketMessage(data);
    }

    void OnReponseGuildKick(m_hdr hdr)
    {
    }

    public void RequestGuildIconList()
    {
        m_guild_icon_list_tos data = new m_guild_icon_list_tos();
        this.SendSocketMessage(data);
    }

    void OnReponseGuildIconList(m_hdr hdr)
    {
        m_guild_icon_list_toc data = (m_guild_icon_list_toc)hdr;
        Singleton<GuildDataMgr>.Instance.SetGuildIconList(data.icons);
    }

    public void RequestGuildSetting(Dictionary<byte,string> settings)
    {
        m_guild_setting_tos data = new m_guild_setting_tos();
        data.settings = settings;
        this.SendSocketMessage(data);
    }

    void OnReponseGuildSetting(m_hdr hdr)
    {
        m_guild_setting_toc data = (m_guild_setting_toc)hdr;
        if (!Errors.ErrorTips(data.errno, data.strerrno))
        {
            Singleton<GuildDataMgr>.Instance.UpdateGuildSetting(data.settings);
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("设置成功");
        }
    }

    /// <summary>
    /// Builds a broadcast locally, as if it came from the server, and hands it straight to
    /// ChatController. No message goes out over the socket.
    /// </summary>
    void SendMBChangeMsg(string msg)
    {
        var data = new m_chat_broadcast_toc();
        data.id = 1;
        data.msg = msg;
        BaseController<ChatController>.Instance.OnChatBroadcast(data);
    }

    /// <summary>
    /// Each icon part is narrowed to ushort, so values above 65535 wrap.
    /// </summary>
    public void RequestGuildCreate(string name, string announce, uint border,uint board,uint crest)
    {
        m_guild_create_tos data = new m_guild_create_tos();
        data.name = name;
        data.announce = announce;
        data.icon.border = (ushort)border;
        data.icon.board = (ushort)board;
        data.icon.crest = (ushort)crest;
        this.SendSocketMessage(data);
    }

    void OnReponseGuildCreate(m_hdr hdr)
    {
        m_guild_create_toc data = (m_guild_create_toc)hdr;
        if(!Errors.ErrorTips(data.errno, data.strerrno))
        {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("创建成功");
            GameDispatcher.Dispatch("GUILD_CREATE_SUCCESS");
        }
    }

    /// <summary>
    /// Despite its name, this overload sends a join application for guild id. The reply is handled
    /// by the `m_hdr` overload below.
    /// </summary>
    public void OnReponseGuildReq(uint id)
    {
        m_guild_req_tos data = new m_guild_req_tos();
        data.id = id;
        this.SendSocketMessage(data);
    }


    void OnReponseGuildReq(m_hdr hdr)
    {
        m_guild_req_toc data = (m_guild_req_toc)hdr;
        if(!Errors.ErrorTips(data.errno, data.strerrno))
        {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("已提交申请");
           
            // Re-fetches the player's own pending applications, so the new one appears in the
            // stored list.
            RequestGuildReqSelf();
        }
    }

    public void RequestGuildReqList()
    {
        m_guild_req_list_tos data = new m_guild_req_list_tos();
        this.SendSocketMessage(data);
    }

    void OnReponseGuildReqList(m_hdr hdr)
    {
        m_guild_req_list_toc data = (m_guild_req_list_toc)hdr;
        Singleton<GuildDataMgr>.Instance.SetGuildReqList(data.reqs);
    }

    /// <summary>
    /// Removes the request from the local list before the server answers, so the UI updates at
    /// once. If the reply carries an error, OnReponseGuildReqDeal reloads the whole list to restore
    /// the server's view.
    /// </summary>
    public void RequestGuildReqDeal(uint id,bool result)
    {
        m_guild_req_deal_tos data = new m_guild_req_deal_tos();
        data.req_id = id;
        data.result = result;
        this.SendSocketMessage(data);
        Singleton<GuildDataMgr>.Instance.GuildReqListDel(data.req_id);
    }


    void OnReponseGuildReqDeal(m_hdr hdr)
    {
        m_guild_req_deal_toc data = (m_guild_req_deal_toc)hdr;
        if (!Errors.ErrorTips(data.errno, data.strerrno))
        {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("处理成功");
        }
        else
        {
            RequestGuildReqList();
        }
    }

    public void RequestGuildReqSelf()
    {
        m_guild_req_self_tos data = new m_guild_req_self_tos();
        this.SendSocketMessage(data);
    }

    void OnReponseGuildReqSelf(m_hdr hdr)
    {
        m_guild_req_self_toc data = (m_guild_req_self_toc)hdr;
        Singleton<GuildDataMgr>.Instance.SetGuildReqSelfList(data.reqs);
    }

    public void RequestGuildSecretInfo()
    {
        m_guild_secret_info_tos data = new m_guild_secret_info_tos();
        this.SendSocketMessage(data);
    }

    void OnReponseGuildSecretInfo(m_hdr hdr)
    {
        m_guild_secret_info_toc data = (m_guild_secret_info_toc)hdr;
        Singleton<GuildDataMgr>.Instance.SetSecretInfo(data);
    }

    public void RequestGuildSecretRoll()
    {
        m_guild_secret_roll_tos data = new m_guild_secret_roll_tos();
        this.SendSocketMessage(data);
    }

    /// <summary>
    /// Only surfaces errors. Any secret-roll result data is not read here.
    /// </summary>
    void OnReponseGuildSecretRoll(m_hdr hdr)
    {
        m_guild_secret_roll_toc data = (m_guild_secret_roll_toc)hdr;
        Errors.ErrorTips(data.errno, data.strerrno);
    }

    //商店
    public void RequestGuildGoodsList()
    {
        m_guild_goods_list_tos data = new m_guild_goods_list_tos();
        this.SendSocketMessage(data);
    }

    void OnReponseGuildGoodsList(m_hdr hdr)
    {
        m_guild_goods_list_toc data = (m_guild_goods_list_toc)hdr;
        // Stores the goods list together with the gold value from the same reply.
        Singleton<GuildDataMgr>.Instance.SetGoodShopList(data.goods, data.gold);
    }

    public void RequestGuildGoodsBuy(uint id)
    {
        m_guild_goods_buy_tos data = new m_guild_goods_buy_tos();
        // The goods id is narrowed to ushort before sending.
        data.id = (ushort)id;
        this.SendSocketMessage(data);
    }

    void OnReponseGuildGoodsBuy(m_hdr hdr)
    {
        m_guild_goods_buy_toc data = (m_guild_goods_buy_toc)hdr;
        if (!Errors.ErrorTips(data.errno, data.strerrno))
        {
            // On success, only the bought item's state is updated, without requesting the list
            // again.
            Singleton<GuildDataMgr>.Instance.SetGoodShopListState(data.id);
        }
    }

    public void RequestGuildRefresh()
    {
        m_guild_goods_refresh_tos data = new m_guild_goods_refresh_tos();
        this.SendSocketMessage(data);
    }

    /// <summary>
    /// Only shows errors. Refreshed goods are not read from this reply.
    /// </summary>
    void OnReponseGuildRefresh(m_hdr hdr)
    {
        m_guild_goods_refresh_toc data = (m_guild_goods_refresh_toc)hdr;
        Errors.ErrorTips(data.errno, data.strerrno);
    }

   

    public void RequestGuildBonusDraw()
    {
        m_guild_bonus_draw_tos data = new m_guild_bonus_draw_tos();
        this.SendSocketMessage(data);
    }

    void OnReponseGuildBonusDraw(m_hdr hdr)
    {
        m_guild_bonus_draw_toc data = (m_guild_bonus_draw_toc)hdr;
        Errors.ErrorTips(data.errno, data.strerrno);
    }

    /// <summary>
    /// Stores the new mask and then re-evaluates every guild hot point from it.
    /// </summary>
    void OnReponseGuildHot(m_hdr hdr)
    {
        m_guild_hot_toc data = (m_guild_hot_toc)hdr;
        Singleton<GuildDataMgr>.Instance.SetGuildHot(data.hot);

        CheckHot();
    }

    /// <summary>
    /// Each bit of the hot mask drives one hot point. Bits 0x1 (requests) and 0x8 (welfare) are
    /// checked only for a leader or vice leader, and 0x4 (secret) for everyone. For example, hot
    /// 0x5 for a leader turns requests and secret on and welfare off. Bit 0x2 is not read here.
    /// </summary>
    void CheckHot()
    {
        if (Singleton<GuildDataMgr>.Instance.IsLeaderOrViciLeader(Singleton<Global>.Instance.role.id))
        {
            if((Singleton<GuildDataMgr>.Instance.hot & 0x1) == 1)
                Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.GUILD_GROUP, HotPointMgr.GUILD_GROUP_REQ);
            else
                Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.GUILD_GROUP, HotPointMgr.GUILD_GROUP_REQ);

            if ((Singleton<GuildDataMgr>.Instance.hot & 0x8) == 0x8)
                Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.GUILD_GROUP, HotPointMgr.GUILD_GROUP_WELFARE);
            else
                Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.GUILD_GROUP, HotPointMgr.GUILD_GROUP_WELFARE);
        }

        if ((Singleton<GuildDataMgr>.Instance.hot & 0x4) == 0x4)
            Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.GUILD_GROUP, HotPointMgr.GUILD_GROUP_SECRET);
        else
            Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.GUILD_GROUP, HotPointMgr.GUILD_GROUP_SECRET);

        // The "all" point mirrors whether any point in the guild group is still active. It must
        // run after the individual updates above.
        if (Singleton<HotPointMgr>.Instance.HasGroupHot(HotPointMgr.GUILD_GROUP))
            Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.GUILD_GROUP, "all");
        else
            Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.GUILD_GROUP, "all");
    }


    #region 从其他面板打开的面板

    void OnShowGuildPanel()
    {
        ShowGuildPanelPanel();
    }

    /// <summary>
    /// The first call only starts the bundle load, and the callback opens the panel. Later calls
    /// reopen the cached panel if needed and refresh it.
    /// </summary>
    public void ShowGuildPanelPanel()
    {
        if (guildPanel == null)
        {
            Singleton<ViewLoaderMgr>.Instance.Load<UIGuildPanel>(AssetBundleURL.UI_GUILD_PANEL, OnPanelGuildPanelLoaded, true);
        }
        else
        {
            if (!guildPanel.IsOpen())
                guildPanel.ShowUI();
            guildPanel.Show();
        }
    }

    /// <summary>
    /// Same attach-and-stretch steps as the tutorial panel. ShowUI opens the panel before Show
    /// refreshes its content.
    /// </summary>
    void OnPanelGuildPanelLoaded(GameObject panelGO)
    {
        guildPanel = panelGO.GetComponent<UIGuildPanel>();
        GameUtility.AddChild(GameUI.dynamicPanel, panelGO.gameObject, true);
        RectTransform rectTransform = panelGO.GetComponent<RectTransform>();
        rectTransform.offsetMax = Vector2.zero;
        rectTransform.offsetMin = Vector2.zero;

        guildPanel.ShowUI();
        guildPanel.Show();
    }

    /// <summary>
    /// Does nothing if the main panel has never been loaded.
    /// </summary>
    public void CloseGuildPanelItemPanel()
    {
        if (guildPanel != null)
        {
            guildPanel.ClosePanel();
        }
    }
    #endregion
}

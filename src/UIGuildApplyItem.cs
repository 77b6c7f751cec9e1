/*
 * Drives the guild-joining panel: a paged list of existing guilds, a single-result search by
 * numeric id, a detail card for the selected guild and an apply button. Enabling the panel
 * subscribes to list and search events and requests page 1 plus the player's own requests. The
 * grid asks for further pages as it scrolls, through OnStartChangeHandler. A search result swaps
 * the paged list for a one-row search grid, and clearing the input swaps them back and redraws
 * from GuildDataMgr. currentGuild, set by list selection or search, is what the apply button
 * checks against level and stage conditions before sending the join request.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using System;
using System.Collections.Generic;

public class UIGuildApplyItem : MonoBehaviour
{
    GUIDataGridII GuildApplyList;
    GUIDataGridII GuildSreachList;
    UIGuildInfoItem GuildInfoItem;
    InputField GuildSearchInputField;
    Button InputCleanBtn;
    Button ApplyBtn;

    /// <summary>
    /// Guild the apply button acts on; null when nothing is selected or the latest search or list
    /// came back empty.
    /// </summary>
    Game.p_guild_simple currentGuild;

    void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();
        GuildApplyList = proxy.Get<GUIDataGridII>("GuildApplyList");
        GuildApplyList.selectedChangeHandler = OnSelectedChangeHandler;
        GuildApplyList.tableItemRenderer = typeof(UIGuildApplyListItem);
        GuildApplyList.startChangeHandler = OnStartChangeHandler;

        GuildSreachList = proxy.Get<GUIDataGridII>("GuildSreachList");
        GuildSreachList.tableItemRenderer = typeof(UIGuildApplyListItem);
        GameUtility.SetActiveSelf(GuildSreachList.gameObject, false);
        GuildInfoItem = proxy.GetGameObject("GuildInfoItem").AddComponent<UIGuildInfoItem>();

        GuildSearchInputField = proxy.Get<InputField>("GuildSearchInputField");
        GuildSearchInputField.onValidateInput += GameUtility.OnRoleIDInput;
        GuildSearchInputField.onEndEdit.AddListener(OnSreachInput);

        InputCleanBtn = proxy.Get<Button>("InputCleanBtn");
        InputCleanBtn.AddListener(OnInputCleanClick);
        GameUtility.SetActiveSelf(InputCleanBtn.gameObject, false);

        ApplyBtn = proxy.Get<Button>("ApplyBtn");
        ApplyBtn.AddListener(OnApplyBtnClick);
        // Starts the detail card empty until a guild is selected.
        GuildInfoItem.SetData(null);


    }

    /// <summary>
    /// Called with the grid's start index; a non-zero result from CheckNeedGetPage is the page to
    /// request, and 0 sends nothing.
    /// </summary>
    void OnStartChangeHandler(int index)
    {
        uint page = Singleton<GuildDataMgr>.Instance.CheckNeedGetPage(index, (uint)GuildListType.guild_list_exist);
        if (page > 0)
        {
            BaseController<GuildController>.Instance.RequestGuildList((uint)GuildListType.guild_list_exist, page);
        }
    }

    void OnEnable()
    {
        GameDispatcher.AddEventListener<uint, uint>(GameEvent.GUILD_LIST_UPDATE, OnGuildListUpdate);
        GameDispatcher.AddEventListener(GameEvent.GUILD_SEARCH_UPDATE, OnGuildSearchUpdate);
        // Every enable asks for page 1, which OnGuildListUpdate renders by replacing the provider
        // rather than appending.
        BaseController<GuildController>.Instance.RequestGuildList((uint)GuildListType.guild_list_exist,1);
        BaseController<GuildController>.Instance.RequestGuildReqSelf();
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener<uint, uint>(GameEvent.GUILD_LIST_UPDATE, OnGuildListUpdate);
        GameDispatcher.RemoveEventListener(GameEvent.GUILD_SEARCH_UPDATE, OnGuildSearchUpdate);
        // Clearing here makes the panel reopen in list mode with an empty search box.
        OnInputCleanClick();
    }

    void OnGuildSearchUpdate()
    {
        List<p_guild_simple> guilds = new List<p_guild_simple>();
        // Only a search hit in the exist state is listed; any other state leaves the search grid
        // empty and clears the selection.
        if (Singleton<GuildDataMgr>.Instance.sreachGuild.state == (int)SearchGuildState.exist)
        {
            guilds.Add(Singleton<GuildDataMgr>.Instance.sreachGuild);
        }

        GuildSreachList.dataProvider = guilds.ToArray();
        if (guilds.Count > 0)
        {
            currentGuild = Singleton<GuildDataMgr>.Instance.sreachGuild;
            GuildInfoItem.SetData(Singleton<GuildDataMgr>.Instance.sreachGuild);
        }
        else 
        {
            currentGuild = null;
            GuildInfoItem.SetData(null);
        }

        // The search grid is shown even for a miss, so an empty result shows an empty list instead
        // of the paged one.
        GameUtility.SetActiveSelf(GuildApplyList.gameObject, false);
        GameUtility.SetActiveSelf(GuildSreachList.gameObject, true);
    }

    /// <summary>
    /// Receives list updates of every type but acts only on the existing-guild list. The whole
    /// guildList is passed in both cases: page 1 replaces the provider and selects row 0, while
    /// later pages go through UpdateDataProvider.
    /// </summary>
    void OnGuildListUpdate(uint type,uint page)
    {
        if (type == (uint)GuildListType.guild_list_exist)
        {
            List<p_guild_simple> guilds = Singleton<GuildDataMgr>.Instance.guildList;
            if (guilds.Count > 0)
            {
                if (page == 1)
                {
                    GuildApplyList.dataProvider = guilds.ToArray();
                    GuildApplyList.selectIndex = 0;
                }
                else 
                {
                    GuildApplyList.UpdateDataProvider(guilds.ToArray());
                }
                
            }
            else 
            {
                // An empty list still replaces the provider so stale rows disappear, and the card
                // is cleared because no row can be selected.
                GuildApplyList.dataProvider = guilds.ToArray();
                currentGuild = null;
                GuildInfoItem.SetData(null);
            }
        }
    }

    void OnApplyBtnClick()
    {
        if (currentGuild != null)
        {
            // Conditions are optional, and a key missing from conds means no requirement. For
            // example, conds {Lv: 30} with role level 25 shows the level tip and stops. The stage
            // check runs only after the level check passes.
            if (currentGuild.conds.ContainsKey((byte)GuildSetEnum.Lv) && Singleton<Global>.Instance.role.lv < currentGuild.conds[(byte)GuildSetEnum.Lv])
            {
                SingletonMonoBehaviour<TipsManager>.Instance.Tip("不满足等级条件");
                return;
            }
            if (currentGuild.conds.ContainsKey((byte)GuildSetEnum.Stage) && Singleton<Global>.Instance.role.stage_lv < currentGuild.conds[(byte)GuildSetEnum.Stage])
            {
                SingletonMonoBehaviour<TipsManager>.Instance.Tip("不满足段位条件");
                return;
            }
            BaseController<GuildController>.Instance.OnReponseGuildReq(currentGuild.id);
        }
    }

    void OnInputCleanClick()
    {
        GameUtility.SetActiveSelf(InputCleanBtn.gameObject, false);
        GuildSearchInputField.text = string.Empty;
        Singleton<GuildDataMgr>.Instance.CleanSreachGuild();
        GameUtility.SetActiveSelf(GuildApplyList.gameObject, true);
        GameUtility.SetActiveSelf(GuildSreachList.gameObject, false);
        // Re-renders page 1 from data already held by GuildDataMgr; no request is made.
        OnGuildListUpdate((uint)GuildListType.guild_list_exist, 1);
    }

    void OnSreachInput(string msg)
    {
        // Empty input does nothing. Non-numeric or out-of-range text makes uint.Parse throw; the
        // exception is swallowed and no search is sent.
        if (!string.IsNullOrEmpty(msg))
        {
            try
            {
                BaseController<GuildController>.Instance.RequestGuildSearch(uint.Parse(msg));
            }
            catch (Exception)
            {
                return;
            }
            // The clear button appears only after a search request was actually sent.
            GameUtility.SetActiveSelf(InputCleanBtn.gameObject, true);
                
        }
    }

    

    /// <summary>
    /// Rows are cast with as, so anything that isn't a p_guild_simple becomes null and empties the
    /// detail card.
    /// </summary>
    void OnSelectedChangeHandler(object data) 
    {
        currentGuild = data as p_guild_simple;
        GuildInfoItem.SetData(currentGuild);
    }
}

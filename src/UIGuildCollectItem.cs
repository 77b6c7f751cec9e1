/*
 * Drives the panel for the guild call list: a paged grid, a single-result search by id, a detail
 * card and a respond button. It follows the same flow as the join panel. Enabling subscribes and
 * requests page 1, the grid pulls more pages as it scrolls, a search swaps in a one-row grid, and
 * clearing the input swaps back. Unlike the join panel, only call-state search hits are listed,
 * and the button asks for confirmation before responding for currentGuild.
 */
using System.Collections.Generic;
using Game;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIGuildCollectItem : MonoBehaviour
{
    GUIDataGridII GuildCollectList;
    GUIDataGridII GuildSreachList;
    UIGuildInfoItem GuildInfoItem;
    InputField GuildSearchInputField;
    Button InputCleanBtn;
    Button ApplyBtn;

    Game.p_guild_simple currentGuild;

    void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();
        // The paged grid is the object named GuildApplyList, rendered with collect-list rows.
        GuildCollectList = proxy.Get<GUIDataGridII>("GuildApplyList");
        GuildCollectList.selectedChangeHandler = OnSelectedChangeHandler;
        GuildCollectList.startChangeHandler = OnStartChangeHandler;
        GuildCollectList.tableItemRenderer = typeof(UIGuildCollectListItem);

        GuildSreachList = proxy.Get<GUIDataGridII>("GuildSreachList"); 
        GuildSreachList.tableItemRenderer = typeof(UIGuildCollectListItem);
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
        GuildInfoItem.SetData(null);
    }

    /// <summary>
    /// Same paging rule as the join panel, applied to the call list: a non-zero page from
    /// CheckNeedGetPage is requested, and 0 sends nothing.
    /// </summary>
    void OnStartChangeHandler(int index)
    {
        uint page = Singleton<GuildDataMgr>.Instance.CheckNeedGetPage(index, (uint)GuildListType.guild_list_call);
        if (page > 0)
        {
            BaseController<GuildController>.Instance.RequestGuildList((uint)GuildListType.guild_list_call, page);
        }
    }

    void OnEnable()
    {
        GameDispatcher.AddEventListener<uint, uint>(GameEvent.GUILD_LIST_UPDATE, OnGuildListUpdate);
        GameDispatcher.AddEventListener(GameEvent.GUILD_SEARCH_UPDATE, OnGuildSearchUpdate);
        // Only the call list is requested on enable; the player's own requests are not fetched
        // here.
        BaseController<GuildController>.Instance.RequestGuildList((uint)GuildListType.guild_list_call, 1);
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener<uint, uint>(GameEvent.GUILD_LIST_UPDATE, OnGuildListUpdate);
        GameDispatcher.RemoveEventListener(GameEvent.GUILD_SEARCH_UPDATE, OnGuildSearchUpdate);
        OnInputCleanClick();
    }

    /// <summary>
    /// Acts only on call-list updates and renders guildCallList whole. Page 1 replaces the provider
    /// and selects row 0, while later pages are merged through UpdateDataProvider.
    /// </summary>
    void OnGuildListUpdate(uint type,uint page)
    {
        if (type == (uint)GuildListType.guild_list_call)
        {
            List<p_guild_simple> guilds = Singleton<GuildDataMgr>.Instance.guildCallList;
            
            if (guilds.Count > 0)
            {
                if (page == 1)
                {
                    GuildCollectList.dataProvider = guilds.ToArray();
                    GuildCollectList.selectIndex = 0;
                }
                else 
                {
                    GuildCollectList.UpdateDataProvider(guilds.ToArray());
                }
                
            }
            else
            {
                // An empty list clears the rows, the selection and the detail card.
                GuildCollectList.dataProvider = guilds.ToArray();
                currentGuild = null;
                GuildInfoItem.SetData(null);
            }
        }
    }

    void OnApplyBtnClick()
    {
        if (currentGuild != null)
        {
            UIAlert.CloseHandler closeHandler = null;

            string content = "响应了公会的募集后，无法申请加入其他公会。是否确定响应公会募集?";
            string title = "创建公会";
            int flag = UIAlert.CANCEL | UIAlert.OK;
            // The guild is captured in a local so the dialog callback responds to the guild
            // selected at click time, even if currentGuild changes before the player answers.
            Game.p_guild_simple guild = currentGuild;
            if (closeHandler == null)
            {
                closeHandler = delegate(int flagValue, object custumObj)
                {
                    // Only the OK button sends the response; cancel leaves everything as it was.
                    if (flagValue == UIAlert.OK)
                    {
                        BaseController<GuildController>.Instance.OnReponseGuildReq(guild.id);
                    }
                };
            }
            GameUI.Alert(content, title, flag, closeHandler, "响应","取消");
        }
    }

    void OnGuildSearchUpdate()
    {
        List<p_guild_simple> guilds = new List<p_guild_simple>();
        // Only a search hit in the call state is listed; any other state clears the selection and
        // shows an empty search grid.
        if (Singleton<GuildDataMgr>.Instance.sreachGuild.state == (int)SearchGuildState.call)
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

        // The search grid replaces the paged grid even for a miss.
        GameUtility.SetActiveSelf(GuildCollectList.gameObject, false);
        GameUtility.SetActiveSelf(GuildSreachList.gameObject, true);
    }

    void OnInputCleanClick()
    {
        GameUtility.SetActiveSelf(InputCleanBtn.gameObject, false);
        GuildSearchInputField.text = string.Empty;
        Singleton<GuildDataMgr>.Instance.CleanSreachGuild();
        GameUtility.SetActiveSelf(GuildCollectList.gameObject, true);
        GameUtility.SetActiveSelf(GuildSreachList.gameObject, false);
        // Redraws page 1 from cached data; no request is made.
        OnGuildListUpdate((uint)GuildListType.guild_list_call, 1);
    }

    void OnSreachInput(string msg)
    {
        // Non-numeric or too-large input makes uint.Parse throw, which drops the search silently.
        // The clear button appears only after a request is sent.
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
            GameUtility.SetActiveSelf(InputCleanBtn.gameObject, true);

        }
    }

    /// <summary>
    /// A row that isn't a p_guild_simple becomes null and empties the detail card.
    /// </summary>
    void OnSelectedChangeHandler(object data)
    {
        currentGuild = data as p_guild_simple;
        GuildInfoItem.SetData(currentGuild);
    }
}

/*
 * Shows the current guild's member grid and detail card, both drawn from GuildDataMgr.guildInfo.
 * It redraws when enabled and on every guild info set or update event.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;

public class UIGuildCallItem : MonoBehaviour
{
    GUIDataGridII GuildHomeMBList;
    UIGuildInfoItem GuildInfoItem;

    void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();
        GuildHomeMBList = proxy.Get<GUIDataGridII>("GuildApplyList");
        GuildHomeMBList.tableItemRenderer = typeof(UIGuildCallMBListItem);
        GuildInfoItem = proxy.GetGameObject("GuildInfoItem").AddComponent<UIGuildInfoItem>();
    }

    void OnEnable()
    {
        GameDispatcher.AddEventListener(GameEvent.GUILD_INFO_SET, OnGuildInfoUpdate);
        GameDispatcher.AddEventListener(GameEvent.GUILD_INFO_UPDATE, OnGuildInfoUpdate);
        UpdateUI();
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener(GameEvent.GUILD_INFO_SET, OnGuildInfoUpdate);
        GameDispatcher.RemoveEventListener(GameEvent.GUILD_INFO_UPDATE, OnGuildInfoUpdate);
    }

    void OnGuildInfoUpdate()
    {
        UpdateUI();
    }

    public void UpdateUI()
    {
        // While guildInfo is null, the grid and card keep whatever they last showed.
        if (Singleton<GuildDataMgr>.Instance.guildInfo != null)
        {
            List<p_guild_mb> mbs = Singleton<GuildDataMgr>.Instance.guildInfo.mbs;
            GuildHomeMBList.dataProvider = mbs.ToArray();

            GuildInfoItem.SetDetailData(Singleton<GuildDataMgr>.Instance.guildInfo);
        }
    }
}

/*
 * Holds the client's guild state in one singleton and raises a named GameDispatcher event after
 * each change, so that open views can redraw. Server replies come in through the Set and Update
 * methods, which replace or patch the stored lists, the current guild and its members. Views read
 * the data back through properties and lookup helpers. InitConfig loads the level and emblem
 * tables lazily on first need and also picks the default emblem parts. Paged guild lists are kept
 * as fixed-size lists with null slots for pages not yet received, and CheckNeedGetPage tells the
 * view which page to request next.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;

public class GuildDataMgr : Singleton<GuildDataMgr>
{
    /// <summary>
    /// Event names passed to GameDispatcher.Dispatch; a listener only hears an event registered
    /// under the identical string.
    /// </summary>
    public const string GUILD_LIST_UPDATE = "GUILD_LIST_UPDATE";
    public const string GUILD_SEARCH_UPDATE = "GUILD_SEARCH_UPDATE";
    public const string GUILD_INFO_UPDATE = "GUILD_INFO_UPDATE";
    public const string GUILD_INFO_SET = "GUILD_INFO_SET";
    public const string GUILD_MB_LIST_UPDATE = "GUILD_MB_LIST_UPDATE";
    public const string GUILD_MB_INFO_UPDATE = "GUILD_MB_INFO_UPDATE";
    public const string GUILD_SECRET_INFO_UPDATE = "GUILD_SECRET_INFO_UPDATE";
    public const string GUILD_SELF_REQ_LIST_UPDATE = "GUILD_SELF_REQ_LIST_UPDATE";
    public const string GUILD_GUILD_REQ_LIST_UPDATE = "GUILD_GUILD_REQ_LIST_UPDATE";
    public const string GUILD_GUILD_ICON_LIST = "GUILD_GUILD_ICON_LIST";
    public const string GUILD_CREATE_SUCCESS = "GUILD_CREATE_SUCCESS";
    public const string GUILD_LOCAL_ICON_UPDATE = "GUILD_LOCAL_ICON_UPDATE";
    public const string GUILD_SHOP_LIST_UPDATE = "GUILD_SHOP_LIST_UPDATE";
    public const string GUILD_HOT_UPDATE = "GUILD_HOT_UPDATE";

    /// <summary>
    /// Both tables stay null until InitConfig runs, and mGuildIconConfigs doubles as the loaded
    /// flag.
    /// </summary>
    private List<ConfigGuildIcon> mGuildIconConfigs;
    private Dictionary<int, ConfigGuildLv> mGuildLvConfigs;

    private List<p_guild_icon> mGuildIconList;

    /// <summary>
    /// Two paged lists: a server reply with state 1 goes to mGuildCallList, and any other state
    /// goes to mGuildList.
    /// </summary>
    private List<p_guild_simple> mGuildCallList = new List<p_guild_simple>();
    private List<p_guild_simple> mGuildList = new List<p_guild_simple>();
    private p_guild_simple mSreachGuild;

    private p_guild mCurrentGuild;

    private List<p_guild_req> mGuildReqList = new List<p_guild_req>();
    private List<p_guild_req_self> mGuildReqSelfList = new List<p_guild_req_self>();
    private m_guild_secret_info_toc mSecretInfo;

    private List<p_shop_goods> mGuildShopList = new List<p_shop_goods>();
    private uint mGuildRefreshGold;

    /// <summary>
    /// The emblem the player is composing while not in a guild; it is created on the first read of
    /// localIconItem.
    /// </summary>
    private p_guild_icon_items mLocalIconItem;

    public uint hot;

    /// <summary>
    /// Last page received for each list state. SetGuildList and UpdateGuildList write it, and
    /// CheckNeedGetPage reads it.
    /// </summary>
    public Dictionary<byte, uint> currentPages = new Dictionary<byte, uint>();
    /// <summary>
    /// Cached values from the global ETC table. Zero means not yet read, so a table value of zero
    /// is parsed again on every access.
    /// </summary>
    uint _pageCount;
    uint _callCnt;
    uint _teamBonus;
    uint _teamSilverBonus;

    /// <summary>
    /// First icon id of each emblem part type in table order, found by GetFirstIcon; zero means
    /// none has been found yet.
    /// </summary>
    ushort firstCrestIcon;
    ushort firstBoardIcon;
    ushort firstBorderIcon;

    public List<p_guild_simple> guildList
    {
        get { return mGuildList; }
    }

    public List<p_guild_simple> guildCallList
    {
        get { return mGuildCallList; }
    }

    public List<p_guild_req> reqList
    {
        get { return mGuildReqList; }
    }

    public uint guildRefreshGold
    {
        get { return mGuildRefreshGold; }
    }

    public List<p_shop_goods> guildShopList
    {
        get { return mGuildShopList; }
    }

    public p_guild_simple sreachGuild
    {
        get { return mSreachGuild; }
    }

    public m_guild_secret_info_toc secretInfo
    {
        get { return mSecretInfo; }
    }

    public p_guild_icon_items localIconItem
    {
        get
        {
            // A player in a guild (nonzero id) always sees the guild's own emblem, and the local
            // choice is left untouched.
            if (mCurrentGuild != null && mCurrentGuild.id != 0)
            {
                return mCurrentGuild.icon;
            }

            // The first read builds the local choice from the default parts; InitConfig must run
            // first so that the first*Icon fields are filled.
            if (mLocalIconItem == null)
            {
                InitConfig();
                mLocalIconItem = new p_guild_icon_items();
                mLocalIconItem.crest = firstCrestIcon;
                mLocalIconItem.board = firstBoardIcon;
                mLocalIconItem.border = firstBorderIcon;
            }
            else
            {
                // Any part that is still zero, for example after SetLocalIconItem with a zero id,
                // is reset to the default part of that type.
                if (mLocalIconItem.crest == 0)
                {
                    mLocalIconItem.crest = firstCrestIcon;
                }
                if (mLocalIconItem.board == 0)
                {
                    mLocalIconItem.board = firstBoardIcon;
                }
                if (mLocalIconItem.border == 0)
                {
                    mLocalIconItem.border = firstBorderIcon;
                }
            }


            return mLocalIconItem;
        }
    }

    /// <summary>
    /// Expects mLocalIconItem to exist, which the localIconItem getter creates. The parameter order
    /// is crest, border, board.
    /// </summary>
    public void SetLocalIconItem(ushort crest, ushort border, ushort board)
    {
        mLocalIconItem.crest = crest;
        mLocalIconItem.border = border;
        mLocalIconItem.board = board;
        GameDispatcher.Dispatch(GuildDataMgr.GUILD_LOCAL_ICON_UPDATE);
    }

    public bool IsGuildIconUse(int id)
    {
        // One id is tested against all three parts, so a match in any slot counts as in use; for
        // example, crest 12 with id 12 gives true.
        ushort newId = (ushort)id;

        // When there is any current guild object, even one whose id is 0, only the guild's emblem
        // is checked. Otherwise the local choice is checked, and it must already exist.
        if (mCurrentGuild != null)
        {
            if (mCurrentGuild.icon.crest == newId || mCurrentGuild.icon.board == newId || mCurrentGuild.icon.border == newId)
            {
                return true;
            }
            return false;
        }

        if (mLocalIconItem.crest == newId || mLocalIconItem.board == newId || mLocalIconItem.border == newId)
        {
            return true;
        }

        return false;
    }

    public void SetGuildHot(uint _hot)
    {
        hot = _hot;
        GameDispatcher.Dispatch(GUILD_HOT_UPDATE);
    }


    public uint guildId
    {
        get
        {
            // Falls back to the role's guild_id before the guild details arrive.
            if (mCurrentGuild != null)
            {
                return mCurrentGuild.id;
            }

            return Singleton<Global>.Instance.role.guild_id;
        }
    }

    public p_guild guildInfo
    {
        get { return mCurrentGuild; }
    }

    public uint pageCount
    {
        get
        {
            if (_pageCount == 0)
            {
                // uint.Parse throws if the ETC value is null or not a plain non-negative number.
                _pageCount = uint.Parse(Singleton<Global>.Instance.GetETC("guild_list_cnt"));
            }
            return _pageCount;
        }
    }

    public uint callCnt
    {
        get
        {
            if (_callCnt == 0)
            {
                _callCnt = uint.Parse(Singleton<Global>.Instance.GetETC("guild_call_cnt"));
            }
            return _callCnt;
        }
    }

    public uint teamBonus
    {
        get
        {
            if (_teamBonus == 0)
            {
                _teamBonus = uint.Parse(Singleton<Global>.Instance.GetETC("guild_team_bonus"));
            }
            return _teamBonus;
        }
    }

    public uint teamSilverBonus
    {
        get
        {
            if (_teamSilverBonus == 0)
            {
                _teamSilverBonus = uint.Parse(Singleton<Global>.Instance.GetETC("guild_team_silver_bonus"));
            }
            return _teamSilverBonus;
        }
    }

    private void InitConfig()
    {
        // The loads run once, and both tables and the default icons are set together.
        if (mGuildIconConfigs == null)
        {
            mGuildIconConfigs = XMLReader.ReadBinaryConfigs<ConfigGuildIcon>("f_guild_icon");
            mGuildLvConfigs = XMLReader.ReadBinaryConfigs<int, ConfigGuildLv>("f_guild_lv");

            GetFirstIcon();
        }
    }

    /// <summary>
    /// Scans in table order and keeps the first id of each type, because a field is only written
    /// while it is still zero.
    /// </summary>
    private void GetFirstIcon()
    {
        for (int i = 0; i < mGuildIconConfigs.Count; i++)
        {
            if (mGuildIconConfigs[i].type == (int)guild_icon_type.shield_badge && firstCrestIcon == 0)
            {
                firstCrestIcon = (ushort)mGuildIconConfigs[i].id;
            }
            if (mGuildIconConfigs[i].type == (int)guild_icon_type.board && firstBoardIcon == 0)
            {
                firstBoardIcon = (ushort)mGuildIconConfigs[i].id;
            }
            if (mGuildIconConfigs[i].type == (int)guild_icon_type.border && firstBorderIcon == 0)
            {
                firstBorderIcon = (ushort)mGuildIconConfigs[i].id;
            }
        }
    }

    /// <summary>
    /// For an unknown level it logs an error and returns null.
    /// </summary>
    public ConfigGuildLv GetLvConfigs(int lv)
    {
        InitConfig();
        ConfigGuildLv config;
        if (!mGuildLvConfigs.TryGetValue(lv, out config))
        {
            GLogger.LogError("不存在公会等级：" + lv);
        }
        return config;
    }

    /// <summary>
    /// Returns a new list on each call, in table order; the list is empty when no entry has the
    /// type.
    /// </summary>
    public List<ConfigGuildIcon> GetIconConfigs(uint type)
    {
        InitConfig();

        List<ConfigGuildIcon> configs = new List<ConfigGuildIcon>();

        for (int i = 0; i < mGuildIconConfigs.Count; i++)
        {
            if (mGuildIconConfigs[i].type == type)
            {
                configs.Add(mGuildIconConfigs[i]);
            }
        }
        return configs;
    }

    /// <summary>
    /// Linear search that returns null when no entry has the id.
    /// </summary>
    public ConfigGuildIcon GetIconConfig(int id)
    {
        InitConfig();

        for (int i = 0; i < mGuildIconConfigs.Count; i++)
        {
            if (mGuildIconConfigs[i].id == id)
            {
                return mGuildIconConfigs[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null when there is no current guild or the id is not a member.
    /// </summary>
    public p_guild_mb GetGuildMB(uint id)
    {
        if (mCurrentGuild != null)
        {
            for (int i = 0; i < mCurrentGuild.mbs.Count; i++)
            {
                if (mCurrentGuild.mbs[i].id == id)
                {
                    return mCurrentGuild.mbs[i];
                }
            }
        }

        return null;
    }

    public void SetGuildIconList(List<p_guild_icon> icons)
    {
        mGuildIconList = icons;
        GameDispatcher.Dispatch(GUILD_GUILD_ICON_LIST);
    }

    /// <summary>
    /// Fully replaces one page list: it clears the list, pads it with tol_page null slots, then
    /// writes the page's guilds at offset (page-1)*pageCount. For example, with pageCount 10, page
    /// 2 and three guilds, indices 10, 11 and 12 are filled and the rest stay null. tol_page must
    /// cover every written index, or the indexer throws.
    /// </summary>
    public void SetGuildList(m_guild_list_toc value)
    {
        // Marks this page as the latest one loaded for the state.
        currentPages[value.state] = value.page;

        List<p_guild_simple> list;
        if (value.state == 1)
        {
            list = mGuildCallList;
        }
        else
        {
            list = mGuildList;
        }

        list.Clear();
        ushort tolPage = value.tol_page;
        for (int i = 0; i < tolPage; i++)
        {
            list.Add(null);
        }

        for (int i = 0; i < value.guilds.Count; i++)
        {
            list[i + (int)((value.page - 1) * pageCount)] = value.guilds[i];
        }
        GameDispatcher.Dispatch(GUILD_LIST_UPDATE, (uint)value.state, (uint)value.page);
    }

    /// <summary>
    /// Writes one page into slots made by an earlier SetGuildList for the same state, without
    /// resizing or clearing the list.
    /// </summary>
    public void UpdateGuildList(m_guild_list_toc value)
    {
        currentPages[value.state] = value.page;
        List<p_guild_simple> list;
        if (value.state == 1)
        {
            list = mGuildCallList;
        }
        else
        {
            list = mGuildList;
        }

        for (int i = 0; i < value.guilds.Count; i++)
        {
            list[i + (int)((value.page - 1) * pageCount)] = value.guilds[i];
        }
        GameDispatcher.Dispatch(GUILD_LIST_UPDATE, (uint)value.state, (uint)value.page);
    }

    /// <summary>
    /// Returns the page to request when the view reaches row index, or 0 when none is needed,
    /// looking five rows ahead. With pageCount 10 and 30 slots, maxPage is 3; index 17 gives
    /// ceil(22/10) = 3, so if the last loaded page is 2 it returns 3. Needs an entry in
    /// currentPages for the state, which SetGuildList adds.
    /// </summary>
    public uint CheckNeedGetPage(int index, uint state)
    {
        List<p_guild_simple> _guildList;
        if (state == 1)
        {
            _guildList = mGuildCallList;
        }
        else
        {
            _guildList = mGuildList;
        }

        int maxPage = Mathf.CeilToInt((float)_guildList.Count / pageCount);
        int currentPage = Mathf.CeilToInt((float)(index + 5) / pageCount);

        // Pages beyond the padded size are never requested.
        if (currentPage <= maxPage)
        {
            if (currentPage > currentPages[(byte)state])
            {
                return (uint)currentPage;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the first level, in the dictionary's enumeration order, whose goods count is greater
    /// than the zero-based slot index; for example, slot 3 matches a level with goods 4. Returns
    /// null when no level has that many goods.
    /// </summary>
    public ConfigGuildLv GetShopOpenLv(int index)
    {
        InitConfig();
        var configInfo = mGuildLvConfigs.GetEnumerator();

        while (configInfo.MoveNext())
        {
            if (configInfo.Current.Value.goods > index)
            {
                return configInfo.Current.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// Largest goods value over all levels, or 0 for an empty table.
    /// </summary>
    public uint GetGoodShopMax()
    {
        InitConfig();
        var configInfo = mGuildLvConfigs.GetEnumerator();
        uint goodNum = 0;

        while (configInfo.MoveNext())
        {
            goodNum = (uint)Mathf.Max(configInfo.Current.Value.goods, goodNum);
        }

        return goodNum;
    }

    /// <summary>
    /// Replaces the list and the refresh cost together, then notifies listeners.
    /// </summary>
    public void SetGoodShopList(List<p_shop_goods> list, uint gold)
    {
        mGuildShopList = list;
        mGuildRefreshGold = gold;
        GameDispatcher.Dispatch(GUILD_SHOP_LIST_UPDATE);
    }

    /// <summary>
    /// Sets state 1 on every good with this index; the event fires even when none matched.
    /// </summary>
    public void SetGoodShopListState(uint index)
    {
        for (int i = 0; i < mGuildShopList.Count; i++)
        {
            if (mGuildShopList[i].index == index)
            {
                mGuildShopList[i].state = 1;
            }
        }
        GameDispatcher.Dispatch(GUILD_SHOP_LIST_UPDATE);
    }

    public void CleanGuildInfo()
    {
        mCurrentGuild = null;
        GameDispatcher.Dispatch(GUILD_INFO_UPDATE);
    }

    public void SetSearchGuild(p_guild_simple _guild)
    {
        mSreachGuild = _guild;
        GameDispatcher.Dispatch(GUILD_SEARCH_UPDATE);
    }

    /// <summary>
    /// Requires a current guild. Its member list is moved onto the new object, replacing whatever
    /// mbs the new one carried.
    /// </summary>
    public void UpdateGuildSinfo(p_guild _guild)
    {
        _guild.mbs = mCurrentGuild.mbs;
        mCurrentGuild = _guild;
        GameDispatcher.Dispatch(GUILD_INFO_UPDATE);
    }

    /// <summary>
    /// GUILD_INFO_SET fires only on the change from no guild to a guild, before the usual
    /// GUILD_INFO_UPDATE. Passing null clears the guild and fires only the update.
    /// </summary>
    public void SetGuildInfo(p_guild _guild)
    {
        if (mCurrentGuild == null && _guild != null)
        {
            mCurrentGuild = _guild;
            GameDispatcher.Dispatch(GUILD_INFO_SET);
        }

        mCurrentGuild = _guild;
        GameDispatcher.Dispatch(GUILD_INFO_UPDATE);
    }

    /// <summary>
    /// Comparison for List.Sort: the player's own entry comes first, then higher monthly_ln, then
    /// higher weekly_ln, then earlier create_time; it returns 0 when all of these tie. For example,
    /// monthly 50 against 40 gives -1, so the first member sorts ahead.
    /// </summary>
    public int MbsSortCompare(p_guild_mb mbA, p_guild_mb mbB)
    {
        int result = 0;

        if (mbA.id == Global.Instance.role.id && mbB.id != Global.Instance.role.id)
        {
            result = -1;
        }
        else if (mbA.id != Global.Instance.role.id && mbB.id == Global.Instance.role.id)
        {
            result = 1;
        }
        else if (mbA.monthly_ln > mbB.monthly_ln)
        {
            result = -1;
        }else if (mbA.monthly_ln < mbB.monthly_ln)
        {
            result = 1;
        }
        else if (mbA.weekly_ln > mbB.weekly_ln)
        {
            result = -1;
        }
        else if (mbA.weekly_ln < mbB.weekly_ln)
        {
            result = 1;
        }
        else if (mbA.create_time > mbB.create_time)
        {
            result = 1;
        }
        else if (mbA.create_time < mbB.create_time)
        {
            result = -1;
        }

        return result;
    }

    /// <summary>
    /// Comparison for the management list: members with time 0 come first, then the lower position
    /// value (1 before 2), then higher monthly_ln, weekly_ln, stage_lv and stage_xp, in that order.
    /// </summary>
    public int MbsManageSortCompare(p_guild_mb mbA, p_guild_mb mbB)
    {
        int result = 0;

        if (mbA.time == 0 && mbB.time != 0)
        {
            result = -1;
        }
        else if (mbA.time != 0 && mbB.time == 0)
        {
            result = 1;
        }
        else if (mbA.position > mbB.position)
        {
            result = 1;
        }
        else if (mbA.position < mbB.position)
        {
            result = -1;
        }
        else if (mbA.monthly_ln > mbB.monthly_ln)
        {
            result = -1;
        }
        else if (mbA.monthly_ln < mbB.monthly_ln)
        {
            result = 1;
        }
        else if (mbA.weekly_ln > mbB.weekly_ln)
        {
            result = -1;
        }
        else if (mbA.weekly_ln < mbB.weekly_ln)
        {
            result = 1;
        }
        else if (mbA.stage_lv > mbB.stage_lv)
        {
            result = -1;
        }
        else if (mbA.stage_lv < mbB.stage_lv)
        {
            result = 1;
        }
        else if (mbA.stage_xp > mbB.stage_xp)
        {
            result = -1;
        }
        else if (mbA.stage_xp < mbB.stage_xp)
        {
            result = 1;
        }

        return result;
    }

    /// <summary>
    /// Applies only the keys that are present: 0 to 2 set conds, 3 sets the name, 4 the announce
    /// text, 5 border, 6 board and 7 crest. byte.Parse and ushort.Parse throw on text that is not a
    /// number in range. Without a current guild nothing changes and no event fires.
    /// </summary>
    public void UpdateGuildSetting(Dictionary<byte, string> setting)
    {
        if (mCurrentGuild != null)
        {
            if (setting.ContainsKey((byte) 0))
            {
                mCurrentGuild.conds[0] = byte.Parse(setting[0]);
            }

            if (setting.ContainsKey((byte)1))
            {
                mCurrentGuild.conds[1] = byte.Parse(setting[1]);
            }

            if (setting.ContainsKey((byte)2))
            {
                mCurrentGuild.conds[2] = byte.Parse(setting[2]);
            }

            if (setting.ContainsKey((byte)3))
            {
                mCurrentGuild.name = setting[3];
            }

            if (setting.ContainsKey((byte)4))
            {
                mCurrentGuild.announce = setting[4];
            }

            if (setting.ContainsKey((byte)5))
            {
                mCurrentGuild.icon.border = ushort.Parse(setting[5]);
            }

            if (setting.ContainsKey((byte)6))
            {
                mCurrentGuild.icon.board = ushort.Parse(setting[6]);
            }

            if (setting.ContainsKey((byte)7))
            {
                mCurrentGuild.icon.crest = ushort.Parse(setting[7]);
            }

            GameDispatcher.Dispatch(GUILD_INFO_UPDATE);
        }
    }

    /// <summary>
    /// Position 1 or 2 counts as true, and a non-member gives false. Requires a current guild.
    /// </summary>
    public bool IsLeaderOrViciLeader(uint id)
    {
        for (int i = 0; i < mCurrentGuild.mbs.Count; i++)
        {
            if (mCurrentGuild.mbs[i].id == id)
            {
                return mCurrentGuild.mbs[i].position == 1 || mCurrentGuild.mbs[i].position == 2;
            }
        }
        return false;
    }

    /// <summary>
    /// Only position 1 counts as true. Requires a current guild.
    /// </summary>
    public bool IsLeader(uint id)
    {
        for (int i = 0; i < mCurrentGuild.mbs.Count; i++)
        {
            if (mCurrentGuild.mbs[i].id == id)
            {
                return mCurrentGuild.mbs[i].position == 1;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first member with position 1, or null.
    /// </summary>
    public p_guild_mb GetGuildLeader()
    {
        for (int i = 0; i < mCurrentGuild.mbs.Count; i++)
        {
            if (mCurrentGuild.mbs[i].position == 1)
            {
                return mCurrentGuild.mbs[i];
            }
        }

        return null;
    }

    /// <summary>
    /// A known member is replaced in place and raises the per-member event with its id; a new
    /// member is appended and raises the list event. Does nothing without a current guild.
    /// </summary>
    public void GuildMBSet(p_guild_mb mb)
    {
        if (mCurrentGuild != null)
        {
            if (IsGuildMB(mb.id))
            {
                for (int i = 0; i < mCurrentGuild.mbs.Count; i++)
                {
                    if (mCurrentGuild.mbs[i].id == mb.id)
                    {
                        mCurrentGuild.mbs[i] = mb;
                        GameDispatcher.Dispatch(GUILD_MB_INFO_UPDATE, mb.id);
                    }
                }
            }
            else
            {
                mCurrentGuild.mbs.Add(mb);
                GameDispatcher.Dispatch(GUILD_MB_LIST_UPDATE);
            }
        }
    }

    public bool IsGuildMB(uint id)
    {
        if (mCurrentGuild != null)
        {
            for (int i = 0; i < mCurrentGuild.mbs.Count; i++)
            {
                if (mCurrentGuild.mbs[i].id == id)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Removes the first member with the id; the list event fires even when none matched.
    /// </summary>
    public void GuildMBDel(uint id)
    {
        if (mCurrentGuild != null)
        {
            for (int i = 0; i < mCurrentGuild.mbs.Count; i++)
            {
                if (mCurrentGuild.mbs[i].id == id)
                {
                    mCurrentGuild.mbs.RemoveAt(i);
                    break;
                }
            }
            GameDispatcher.Dispatch(GUILD_MB_LIST_UPDATE);
        }
    }

    /// <summary>
    /// A kick takes the same path as a removal.
    /// </summary>
    public void GuildMBKick(uint id)
    {
        GuildMBDel(id);
    }

    public void SetGuildReqSelfList(List<p_guild_req_self> _reqs)
    {
        // Stored as given; IsApplyed tolerates a null list.
        mGuildReqSelfList = _reqs;
        GameDispatcher.Dispatch(GUILD_SELF_REQ_LIST_UPDATE);
    }

    public bool IsApplyed(uint id)
    {
        if (mGuildReqSelfList != null)
        {
            for (int i = 0; i < mGuildReqSelfList.Count; i++)
            {
                if (mGuildReqSelfList[i].id == id)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void SetGuildReqList(List<p_guild_req> _reqs)
    {
        mGuildReqList = _reqs;
        GameDispatcher.Dispatch(GUILD_GUILD_REQ_LIST_UPDATE);
    }

    /// <summary>
    /// Each removal raises its own event.
    /// </summary>
    public void GuildReqListDel(uint id)
    {
        for (int i = 0; i < mGuildReqList.Count; i++)
        {
            if (mGuildReqList[i].id == id)
            {
                mGuildReqList.RemoveAt(i);
                i--;
                GameDispatcher.Dispatch(GUILD_GUILD_REQ_LIST_UPDATE);
            }
        }
    }

    /// <summary>
    /// Unlike SetSearchGuild, raises no event.
    /// </summary>
    public void CleanSreachGuild()
    {
        mSreachGuild = null;
    }

    public void SetSecretInfo(m_guild_secret_info_toc vo)
    {
        mSecretInfo = vo;
        GameDispatcher.Dispatch(GUILD_SECRET_INFO_UPDATE);
    }

    /// <summary>
    /// Builds rich text from a colored level item and a colored stage-name item, each added only
    /// when its key is present and joined by a separator. It then adds a fixed approval line whose
    /// wording depends on whether the AGREE key is present. With no LV or SECTION key, only that
    /// line is returned.
    /// </summary>
    public string ParseConds(Dictionary<byte, byte> conds)
    {
        List<string> items = new List<string>();
        if (conds.ContainsKey((byte)GuildSetEnum.Lv))
        {
            items.Add(string.Format("<color='#09920CFF'>{0}级</color>", conds[(byte)GuildSetEnum.Lv]));
        }
        if (conds.ContainsKey((byte)GuildSetEnum.Stage))
        {
            // The SECTION value is a stage id that is looked up in StageDataMgr.
            items.Add(string.Format("<color='#09920CFF'>{0}</color>", Singleton<StageDataMgr>.Instance.GetStage(conds[(byte)GuildSetEnum.Stage]).name));
        }

        string matchCondStrs = string.Join("、", items.ToArray());

        if (conds.ContainsKey((byte)GuildSetEnum.Apply))
        {
            if (string.IsNullOrEmpty(matchCondStrs))
            {
                return "需审批";
            }
            else
            {
                return matchCondStrs + "\n需审批";
            }
        }
        else
        {
            if (string.IsNullOrEmpty(matchCondStrs))
            {
                return "无需审批";
            }
            else
            {
                return matchCondStrs + "\n无需审批";
            }
        }
    }

    /// <summary>
    /// Icon names are the strings "1", "2" and "3"; any other position uses "3".
    /// </summary>
    public string GetPosIcon(uint pos)
    {
        if (pos == (uint) guild_position.LEADER)
        {
            return "1";
        }
        else if (pos == (uint)guild_position.VICE_LEADER)
        {
            return "2";
        }
        return "3";
    }

    /// <summary>
    /// Maps leader, vice leader and everyone else to indices 0, 1 and 2. GetPosKey maps back, and
    /// it sends unknown indices to NORMAL.
    /// </summary>
    public int GetPosDownIndex(uint pos)
    {
        if (pos == (uint)guild_position.LEADER)
        {
            return 0;
        }
        else if (pos == (uint)guild_position.VICE_LEADER)
        {
            return 1;
        }
        return 2;
    }

    public uint GetPosKey(int index)
    {
        switch (index)
        {
            case 0:
                return (uint) guild_position.LEADER;
            case 1:
                return (uint)guild_position.VICE_LEADER;
            case 2:
                return (uint)guild_position.NORMAL;
        }
        return (uint) guild_position.NORMAL;
    }

    /// <summary>
    /// Unknown positions get the same label as NORMAL.
    /// </summary>
    public string GetPosName(uint index)
    {
        switch (index)
        {
            case (uint)guild_position.LEADER:
                return "会长";
            case (uint)guild_position.VICE_LEADER:
                return "副会长";
            case (uint)guild_position.NORMAL:
                return "会员";
        }
        return "会员";
    }
}

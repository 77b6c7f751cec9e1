/*
 * Caches the social data that SocialController receives. The cache holds per-group paged lists of
 * p_social at 20 rows per page, attention and black-list states keyed by role id, and a list of
 * role extras. Each change dispatches an event (SOCIAL_LIST_CHANGE, SOCIAL_LIST_UPDATE,
 * SOCIAL_STATE_UPDATE or ROLE_EX_UPDATE) that UI items listen to. The static currentGroup and
 * currentSortType are shared state: the paging helpers read currentGroup, and SocialController
 * reads both to reload the visible list after a follow.
 */
using System.Collections.Generic;
using System.Linq;
using Game;
using UnityEngine;
/// <summary>
/// 社交数据
/// </summary>
public class SocialDataMgr : Singleton<SocialDataMgr>
{
    /// <summary>
    /// 当前选中组
    /// </summary>
    public static byte currentGroup;
    /// <summary>
    /// 当前排序类型
    /// </summary>
    public static byte currentSortType;
    /// <summary>
    /// A local marker only; RequestSocialList turns it into sort id 1 with both_attention set.
    /// </summary>
    public static byte SORT_BOTH_ATT = 99;
    /// <summary>
    /// 排序下拉框的选项文字，UISocialPanel按文字选择排序类型
    /// </summary>
    public const string SORT_TYPE_ONLINE = "在线";
    public const string SORT_TYPE_ATTENTIONTIME = "关注时间";
    public const string SORT_TYPE_ACHIEVEMENT = "成就";
    public const string SORT_TYPE_BOTHATT = "互相关注";
    public const string SORT_TYPE_FANS = "粉丝数";
    public const string SORT_TYPE_ATTACKED = "被攻击次数";
    public const string SORT_TYPE_ATTACKTIME = "攻击时间";
    /// <summary>
    /// 是否互相关注
    /// </summary>
    private Dictionary<byte, bool> _filterFans = new Dictionary<byte, bool>();

    /// <summary>
    /// A group that was never set reads as false.
    /// </summary>
    public bool GetBothAttention(byte group)
    {
        return _filterFans.ContainsKey(group) && _filterFans[group];
    }
    public void SetBothAttention(byte group, bool filterFans)
    {
        _filterFans[group] = filterFans;
    }
    //当前组现在那个页码
    public Dictionary<byte, uint> currentPages = new Dictionary<byte, uint>();
    /// <summary>
    /// A group with no page loaded reads as page 1.
    /// </summary>
    public uint GetCurrentPage(byte group)
    {
        if (currentPages.ContainsKey(group))
        {
            return currentPages[group];
        }
        return 1;
    }
    /// <summary>
    /// 查看是否需要请求下一页
    /// </summary>
    /// <param name="index"></param>
    public uint CheckNeedGetPage(int index)
    {
        List<p_social> allList;
        if (socialDic.TryGetValue(currentGroup, out allList))
        {
            // Uses 20 rows per page and looks five rows ahead of index. Example: 45 rows give 3
            // pages, index 16 gives ceil(21/20) = 2, and with page 1 loaded the result is 2. A
            // result of 0 means there is nothing to request, and it is also returned when
            // currentGroup has no list.
            int totalPage = Mathf.CeilToInt((float)allList.Count / 20f);
            int reqPage = Mathf.CeilToInt((float)(index + 5) / 20f);
            if (reqPage <= totalPage && reqPage > currentPages[currentGroup])
            {
                return (uint)reqPage;
            }
        }
        return 0;
    }
    /// <summary>
    /// 获取当前组现在的列表
    /// </summary>
    /// <returns></returns>
    public List<p_social> GetCurrentList()
    {
        // Returns null for a group that was never loaded. Rows of pages not yet loaded are null.
        List<p_social> allList;
        socialDic.TryGetValue(currentGroup, out allList);
        return allList;
    }
    /// <summary>
    /// Each list is sized to the server's total row count, and rows that have not arrived are held
    /// as null placeholders.
    /// </summary>
    public Dictionary<byte, List<p_social>> socialDic = new Dictionary<byte, List<p_social>>();

    /// <summary>
    /// Example: page 1 with total 45 and 20 rows fills slots 0 to 19 and leaves slots 20 to 44
    /// null. The new list replaces any previous list of that group.
    /// </summary>
    public void SetSocialList(m_social_list_toc value)
    {
        currentPages[value.group] = value.page;
        List<p_social> allList = new List<p_social>();
        for (int i = 0; i < value.total; i++)
        {
            allList.Add(null);
        }
        for (int i = 0; i < value.socials.Count; i++)
        {
            allList[i + (int)(value.page - 1) * 20] = value.socials[i];
        }
        socialDic[value.group] = allList;

        GameDispatcher.Dispatch("SOCIAL_LIST_CHANGE");
    }
    /// <summary>
    /// The dictionary indexer requires that SetSocialList has already created this group's list.
    /// Page 2 writes into slots 20 to 39.
    /// </summary>
    public void UpdateSocialList(m_social_list_toc value)
    {
        currentPages[value.group] = value.page;
        List<p_social> allList;
        allList = socialDic[value.group];
        for (int i = 0; i < value.socials.Count; i++)
        {
            allList[i + (int)(value.page - 1) * 20] = value.socials[i];
        }
        GameDispatcher.Dispatch("SOCIAL_LIST_UPDATE");
    }

    public void UpdateSocialListSet()
    { 
        
    }
    /// <summary>
    /// Removes only the first row with this id, which shrinks the list so later rows shift down one
    /// slot. The update event fires only for the group on screen.
    /// </summary>
    public void UpdateSocialListDel(byte group, uint id)
    {
        List<p_social> allList;
        if (!socialDic.TryGetValue(group, out allList))
        {
            return;
        }
        for (int i = 0; i < allList.Count; i++)
        {
            if (allList[i] != null && allList[i].id == id)
            {
                allList.RemoveAt(i);
                break;
            }
        }
        if (group == currentGroup)
        {
            GameDispatcher.Dispatch("SOCIAL_LIST_UPDATE");
        }
    }

    /// <summary>
    /// Only touches the cached group 2 list. The decrement goes through int, so a count of 0 stays
    /// 0 instead of wrapping around.
    /// </summary>
    public void UpdateLocalFans(uint id, bool isAdd)
    {
        List<p_social> allList;
        if (!socialDic.TryGetValue((byte)2, out allList))
        {
            return;
        }

        for (int i = 0; i < allList.Count; i++)
        {
            if (allList[i] != null && allList[i].id == id)
            {
                if (isAdd)
                {
                    allList[i].fans++;
                }
                else
                {
                    allList[i].fans = (uint)Mathf.Max((int)allList[i].fans - 1, 0);
                }
                break;
            }
        }

        if (2 == currentGroup)
        {
            GameDispatcher.Dispatch("SOCIAL_LIST_UPDATE");
        }
    }

    #region 黑名单列表
    /// <summary>
    /// Rebuilds from scratch without raising an event; when an id repeats, the last entry wins.
    /// </summary>
    public void SetBlList(List<p_social_state> list)
    {
        blList.Clear();
        var len = list.Count; 
        for (var i = 0; i < len; ++i)
        {
            blList[list[i].id] = list[i];
        }
    }
    #endregion
    #region 关注名单列表
    public void SetAtList(List<p_social_state> list)
    {
        atList.Clear();
        var len = list.Count;
        for (var i = 0; i < len; ++i)
        {
            atList[list[i].id] = list[i];
        }
    }
    #endregion
    public Dictionary<uint, p_social_state> atList = new Dictionary<uint, p_social_state>();
    public Dictionary<uint, p_social_state> blList = new Dictionary<uint, p_social_state>();
    /// <summary>
    /// State 0 removes the role and any other state inserts or replaces it. SOCIAL_STATE_UPDATE is
    /// raised even when nothing changed.
    /// </summary>
    public void UpdateBlList(p_social_state state)
    {
        if (state.state == 0)
        {
            if (blList.ContainsKey(state.id))
            {
                blList.Remove(state.id);   
            }
        }
        else
        {
            blList[state.id] = state;
        }

        GameDispatcher.Dispatch("SOCIAL_STATE_UPDATE");
    }

    public void UpdateAtList(p_social_state state)
    {
        if (state.state == 0)
        {
            if (atList.ContainsKey(state.id))
            {
                atList.Remove(state.id);
            }
        }
        else
        {
            atList[state.id] = state;
        }

        GameDispatcher.Dispatch("SOCIAL_STATE_UPDATE");
    }

    /// <summary>
    /// A role missing from the attention list counts as not mutual.
    /// </summary>
    public bool IsMutualAttention(uint roleId)
    {
        p_social_state state;
        if (atList.TryGetValue(roleId, out state))
        {
            return state.state == (int)SocialAtState.IsMutualAttention;
        } 
        return false;
    }
    /// <summary>
    /// True for both a one-way follow and a mutual follow.
    /// </summary>
    public bool IsAttention(uint roleId)
    {
        p_social_state state;
        if (atList.TryGetValue(roleId, out state))
        {
            return state.state == (int)SocialAtState.IsMutualAttention || state.state == (int)SocialAtState.Attention;
        }
        return false;
    }
    public bool IsBlack(uint roleId)
    {
        p_social_state state;
        if (blList.TryGetValue(roleId, out state))
        {
            return state.state == (int)SocialBkState.IsBlackList;
        }
        return false;
    }
    public List<p_role_ex> roleex = new List<p_role_ex>();

    /// <summary>
    /// Keeps the caller's list reference instead of copying it.
    /// </summary>
    public void SetRoleEx(List<p_role_ex> roles)
    {
        roleex = roles;
        GameDispatcher.Dispatch("ROLE_EX_UPDATE");
    }

    /// <summary>
    /// Linear search by id; returns null when the role has not been loaded.
    /// </summary>
    public p_role_ex GetRoleEx(uint id)
    {
        for (int i = 0; i < roleex.Count; ++i)
        {
            if (roleex[i].id == id)
            {
                return roleex[i];
            }
        }
        return null;
    }
}

/*
 * Keeps the player's inventory as a flat list of p_item stacks and tells listeners when it
 * changes. SetGoodsList replaces the whole list, and UpdateGoods merges a batch of changed stacks
 * into it; both dispatch PACK_LIST_UPDATE. Lookups scan the list in order, by instance id or by
 * type id. Badge totals per type are held in a dictionary that is rebuilt only on read, and only
 * when it is missing or when an edit has set m_badgeCountChange. GetPackGoodsList returns a new
 * list for display, with badges reduced by the amount used in sets and sorted by type id, then id.
 */
using System;
using System.Collections.Generic;
using Game;

public class PackDataMgr : Singleton<PackDataMgr>
{
    public PackDataMgr() {
        m_goods = new List<p_item>();
    }

    /// <summary>
    /// The live stack list. SetGoodsList stores the caller's list by reference, so later edits go
    /// into that same list object.
    /// </summary>
    protected List<p_item> m_goods;
    /// <summary>
    /// Null until the first GetBadgeCountByTypeID call. Keys are goods type ids of group 7 entries,
    /// and each value is the sum of cnt over all stacks of that type.
    /// </summary>
    protected Dictionary<int, int> m_badgeCounts;
    /// <summary>
    /// Dirty flag for m_badgeCounts, set by edits and cleared in CaculateBadgeCounts.
    /// </summary>
    protected bool m_badgeCountChange = false;

    #region 物品

    /// <summary>
    /// A full replacement can change any badge total, so the cache is marked dirty without
    /// checking.
    /// </summary>
    public void SetGoodsList(List<p_item> value)
    {
        m_goods = value;
        m_badgeCountChange = true;
        GameDispatcher.Dispatch("PACK_LIST_UPDATE");
    }

    /// <summary>
    /// Merges entries one by one. For example, given [{id 5, cnt 0}, {id 9, cnt 3}] where only id 5
    /// is held, stack 5 is removed, and stack 9 is appended and passed to AutoUse. PACK_LIST_UPDATE
    /// is sent once after the loop, even for an empty batch.
    /// </summary>
    public void UpdateGoods(List<p_item> value)
    {
        int count = value.Count;
        p_item goods;
        GoodsData gData;

        bool skin = false;
        for (int i = 0; i < count; i++)
        {
            goods = value[i];
            gData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(goods.typeid);
            // The group 6 check runs before the cnt test, so removed entries also trigger the
            // skin-fragment event.
            if (skin == false && gData != null && gData.group == 6)
            {
                skin = true;
            }
            // A count of 0 means the stack is gone.
            if (goods.cnt == 0)
            {
                DeleteGoods(goods.id);
            }
            else
            {
                int index = HasItemId(goods.id);
                if (index != -1)
                {
                    m_goods[index] = goods;
                }
                else
                {
                    m_goods.Add(goods);
                    // Auto-use runs only for stacks whose id is new, not when an existing stack's
                    // count changes.
                    AutoUse(goods);//触发自动使用逻辑
                }
                // The badge cache is dirtied when the type is already cached or when the item is
                // group 7. While the cache is still null, the next read builds it anyway.
                if (m_badgeCounts != null && m_badgeCounts.ContainsKey((int)goods.typeid))
                {
                    m_badgeCountChange = true;
                }
                else if (gData != null && gData.group == 7)
                {
                    m_badgeCountChange = true;
                }
            }
        }
        GameDispatcher.Dispatch("PACK_LIST_UPDATE");
        if (skin == true)
        {
            GameDispatcher.Dispatch("PACK_SKIN_FRAGS_UPDATE");
        }
    }

    /// <summary>
    /// When the goods data has auto_use set, asks to use the whole stack (item.cnt) at once.
    /// </summary>
    void AutoUse(p_item item)
    {
        GoodsData gd = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(item.typeid);
        if (gd.auto_use)
            PackController.Instance.RequestItemUse(item.id, item.cnt);
    }

    /// <summary>
    /// 判断是否存在对应物品,存在则返回索引
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int HasItemId(uint id)
    {
        // Returns the index of the first stack with this instance id, or -1 when none matches.
        int count = m_goods.Count;
        for (int i = 0; i < count; i++)
        {
            if (m_goods[i].id == id)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// 删除物品
    /// </summary>
    /// <param name="id"></param>
    public void DeleteGoods(uint id)
    {
        // Removes the first stack with this id and does nothing if the id is absent. The badge
        // cache is dirtied only when the removed type is already a key in it.
        int count = m_goods.Count;
        for (int i = 0; i < count; i++)
        {
            if (m_goods[i].id == id)
            {
                if (m_badgeCounts != null && m_badgeCounts.ContainsKey((int)m_goods[i].typeid))
                {
                    m_badgeCountChange = true;
                }
                m_goods.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Builds a new list that holds the same p_item references as m_goods.
    /// </summary>
    public List<p_item> GetGoodsListBySubGroup(int sub)
    {
        List<p_item> result = new List<p_item>();
        GoodsData gData;
        int count = m_goods.Count;

        for (int i = 0; i < count; i++)
        {
            gData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(m_goods[i].typeid);
            if (gData.subgroup == sub)
            {
                result.Add(m_goods[i]);
            }
        }
        return result;
    }

    public List<object> GetGoodsListByTypeId(uint typeid)
    {
        List<object> result = new List<object>();
        return result;
    }

    /// <summary>
    /// Returns the stored reference itself, so changes to it change the inventory. Returns null
    /// when the id is absent.
    /// </summary>
    public p_item GetGoodsById(uint id)
    {
        int count = m_goods.Count;

        for (int i = 0; i < count; i++)
        {
            if (m_goods[i].id == id)
            {
                return m_goods[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获得物品数量
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public uint GetGoodsNumByTypeID(uint id)
    {
        int count = m_goods.Count;
        uint total = 0;

        for (int i = 0; i < count; i++)
        {
            if (m_goods[i].typeid == id)
            {
                total += m_goods[i].cnt;
            }
        }
        return total;
    }

    /// <summary>
    /// uint and int are both widened to long for the comparison, so a needNum of 0 or less is
    /// always met.
    /// </summary>
    public bool HasGoodsNumByTypeID(uint id, int needNum)
    {
        return GetGoodsNumByTypeID(id) >= needNum;
    }

    /// <summary>
    /// 获得背包物品列表
    /// </summary>
    /// <returns></returns>
    public List<p_item> GetPackGoodsList(bool sort = true)
    {
        // FilterUsedBadge returns a new list, so sorting it leaves the order of m_goods untouched.
        List<p_item> result = FilterUsedBadge(m_goods);
        if (sort) result.Sort(goodsCompare);
        return result;
    }

    /// <summary>
    /// Stacks outside group 7 are passed through as the same reference. Group 7 stacks are copied
    /// with cnt reduced by the count used in sets. For example, cnt 5 with 2 used gives a copy with
    /// 3, and cnt 5 with 5 used leaves the stack out.
    /// </summary>
    public List<p_item> FilterUsedBadge(List<p_item> goods)
    {
        List<p_item> result = new List<p_item>();
        //过滤掉被使用的徽章
        for (int i = 0; i < goods.Count; i++)
        {
            p_item item = goods[i];
            var gData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(item.typeid);
            if (gData.group == 7)
            {
                uint usedInSetCount = Singleton<SlineDataMgr>.Instance.BadgeUesdInAllSetCount(item.id);
                if (item.cnt > usedInSetCount) result.Add(CopyItem(item, item.cnt - usedInSetCount));
            }
            else
            {
                result.Add(item);
            }
        }
        return result;
    }

    /// <summary>
    /// Only these five fields are carried into the new instance.
    /// </summary>
    private p_item CopyItem(p_item item, uint cnt)
    {
        return new p_item { typeid=item.typeid, cnt=cnt, ends=item.ends, id= item.id, index=item.index };
    }

    /// <summary>
    /// Returns the instance id of the first stack of the type, or 0 when the type is not held.
    /// </summary>
    public uint GetGoodsUIDByTypeID(int typeID)
    {
        int count = m_goods.Count;

        for (int i = 0; i < count; i++)
        {
            if (m_goods[i].typeid == typeID)
            {
                return m_goods[i].id;
            }
        }
        return 0;
    }

    #endregion 物品

    #region 徽章

    /// <summary>
    /// Rebuilds only when the cache is null or dirty, then sums cnt per type over group 7 stacks.
    /// For example, two stacks of one badge type with cnt 2 and 3 give an entry of 5.
    /// </summary>
    private void CaculateBadgeCounts()
    {
        if (m_badgeCounts == null || m_badgeCountChange)
        {
            m_badgeCountChange = false;
            if (m_badgeCounts == null)
            {
                m_badgeCounts = new Dictionary<int, int>();
            }
            m_badgeCounts.Clear();
            var count = m_goods.Count;
            for (int i = 0; i < count; i++)
            {
                GoodsData gData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(m_goods[i].typeid);
                if (gData.group == 7)
                {
                    if (m_badgeCounts.ContainsKey(gData.id))
                    {
                        m_badgeCounts[gData.id] += (int)m_goods[i].cnt;
                    }
                    else
                    {
                        m_badgeCounts[gData.id] = (int)m_goods[i].cnt;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A type that is not cached yields 0, because TryGetValue sets the out value to default.
    /// </summary>
    public int GetBadgeCountByTypeID(int typeID)
    {
        CaculateBadgeCounts();
        int result = 0;
        m_badgeCounts.TryGetValue(typeID, out result);
        return result;
    }
    #endregion 徽章

    #region other
    /// <summary>
    /// Takes from stacks of the type in list order until cnt is covered, adding one p_widecoin per
    /// stack. For example, asking for 7 from stacks of 5 and 4 adds {first id, 5} and {second id,
    /// 2}. If the stacks hold fewer than asked, all of them are added.
    /// </summary>
    public void AddSellGoodsItemsByTypeID(List<p_widecoin> items, int typeID, uint cnt) {
        int count = m_goods.Count;

        for (int i = 0; i < count && cnt > 0; i++) {
            if (m_goods[i].typeid == typeID) {
                uint take = Math.Min(cnt, m_goods[i].cnt);
                items.Add(new p_widecoin { id = m_goods[i].id, cnt = take });
                cnt -= take;
            }
        }
    }
    #endregion
    /// <summary>
    /// Sorts in ascending order by typeid, then by instance id, and returns 0 only when both are
    /// equal.
    /// </summary>
    private static int goodsCompare(p_item packA, p_item packB)
    {
        int sortVal = 0;
        if (packA.typeid > packB.typeid)
        {
            sortVal = 1;
        }
        else if (packA.typeid < packB.typeid)
        {
            sortVal = -1;
        }
        else if (packA.id > packB.id)
        {
            sortVal = 1;
        }
        else if (packA.id < packB.id)
        {
            sortVal = -1;
        }
        return sortVal;
    }
}

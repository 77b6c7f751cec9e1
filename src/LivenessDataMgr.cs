/*
 * Keeps the player's liveness progress from the server and matches each entry to a liveness config
 * row for the month the VIP period began. UpdateData stores the totals and the list, recomputes
 * the current tier, then refreshes mission red dots and fires LIVENESS_LIST_UPDATE. Rows load once
 * into allLivenessConfigs. The month-filtered livenessConfigs is rebuilt lazily after Clean drops
 * it.
 */
using System.Collections.Generic;
using Game;

public class LivenessDataMgr : Singleton<LivenessDataMgr>
{
    public List<p_liveness_state> livenessList = new List<p_liveness_state>();
    public uint daily;
    public uint total;
    public int needXp;
    public int oldTotal;
    //缓存的所有等级
    List<LivenessConfig> allLivenessConfigs;
    public List<LivenessConfig> livenessConfigs;

    /// <summary>
    /// 当前的等级
    /// </summary>
    public p_liveness_state CurrentLiveness;

    /// <summary>
    /// Drops only the month-filtered list so the next lookup filters again; the full row cache
    /// stays loaded.
    /// </summary>
    public void Clean()
    {
        if (livenessConfigs != null)
        {
            livenessConfigs.Clear();
            livenessConfigs = null;
        }
    }
    void InitConfig()
    {
        if (allLivenessConfigs == null)
        {
            allLivenessConfigs = XMLReader.ReadBinaryConfigs<LivenessConfig>("f_liveness");
        }
        // The filtered list is built only for VIP players and only once until Clean. A row is kept
        // when its month equals the year-month of the role's vip_begs.
        if (livenessConfigs == null&&Singleton<Global>.Instance.role.vip_lv>0)
        {
            string cfgMonthPlan = TimeFormat.ToYearMonth(Singleton<Global>.Instance.role.vip_begs);
            int count = allLivenessConfigs.Count;
            livenessConfigs=new List<LivenessConfig>();
            for (int i = 0; i < count; i++)
            {
                if (allLivenessConfigs[i].month == cfgMonthPlan)
                {
                    livenessConfigs.Add(allLivenessConfigs[i]);
                }
            }
        }
    }
    public void UpdateData(uint _daily,uint _total,List<p_liveness_state> _livenessList)
    {
        daily = _daily;
        total = _total;
        livenessList = _livenessList;
        // Non-VIP players have no current tier, so the progress values are zeroed instead of
        // looked up.
        if (Singleton<Global>.Instance.role.vip_lv == 0)
        {
            CurrentLiveness = null;
            needXp = 0;
            oldTotal = 0;
        }
        else
        {
            CheckCurrentLiveness();
        }
        // Red dots are checked after the new list is in place because the VIP mission dot also
        // depends on HasCommitLiveness.
        Singleton<MissionDataMgr>.Instance.CheckCommitHotPoint();
        GameDispatcher.Dispatch("LIVENESS_LIST_UPDATE");

    }
    public void FinishItem(uint id)
    {
        int count = livenessList.Count;
        for (int i = 0; i < count; i++)
        {
            p_liveness_state item = livenessList[i];
            if (item.id == id)
            {
                // Marks the entry with state 4, which HasCommitLiveness no longer counts, then
                // re-evaluates red dots and reports the id. An id not in the list changes nothing.
                item.state = 4;
                Singleton<MissionDataMgr>.Instance.CheckCommitHotPoint();
                GameDispatcher.Dispatch("LIVENESS_ITEM_UPDATE",(int)id);
                return;
            }
        }
    }

    /// <summary>
    /// 检查当前等级
    /// </summary>
    public void CheckCurrentLiveness()
    {
        // The current tier is the first entry in state 2 that has a known config. needXp is its
        // threshold minus the previous entry's threshold, and oldTotal is that previous threshold.
        // For example, thresholds 100 and 250 with the second entry in state 2 give needXp 150 and
        // oldTotal 100.
        int count = livenessList.Count;
        for (int i = 0; i < count; i++)
        {
            p_liveness_state item = livenessList[i];
            LivenessConfig cfg = GetLivenessCofig(item.id);
            if (cfg != null && item.state == 2)
            {
                if (i == 0)
                {
                    needXp = cfg.liveness;
                    oldTotal = 0;
                }
                else
                {
                    int oldLiveness = (GetLivenessCofig(livenessList[i - 1].id)).liveness;
                    needXp = cfg.liveness - oldLiveness;
                    oldTotal = oldLiveness;
                }
                CurrentLiveness = item;
                return;
            }
        }
        // With no state 2 entry, the last entry becomes current using the same difference. An
        // empty list leaves the old values untouched.
        if (count == 0)
        {
            return;
        }
        p_liveness_state lastItem = livenessList[count - 1];
        LivenessConfig lastCfg = GetLivenessCofig(lastItem.id);
        if (lastCfg != null)
        {
            int oldLiveness = count > 1 ? (GetLivenessCofig(livenessList[count - 2].id)).liveness : 0;
            needXp = lastCfg.liveness - oldLiveness;
            oldTotal = oldLiveness;
            CurrentLiveness = lastItem;
        }
    }

    public LivenessConfig GetLivenessCofig(int id)
    {
        InitConfig();
        int count = livenessConfigs.Count;
        for (int i = 0; i < count; i++)
        {
            if (livenessConfigs[i].id == id)
            {
                return livenessConfigs[i];
            }
        }
        return null;
    }

    public p_liveness_state GetLiveness(int id)
    {
        int count = livenessList.Count;
        for (int i = 0; i < count; i++)
        {
            p_liveness_state item = livenessList[i];
            if (item.id == id)
            {
                return item;
            }
        }
        return null;
    }

    public List<p_wilditem> GetMonthLivenessGoods()
    {
        InitConfig();
        // Uses the month of the current system time, not the VIP start month, and scans the full
        // cache rather than the filtered list.
        string yearMonth = TimeFormat.ToYearMonth((uint)Singleton<Global>.Instance.systemTime);

        List<p_wilditem> goodsList = new List<p_wilditem>();

        int cfgCount = allLivenessConfigs.Count;
        for (int i = 0; i < cfgCount; i++)
        {
            if (allLivenessConfigs[i].month == yearMonth)
            {
                List<string[]> GoodConditions = ConditionUtil.ParseCondition(allLivenessConfigs[i].awards);
                // Only the first award entry of each row is checked. A row is kept only when that
                // entry's type field is 5, producing a p_wilditem with that type and the entry's
                // type id.
                int type = int.Parse(GoodConditions[0][0]);
                if (type == 5)
                {
                    p_wilditem goods = new p_wilditem();
                    goods.type = (byte)type;
                    goods.typeid = (ushort)ConditionUtil.GetCondtionTypeId(GoodConditions[0]);
                    goodsList.Add(goods);
                }
                
            }
        }
        return goodsList;
    }

    /// <summary>
    /// 是否有等级奖励可领取
    /// </summary>
    /// <returns></returns>
    public bool HasCommitLiveness()
    {
        int count = livenessList.Count;
        for (int i = 0; i < count; i++)
        {
            p_liveness_state item = livenessList[i];
            if (item.state == 3)
            {
                return true;
            }
        }
        return false;
    }
}

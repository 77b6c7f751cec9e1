/*
 * Tracks the player's current missions from the server and keeps them sorted by state rank, then
 * id. It derives day, VIP and growth views by looking up each mission's config type.
 * UpdateCurrentMissions and SetMission both end by recomputing red dots through
 * CheckCommitHotPoint. Mission and group configs load lazily on first lookup, keyed by row id.
 */
using System.Collections.Generic;
using Game;

public class MissionDataMgr : Singleton<MissionDataMgr>
{
    private List<p_mission> _currentMissions = new List<p_mission>();

    private List<p_mission> _dayMission = new List<p_mission>();
    private List<p_mission> _vipMission = new List<p_mission>();

    private Dictionary<int, MissionConfig> missions;
    private Dictionary<int, MissionGroupConfig> missionGroups;

    public bool hasDayMissionCommit = false;
    public bool hasVipMissionCommit = false;
    public bool hasGrowUpMissionCommit = false;

    public void InitDatas()
    {
        // Both dictionaries load together the first time, guarded only by missions being null.
        if (missions == null)
        {
            missions = XMLReader.ReadBinaryConfigs<int, MissionConfig>("f_mission");
            missionGroups = XMLReader.ReadBinaryConfigs<int, MissionGroupConfig>("f_mission_group");
        }
    }

    public List<MissionConfig> GetGrowupGuideMissions()
    {
        List<MissionConfig> ret = new List<MissionConfig>();
        InitDatas();
        foreach (var missionCfg in missions)
        {
            MissionConfig cfg = missionCfg.Value;
            // Growth guide missions are type 1510 rows with a non-empty subs value, which is the
            // same test CheckCommitHotPoint uses for its growth red dot. Order follows dictionary
            // enumeration.
            if (cfg.type == 1510 && !string.IsNullOrEmpty(cfg.subs))
            {
                ret.Add(cfg);
            }
        }
        return ret;
    }

    public MissionConfig GetMissionConfig(int id)
    {
        InitDatas();
        MissionConfig config;
        missions.TryGetValue(id, out config);
        // An unknown id logs an error and returns null, so callers that read fields of the result
        // need ids that exist in the config.
        if (config == null)
        {
            GLogger.LogError("不存在任务id:" + id);
        }
        return config;
    }

    public List<p_mission> currentMissions
    {
        get { return _currentMissions; }
    }

    public List<p_mission> GetDayMission()
    {
        // The same list instance is cleared and refilled on each call, so a previously returned
        // result changes too.
        _dayMission.Clear();

        int len = _currentMissions.Count;
        for (int i = 0; i < len; i++)
        {
            p_mission mission = _currentMissions[i];
            MissionConfig missionConfig = GetMissionConfig(mission.id);
            if (IsDayMission(missionConfig.type))
            {
                _dayMission.Add(mission);
            }
        }

        // Sorted by config type only. List.Sort is not stable, so missions of equal type can come
        // out in any order.
        _dayMission.Sort(missionDayCompare);

       return _dayMission;
    }
    public List<p_mission> GetVipMission()
    {
        _vipMission.Clear();

        int len = _currentMissions.Count;
        for (int i = 0;i < len;i++)
        {
            p_mission mission = _currentMissions[i];
            MissionConfig missionConfig = GetMissionConfig(mission.id);
            if (IsVipMission(missionConfig.type))
            {
                _vipMission.Add(mission);
            }
        }
        _vipMission.Sort(missionVipCompare);

        return _vipMission;
    }

    /// <summary>
    /// Day missions are types 1503, 1504 and 1505, while IsVipMission takes 1506 to 1508, so the
    /// two never overlap.
    /// </summary>
    public bool IsDayMission(int type)
    {
        return type == 1503 || type == 1504 || type == 1505;
    }

    public bool IsVipMission(int type)
    {
        return type == 1506 || type == 1507 ||type == 1508;
    }

    public void UpdateCurrentMissions(List<p_mission> value)
    {
        // The passed list becomes the store itself and is sorted in place, so the caller's list is
        // reordered too.
        _currentMissions = value;
        _currentMissions.Sort(missionCompare);
        GameDispatcher.Dispatch("MISSION_LIST_UPDATE");
        CheckCommitHotPoint();
    }

    public void SetMission(uint type, p_mission mission)
    {
        // Type 1 adds, 2 replaces by id and 3 removes by id. Any other value changes nothing but
        // still recomputes red dots.
        switch (type)
        {
            case 1:
                _currentMissions.Add(mission);
                _currentMissions.Sort(missionCompare);
                GameDispatcher.Dispatch("MISSION_LIST_UPDATE");
                break;
            case 3:
                DelMission(mission);
                break;
            case 2:
                UpdateMission(mission);
                break;
        }
        CheckCommitHotPoint();
    }

    public p_mission GetMission(int missionID)
    {
        for (int i = 0; i < _currentMissions.Count; i++)
        {
            if (_currentMissions[i].id == missionID)
            {
                return _currentMissions[i];
            }
        }
        return null;
    }

    private void DelMission(p_mission mission)
    {
        for (int i = 0; i < _currentMissions.Count; i++)
        {
            if (_currentMissions[i].id == mission.id)
            {
                // Only the first mission with a matching id is removed, and the list event fires
                // only when one was found.
                _currentMissions.RemoveAt(i);
                _currentMissions.Sort(missionCompare);
                GameDispatcher.Dispatch("MISSION_LIST_UPDATE");
                break;
            }
        }
    }

    private void UpdateMission(p_mission mission)
    {
        for (int i = 0; i < _currentMissions.Count; i++)
        {
            if (_currentMissions[i].id == mission.id)
            {
                // The replacement can change state and therefore its rank, hence the resort.
                // MISSION_UPDATE carries the new object ahead of the list event. An id not already
                // in the list is not added.
                _currentMissions[i] = mission;
                _currentMissions.Sort(missionCompare);
                GameDispatcher.Dispatch("MISSION_UPDATE",mission);
                GameDispatcher.Dispatch("MISSION_LIST_UPDATE");
                break;
            }
        }
    }

    /* 是否显示前往按钮
     * */

    public bool IsShowExecuteBtn(p_mission mission)
    {
        MissionConfig missionConfig = GetMissionConfig(mission.id);
        // The go-to button is hidden only when the first cond's id is 1, so the config needs at
        // least one cond.
        if (missionConfig.conds[0].id == 1)
            return false;
        return true;
    }

    /// <summary>
    /// 检查红点
    /// </summary>
    public void CheckCommitHotPoint()
    {
        // All three flags start false, and only missions in state 3 can set them.
        hasDayMissionCommit = false;
        hasVipMissionCommit = false;
        hasGrowUpMissionCommit = false;
        for (int i = 0; i < _currentMissions.Count; i++)
        {
            if (_currentMissions[i].state == 3)
            {
                MissionConfig missionConfig = GetMissionConfig(_currentMissions[i].id);
                if (IsDayMission(missionConfig.type))
                {
                    hasDayMissionCommit = true;
                }
                if (IsVipMission(missionConfig.type))
                {
                    hasVipMissionCommit = true;
                }
                if (missionConfig.type == 1510 && !string.IsNullOrEmpty(missionConfig.subs))
                {
                    hasGrowUpMissionCommit = true;
                }
            }
        }
        if (hasDayMissionCommit)
        {
            Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.MISSION, HotPointMgr.MISSION_DAY);
        }
        else
        {
            Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.MISSION, HotPointMgr.MISSION_DAY);
        }

        if (hasGrowUpMissionCommit)
        {
            Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.MISSIONGROWUP, HotPointMgr.MISSION_GROWUP);
        }
        else
        {
            Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.MISSIONGROWUP, HotPointMgr.MISSION_GROWUP);
        }

        // The VIP dot also lights when any liveness entry is in state 3.
        if (hasVipMissionCommit || Singleton<LivenessDataMgr>.Instance.HasCommitLiveness())
        {
            Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.MISSION, HotPointMgr.MISSION_VIP);
        }
        else
        {
            Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.MISSION, HotPointMgr.MISSION_VIP);
        }
        //总入口
        if (Singleton<HotPointMgr>.Instance.HasGroupHot(HotPointMgr.MISSION))
        {
            // Checked after the day and VIP dots are set so the group total reflects them. The
            // growth dot sits under the separate MISSIONGROWUP group key.
            Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.MISSION, HotPointMgr.ALL);
        }
        else
        { 
            Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.MISSION, HotPointMgr.ALL);
        }
    }

    private static int missionCompare(p_mission missionA, p_mission missionB)
    {
        int compareMode = 0;
        // stateRank gives states 2 and 4 the weights 1 and 2, and the others 0. Ascending order
        // therefore puts states 0, 1, 3 and 5 first, then 2, then 4, with ties broken by ascending
        // id. For example, state 3 with id 9 sorts before state 2 with id 1. A state outside 0 to
        // 5 throws on the array index.
        if (stateRank[missionA.state] > stateRank[missionB.state])
            compareMode = 1;
        else if (stateRank[missionA.state] < stateRank[missionB.state])
            compareMode = -1;
        else if (missionA.id > missionB.id)
            compareMode = 1;
        else if (missionA.id < missionB.id)
            compareMode = -1;
        return compareMode;
    }

    //按类型排序，每日和vip任务是分开的
    private static int missionDayCompare(p_mission missionA, p_mission missionB)
    {
        int compareMode = 0;
        // This static comparer reaches configs through the singleton instance; equal types compare
        // as 0.
        MissionConfig objA = Singleton<MissionDataMgr>.Instance.GetMissionConfig(missionA.id);
        MissionConfig objB = Singleton<MissionDataMgr>.Instance.GetMissionConfig(missionB.id);

        if (objA.type > objB.type)
        {
            compareMode = 1;
                
        }else if (objA.type < objB.type)
        {
            compareMode = -1;
        }
        return compareMode;
    }

    private static int missionVipCompare(p_mission missionA, p_mission missionB)
    {
        int compareMode = 0;
        // Same type-only ordering as the day comparer, kept separate for the VIP list.
        MissionConfig objA = Singleton<MissionDataMgr>.Instance.GetMissionConfig(missionA.id);
        MissionConfig objB = Singleton<MissionDataMgr>.Instance.GetMissionConfig(missionB.id);

        if (objA.type > objB.type)
        {
            compareMode = 1;
        }
        else if (objA.type < objB.type)
        {
            compareMode = -1;
        }

        return compareMode;
    }

    // 任务状态优先级定义
    static int[] stateRank = { 0, 0, 1, 0, 2, 0 };
}

/*
 * Pools and tracks combat units, keyed by a 64-bit value built from type and id. CreateUnit takes
 * a unit from a per-type cache or a registered creator and queues it as pending; OnUpdate later
 * reclaims deferred units, promotes pending units into the active map and updates every active
 * unit. When a promoted unit's key is already taken, the older unit moves to a wait-to-delete list
 * that is still updated each frame and is dropped, not pooled, when reclaimed. Lookups search the
 * active map and then the pending list. FindUnits scans active units and filters them by state,
 * type, alliance, camp and range shape.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗 单位管理
/// </summary>
public class UnitManager
{
    /// <summary>
    /// 单例对象
    /// </summary>
    public static UnitManager ms_kSig;

    /// <summary>
    /// 所有非激活的单位 一个kind对应一个队列dictionary of queue
    /// </summary>
    protected Dictionary<uint, List<BaseUnit>> m_mapCache;

    /// <summary>
    /// 单位类型对应的创建函数
    /// </summary>
    protected Dictionary<uint, UnitManager.UNIT_CREATOR> m_mapCreator;

    /// <summary>
    /// 唯一标记id（玩家->怪->装饰物）对应一个正在被使用的单位。
    /// </summary>
    protected Dictionary<long, BaseUnit> m_mapActive;

    /// <summary>
    /// 等待下一帧回收的单位
    /// </summary>
    private List<BaseUnit> m_listNeedReclaim;

    /// <summary>
    /// 保存下一帧需要激活的对象也有一份装载到active
    /// </summary>
    private List<BaseUnit> m_listNeedAddToActive;

    /// <summary>
    /// 已经超过了下次需要做key覆盖的对象
    /// </summary>
    private List<BaseUnit> m_listWaitToDelete;

    
    
    /// <summary>
    /// Same singleton pattern as the other managers: a second instance logs an error and leaves its
    /// collections null.
    /// </summary>
    public UnitManager()
    {
        if (ms_kSig != null)
        {
            GLogger.LogError("This is a singlon: UnitManager");
            return;
        }

        ms_kSig = this;

        m_mapCreator = new Dictionary<uint, UNIT_CREATOR>();
        m_listNeedReclaim = new List<BaseUnit>();
        m_listNeedAddToActive = new List<BaseUnit>();
        m_listWaitToDelete = new List<BaseUnit>();
        m_mapActive = new Dictionary<long, BaseUnit>();
        m_mapCache = new Dictionary<uint, List<BaseUnit>>();
        RegsiterAllCreator();
    }

    /// <summary>
    /// Creates the singleton only when none exists, so repeated calls are harmless.
    /// </summary>
    public static void Initilize()
    {
        if (ms_kSig == null)
            new UnitManager();
    }
    
    /// <summary>
    /// 强制注册当前支持的所有类型
    /// </summary>
    public void RegsiterAllCreator()
    {
        // Entries are assigned by index, so re-registering overwrites the creator for that type;
        // CreateUnit returns null for any type missing here.
        m_mapCreator[UNIT_TYPE.ROLE] = Role.Create;
        m_mapCreator[UNIT_TYPE.UI_UNIT_VIEWER] = UIUnitViewer.Create;
        m_mapCreator[UNIT_TYPE.MONSTER] = Monster.Create;
        m_mapCreator[UNIT_TYPE.UNIT_STATIC] = StaticObject.Create;
        m_mapCreator[UNIT_TYPE.BALL] = Ball.Create;
        m_mapCreator[UNIT_TYPE.TOWER] = Tower.Create;
        m_mapCreator[UNIT_TYPE.TRAP] = Trap.Create;
    }

  
    /// <summary>
    /// 创建更新一个种类的General单位。如果存在则更新数据，不存在则创建
    /// 单位从对象池里获取
    /// </summary>
    /// <param name="unitType"></param>
    /// <param name="units"></param>
    public void CreateUpdateUnits<T>(uint unitType, List<T> units)
    {
        Game.p_vmap_object mapData = null;
        for (int i = 0, imax = units.Count; i < imax; i++)
        {
            // Each element is cast to p_vmap_object to read its id. A DEAD unit is replaced by a
            // new one with the same id, which displaces the old entry when OnUpdate promotes it.
            mapData = units[i] as Game.p_vmap_object;
            BaseUnit unit = GetUnit(unitType, mapData.id);
            if (unit == null || unit.state == UNIT_STATE.DEAD)
            {
                unit = CreateUnit(unitType, mapData.id);
                unit.InitDataModel(mapData);
            }
            else
            {
                unit.UpdateDataModel(mapData);
            }
        }
    }

    public BaseUnit CreateUpdateUnit(uint unitType, Game.p_vmap_object mapData)
    {
        BaseUnit unit = GetUnit(unitType, mapData.id);
        if (unit == null)
        {
            unit = ms_kSig.CreateUnit(unitType, mapData.id);
            unit.InitDataModel( mapData);
        }
        else
        {
            // Unlike CreateUpdateUnits, a DEAD unit is returned unchanged: not recreated and not
            // updated.
            if (unit.state == UNIT_STATE.DEAD)
            {
                return unit;
            }
            unit.UpdateDataModel(mapData);
        }
        return unit;
    }
    
    public void DeleteUnits(uint unitType, List<uint> units)
    {
        for (int i = 0, imax = units.Count; i < imax; i++)
        {
            BaseUnit unit = ms_kSig.GetUnit(unitType, units[i]);
            if (unit != null)
            {
                // Setting ImmediatelyRelease first makes any ReclaimUnit call during OnDelete pool
                // the unit at once instead of waiting for OnUpdate. Ids that are not found are
                // skipped silently here; DeleteUnit logs them.
                unit.ImmediatelyRelease = true;
                unit.OnDelete();
            }
        }
    }

    public void DeleteUnit(uint unitType, uint id)
    {
        BaseUnit unit = ms_kSig.GetUnit(unitType, id);
        if (unit != null)
        {
            unit.ImmediatelyRelease = true;
            unit.OnDelete();
        }
        else GLogger.LogError(string.Format("Can not find type {0} id {1} unit", unitType, id));
    }
    
    
    /// <summary>
    /// 创建一个单位。这个方法不保证成功。因为你给的数据可能有问题
    /// </summary>
    /// <param name="uiType"></param>
    /// <param name="uiID"></param>
    /// <returns>如果为null代表不成功</returns>
    public BaseUnit CreateUnit(uint uiType, uint uiID, bool addToActiveList=true)
    {

        List<BaseUnit> listCache;
        // The per-type cache list is created on first use so that later reclaims have somewhere to
        // go.
        if (m_mapCache.ContainsKey(uiType))
        {
            listCache = m_mapCache[uiType];
        }
        else
        {
            listCache = new List<BaseUnit>();
            m_mapCache[uiType] = listCache;
        }
        BaseUnit unit;
        if (addToActiveList)
        {
            // A unit with the same id still waiting for deferred reclaim is pooled now, so it may
            // be reused just below. The match uses the id only, not the type.
            for (int i = 0; i < m_listNeedReclaim.Count; i++)
            {
                unit = m_listNeedReclaim[i];
                if (unit.id == uiID)
                {
                    m_listNeedReclaim.Remove(unit);
                    ImplReclaimUnit(unit);
                    break;
                }
            }
        }
        BaseUnit resultUnit;
        // An empty pool falls back to the registered creator; otherwise the oldest pooled unit is
        // taken from the front.
        if (listCache.Count == 0)
        {
            UNIT_CREATOR creator;
            if (m_mapCreator.ContainsKey(uiType))
            {
                creator = m_mapCreator[uiType];
            }
            else
            {
                GLogger.LogError("Can not find unit creator: " + uiType);
                return null;
            }
            resultUnit = creator();
        }
        else
        {

            resultUnit = listCache[0];
            listCache.RemoveAt(0);
        }
        // Reset receives the new id before the unit is queued.
        resultUnit.Reset(uiID);
        // With addToActiveList false the unit is not tracked at all, so GetUnit and OnUpdate never
        // see it.
        if (addToActiveList)
        {
            m_listNeedAddToActive.Add(resultUnit);
        }
        return resultUnit;
    }

    /// <summary>
    /// 回收一个单位
    /// </summary>
    /// <param name="kBU"></param>
    public void ReclaimUnit(BaseUnit kBU)
    {
        // Units not flagged ImmediatelyRelease wait in m_listNeedReclaim until the next OnUpdate.
        if (!kBU.ImmediatelyRelease)
        {
            m_listNeedReclaim.Add(kBU);
            return;
        }
        ImplReclaimUnit(kBU);
    }

    private void ImplReclaimUnit(BaseUnit kBU)
    {
        List<BaseUnit> listCache;
        // A unit displaced by a newer one with the same key is only removed from the wait list.
        // Removing its key from m_mapActive would drop the newer unit, and it is not pooled.
        for (int i = 0; i < m_listWaitToDelete.Count; i++)
        {
            if (m_listWaitToDelete[i] == kBU)
            {
                m_listWaitToDelete.RemoveAt(i);
                return;
            }
        }

        if (m_mapCache.ContainsKey(kBU.type))
        {
            listCache = m_mapCache[kBU.type];
        }
        else
        {
            listCache = new List<BaseUnit>();
            m_mapCache[kBU.type] = listCache;
        }

        listCache.Add(kBU);
        // Otherwise the unit leaves the active map, or the pending list if it was never promoted,
        // so a unit created and reclaimed in the same frame is not promoted afterwards.
        if (m_mapActive.ContainsKey(kBU.key))
        {
            m_mapActive.Remove(kBU.key);
        }
        else
        {
            if (m_listNeedAddToActive.Contains(kBU))
                m_listNeedAddToActive.Remove(kBU);
        }
    }

    /// <summary>
    /// 根据uiType。iID找该单位。不用在乎这单位不能再active列表
    /// </summary>
    /// <param name="mType"></param>
    /// <param name="uiID"></param>
    /// <returns></returns>
    public BaseUnit GetUnit(uint mType, uint uiID)
    {
        return GetUnit(GenerateKey(mType, uiID));
    }

    /// <summary>
    /// 根据key找unità
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public BaseUnit GetUnit(long key)
    {
        // The pending list is searched linearly, so units created this frame are found before
        // OnUpdate promotes them. Units in RELEASE state yield null; DEAD units are still
        // returned.
        BaseUnit unit = null;
        if (!m_mapActive.TryGetValue(key, out unit))
        {
            for (int i = 0, imax = m_listNeedAddToActive.Count; i < imax; i++)
            {
                if (m_listNeedAddToActive[i].key == key)
                {
                    unit = m_listNeedAddToActive[i];
                    break;
                }
            }
        }
        if (unit != null && unit.state == UNIT_STATE.RELEASE)
            unit = null;
        return unit;
    }


    /// <summary>
    /// 检索障碍物
    /// </summary>
    /// <param name="start"></param>
    /// <param name="type">搜索类型</param>
    /// <param name="radius"></param>
    /// <returns></returns>
    public List<uint> FindUnitIDs(Vector3 start, uint type, float radius)
    {
        // The list is claimed from ListPool<uint>, as FindUnit pairs Claim with Release.
        List<uint> list = ListPool<uint>.Claim();
        var e = m_mapActive.GetEnumerator();
        BaseUnit target;
        Vector3 tmpPos;
        float distance;
        float pow = radius*radius;
        while (e.MoveNext())
        {
            target = e.Current.Value;
            if (target.state != UNIT_STATE.RELEASE && target.state != UNIT_STATE.DEAD &&
                target.type == type)     //类型相同
            {
                tmpPos = target.position;
                // Squared distance on the XZ plane only; start (0,0,0), target (3,5,4) and radius
                // 5 give 9+16=25 ≤ 25, so the target is included and its height ignored.
                distance = (start.x - tmpPos.x) * (start.x - tmpPos.x) + (start.z - tmpPos.z) * (start.z - tmpPos.z);
                if (distance <= pow)
                {
                    list.Add(target.id);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// 范围检测查找能被攻击到的目标。
    /// </summary>
    /// <param name="searchCenter">检索起始点</param>
    /// <param name="radius">搜索范围</param>
    /// <param name="angle">搜索角度 （扇形用 矩形忽略）</param>             
    /// <param name="filterFindUnit"></param>
    /// <returns></returns>
    public BaseUnit FindUnit(BaseUnit searcher, Vector3 searchCenter, Vector3 fwd, SkillRangeType rangeType, int findTargetType,
         float radius, float width, float length, float angle, FilterFindUnit filterFindUnit=null)
    {
        List<BaseUnit> listUnit = FindUnits(searcher, searchCenter, fwd, rangeType, findTargetType, radius, width, length,angle, filterFindUnit);
        if (listUnit.Count > 0)
        {
            // Returns the head of the FindUnits result, which can be the searcher when Target_Self
            // or Target_Dead put it at the front. The list goes back to the pool either way.
            BaseUnit result = listUnit[0];
            ListPool<BaseUnit>.Release(listUnit);
            return result;
        }
        ListPool<BaseUnit>.Release(listUnit);
        return null;
    }

    /// <summary>
    /// 范围检测查找能被攻击到的所有目标
    /// </summary>
    /// <param name="searchCenter">检索起始点</param>
    /// <param name="radius">搜索范围</param>
    /// <param name="angle">搜索角度 （扇形用 矩形忽略）</param>             
    /// <param name="filterFindUnit"></param>
    /// <returns></returns>
    public List<BaseUnit> FindUnits(BaseUnit searcher, Vector3 searchCenter, Vector3 fwd, SkillRangeType rangeType, int findTargetType,
        float radius, float width, float length, float angle, FilterFindUnit filterFindUnit=null)
    {
        List<BaseUnit> pResult = ListPool<BaseUnit>.Claim();
        // A type that is exactly Target_Self returns only the searcher; when Self is one bit among
        // several, the searcher is added and the scan continues.
        if (findTargetType == SkillTargetType.Target_Self)
        {
            pResult.Add(searcher);
            return pResult;
        }
        //find self
        if ((findTargetType & SkillTargetType.Target_Self) == SkillTargetType.Target_Self)
        {
            pResult.Add(searcher);
        }
        var e = m_mapActive.GetEnumerator();
        CombatUnit target;
        //半径平方
        float r, rPow;
        Vector3 a, b, tmpDir;
        float minDis = float.MaxValue;
        float halfAngle = angle * 0.5f;
        float dis;  //target离范围圆心的距离
        bool bCanAddDead = false;   //是否能够加死亡的攻击目标进入返回值中
        Game.p_object trap = null;
        if (searcher.type == UNIT_TYPE.TRAP)
        {
            Game.p_vmap_trap vmap_trap = searcher.modelData as Game.p_vmap_trap;
            // A trap searcher must skip its own host, whose type and id are read from the trap's
            // model data.
            trap = vmap_trap.host;
        }
        while (e.MoveNext())
        {
            // Only CombatUnit values are considered; a filter returning true excludes the unit.
            target = e.Current.Value as CombatUnit;
            if (target == null || target.state == UNIT_STATE.RELEASE || target.state == UNIT_STATE.DEAD)
            {
                continue;
            }
            if (filterFindUnit != null && filterFindUnit(target))
            {
                continue;
            }

            //检索动态单位：玩家 NPC
            if (target.type == UNIT_TYPE.BALL
                || target.type == UNIT_TYPE.UNIT_STATIC
                || target.type == UNIT_TYPE.TRAP
                || target.type == UNIT_TYPE.UI_UNIT_VIEWER
                || searcher.IsTeamAlliance(target)
                || !target.CanBeAttack()
                || target == searcher
                )
            {
                continue;
            }
            //陷阱不能攻击自己的host
            if (trap != null)
            {
                if (trap.type == target.type && trap.id == target.id)
                    continue;
            }

            bool bTypeOK = false;
            //玩家之间的pk。陷阱怪物 怪物之间的pk可能就是敌对阵营
            //测试目标攻击类型敌对（邪恶阵营攻击中立等等）或者阵营不同（怪物之间的pk)
            if ((findTargetType & SkillTargetType.Target_Foe) == SkillTargetType.Target_Foe)
            {
                // Foe matches a different camp, or any target when the searcher has no camp.
                // Searcher and target both KCAMP_NONE still count as foes.
                if ((searcher.camp != target.camp || searcher.camp == (int)SceneCampType.KCAMP_NONE))
                {
                    bTypeOK = true;
                }
            }
            //测试己方,自己所属阵营并且不是中立
            if (((findTargetType & SkillTargetType.Target_Team) == SkillTargetType.Target_Team) &&
                searcher.camp == target.camp && searcher.camp != (int)SceneCampType.KCAMP_NONE)
            {
                bTypeOK = true;
            }
            if (!bTypeOK)
                continue;


            //test whether is in range ship with one foe find need test model center
            if (rangeType == SkillRangeType.RECT)
            {
                // Besides the target centre, the point pulled back toward the search centre by the
                // target radius is tested. A target at (10,0,0) with radius 1 and centre at the
                // origin also tests (9,0,0).
                Vector3 bound = (target.position - searchCenter);
                bound.y = 0;
                bound.Normalize();
                a = target.position - bound * target.radius;
                if (!SkillUtils.IsInRect(searchCenter, fwd, target.position, width, length) &&
                    !SkillUtils.IsInRect(searchCenter, fwd, a, width, length))
                    continue;
            }
            else if (rangeType == SkillRangeType.SECTOR)
            {
                // The sector angle is measured from the searcher's position, not searchCenter, on
                // the flattened XZ plane; an angle of 90 accepts targets within 45° of fwd.
                a = target.position;
                b = searcher.position;
                a.y = b.y = 0;
                tmpDir = a - b;
                if (Vector3.Angle(fwd, tmpDir) > halfAngle)
                    continue;
            }
            

            // The circle grows by the target radius. Radius 3 and target radius 0.5 give 12.25, so
            // a target at XZ distance 3.4 (11.56) is hit. RECT targets skip this distance limit.
            r = radius + target.radius;
            rPow = r * r;
            a = target.position;
            dis = (searchCenter.x - a.x) * (searchCenter.x - a.x) + (searchCenter.z - a.z) * (searchCenter.z - a.z);

            if (dis <= rPow || rangeType == SkillRangeType.RECT)
            {
                // A target closer than every earlier hit goes to the front; others are appended.
                // Distances 9, 16, 4 give the order [4, 9, 16], but the list is not fully sorted
                // in general.
                if (dis < minDis)
                {
                    minDis = dis;
                    pResult.Insert(0, target);
                }
                else
                {
                    pResult.Add(target);
                }
                // Any foe hit in range lets Target_Dead put the searcher at the front after the
                // scan.
                if ((findTargetType & SkillTargetType.Target_Foe) == SkillTargetType.Target_Foe)
                {
                    if ((searcher.camp != target.camp || target.camp == (int)SceneCampType.KCAMP_NONE))
                    {
                        bCanAddDead = true;
                    }
                }
            }
        }
        //自己使用范围技能不能检测到自己 只能使用TARGET TYPE中的自己
        if (bCanAddDead && (findTargetType & SkillTargetType.Target_Dead) == SkillTargetType.Target_Dead)
        {
            pResult.Insert(0, searcher);
        }
        
        return pResult;
    }



    /// <summary>
    /// 将类型和ID2个32的值转为一个唯一64位的key 低32位（3&4字节）是id 高32位（7&8字节）是类型
    /// </summary>
    /// <param name="uiType"></param>
    /// <param name="uiID"></param>
    /// <returns></returns>
    public static long GenerateKey(uint uiType, uint uiID)
    {
        long key;
        if (uiID > uint.MaxValue)
        {
            key = uiID;
        }
        else
        {
            // Type in the high 32 bits, id in the low: type 2, id 5 give 2<<32 | 5 = 8589934597.
            key = (((long)uiType) << 32) | uiID;
        }
        return key;
    }

    
    /// <summary>
    /// 返回所有激活的对象
    /// </summary>
    /// <returns></returns>
    public Dictionary<long, BaseUnit> GetAllActiveUnits()
    {
        // Returns the live dictionary by reference; changing it while enumerating throws.
        return m_mapActive;
    }

    public Dictionary<long,BaseUnit>.Enumerator GetAllActiveUnitsEnumerator()
    {
        return m_mapActive.GetEnumerator();
    }

    public List<BaseUnit> GetNeedActiveUnits()
    {
        return m_listNeedAddToActive;
    }

    public Dictionary<uint, List<BaseUnit>> GetCacheList()
    {
        return m_mapCache;
    }

    protected bool CanRemoveUnit(BaseUnit unit)
    {
        // UI viewer units are never released by RemoveAll.
        if (unit.type == UNIT_TYPE.UI_UNIT_VIEWER)
        {
            return false;
        }
        return true;
    }
    
    public void OnUpdate(float fIntervalTime)
    {
        int i = 0;
        BaseUnit unit;
        // Deferred reclaims run before promotion, so units reclaimed since the last frame leave
        // the pending list before it is merged.
        for (; i < m_listNeedReclaim.Count; i++)
        {
            unit = m_listNeedReclaim[i];
            ImplReclaimUnit(unit);
        }
        m_listNeedReclaim.Clear();

        if (m_listNeedAddToActive.Count > 0)
        {
            for (i = 0; i < m_listNeedAddToActive.Count; i++)
            {
                unit = m_listNeedAddToActive[i];
                // A key collision keeps the older unit in m_listWaitToDelete, where it is still
                // updated until reclaimed.
                if (m_mapActive.ContainsKey(unit.key))
                {
                    m_listWaitToDelete.Add(m_mapActive[unit.key]);
                }
                m_mapActive[unit.key] = unit;
            }

            m_listNeedAddToActive.Clear();
        }
        

        Dictionary<long, BaseUnit>.Enumerator e = m_mapActive.GetEnumerator();
        while (e.MoveNext())
        {
            e.Current.Value.OnUpdate(fIntervalTime);
        }
        for (i = 0; i < m_listWaitToDelete.Count; i++)
        {
            m_listWaitToDelete[i].OnUpdate(fIntervalTime);
        }
    }



    /// <summary>
    /// 移除在通过 生成战斗单位包　发过来的 非静态对象，保留静态对象。
    /// </summary>
    /// <param name="bcache">true缓冲池回收，false物理删除</param>
    public void RemoveAll(bool bcache = true)
    {
        int i = 0;
        BaseUnit unit;
        //只需处理需要释放的Unit即可。静态object应该在object manager中处理，此处不进行回收
        for (i = 0; i < m_listNeedAddToActive.Count; i++)
        {
            // i-- keeps the index right after RemoveAt shifts the rest of the list down.
            unit = m_listNeedAddToActive[i];
            if (CanRemoveUnit(unit))
            {
                unit.Release(bcache);
                m_listNeedAddToActive.RemoveAt(i);
                i--;
            }
        }
        for (i = 0; i < m_listWaitToDelete.Count; i++)
        {
            unit = m_listWaitToDelete[i];
            unit.Release(bcache);
        }
        Dictionary<long, BaseUnit>.Enumerator e = m_mapActive.GetEnumerator();
        while (e.MoveNext())
        {
            if (CanRemoveUnit(e.Current.Value))
            {
                e.Current.Value.Release(bcache);
            }
        }
        // A zero-length update pools any units queued for reclaim during the Release calls and
        // promotes any units still pending.
        OnUpdate(0);
    }


    /// <summary>
    /// Creator factories take no arguments; CreateUnit calls Reset with the id afterwards.
    /// FindUnits skips units for which FilterFindUnit returns true.
    /// </summary>
    public delegate BaseUnit UNIT_CREATOR();
    public delegate bool FilterFindUnit(BaseUnit unit);
}

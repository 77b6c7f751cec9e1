/*
 * Keeps the set of active trajectories and pools reclaimed ones by type. Adds and removals go into
 * pending sets that are applied at the start of Update. This lets a trajectory join or leave from
 * inside its own OnUpdate without changing m_hsBT while it is being iterated. GetTrajectory hands
 * out a pooled or new instance after calling Reset on it, and ReclaimTrajectory puts instances
 * back into the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class IzTrajectoryManager
{
    /// <summary>
    /// Set by the first constructor call; any later construction only logs an error and leaves its
    /// own sets null.
    /// </summary>
    public static IzTrajectoryManager ms_kSig = null;

    HashSet<IzBaseTrajectory> m_hsBT;

    HashSet<IzBaseTrajectory> m_hsNeedAdd;

    HashSet<IzBaseTrajectory> m_hsNeedRemove;

    /// <summary>
    /// Pool of reclaimed trajectories, one list per type.
    /// </summary>
    Dictionary<TrajectoryType, List<IzBaseTrajectory>> m_mapCache;

    public IzTrajectoryManager()
    {
        if (ms_kSig != null)
        {
            GLogger.LogError("IzTrajectoryManager is a singlon!");
            return;
        }
        ms_kSig = this;
        m_hsBT = new HashSet<IzBaseTrajectory>();
        m_hsNeedRemove = new HashSet<IzBaseTrajectory>();
        m_hsNeedAdd = new HashSet<IzBaseTrajectory>();

        m_mapCache = new Dictionary<TrajectoryType, List<IzBaseTrajectory>>();
    }

    public static void Initilize()
    {
        if (ms_kSig == null)
        {
            new IzTrajectoryManager();
        }
    }

    /// <summary>
    /// Takes the first pooled instance of the type if there is one; otherwise it creates one for
    /// the four known types. Both paths call Reset before returning.
    /// </summary>
    public IzBaseTrajectory GetTrajectory(TrajectoryType eType)
    {
        IzBaseTrajectory ret = null;
        if (m_mapCache.ContainsKey(eType))
        {
            List<IzBaseTrajectory> kList = m_mapCache[eType];
            if (kList.Count > 0)
            {
                ret = kList[0];
                kList.RemoveAt(0);
                ret.Reset();
                return ret;
            }
        }

        if (eType == TrajectoryType.STRIGHT_LINE)
        {
            ret = new IzStrightLineTrajectory();
        }
        else if (eType == TrajectoryType.ARROW)
        {
            ret = new IzArrowTrajectory();
        }
        else if (eType == TrajectoryType.MISSILE)
        {
            ret = new IzMissileTrajectory();
        }
        else if (eType == TrajectoryType.CHAIN)
        {
            ret = new IzChainTrajectory();
        }
        ret.Reset();
        return ret;
    }

    public void ReclaimTrajectory(IzBaseTrajectory kTrajectory)
    {
        List<IzBaseTrajectory> kList;
        // The list for a type is created the first time an instance of that type is reclaimed.
        if (m_mapCache.ContainsKey(kTrajectory.m_eType))
        {
            kList = m_mapCache[kTrajectory.m_eType];
        }
        else
        {
            kList = new List<IzBaseTrajectory>();
            m_mapCache[kTrajectory.m_eType] = kList;
        }
        kList.Add(kTrajectory);
    }

    public bool AddToActiveList(IzBaseTrajectory kBT)
    {
        // Cancels any queued removal first. Returns true if the trajectory is already active or
        // newly queued, and false if it was already queued.
        m_hsNeedRemove.Remove(kBT);
        return m_hsBT.Contains(kBT) || m_hsNeedAdd.Add(kBT);
    }

    public int GetTrajectoryCount()
    {
        return m_hsBT.Count;
    }

    public void RemoveFromActiveList(IzBaseTrajectory kBT)
    {
        // Removing also cancels a queued add, so an add followed by a remove in the same frame
        // leaves the trajectory inactive.
        m_hsNeedAdd.Remove(kBT);
        m_hsNeedRemove.Add(kBT);
    }

    /// <summary>
    /// Releases every trajectory that is queued or active and empties all three sets.
    /// </summary>
    public void Release()
    {
        var iter = m_hsNeedAdd.GetEnumerator();
        while (iter.MoveNext())
        {
            iter.Current.Release();
        }
        m_hsNeedAdd.Clear();


        iter = m_hsNeedRemove.GetEnumerator();
        while (iter.MoveNext())
        {
            iter.Current.Release();
        }
        m_hsNeedRemove.Clear();

        iter = m_hsBT.GetEnumerator();
        while (iter.MoveNext())
        {
            iter.Current.Release();
        }
        m_hsBT.Clear();
    }

    public void Update(float fIntervalTime)
    {
        // Pending removals are applied first, then pending adds, then every active trajectory is
        // updated. Calls made during those OnUpdate calls only touch the pending sets and take
        // effect on the next Update.
        var iter = m_hsNeedRemove.GetEnumerator();
        while (iter.MoveNext())
        {
            if (!m_hsBT.Remove(iter.Current))
            {
                GLogger.LogWarning("Remove no exist trajectory: " + iter.Current);
            }
        }
        m_hsNeedRemove.Clear();

        iter = m_hsNeedAdd.GetEnumerator();
        while (iter.MoveNext())
        {
            if (!m_hsBT.Add(iter.Current))
            {
                GLogger.LogWarning("Add trajectory failed: " + iter.Current + " time: " + Time.time);
            }
        }
        m_hsNeedAdd.Clear();

        iter = m_hsBT.GetEnumerator();
        while (iter.MoveNext())
        {
            iter.Current.OnUpdate(fIntervalTime);
        }
    }
}

/*
 * Depth-first walks over a Transform tree that visit each parent before its children, driven by an
 * ON_WALK callback. TravelNodeFirstStop ends the whole walk at the first false, while
 * TravelNodeStep treats false as skipping only that node's subtree. FindFirstNodeByName uses the
 * first walk to stop at the first name match.
 */
using UnityEngine;

/// <summary>
/// 
/// 对象树节点遍历器
/// 
/// </summary>
public class IzNodeTraveler
{
    public delegate bool ON_WALK(Transform kTRS);

    /// <summary>
    /// 遍历一次
    /// 返回false表示结束
    /// 返回ture表示继续在进行遍历
    /// </summary>
    public static bool TravelNodeFirstStop(Transform kTRS, ON_WALK fnWalk)
    {
        if (kTRS == null)
            return true;

        if (fnWalk(kTRS) == false)
            return false;

        for (int i = 0; i < kTRS.childCount; i++)
        {
            if (TravelNodeFirstStop(kTRS.GetChild(i), fnWalk) == false)
                return false;
        }

        return true;
    }

    /// <summary>
    /// 遍历一次
    /// 返回false表示结束
    /// 返回ture表示继续在进行遍历
    /// </summary>
    public static bool TravelNodeStep(Transform kTRS, ON_WALK fnWalk)
    {
        if (kTRS == null)
            return true;

        if (fnWalk(kTRS) == false)
            return false;

        for (int i = 0; i < kTRS.childCount; i++)
        {
            // The child's result is ignored, so a false deep down never stops its siblings.
            TravelNodeStep(kTRS.GetChild(i), fnWalk);
        }

        return true;
    }

    public static Transform FindFirstNodeByName(Transform kRoot, string strName)
    {
        //如果没有构建树
        if (kRoot == null || string.IsNullOrEmpty(strName))
            return kRoot;

        // A null root or empty name returns kRoot unchanged, "self" returns it too, and no match
        // returns null.
        if (strName == "self")
            return kRoot;

        Transform kRetTRS = null;
        ON_WALK fnWalk = 
            (Transform kWalkNode) => 
            {
                if (kWalkNode.name == strName)
                { 
                    kRetTRS = kWalkNode;
                    return false;
                }
                return true; 
            };

        IzNodeTraveler.TravelNodeFirstStop(kRoot, fnWalk);
        return kRetTRS;
    }
}

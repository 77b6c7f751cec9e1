/*
 * Queries on the path grid of the current scene (XPathfinder.Instance): the tile under a world
 * point (column = floor((x − grid start x) / tile size), row likewise from z), whether a point can
 * be walked on, the last or first walkable point along a line, and the ground height of a point.
 * Without a grid (no scene loaded) no tile is found: nothing is walkable and points keep their
 * height. Tiles blocked only by units standing on them (dynamicSetCount above 0) count as walkable
 * unless checkDynamic is set.
 * It also keeps the state of the glass areas: SceneDataModel.InitGlassNodes tags their tiles with
 * the area id, and an area set invalid (broken, for example after someone inside it attacked out
 * of it) no longer hides the units in it until the scene is left.
 */
using System.Collections.Generic;
using UnityEngine;

public static class XPathUtil
{
    // Glass area id under the main role, 0 when it stands outside any.
    public static int mainRoleGlassID;

    private static HashSet<int> invalidGlassIDs = new HashSet<int>();

    public static XNode GetNodeByIndex(int x, int z)
    {
        XPathfinder finder = XPathfinder.Instance;
        if (finder == null)
        {
            return null;
        }
        return finder.GetNode(x, z);
    }

    public static XNode GetNode(float x, float z)
    {
        XPathfinder finder = XPathfinder.Instance;
        if (finder == null)
        {
            return null;
        }
        int column = Mathf.FloorToInt((x - finder.MapStartPosition.x) / finder.Tilesize);
        int row = Mathf.FloorToInt((z - finder.MapStartPosition.y) / finder.Tilesize);
        return finder.GetNode(column, row);
    }

    public static XNode GetNode(Vector3 pos)
    {
        return GetNode(pos.x, pos.z);
    }

    public static bool IsWalkable(Vector3 pos, bool checkDynamic = false)
    {
        XNode node = GetNode(pos);
        if (node == null)
        {
            return false;
        }
        if (checkDynamic)
        {
            return node.walkable;
        }
        return node.walkable || node.dynamicSetCount > 0;
    }

    /// <summary>
    /// The point on the ground under pos: the height of its tile, or pos's own height where the
    /// grid knows none (off the grid, or a tile left at DefaultHeight, which a stored height of 0
    /// also becomes).
    /// </summary>
    public static Vector3 GetHitGroundPoint(Vector3 pos)
    {
        XNode node = GetNode(pos);
        if (node == null || node.yCoord == XPathfinder.Instance.DefaultHeight)
        {
            return pos;
        }
        return new Vector3(pos.x, node.yCoord, pos.z);
    }

    /// <summary>
    /// Steps from point along dir, step by step up to dist (point itself first), and returns the
    /// first walkable point, on the ground. With none, x, y and z are float.MaxValue.
    /// </summary>
    public static Vector3 GetLineWalkablePoint(Vector3 dir, Vector3 point, float dist, float step, bool checkDynamic = false)
    {
        Vector3 direction = dir.normalized;
        float moved = 0f;
        while (true)
        {
            Vector3 candidate = point + direction * moved;
            if (IsWalkable(candidate, checkDynamic))
            {
                return GetHitGroundPoint(candidate);
            }
            if (moved >= dist)
            {
                break;
            }
            moved = Mathf.Min(moved + step, dist);
        }
        return new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
    }

    /// <summary>
    /// Steps from start along dir, step by step up to dist, and returns the farthest point reached
    /// before the first point that is not walkable (start itself when the first step is blocked).
    /// </summary>
    public static Vector3 GetMaxLineWalkable(Vector3 dir, Vector3 start, float dist, float step)
    {
        Vector3 direction = dir.normalized;
        Vector3 last = start;
        float moved = 0f;
        while (moved < dist)
        {
            moved = Mathf.Min(moved + step, dist);
            Vector3 candidate = start + direction * moved;
            if (!IsWalkable(candidate))
            {
                break;
            }
            last = candidate;
        }
        return last;
    }

    public static int GetGlassID(float x, float z)
    {
        XNode node = GetNode(x, z);
        if (node == null)
        {
            return 0;
        }
        return node.glassID;
    }

    public static int GetGlassID(Vector3 pos)
    {
        return GetGlassID(pos.x, pos.z);
    }

    public static void SetGlassInvlid(int glassID)
    {
        invalidGlassIDs.Add(glassID);
    }

    public static bool IsInvlidGlassArea(int glassID)
    {
        return invalidGlassIDs.Contains(glassID);
    }

    public static void ClearGlassInvlid()
    {
        invalidGlassIDs.Clear();
    }
}

/*
 * Smooths a tile path found by XPathfinder (Floyd smoothing), in place: first the middle tiles of
 * every straight run are dropped, then, from the end of the path backwards, each tile is joined to
 * the earliest tile before it that it can see over walkable tiles only, and the tiles in between
 * are dropped. A line of sight needs every tile the straight line between the two tile centres
 * touches on the current XPathfinder grid to be walkable.
 */
using System.Collections.Generic;
using UnityEngine;

public static class XPathOptimization
{
    public static void Floyd(List<XNode> path)
    {
        int count = path.Count;
        if (count > 2)
        {
            int dx = path[count - 1].x - path[count - 2].x;
            int dy = path[count - 1].y - path[count - 2].y;
            for (int i = count - 3; i >= 0; i--)
            {
                int tx = path[i + 1].x - path[i].x;
                int ty = path[i + 1].y - path[i].y;
                if (tx == dx && ty == dy)
                {
                    path.RemoveAt(i + 1);
                }
                else
                {
                    dx = tx;
                    dy = ty;
                }
            }
        }

        for (int i = path.Count - 1; i >= 0; i--)
        {
            for (int j = 0; j <= i - 2; j++)
            {
                if (IsLineWalkable(path[j], path[i]))
                {
                    path.RemoveRange(j + 1, i - j - 1);
                    i = j;
                    break;
                }
            }
        }
    }

    private static bool IsLineWalkable(XNode a, XNode b)
    {
        // Walks every tile the straight line between the two tile centres passes through, one
        // column or row step at a time; where it crosses a tile corner exactly, both tiles beside
        // the corner must be walkable too.
        XPathfinder finder = XPathfinder.Instance;
        int nx = Mathf.Abs(b.x - a.x);
        int ny = Mathf.Abs(b.y - a.y);
        int sx = a.x < b.x ? 1 : -1;
        int sy = a.y < b.y ? 1 : -1;
        int x = a.x;
        int y = a.y;
        int ix = 0;
        int iy = 0;
        while (ix < nx || iy < ny)
        {
            int decision = (1 + 2 * ix) * ny - (1 + 2 * iy) * nx;
            if (decision == 0)
            {
                if (!IsWalkable(finder, x + sx, y) || !IsWalkable(finder, x, y + sy))
                {
                    return false;
                }
                x += sx;
                y += sy;
                ix++;
                iy++;
            }
            else if (decision < 0)
            {
                x += sx;
                ix++;
            }
            else
            {
                y += sy;
                iy++;
            }
            if (!IsWalkable(finder, x, y))
            {
                return false;
            }
        }
        return true;
    }

    private static bool IsWalkable(XPathfinder finder, int x, int y)
    {
        XNode node = finder.GetNode(x, y);
        return node != null && node.walkable;
    }
}

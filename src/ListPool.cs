/*
 * Reuses List<T> objects for short-lived work lists (path points, target units, materials).
 * Claim hands out an empty list, taken from the pool when one is there; Release empties a list and
 * puts it back, so a caller must not keep using a list after releasing it. One pool per T.
 */
using System.Collections.Generic;

public static class ListPool<T>
{
    private static Stack<List<T>> mPool = new Stack<List<T>>();

    public static List<T> Claim()
    {
        if (mPool.Count > 0)
        {
            return mPool.Pop();
        }
        return new List<T>();
    }

    public static void Release(List<T> list)
    {
        list.Clear();
        mPool.Push(list);
    }
}

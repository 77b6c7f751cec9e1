/*
 * Resizes a list in place to an exact count, creating it when null, trimming surplus items from
 * the end or appending new instances of T.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

#region ArrayUtils
public class ArrayUtils
{
    public static void InitList<T>(ref List<T> list, int count)
    {
        if (null == list)
            list = new List<T>();

        if (list.Count > count)
        {
            // Removes from the tail, so 5 items with count 2 drop three and keep indices 0 and 1.
            for (int i = list.Count - count; 0 < i; --i)
            {
                list.RemoveAt(list.Count - 1);
            }
        }
        else
        {
            Type type = typeof(T);
            int addCount = count - list.Count;
            for (int i = 1; i <= addCount; ++i)
            {
                // Needs a parameterless constructor for T.
                T temp = (T)Activator.CreateInstance(type);
                list.Add(temp);
            }
        }
    }
}
#endregion

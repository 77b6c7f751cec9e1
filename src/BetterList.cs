/*
 * A list backed by a public array: buffer.Length is capacity and size is the count, so only
 * indices below size hold live items. Callers can read buffer directly up to size, and the indexer
 * checks only the array's length, not size. Add and Insert grow the array, while Remove, RemoveAt
 * and Pop shift items and reset freed slots to default.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;

public class BetterList<T>
{
    public delegate int CompareFunc(T left, T right);

    public T[] buffer;
    public int size;

    [DebuggerHidden]
    [DebuggerStepThrough]
    public IEnumerator<T> GetEnumerator()
    {
        if (buffer != null)
        {
            for (int i = 0; i < size; i++)
            {
                yield return buffer[i];
            }
        }
    }

    [DebuggerHidden]
    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    private void AllocateMore()
    {
        // Doubles the capacity with a minimum of 32, so lengths go 32, 64, 128; the first
        // allocation is 32.
        T[] newList = (buffer != null) ? new T[Mathf.Max(buffer.Length << 1, 32)] : new T[32];
        if (buffer != null && size > 0) buffer.CopyTo(newList, 0);
        buffer = newList;
    }

    /// <summary>
    /// Shrinks the array to exactly size items, or to null when empty.
    /// </summary>
    private void Trim()
    {
        if (size > 0)
        {
            if (size < buffer.Length)
            {
                T[] newList = new T[size];
                for (int i = 0; i < size; ++i) newList[i] = buffer[i];
                buffer = newList;
            }
        }
        else buffer = null;
    }

    /// <summary>
    /// Leaves the old items referenced in buffer; Release also drops the array.
    /// </summary>
    public void Clear() { size = 0; }

    public void Release() { size = 0; buffer = null; }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length) AllocateMore();
        buffer[size++] = item;
    }

    /// <summary>
    /// Shifts items from index upward by one; an index at or past size appends instead.
    /// </summary>
    public void Insert(int index, T item)
    {
        if (buffer == null || size == buffer.Length) AllocateMore();

        if (index < size)
        {
            for (int i = size; i > index; --i)
                buffer[i] = buffer[i - 1];

            buffer[index] = item;
            ++size;
        }
        else Add(item);
    }

    public bool Contains(T item)
    {
        if (buffer == null) return false;

        for (int i = 0; i < size; ++i)
        {
            if (EqualityComparer<T>.Default.Equals(buffer[i], item))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Removes only the first equal item, using the default equality comparer, and closes the gap.
    /// </summary>
    public bool Remove(T item)
    {
        if (buffer != null)
        {
            EqualityComparer<T> comp = EqualityComparer<T>.Default;

            for (int i = 0; i < size; ++i)
            {
                if (comp.Equals(buffer[i], item))
                {
                    --size;
                    buffer[i] = default(T);
                    for (int b = i; b < size; ++b) buffer[b] = buffer[b + 1];
                    buffer[size] = default(T);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// An index at or beyond size is ignored.
    /// </summary>
    public void RemoveAt(int index)
    {
        if (buffer != null && index < size)
        {
            --size;
            buffer[index] = default(T);
            for (int b = index; b < size; ++b) buffer[b] = buffer[b + 1];
            buffer[size] = default(T);
        }
    }

    /// <summary>
    /// Returns default(T) when empty, which cannot be told apart from a stored default value.
    /// </summary>
    public T Pop()
    {
        if (buffer != null && size != 0)
        {
            T val = buffer[--size];
            buffer[size] = default(T);
            return val;
        }
        return default(T);
    }

    /// <summary>
    /// Returns the internal array after trimming, not a copy, so later changes to the list can show
    /// through; null when empty.
    /// </summary>
    public T[] ToArray() { Trim(); return buffer; }

    [DebuggerHidden]
    [DebuggerStepThrough]
    public void Sort(CompareFunc comparer)
    {
        int start = 0;
        int max = size - 1;
        bool changed = true;

        while (changed)
        {
            changed = false;

            for (int i = start; i < max; ++i)
            {
                if (comparer(buffer[i], buffer[i + 1]) > 0)
                {
                    T temp = buffer[i];
                    buffer[i] = buffer[i + 1];
                    buffer[i + 1] = temp;
                    changed = true;
                }
                else if (!changed)
                {
                    start = (i == 0) ? 0 : i - 1;
                }
            }
        }
    }
}

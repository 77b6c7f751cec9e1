/*
 * Keys each filter-word row by its id when the table loads.
 */
using UObject = UnityEngine.Object;

using System;
using Game;

class WorkData : f_filter_word, IConfig<UInt32>
{
    public uint GetKey()
    {
        return this.id;
    }
}

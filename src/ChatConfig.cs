/*
 * A chat channel config row whose id serves as its lookup key.
 */
using UnityEngine;
using Game;
public class ChatConfig : f_chat , IConfig<uint>
{
    public uint GetKey()
    {
        return id;
    }
}

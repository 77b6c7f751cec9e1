/*
 * The stored path grid of one map (the "astar_<id>" config bytes): map id, column and row counts,
 * the world x and z of the grid's low corner, then one walkable byte per tile (1 walkable, 0 not)
 * and one surface height per tile, both row by row (index = row × width + column). read and write
 * use ByteArray's own encoding, in this order:
 *   int id, ushort width, ushort height, float offsetx, float offsetz,
 *   byte tiles[width × height], float heights[width × height]
 */
using System;
using System.Collections.Generic;

public class XAstarData
{
    public int id;
    public ushort width;
    public ushort height;
    public float offsetx;
    public float offsetz;
    public List<byte> tiles = new List<byte>();
    public List<float> heights = new List<float>();

    public void read(ByteArray bytes)
    {
        id = bytes.ReadInt();
        width = bytes.ReadUShort();
        height = bytes.ReadUShort();
        offsetx = bytes.ReadFloat();
        offsetz = bytes.ReadFloat();

        int count = width * height;
        tiles.AddRange(bytes.ReadBytes(count));
        for (int i = 0; i < count; i++)
        {
            heights.Add(bytes.ReadFloat());
        }
    }

    public void write(ByteArray bytes)
    {
        bytes.WriteInt(id);
        bytes.WriteUShort(width);
        bytes.WriteUShort(height);
        bytes.WriteFloat(offsetx);
        bytes.WriteFloat(offsetz);
        bytes.WriteBytes(tiles.ToArray());

        // The heights go in as one block, each float encoded as WriteFloat would encode it.
        byte[] heightBytes = new byte[heights.Count * 4];
        for (int i = 0; i < heights.Count; i++)
        {
            Buffer.BlockCopy(bytes.ReverseOrder(BitConverter.GetBytes(heights[i])), 0, heightBytes, i * 4, 4);
        }
        bytes.WriteBytes(heightBytes);
    }
}

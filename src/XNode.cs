/*
 * One tile of the XPathfinder grid: its column (x) and row (y), its ID (row × column count +
 * column), the world centre (xCoord, zCoord) and surface height (yCoord), and whether it can be
 * walked on. dynamicSetCount counts the runtime obstacles (units) standing on a tile that they have
 * made not walkable; glassID is the id of the glass area the tile belongs to (0 for none). During a
 * search, copies of tiles carry the A* costs G, H and F = G + H, the parent they were reached
 * from, and their slot in the open heap.
 */
using UnityEngine;

public class XNode
{
    public int x;
    public int y;
    public int ID;
    public float xCoord;
    public float yCoord;
    public float zCoord;
    public bool walkable;
    public int dynamicSetCount;
    public int glassID;

    public int F;
    public int G;
    public int H;
    public XNode parent;
    public int sortedIndex;

    public XNode(int x, int y, float yCoord, int id, float xCoord, float zCoord, bool walkable, XNode parent)
    {
        this.x = x;
        this.y = y;
        this.yCoord = yCoord;
        this.ID = id;
        this.xCoord = xCoord;
        this.zCoord = zCoord;
        this.walkable = walkable;
        this.parent = parent;
    }

    public Vector3 position
    {
        get
        {
            return new Vector3(xCoord, yCoord, zCoord);
        }
    }
}

/*
 * Keeps a column-by-row grid of tiles, each with a world centre, a surface height and a walkable
 * flag. The grid is built either by sphere-casting down through the physics scene or by importing
 * a stored height and tile table, and it can be exported back into that table. Path searches run
 * A* over tile IDs (row × column count + column), using ID-indexed open and closed arrays plus a
 * binary min-heap of (ID, F) pairs tied together by a per-node heap slot, and hand world points to
 * a callback. Map and the search arrays must be rebuilt together, because the arrays are sized to
 * the tile count.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Unity call Awake in the editor as well, so a map asset set in the
/// inspector is imported and can be drawn without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class XPathfinder : MonoBehaviour
{
    private float updateinterval = 1f;
    private float timeleft = 1.0f;
    private int FPS = 60;

    /// <summary>
    /// The size of the single Tiles
    /// </summary>
    public float Tilesize = 0.5f;

    //Movement Settings
    public float MaxFalldownHeight = 2.5f;
    /// <summary>
    /// A neighbour may be entered when its height rises by at least 0 and less than ClimbLimit, or
    /// drops by less than MaxFalldownHeight; heights are tile surface y values.
    /// </summary>
    public float ClimbLimit = 0.8f;

    /// <summary>
    /// Scales the heuristic: each tile of x or z distance to the goal costs 10 + 10 × this value,
    /// and negatives count as 0. The default 8 gives 90 per tile against a step cost of 10 or 14,
    /// so the search heads hard for the goal rather than guaranteeing the shortest route; 0 gives
    /// 10 per tile.
    /// </summary>
    public int HeuristicAggression = 8;
    /// <summary>
    /// When false, only the four orthogonal neighbours are expanded; ImportAstarData sets this back
    /// to true.
    /// </summary>
    public bool MoveDiagonal = true;

    /// <summary>
    /// The instance.
    /// </summary>
    private static XPathfinder instance;

    /// <summary>
    /// The map of the Game.
    /// </summary>
    [HideInInspector]
    public XNode[,] Map;
    /// <summary>
    /// numCols and numRows mirror Map.GetLength(0) and GetLength(1); Map is indexed [column, row],
    /// where a column runs along world x and a row along world z.
    /// </summary>
    [HideInInspector]
    public int numCols;
    [HideInInspector]
    public int numRows;
    /// <summary>
    /// The map layout of the Grid.
    /// </summary>
    public TextAsset mapAssetData;

    /// <summary>
    /// World x and z (stored as x and y) of the grid's low corner. Every world-to-tile lookup
    /// computes floor((coordinate − start) / Tilesize); for example, start x −10, Tilesize 0.5 and
    /// world x −9.3 give floor(1.4) = column 1.
    /// </summary>
    public Vector2 MapStartPosition;

    /// <summary>
    /// CreateMap divides the span from the start corner by Tilesize to get the tile counts;
    /// ImportAstarData recomputes this corner from the stored size.
    /// </summary>
    public Vector2 MapEndPosition;

    /// <summary>
    /// A probe hit counts as a blocker when its object's layer bit is set in this mask.
    /// </summary>
    public LayerMask notWalkableLayer;

    public bool DrawMapInEditor;
    /// <summary>
    /// Chooses the probe radius: half a tile, so anything overlapping the tile is found, or a
    /// sixteenth of a tile, which samples near the centre.
    /// </summary>
    public bool CheckFullTileSize;

    private int frames;
    private int times;
    private int averageFPS;
    /// <summary>
    /// Counts the rings FindEndNode has widened through; FindPath sets it back to 0 when it reports
    /// a path or a missing end.
    /// </summary>
    private int maxSearchRounds;
    private float overalltimer;
    private int iterations;

    /// <summary>
    /// Indexed by tile ID and sized to the tile count. A non-null slot holds the search copy of
    /// that tile while it is open; closedList likewise marks tiles already expanded.
    /// </summary>
    private XNode[] openList;
    private XNode[] closedList;
    /// <summary>
    /// Shared between FindPath and the helpers it calls; GetHeuristics(int, int) measures against
    /// endNode, so endNode must be set before any neighbour check runs.
    /// </summary>
    private XNode startNode;
    private XNode endNode;
    private XNode currentNode;

    /// <summary>
    /// Probes start at HighestPoint and travel |HighestPoint| + |LowestPoint|; with the defaults
    /// that is 150 units, from y 100 down to y −50.
    /// </summary>
    public float HighestPoint = 100;
    public float LowestPoint = -50;

    /// <summary>
    /// Height given to tiles with no hit or with a blocker on top, and to imported tiles whose
    /// stored height is 0; from ordinary ground such tiles fail the climb test.
    /// </summary>
    public float DefaultHeight = 2000;

    // The queue to store the path requests
    private List<XQueuePath> queue = new List<XQueuePath>();

    /// <summary>
    /// Binary min-heap on F with the root at index 0 and the children of slot k at 2k + 1 and 2k +
    /// 2; each open node's sortedIndex records its slot so BHSortNode can find it.
    /// </summary>
    private List<XNodeSearch> sortedOpenList = new List<XNodeSearch>();

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static XPathfinder Instance
    {
        get
        {
            return XPathfinder.instance;
        }

        // The setter does nothing; Awake and OnDestroy change the backing field directly.
        private set { }
    }

    /// <summary>
    /// Wake up this instance.
    /// </summary>
    void Awake()
    {
        //Load and pass the data to the necessary Class
        XPathfinder.instance = this;
        // Without an asset, Map stays null until CreateMap or ImportAstarData is called. Tilesize
        // must already hold its final value, since the import places tile centres with it.
        if (mapAssetData != null)
        {
            var byteArray = ObjectPool.GetResetObject<ByteArray>();
            byteArray.InitBytesArray(mapAssetData.bytes);

            XAstarData data = new XAstarData();
            data.read(byteArray);
            ImportAstarData(data);
            ObjectPool.DisposeObject(byteArray);
        }
    }

    void OnDestroy()
    {
        // After this runs, Instance returns null.
        XPathfinder.instance = null;
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Creates the map grid. With Positions, radotation and stuff
    /// </summary>
    public void CreateMap()
    {
        // Corners are truncated to whole numbers when tile centres are placed, while lookups use
        // the unrounded MapStartPosition, so whole-number corners keep both in step. For example,
        // corners (0,0) and (20,10) with Tilesize 0.5 give 40 columns and 20 rows.
        var leftxCoord = (int)this.MapStartPosition.x;
        var lowzCoord = (int)this.MapStartPosition.y;
        var rightxCoord = (int)this.MapEndPosition.x;
        var hightzCoord = (int)this.MapEndPosition.y;

        var numCols = (int)((rightxCoord - leftxCoord) / this.Tilesize);
        var numRows = (int)((hightzCoord - lowzCoord) / this.Tilesize);

        this.numCols = numCols;
        this.numRows = numRows;

        this.Map = new XNode[numCols, numRows];

        // The search arrays are indexed by tile ID, so they are resized with every rebuild.
        int arraySize = numCols * numRows;
        // 设置ArrayList的尺寸
        SetListsSize(arraySize);

        for (int ir = 0; ir < numRows; ir++)
        {
            for (int ic = 0; ic < numCols; ic++)
            {
                // Tile (ic, ir) is centred half a tile in from its low edges: with start (0,0),
                // Tilesize 0.5 and 40 columns, tile (3, 2) has centre (1.75, 1.25) and ID 2 × 40 +
                // 3 = 83.
                float xCoord = leftxCoord + ic * this.Tilesize + this.Tilesize / 2;
                float zCoord = lowzCoord + ir * this.Tilesize + this.Tilesize / 2;
                int id = ir * numCols + ic;

                {
                    float totalRange = Mathf.Abs(this.HighestPoint) + Mathf.Abs(this.LowestPoint);
                    RaycastHit[] raycastHits;
                    if (this.CheckFullTileSize)
                    {
                        raycastHits = Physics.SphereCastAll(new Vector3(xCoord, this.HighestPoint, zCoord), Tilesize / 2, -Vector3.up, totalRange);
                    }
                    else
                    {
                        raycastHits = Physics.SphereCastAll(new Vector3(xCoord, this.HighestPoint, zCoord), Tilesize / 16, -Vector3.up, totalRange);
                    }

                    // The highest hit alone decides the tile. A blocker on top stores it as not
                    // walkable at DefaultHeight, any other surface on top stores it as walkable at
                    // the hit height, and lower hits are ignored. Each higher hit replaces the
                    // node, so the order of hits does not matter.
                    bool isDefault = true;
                    float temHigh = float.NegativeInfinity; // 最低点很低 所有的障碍点都是大于负无穷的
                    foreach (RaycastHit hit in raycastHits)
                    {
                        // Turns the hit object's layer index into its mask bit; the test passes
                        // when that bit is in notWalkableLayer.
                        int layer = 1 << hit.transform.gameObject.layer; //物理碰撞层
                        if ((layer & notWalkableLayer) == layer)
                        {
                            if (hit.point.y > temHigh)
                            {
                                this.Map[ic, ir] = new XNode(ic, ir, this.DefaultHeight, id, xCoord, zCoord, false, null);
                                isDefault = false;
                                temHigh = hit.point.y;
                            }
                        }
                        else
                        {
                            if (hit.point.y > temHigh)
                            {
                                this.Map[ic, ir] = new XNode(ic, ir, hit.point.y, id, xCoord, zCoord, true, null);
                                isDefault = false;
                                temHigh = hit.point.y;
                            }
                        }
                    }

                    // No hit within range leaves the tile blocked at DefaultHeight.
                    if (isDefault)
                    {
                        this.Map[ic, ir] = new XNode(ic, ir, this.DefaultHeight, id, xCoord, zCoord, false, null);
                    }
                }
            }
        }
    }

    public void ImportAstarData(XAstarData astarData)
    {
        // The stored offsets become MapStartPosition, and MapEndPosition is derived as offset +
        // count × Tilesize, so the imported grid takes on the current Tilesize.
        this.MapStartPosition.x = astarData.offsetx;
        this.MapStartPosition.y = astarData.offsetz;
        int leftxCoord = (int)this.MapStartPosition.x;
        int lowzCoord = (int)this.MapStartPosition.y;

        int numCols = astarData.width;
        int numRows = astarData.height;

        this.MapEndPosition.x = astarData.offsetx + numCols * Tilesize;
        this.MapEndPosition.y = astarData.offsetz + numRows * Tilesize;

        this.numCols = numCols;
        this.numRows = numRows;

        MoveDiagonal = true;
        this.Map = new XNode[numCols, numRows];

        int arraySize = numCols * numRows;
        // 设置ArrayList的尺寸
        this.SetListsSize(arraySize);

        for (int ir = 0; ir < numRows; ir++)
        {
            for (int ic = 0; ic < numCols; ic++)
            {
                float xCoord = leftxCoord + ic * this.Tilesize + this.Tilesize / 2;
                float zCoord = lowzCoord + ir * this.Tilesize + this.Tilesize / 2;
                int id = ir * numCols + ic;
                // heights and tiles are row-major, with one entry per tile at index ID. A stored
                // height of exactly 0 is read as DefaultHeight, and a tile value of 1 means
                // walkable.
                float height = astarData.heights[(int)id];
                this.Map[ic, ir] = new XNode(ic, ir, height == 0 ? this.DefaultHeight : height, id, xCoord, zCoord, (astarData.tiles[(int)id] == 1), null);
            }
        }
    }

    public XAstarData ExportAstarData(string astarName)
    {
        XAstarData data = new XAstarData();
        // astarName must be numeric text, because int.Parse throws FormatException otherwise.
        data.id = int.Parse(astarName);

        data.width = (ushort)this.numCols;
        data.height = (ushort)this.numRows;

        data.offsetx = this.MapStartPosition.x;
        data.offsetz = this.MapStartPosition.y;

        data.tiles.Clear();

        byte mask = 1;
        int i, j;
        XNode node;
        byte walkableValue;
        // Rows are outer and columns inner, the same order ImportAstarData reads, so list index
        // equals tile ID on import.
        for (i = 0; i < data.height; i++)
        {
            for (j = 0; j < data.width; j++)
            {
                node = this.GetNode(j, i);
                walkableValue = 0;
                // Clearing bit 1 of 0 and then setting it gives 1 for walkable tiles and 0 for the
                // rest.
                walkableValue = (byte)((walkableValue & ~mask) |
                    (!node.walkable ? 0 : mask));
                data.tiles.Add(walkableValue);
                data.heights.Add(node.yCoord);
            }
        }

        ByteArray byteArray = new ByteArray();
        data.write(byteArray);
        return data;
    }

    /// <summary>
    /// Appends the request to queue; no search starts here.
    /// </summary>
    public void InsertInQueue(Vector3 startPos, Vector3 endPos, System.Action<List<Vector3>> listMethod)
    {
        //Store the data
        XQueuePath data = new XQueuePath(startPos, endPos, listMethod);
        queue.Add(data);
    }

    /// <summary>
    /// Both arrays need one slot per tile, because the search indexes them by tile ID without
    /// bounds checks.
    /// </summary>
    private void SetListsSize(int size)
    {
        this.openList = new XNode[size];
        this.closedList = new XNode[size];
    }

    /// <summary>
    /// Runs SinglePath as a nested coroutine. The search itself finishes inside one FindPath call,
    /// after which the coroutine waits one frame before ending.
    /// </summary>
    private IEnumerator PathHandler(Vector3 startPos, Vector3 endPos, System.Action<List<Vector3>> listMethod)
    {
        yield return StartCoroutine(this.SinglePath(startPos, endPos, listMethod));
    }

    private IEnumerator SinglePath(Vector3 startPos, Vector3 endPos, System.Action<List<Vector3>> listMethod)
    {
        this.FindPath(startPos, endPos, listMethod);
        yield return null;
    }

    /// <summary>
    /// The actual AStar search algo.
    /// </summary>
    public void FindPath(Vector3 startPos, Vector3 endPos, System.Action<List<Vector3>> listMethod)
    {
        //Reset everything
        List<Vector3> retPathPoints = ListPool<Vector3>.Claim();
        List<XNode> closedSimpleList = ListPool<XNode>.Claim();
        // Stays true when both ends resolve through FindClosestNode; the trimming of end points
        // after the search runs only in that case.
        bool endsResolvedDirectly = true;
        // Set when the start lies on a dynamically blocked tile; the neighbour checks then also
        // step onto other tiles with dynamicSetCount above 0.
        bool isDynamicNotWalkNode = false;

        // Each end resolves to its own tile if that tile is walkable, otherwise to the first
        // walkable tile in the surrounding 3×3 block, otherwise to null.
        this.SetStartAndEndNode(startPos, endPos);

        // A start tile that is blocked but has dynamicSetCount above 0 is used as it is, so a
        // searcher standing on a runtime obstacle can still leave it.
        if (startNode == null)
        {
            // 这个点不是非通行区域地图的点 比如说宝箱
            XNode nextStepNode = this.GetNodeByWorldPoint(startPos.x, startPos.z);
            if (nextStepNode != null && !nextStepNode.walkable && nextStepNode.dynamicSetCount > 0)
            {
                isDynamicNotWalkNode = true;
                startNode = nextStepNode;
            }
        }

        if (startNode != null)
        {
            // A missing end is looked for ring by ring in FindEndNode; if that also fails, the
            // callback gets an empty list.
            if (endNode == null)
            {
                endsResolvedDirectly = false;
                this.FindEndNode(endPos);

                if (endNode == null)
                {
                    maxSearchRounds = 0;
                    listMethod.Invoke(retPathPoints);
                    return;
                }
            }
            //Clear closed list and open list
            System.Array.Clear(this.openList, 0, this.openList.Length);
            System.Array.Clear(this.closedList, 0, this.openList.Length);

            // 将闭合表转化为双向二叉树，先做好准备
            if (this.sortedOpenList.Count > 0)
            {
                this.sortedOpenList.Clear();
            }

            //First insert the start node into the open list
            this.openList[startNode.ID] = startNode;
            this.BHInsertNode(new XNodeSearch(startNode.ID, startNode.F));

            bool isFind = false;
            while (!isFind)
            {
                // An empty heap means every reachable tile was expanded without meeting endNode,
                // so an empty list is reported.
                if (this.sortedOpenList.Count == 0)
                {
                    print("Empty Openlist, closedList");
                    // 没找到回去
                    this.maxSearchRounds = 0;
                    listMethod.Invoke(retPathPoints);
                    return;
                }
                // 弹出开启列表的F值最小的元素，就好比小堆的堆顶元素弹出，又放回新的二叉树
                int tem = this.BHGetLowest();
                this.currentNode = this.openList[tem];
                this.closedList[this.currentNode.ID] = this.currentNode;
                this.openList[tem] = null;

                // IDs are compared because endNode is a copy, not the object held in the open
                // list.
                if (this.currentNode.ID == this.endNode.ID)
                {
                    // 寻找到终点的坐标了
                    isFind = true;
                }
                else
                {
                    if (this.MoveDiagonal)
                    {
                        this.NeighbourCheck(isDynamicNotWalkNode);
                    }
                    else
                    {
                        this.NonDiagonalNeighborCheck(isDynamicNotWalkNode);
                    }
                }
            }

            // Walking parents from the goal stops at the start node, whose parent is null. The
            // start tile is therefore left out, and once reversed the list runs from the first
            // step to the goal; when start and goal share a tile the list is empty.
            while (this.currentNode.parent != null)
            {
                closedSimpleList.Add(this.currentNode);
                this.currentNode = this.currentNode.parent;
            }

            closedSimpleList.Reverse();

            // 通过优化来找到更短的路线
            XPathOptimization.Floyd(closedSimpleList);

            // Points use each tile's centre and surface height.
            for (int i = 0; i < closedSimpleList.Count; i++)
            {
                XNode returnNode = closedSimpleList[i];
                retPathPoints.Add(new Vector3(returnNode.xCoord, returnNode.yCoord, returnNode.zCoord));
            }

            // When the caller's start position lies inside the start tile, the first point takes
            // its exact x and z at the start tile's height. The last point is treated the same way
            // with the exact end position.
            XNode tmpNode = this.GetNodeByWorldPoint(startPos.x, startPos.z);
            if (retPathPoints.Count > 0 && tmpNode != null && tmpNode.ID == startNode.ID)
            {
                retPathPoints[0] = new Vector3(startPos.x, startNode.yCoord, startPos.z);
            }

            XNode tmpNode2 = this.GetNodeByWorldPoint(endPos.x, endPos.z);
            if (retPathPoints.Count > 0 && tmpNode2 != null && tmpNode2.ID == endNode.ID)
            {
                retPathPoints[retPathPoints.Count - 1] = new Vector3(endPos.x, tmpNode2.yCoord, endPos.z);
            }

            // Trimming needs at least three points and runs only when both ends resolved directly.
            if (retPathPoints.Count > 2)
            {
                if (endsResolvedDirectly)
                {
                    // Drops the second-to-last point when the goal lies closer to the
                    // third-to-last point than that point is to the second-to-last. This removes a
                    // step past the goal and back: points (0,0,0), (2,0,0), (1,0,0) give 1 < 2, so
                    // (2,0,0) goes.
                    if (Vector3.Distance(retPathPoints[retPathPoints.Count - 1], retPathPoints[retPathPoints.Count - 3])
                        < Vector3.Distance(retPathPoints[retPathPoints.Count - 3], retPathPoints[retPathPoints.Count - 2]))
                    {
                        retPathPoints.RemoveAt(retPathPoints.Count - 2);
                    }
                    // Drops the first point when the second point is nearer to startPos than the
                    // first point is to the second.
                    if (Vector3.Distance(retPathPoints[1], startPos) < Vector3.Distance(retPathPoints[0], retPathPoints[1]))
                    {
                        retPathPoints.RemoveAt(0);
                    }
                }
            }

            //End path calculation
            this.maxSearchRounds = 0;
            // The callback runs synchronously, and retPathPoints is passed to ListPool.Release
            // right after it, so a callback that keeps the points should copy them.
            listMethod(retPathPoints);
        }
        else
        {
            this.maxSearchRounds = 0;
            listMethod(retPathPoints);
        }

        ListPool<XNode>.Release(closedSimpleList);
        ListPool<Vector3>.Release(retPathPoints);
    }

    /// <summary>
    /// Initializes the starting and end position of the search
    /// </summary>
    private void SetStartAndEndNode(Vector3 start, Vector3 end)
    {
        this.startNode = this.FindClosestNode(start, 1);
        this.endNode = this.FindClosestNode(end, 1);
    }

    /// <summary>
    /// Checks if the closest Node is walkable.
    /// </summary>
    /// <returns><c>true</c>, if walkable was found, <c>false</c> otherwise.</returns>
    /// <param name="pos">Position.</param>
    public bool IsTheClosestNodeWalkable(Vector3 pos)
    {
        // Looks at the tile containing pos, with no neighbour fallback. Positions off the grid
        // count as not walkable, and Map must already exist.
        int x;
        int z;
        // Both branches compute floor((pos − start) / Tilesize), since adding |start| equals
        // subtracting a negative start; the same pattern repeats in every lookup below.
        if (this.MapStartPosition.x < 0)
        {
            x = Mathf.FloorToInt((pos.x + Mathf.Abs(this.MapStartPosition.x)) / Tilesize);
        } else
        {
            x = Mathf.FloorToInt((pos.x - this.MapStartPosition.x) / Tilesize);
        }
         
        if (this.MapStartPosition.y < 0)
        {
            z = Mathf.FloorToInt((pos.z + Mathf.Abs(this.MapStartPosition.y)) / Tilesize);
        } else
        {
            z = Mathf.FloorToInt((pos.z - this.MapStartPosition.y) / Tilesize);
        }

        if (x < 0 || z < 0 || x > Map.GetLength(0) - 1 || z > Map.GetLength(1) - 1)
        {
            return false;
        }

        XNode tmpNode = Map[x, z];
        return tmpNode.walkable;
    }

    /// <summary>
    /// x is the column and z the row. Unlike the world-point lookups, this returns null when Map
    /// has not been built.
    /// </summary>
    public XNode GetNode(int x, int z)
    {
        if (Map == null || x < 0 || z < 0 || x > Map.GetLength(0) - 1 || z > Map.GetLength(1) - 1)
        {
            return null;
        }

        XNode tmpNode = Map[x, z];
        return tmpNode;
    }

    /// <summary>
    /// Returns the live Map entry rather than a copy, so changing it changes the grid.
    /// </summary>
    public XNode GetNodeByWorldPoint(float x, float z)
    {
        int indexX;
        int indexZ;
        if (this.MapStartPosition.x < 0)
        {
            indexX = Mathf.FloorToInt((x + Mathf.Abs(this.MapStartPosition.x)) / Tilesize);
        } else
        {
            indexX = Mathf.FloorToInt((x - this.MapStartPosition.x) / Tilesize);
        }

        if (this.MapStartPosition.y < 0)
        {
            indexZ = Mathf.FloorToInt((z + Mathf.Abs(this.MapStartPosition.y)) / Tilesize);
        } else
        {
            indexZ = Mathf.FloorToInt((z - this.MapStartPosition.y) / Tilesize);
        }

        if (indexX < 0 || indexZ < 0 || indexX > Map.GetLength(0) - 1 || indexZ > Map.GetLength(1) - 1)
        {
            return null;
        }

        return Map[indexX, indexZ];
    }

    /// <summary>
    /// Finds the closest Node around a position with 1 as default value.
    /// </summary>
    /// <returns>The closest node.</returns>
    XNode FindClosestNode(Vector3 pos, int around)
    {
        // Returns a fresh XNode with no parent, so the search can set G, H and parent on it
        // without touching Map.
        int x, z;
        if (this.MapStartPosition.x < 0)
        {
            x = Mathf.FloorToInt((pos.x + Mathf.Abs(this.MapStartPosition.x)) / Tilesize);
        } else
        {
            x = Mathf.FloorToInt((pos.x - this.MapStartPosition.x) / Tilesize);
        }

        if (this.MapStartPosition.y < 0)
        {
            z = Mathf.FloorToInt((pos.z + Mathf.Abs(this.MapStartPosition.y)) / Tilesize);
        } else
        {
            z = Mathf.FloorToInt((pos.z - this.MapStartPosition.y) / Tilesize);
        }

        if (x < 0 || z < 0 || x > Map.GetLength(0) - 1 || z > Map.GetLength(1) - 1)
        {
            return null;
        }

        XNode tmpNode = Map[x, z];
        if (tmpNode.walkable)
        {
            return new XNode (x, z, tmpNode.yCoord, tmpNode.ID, tmpNode.xCoord, tmpNode.zCoord, tmpNode.walkable, null);
        }

        // For a blocked tile, the square of radius around is scanned from low row to high row and
        // low column to high column, and the first walkable tile wins rather than the nearest;
        // around 1 checks up to 9 tiles.
        for (int indexI = z - around; indexI <= z + around; indexI++)
        {
            if (indexI > -1 && indexI < this.Map.GetLength(1))
            {
                for (int indexJ = x - around; indexJ <= x + around; indexJ++)
                {
                    if (indexJ > -1 && indexJ < this.Map.GetLength(0))
                    {
                        if (this.Map[indexJ, indexI].walkable)
                        {
                            return new XNode (indexJ, indexI, this.Map[indexJ, indexI].yCoord, this.Map[indexJ, indexI].ID, 
                                this.Map[indexJ, indexI].xCoord, this.Map[indexJ, indexI].zCoord, 
                                this.Map[indexJ, indexI].walkable, null);
                        }
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 寻找目标点的最近节点
    /// endpos 是否包含出错
    /// </summary>
    /// <param name="pos">Position.</param>
    private void FindEndNode(Vector3 pos)
    {
        int x, z;
        if (this.MapStartPosition.x < 0)
        {
            x = Mathf.FloorToInt((pos.x + Mathf.Abs(this.MapStartPosition.x)) / Tilesize);
        } else
        {
            x = Mathf.FloorToInt((pos.x - this.MapStartPosition.x) / Tilesize);
        }

        if (this.MapStartPosition.y < 0)
        {
            z = Mathf.FloorToInt((pos.z + Mathf.Abs(this.MapStartPosition.y)) / Tilesize);
        } else
        {
            z = Mathf.FloorToInt((pos.z - this.MapStartPosition.y) / Tilesize);
        }

        // A target off the grid leaves endNode null.
        if (x < 0 || z < 0 || x > Map.GetLength(0) - 1 || z > Map.GetLength(1) - 1)
        {
            return;
        }

        XNode tmpNode = Map[x, z];

        List<XNode> neighbours = new List<XNode>();
        int around = 1;
        // 整个地图就一颗节点的时候 maxSearchRounds会和10/tilesize一样
        while (neighbours.Count < 1 && maxSearchRounds < 10 / Tilesize)
        {
            neighbours = EndNodeNeighbourCheck (x, z, around);
            around++;
            maxSearchRounds++;
        }

        if (neighbours.Count > 0)
        {
            // Among the walkable tiles on the first non-empty ring, the one with the smallest
            // weighted x-plus-z distance to the target tile becomes endNode, and ties keep the
            // first one found. For example, with target (10,10) and aggression 8, candidates
            // (11,10) and (11,11) score 90 and 180, so (11,10) wins.
            int lowRankedHeuristics = 99999999;
            XNode lowestHeuristicsNode = null;
            foreach (XNode node in neighbours)
            {
                int tmpRank = this.GetHeuristics(tmpNode, node);
                if (tmpRank < lowRankedHeuristics)
                {
                    lowRankedHeuristics = tmpRank;
                    lowestHeuristicsNode = node;
                }
            }
            this.endNode = new XNode (lowestHeuristicsNode.x, lowestHeuristicsNode.y, lowestHeuristicsNode.yCoord, lowestHeuristicsNode.ID, 
                lowestHeuristicsNode.xCoord, lowestHeuristicsNode.zCoord, lowestHeuristicsNode.walkable, null);
        }
    }

    /// <summary>
    /// Checks the neighbours.
    /// </summary>
    /// <returns>The neighbours.</returns>
    /// <param name="x">The x coordinate.</param>
    /// <param name="z">The z coordinate.</param>
    List<XNode> EndNodeNeighbourCheck(int x, int z, int r)
    {
        // Collects the walkable tiles on the border of the square of radius r around (x, z),
        // skipping the interior that earlier rounds already covered; r = 2 visits 25 cells and
        // keeps the 16 on the edge.
        List<XNode> neighbours = new List<XNode>();

        for (int indexI = z - r; indexI < z + r + 1; indexI++)
        {
            for (int indexJ = x - r; indexJ < (x + r + 1); indexJ++)
            {
                if (indexI > -1 && indexJ > -1 && indexI < this.Map.GetLength(1) && indexJ < this.Map.GetLength(0))
                {
                    // A cell is on the border when either of its indices sits at the square's
                    // edge.
                    if (indexI < z - r + 1 || indexI > z + r - 1 || indexJ < x - r + 1 || indexJ > x + r - 1)
                    {
                        if (this.Map[indexJ, indexI].walkable)
                        {
                            neighbours.Add(Map[indexJ, indexI]);
                        }
                    }
                }
            }
        }
        return neighbours;
    }

    /// <summary>
    /// Neighbours the check.
    /// </summary>
    void NeighbourCheck(bool ignoreDynmicNotWalkNode = false)
    {
        int x = this.currentNode.x;// currentNode 为开启列表中力起点距离最近的节点
        int y = this.currentNode.y;

        // Visits the 3×3 block around the current tile, clipped to the grid and skipping the tile
        // itself.
        for (int i = y - 1; i < (y + 2); i++) // i = z
        {
            for (int j = x - 1; j < (x + 2); j++) // j= x
            {
                // 是不是本节点
                if (i > -1 && i < this.Map.GetLength(1) && j > -1 && j < this.Map.GetLength(0)) // ic or jc
                {
                    // 注意遍历顺序，先从寻找坐标点左上角的点开始，然后是右上角点，然后对称到寻找坐标点的左下方和右下方
                    if (!(i == y && j == x))
                    {
                        // 可通过的并且不是静态障碍物
                        if (this.Map[j, i].walkable || (ignoreDynmicNotWalkNode && this.Map[j, i].dynamicSetCount > 0))
                        {
                            // Closed tiles are skipped. The height test then accepts a rise from 0
                            // up to but not including ClimbLimit, or a drop less than
                            // MaxFalldownHeight: with defaults and a current height of 1.0, 1.5
                            // passes, 2.0 fails and −1.0 passes.
                            if (!this.OnClosedList(this.Map[j, i].ID))
                            {
                                //If the y neighbour is higher than the currentnode, check the climb limit
                                //If it is lower then continue to the last part, to check how big the fall down is
                                if ((this.Map[j, i].yCoord - this.currentNode.yCoord < this.ClimbLimit && this.Map[j, i].yCoord - this.currentNode.yCoord >= 0f) ||
                                    (this.currentNode.yCoord - this.Map[j, i].yCoord < this.MaxFalldownHeight && this.currentNode.yCoord >= this.Map[j, i].yCoord))
                                {
                                    // A newly reached tile gets a search copy whose parent is the
                                    // current node. G adds the step cost to the current node's G,
                                    // and H is the weighted distance to endNode.
                                    if (!this.OnOpenList(this.Map[j, i].ID))
                                    {
                                        // 不在开放列表 放入队列
                                        XNode newNode = new XNode(this.Map[j, i].x, this.Map[j, i].y, this.Map[j, i].yCoord, this.Map[j, i].ID,
                                            this.Map[j, i].xCoord, this.Map[j, i].zCoord, this.Map[j, i].walkable, this.currentNode);
                                        // H 终点距离
                                        newNode.H = this.GetHeuristics(this.Map[j, i].x, this.Map[j, i].y);

                                        // G 开始距离 如果i 或j !=this.x 就是对角形状 idx = (idy-1)*w + idx-1.
                                        newNode.G = this.GetMovementCost(x, y, j, i) + this.currentNode.G;
                                        newNode.F = newNode.H + newNode.G;
                                        // The copy is stored by ID before entering the heap,
                                        // because BHInsertNode records its slot through openList.
                                        this.openList[newNode.ID] = newNode;

                                        this.BHInsertNode(new XNodeSearch(newNode.ID, newNode.F));
                                    }
                                    else
                                    {
                                        XNode tmpNode = this.GetNodeFromOpenList(this.Map[j, i].ID);
                                        // An open tile reached more cheaply is re-parented and
                                        // re-keyed, and since F only falls, sifting up restores
                                        // heap order. For example, an open tile with G 28 reached
                                        // straight from a node with G 10 drops to G 20.
                                        if (this.currentNode.G + this.GetMovementCost(x, y, j, i) < this.openList[this.Map[j, i].ID].G)
                                        {
                                            tmpNode.parent = this.currentNode;
                                            tmpNode.G = this.currentNode.G + this.GetMovementCost(x, y, j, i);
                                            tmpNode.F = tmpNode.G + tmpNode.H;
                                            // Resort it in list
                                            this.BHSortNode(tmpNode.ID, tmpNode.F);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // 周围八格的遍历结束
                }
            }
        }
    }

    void NonDiagonalNeighborCheck(bool ignoreDynmicNotWalkNode = false)
    {
        int x = this.currentNode.x;// currentNode 为开启列表中力起点距离最近的节点
        int y = this.currentNode.y;

        for (int i = y - 1; i < (y + 2); i++) // i = z
        {
            for (int j = x - 1; j < (x + 2); j++) // j= x
            {
                // 是不是本节点
                if (i > -1 && i < this.Map.GetLength(1) && j > -1 && j < this.Map.GetLength(0)) // ic or jc // 跳过上跳过下
                {
                    // 注意遍历顺序，先从寻找坐标点左上角的点开始，然后是右上角点，然后对称到寻找坐标点的左下方和右下方
                    if (!(i == y && j == x)) // 跳过自己
                    {
                        // 长度等于 直线 14斜线
                        int movementCost = this.GetMovementCost(x, y, j, i);
                        // A cost below 14 means the neighbour shares a row or column, so only the
                        // four orthogonal tiles pass; the remaining logic matches NeighbourCheck.
                        if (movementCost < 14)
                        {
                            // 可通过的并且不是静态障碍物
                            if (this.Map[j, i].walkable || (ignoreDynmicNotWalkNode && this.Map[j, i].dynamicSetCount > 0))
                            {
                                if (!this.OnClosedList(this.Map[j, i].ID))
                                {
                                    //If the y neighbour is higher than the currentnode, check the climb limit
                                    //If it is lower then continue to the last part, to check how big the fall down is
                                    if ((this.Map[j, i].yCoord - this.currentNode.yCoord < this.ClimbLimit && this.Map[j, i].yCoord - this.currentNode.yCoord >= 0f) ||
                                        (this.currentNode.yCoord - this.Map[j, i].yCoord < this.MaxFalldownHeight && this.currentNode.yCoord >= this.Map[j, i].yCoord))
                                    {
                                        if (!this.OnOpenList(this.Map[j, i].ID))
                                        {
                                            // 不在开放列表 放入队列
                                            XNode newNode = new XNode(this.Map[j, i].x, this.Map[j, i].y, this.Map[j, i].yCoord, this.Map[j, i].ID,
                                                this.Map[j, i].xCoord, this.Map[j, i].zCoord, this.Map[j, i].walkable, this.currentNode);
                                            // H 终点距离
                                            newNode.H = this.GetHeuristics(this.Map[j, i].x, this.Map[j, i].y);

                                            // G 开始距离 如果i 或j !=this.x 就是对角形状 idx = (idy-1)*w + idx-1.
                                            newNode.G = this.GetMovementCost(x, y, j, i) + this.currentNode.G;
                                            newNode.F = newNode.H + newNode.G;
                                            this.openList[newNode.ID] = newNode;

                                            this.BHInsertNode(new XNodeSearch(newNode.ID, newNode.F));
                                        }
                                        else
                                        {
                                            XNode tmpNode = this.GetNodeFromOpenList(this.Map[j, i].ID);
                                            if (this.currentNode.G + this.GetMovementCost(x, y, j, i) < this.openList[this.Map[j, i].ID].G)
                                            {
                                                tmpNode.parent = this.currentNode;
                                                tmpNode.G = this.currentNode.G + this.GetMovementCost(x, y, j, i);
                                                tmpNode.F = tmpNode.G + tmpNode.H;
                                                // Resort it in list
                                                this.BHSortNode(tmpNode.ID, tmpNode.F);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // 周围八格的遍历结束
                    }
                }
            }
        }
    }

    /// <summary>
    /// Changes the F value. This is used if the node is already on the open list.
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="F">F.</param>
    private void ChangeFValue(int id, int F)
    {
        // Sets F on every heap entry with this ID by a linear scan; heap order and sortedIndex are
        // left as they are.
        foreach (XNodeSearch node in this.sortedOpenList)
        {
            if (node.ID == id)
            {
                node.F = F;
            }
        }
    }

    /// <summary>
    /// Checks if the node is on the open list.
    /// </summary>
    /// <returns><c>true</c>, if list was oned, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    bool OnOpenList(int id)
    {
        if (this.openList[id] == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Checks if the node is on the closed list.
    /// </summary>
    /// <returns><c>true</c>, if list was oned, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    bool OnClosedList(int id)
    {
        if (this.closedList[id] == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Lets get the Heuristic
    /// </summary>
    /// <returns>The heuristics.</returns>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    private int GetHeuristics(int x, int y)
    {
        // Weighted Manhattan distance in tiles from (x, y) to endNode: 3 columns and 2 rows away
        // with aggression 8 gives 3 × 90 + 2 × 90 = 450.
        int ag = this.HeuristicAggression < 0 ? 0 : this.HeuristicAggression;
        return (int)(Mathf.Abs(x - this.endNode.x) * (10f + (10f * ag))) + (int)(Mathf.Abs(y - this.endNode.y) * (10f + (10f * ag)));
    }

    private int GetHeuristics(XNode a, XNode b)
    {
        // Same formula between two nodes, used to rank end candidates in FindEndNode.
        int ag = this.HeuristicAggression < 0 ? 0 : this.HeuristicAggression;
        return (int)(Mathf.Abs(a.x - b.x) * (10f + (10f * ag))) + (int)(Mathf.Abs(a.y - b.y) * (10f + (10f * ag)));
    }

    /// <summary>
    /// Gets the movement cost.
    /// </summary>
    /// <returns>The movement cost.</returns>
    /// <param name="x">The x value.</param>
    /// <param name="y">The y value.</param>
    /// <param name="j">The jarray.</param>
    /// <param name="i">The iarray.</param>
    private int GetMovementCost(int x, int y, int j, int i)
    {
        // Sharing a row or column means a straight step costing 10; otherwise the step is diagonal
        // and costs 14, close to 10 × √2. Height does not affect the cost.
        if (x == j || y == i)
        {
            return 10;
        }
        return 14;
    }

    /// <summary>
    /// Gets the node from the open list
    /// </summary>
    /// <returns>The node from open list, or null.</returns>
    /// <param name="id">Identifier.</param>
    private XNode GetNodeFromOpenList(int id)
    {
        if (this.openList[id] == null)
        {
            return null;
        }
        return this.openList[id];
    }

    private void BHInsertNode(XNodeSearch ns)
    {
        // 小顶堆的堆尾添加元素，然后向上比较
        if (this.sortedOpenList.Count == 0)
        {
            this.sortedOpenList.Add(ns);
            this.openList[ns.ID].sortedIndex = 0;
            return;
        }

        // Appends at the end and sifts up while smaller than the parent at (k − 1) / 2, updating
        // sortedIndex for both nodes on every swap. For example, F values [20, 30, 40] plus 10 at
        // slot 3 swap with slot 1 (30) and then slot 0 (20), ending at the root; equal F stays
        // below.
        this.sortedOpenList.Add(ns);
        bool loop = true;
        // 插入末尾的index
        int insertHere = this.sortedOpenList.Count - 1;
        // 最小堆 尾部元素 比较，放入树中
        this.openList[ns.ID].sortedIndex = insertHere;
        while (loop)
        {
            int floorIndex = Mathf.FloorToInt((insertHere - 1) / 2);

            if (insertHere == 0)
            {
                loop = false;
                this.openList[(int)this.sortedOpenList[insertHere].ID].sortedIndex = 0;
            }
            else if (this.sortedOpenList[insertHere].F < this.sortedOpenList[floorIndex].F)
            {
                // InsertNode小于父节点
                XNodeSearch floorNode = this.sortedOpenList[floorIndex];
                this.sortedOpenList[floorIndex] = this.sortedOpenList[insertHere];
                this.sortedOpenList[insertHere] = floorNode;
                this.openList[this.sortedOpenList[insertHere].ID].sortedIndex = insertHere;
                this.openList[this.sortedOpenList[floorIndex].ID].sortedIndex = floorIndex;
                insertHere = floorIndex;
            }
            else
            {
                loop = false;
            }
        }
    }

    void BHSortNode(int id, int F)
    {
        // 刷新元素后，比较新元素和堆顶元素
        bool loop = true;
        // Finds the node's heap slot, writes its new F and sifts it up. It moves only toward the
        // root, so callers must only lower F.
        int insertHere = this.openList[id].sortedIndex;
        this.sortedOpenList[insertHere].F = F;
        while (loop)
        {
            int floorIndex = Mathf.FloorToInt((insertHere - 1) / 2);

            if (insertHere == 0)
            {
                loop = false;
                this.openList[this.sortedOpenList[insertHere].ID].sortedIndex = 0;
            }
            else if (this.sortedOpenList[insertHere].F < this.sortedOpenList[floorIndex].F)
            {
                // InsertNode小于父节点
                XNodeSearch floorNode = this.sortedOpenList[floorIndex];
                this.sortedOpenList[floorIndex] = this.sortedOpenList[insertHere];
                this.sortedOpenList[insertHere] = floorNode;
                this.openList[this.sortedOpenList[insertHere].ID].sortedIndex = insertHere;
                this.openList[this.sortedOpenList[floorIndex].ID].sortedIndex = floorIndex;
                insertHere = floorIndex;
            }
            else
            {
                loop = false;
            }
        }
    }

    int BHGetLowest()
    {
        // 小顶堆添加a的时候，a的F值比树顶要小
        if (this.sortedOpenList.Count == 1)
        {
            // 最小准备出一个
            int element = (int)this.sortedOpenList[0].ID;
            this.sortedOpenList.RemoveAt(0);
            return element;
        }
        else if (this.sortedOpenList.Count > 1)
        {
            // 更新元素
            int element = (int)this.sortedOpenList[0].ID;
            this.sortedOpenList[0] = this.sortedOpenList[this.sortedOpenList.Count - 1];
            this.sortedOpenList.RemoveAt(this.sortedOpenList.Count - 1);

            this.openList[this.sortedOpenList[0].ID].sortedIndex = 0;

            int insertHereIndex = 0;
            bool loop = true;

            while (loop)
            {
                int leftIndex = insertHereIndex * 2 + 1;
                int rightIndex = insertHereIndex * 2 + 2;
                int swapHere = -1;

                if (leftIndex >= this.sortedOpenList.Count)
                {
                    // bigger than the length, search is over
                    break;
                }

                swapHere = leftIndex;
                if (rightIndex < this.sortedOpenList.Count && this.sortedOpenList[rightIndex].F < this.sortedOpenList[leftIndex].F)
                {
                    swapHere = rightIndex;
                }

                if (this.sortedOpenList[insertHereIndex].F <= this.sortedOpenList[swapHere].F)
                {
                    break;
                }

                // tmpnode为更新过后根节点的数据
                XNodeSearch tmpNode = this.sortedOpenList[insertHereIndex];
                this.sortedOpenList[insertHereIndex] = this.sortedOpenList[swapHere];
                this.sortedOpenList[swapHere] = tmpNode;

                this.openList[this.sortedOpenList[insertHereIndex].ID].sortedIndex = insertHereIndex;
                this.openList[this.sortedOpenList[swapHere].ID].sortedIndex = swapHere;

                insertHereIndex = swapHere;
            }
            return element;
        }
        // Reached with an empty heap; FindPath checks Count before calling.
        return -1;
    }

    void OnDrawGizmos()
    {
        this.DrawMapLines();
    }

    void DrawMapLines()
    {
        // Outlines each tile as a square at its stored height, green when walkable and red
        // otherwise; tiles left at DefaultHeight are drawn far above the scene.
        if (this.DrawMapInEditor && this.Map != null)
        {
            for (int indexRow = 0; indexRow < this.Map.GetLength(1); indexRow++)
            {
                for (int indexCol = 0; indexCol < this.Map.GetLength(0); indexCol++)
                {
                    XNode xNode = this.Map[indexCol, indexRow];
                    Vector3 pos = new Vector3(xNode.xCoord, xNode.yCoord, xNode.zCoord);
                    if (xNode.walkable)
                    {
                        Gizmos.color = Color.green;
                    }
                    else
                    {
                        Gizmos.color = Color.red;
                    }
                    Vector3 LU = new Vector3(pos.x - this.Tilesize / 2, pos.y, pos.z + this.Tilesize / 2);
                    Vector3 RU = new Vector3(pos.x + this.Tilesize / 2, pos.y, pos.z + this.Tilesize / 2);
                    Vector3 LD = new Vector3(pos.x - this.Tilesize / 2, pos.y, pos.z - this.Tilesize / 2);
                    Vector3 RD = new Vector3(pos.x + this.Tilesize / 2, pos.y, pos.z - this.Tilesize / 2);

                    Gizmos.DrawLine(LU, RU);
                    Gizmos.DrawLine(RU, RD);
                    Gizmos.DrawLine(RD, LD);
                    Gizmos.DrawLine(LD, LU);
                }
            }
        }
    }

    public void DynamicMapEdit(List<Vector3> checkList, System.Action<List<Vector2>> listMethod)
    {
        // Blocks the tiles under the given points and passes the changed tiles to the callback as
        // (column, row) pairs, which DynamicRedoMapEdit can later reopen.
        listMethod(this.DynamicFindClosestNodes(checkList));
    }

    public void DynamicRedoMapEdit(List<Vector2> ids)
    {
        // Sets each listed tile walkable without bounds checks, so the indices must come from
        // DynamicMapEdit on the current Map; a tile is reopened even if something else has blocked
        // it since.
        int count = ids.Count;
        Vector2 id;
        for (int i = 0; i < count; i++)
        {
            id = ids[i];
            this.Map[(int)id.x, (int)id.y].walkable = true;
        }
    }

    public void DynamicRaycastUpdate(Bounds b)
    {
        // Anchors on a walkable tile within two tiles of the bounds' low x-z corner; with none
        // there, nothing is updated.
        Vector3 minVec = new Vector3(b.min.x, 0f, b.min.z);
        XNode node = this.FindClosestNode(minVec, 2);
        if (node == null)
        {
            return;
        }

        // The re-probed block starts two tiles before the anchor and spans the bounds plus two
        // tiles. For example, a width of 1.2 with Tilesize 0.5 gives ceil(2.4) + 2 = 5, so it
        // covers columns anchor − 2 through anchor + 4, seven in all.
        int len = Mathf.CeilToInt(Mathf.Abs((b.max.x - b.min.x) / this.Tilesize)) + 2;
        int len2 = Mathf.CeilToInt(Mathf.Abs((b.max.z - b.min.z) / this.Tilesize)) + 2;

        int line;
        for (int i = node.x - 2; i < node.x + len; i++)
        {
            for (int j = node.y - 2; j < node.y + len2; j++)
            {
                if (i >= 0 && j >= 0 && i < this.Map.GetLength(0) && j < this.Map.GetLength(1))
                {
                    float totalRange = Mathf.Abs(this.HighestPoint) + Mathf.Abs(this.LowestPoint);
                    RaycastHit[] raycastHits;
                    if (this.CheckFullTileSize)
                    {
                        raycastHits = Physics.SphereCastAll(new Vector3(this.Map[i, j].xCoord, this.HighestPoint, this.Map[i, j].zCoord), this.Tilesize / 2, -Vector3.up, totalRange);
                    }
                    else
                    {
                        raycastHits = Physics.SphereCastAll(new Vector3(this.Map[i, j].xCoord, this.HighestPoint, this.Map[i, j].zCoord), this.Tilesize / 16, -Vector3.up, totalRange);
                    }

                    // For each tile, every higher hit overwrites the height. A blocker marks the
                    // tile not walkable at the hit height rather than at DefaultHeight, and any
                    // other surface marks it walkable; a tile with no hits keeps its old values.
                    float temHigh = float.NegativeInfinity;
                    foreach (RaycastHit hit in raycastHits)
                    {
                        line = 1 << hit.transform.gameObject.layer; //物理碰撞层

                        // Any shared bit counts here, which for a single layer bit matches the
                        // test in CreateMap.
                        if ((line & notWalkableLayer) != 0)
                        {
                            if (hit.point.y > temHigh)
                            {
                                this.Map[i, j].walkable = false;
                                this.Map[i, j].yCoord = hit.point.y;
                                temHigh = hit.point.y;
                            }
                        }

                        // Reached by non-blocking hits above the top so far, since a blocking hit
                        // has just raised temHigh to its own height.
                        if (hit.point.y > temHigh)
                        {
                            this.Map[i, j].walkable = true;
                            this.Map[i, j].yCoord = hit.point.y;
                            temHigh = hit.point.y;
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// 寻找对应的节点并讲相应的节点设置为不可通行
    /// </summary>
    /// <returns>The closest node.</returns>
    /// <param name="vList">nodelist.</param>
    List<Vector2> DynamicFindClosestNodes(List<Vector3> vList)
    {
        List<Vector2> vList2Set = new List<Vector2>();
        int x, z;

        foreach (Vector3 pos in vList)
        {
            if (this.MapStartPosition.x < 0)
            {
                x = Mathf.FloorToInt((pos.x + Mathf.Abs(this.MapStartPosition.x)) / Tilesize);
            } else
            {
                x = Mathf.FloorToInt((pos.x - this.MapStartPosition.x) / Tilesize);
            }

            if (this.MapStartPosition.y < 0)
            {
                z = Mathf.FloorToInt((pos.z + Mathf.Abs(this.MapStartPosition.y)) / Tilesize);
            } else
            {
                z = Mathf.FloorToInt((pos.z - this.MapStartPosition.y) / Tilesize);
            }

            // Points off the grid are skipped. Tiles that were walkable are the ones blocked and
            // recorded, so two points in one tile give one entry and already-blocked tiles never
            // enter the undo list.
            if (x >= 0 && x < Map.GetLength(0) && z >= 0 && z < Map.GetLength(1))
            {
                if (this.Map [x, z].walkable)
                {
                    this.Map[x, z].walkable = false;
                    vList2Set.Add(new Vector2(x, z));
                }
            }
        }
        return vList2Set;
    }
}

/*
 * Edits a gameplay area as a set of grid cells. Dragging a rectangle calls ShowSelectedArea, which
 * fills selected with pathfinding nodes. AddNodes and RemoveNodes then copy the walkable selected
 * cells into or out of vec2s, which stores the area as column/row pairs. OnDrawGizmos draws every
 * stored cell as a translucent cube and the current selection as yellow wire boxes. CleanErrorNode
 * drops stored cells that lie outside the pathfinder grid or are not walkable.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[ExecuteInEditMode]
public class SceneAreaEdit : MonoBehaviour {
    public int id;
    public SceneAreaType areaType;

    public SceneCampType campType;

    /// <summary>
    /// 节点间距
    /// </summary>
    public float nodeSize = 0.45f;
    /// <summary>
    /// 节点颜色
    /// </summary>
    public Color color = Color.blue;

    /// <summary>
    /// 节点透明度
    /// </summary>
    public float nodeAplha = 0.7f;
    /// <summary>
    /// 当前节点路点 移动时会自动弹出网格
    /// </summary>
    public bool showGrid = true;


    /// <summary>
    /// 描画区域
    /// </summary>
    public  List<XNode> nodes = new List<XNode>();

    /// <summary>
    /// Holds the nodes of the latest rectangle selection; ShowSelectedArea clears and rebuilds it.
    /// </summary>
    public List<XNode> selected = new List<XNode>();

    /// <summary>
    /// Holds the saved area, one entry per cell with the node's x and y grid indices; AddNodes
    /// keeps the entries unique.
    /// </summary>
    public List<Vector2> vec2s = new List<Vector2>();

    private bool DrawNode(XNode node, float size)
    {
        if (node != null)
        {
            Gizmos.DrawCube(node.position, Vector3.one*size);
        }

        return true;
    }

    private void DrawSelectRect(XNode node, float size)
    {

        if (node != null)
        {
            Gizmos.DrawWireCube(node.position, Vector3.one * size);
        }
    }

    void OnDrawGizmos()
    {
        // The alpha is written back into the color field itself, so nodeAplha overrides any alpha
        // set on color.
        color.a = nodeAplha;
        Gizmos.color = color;

        {
            XNode node;
            for (int i = 0; i < vec2s.Count; i++)
            {
                node = XPathUtil.GetNodeByIndex((int) vec2s[i].x, (int) vec2s[i].y);
                DrawNode(node, nodeSize);
            }
        }

        Color selectColor = Color.yellow;
        selectColor.a = 1;
        Gizmos.color = selectColor;
        for (int i = 0; i < selected.Count; i++)
        {
            DrawSelectRect(selected[i], 0.5f);

        }

    }

    /// <summary>
    /// A linear search that returns the index of the matching cell in vec2s, or -1 when the cell is
    /// absent.
    /// </summary>
    private int hasNode(XNode node)
    {
        for (int i = 0; i < vec2s.Count; i++)
        {
            if (vec2s[i].x == node.x && vec2s[i].y == node.y)
            {
                return i;
            }
        }

        return -1;
    }

    public void AddNodes()
    {
        for (int i = 0; i < selected.Count; i++)
        {
            // Cells that are unwalkable or already stored are skipped, so adding the same
            // selection again creates no duplicates.
            if (selected[i].walkable && hasNode(selected[i])== -1)
            {
                vec2s.Add(new Vector2(selected[i].x,selected[i].y));
            }
             
        }
    }

    public void RemoveNodes()
    {
        for (int i = 0; i < selected.Count; i++)
        {
            if (selected[i].walkable)
            {
                int index = hasNode(selected[i]);
                if (index != -1)
                {
                    vec2s.RemoveAt(index);
                }
            }
        }
    }



    public void ShowSelectedArea(Vector3 start,Vector3 end)
    {
        selected.Clear();
        // Any exception during the lookup is swallowed, and selected keeps whatever nodes were
        // added before it.
        try
        {
            XNode na = XPathUtil.GetNode(start);
            XNode nb = XPathUtil.GetNode(end);
            // The rectangle is normalised to its minimum corner, so a drag in any direction works.
            // Corners (5,2) and (3,4) give x=3, y=2, width 2 and height 2; with inclusive bounds
            // that selects 3x3 = 9 nodes.
            int x = Mathf.Min(nb.x, na.x);
            int y = Mathf.Min(nb.y, na.y);

            int width = Mathf.Abs(nb.x - na.x);
            int height = Mathf.Abs(nb.y - na.y);
            for (int j = 0; j <= height; j++)
            {
                for (int i = 0; i <= width; i++)
                {
                    selected.Add(XPathUtil.GetNodeByIndex(x + i,y + j));
                }
              
            }
        }
        catch (Exception)
        {
            
        }

    }

    public  void CleanErrorNode()
    {
        
        {
            Vector2 vec2;
            for (int i = 0; i < vec2s.Count; i++)
            {
                vec2 = vec2s[i];
                // The bounds check runs before the node lookup, so only in-grid indices are looked
                // up.
                if (vec2.x < 0 || vec2.y < 0 || vec2.x >= XPathfinder.Instance.numCols || vec2.y >= XPathfinder.Instance.numRows)
                {
                    // After RemoveAt, i is stepped back so the element that shifted into slot i is
                    // checked next.
                    vec2s.RemoveAt(i);
                    i--;
                }
                else if (XPathUtil.GetNodeByIndex((int)vec2s[i].x, (int)vec2s[i].y).walkable == false)
                {
                    vec2s.RemoveAt(i);
                    i--;
                }

            }
        }
    }

    public void UpdateName()
    {
        gameObject.name = "区域_"+id;
    }

}

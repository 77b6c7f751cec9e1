/*
 * Stores a named, coloured polyline of world-space nodes and draws it as connected segments while
 * the object is selected in the editor.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class MovePath : MonoBehaviour
{
    public String  pathName;
    public Color pathColor;
    public List<Vector3> nodes;
    public int nodeCount;

    public bool initialized = false;

    void OnDrawGizmosSelected()
    {

        if (nodes.Count > 0)
        {
            Gizmos.color = pathColor;
            int index = 1;
            Vector3 pre = nodes[0];
            for (; index < nodes.Count; index++)
            {
                Vector3 cur = nodes[index];
                Gizmos.DrawLine(pre, cur);
                pre = cur;
            }
        }
        
    }

    /// <summary>
    /// The constructor seeds two zero nodes, so a new path starts as one zero-length segment rather
    /// than an empty list.
    /// </summary>
    public MovePath() {
        pathName = "";
        pathColor = Color.cyan;
        nodes = new List<Vector3>();
        nodes.Add(Vector3.zero);
        nodes.Add(Vector3.zero);
    }
}

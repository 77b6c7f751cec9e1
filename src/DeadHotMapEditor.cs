/*
 * A worker thread reads a tab-separated file and turns columns 3 and 4 of each line into an XNode
 * through XPathUtil. It counts hits per node and tracks the highest count. The main thread then
 * places one small cube per node, with its red level scaled to that count.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

public class DeadHotMapEditor : MonoBehaviour
{
    protected string filePath;
    public void LoadDataAsync(string file)
    {
        filePath = file;
        deadCountStats = new Dictionary<XNode, int>();
        maxCount = 0;
        // Loom.RunAsync moves parsing off the main thread, so cubes are only created once
        // CreateDeadCube is queued back on the main thread.
        Loom.RunAsync(AsyncParseData);
    }

    protected Dictionary<XNode, int> deadCountStats;
    protected int maxCount;
    protected void AsyncParseData()
    {
        string result = FileTools.FileToString(filePath);

        StringReader reader = new StringReader(result);

        string line;
        XNode node = null;
        while ((line = reader.ReadLine()) != null)
        {
            node = null;
            string[] info = line.Split('\t');
            try
            {
                // A line with fewer than five columns or non-numeric values throws here; the stack
                // trace is logged and the line is skipped because node stays null.
                node = XPathUtil.GetNode(float.Parse(info[3]), float.Parse(info[4]));
            }
            catch (Exception e)
            {
                Debug.Log(e.StackTrace);
            }
            
            if (node != null)
            {
                if (deadCountStats.ContainsKey(node))
                {
                    deadCountStats[node]++;
                }
                else
                {
                    deadCountStats[node] = 1;
                }
                maxCount = Mathf.Max(maxCount, deadCountStats[node]);
            }
        }
        Debug.Log("AsyncParseData end");
        Loom.QueueOnMainThread(CreateDeadCube);
    }

    void CreateDeadCube()
    {
        Debug.Log("解析完成");
        GameObject go;
        foreach (var d in deadCountStats)
        {
            go = GameObject.CreatePrimitive(PrimitiveType.Cube);
            go.transform.position = new Vector3(d.Key.xCoord, d.Key.yCoord, d.Key.zCoord);
            go.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            // Red is count over maxCount; for example, a node hit 3 times with a maximum of 12
            // gives 0.25, and the busiest node is full red.
            go.GetComponent<Renderer>().material.color = new Color((float)d.Value / maxCount, 0, 0, 1);
            go.name = "死亡：" + d.Value + "次";
        }
    }

}

/*
 * Holds one decoded scene: model name, camera name, A* offsets and areas. InitGlassNodes writes
 * each GLASS area's id onto the path nodes under its points, and does this only once per model.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneDataModel
{
    public uint sceneId;
    //模型信息
    public string sceneName;
    //该场景客户端使用的摄像机的名称,参考MAIN_CAMERA_PATH
    public string cameraName;
    //可触发区域
    public List<SceneAreaModel> areas = new List<SceneAreaModel>();
    //AStar偏移量
    public float MAP_OFFSET_X = 0;
    public float MAP_OFFSET_Z = 0;
    //地图信息        
    public ConfigMapData mapConfig = null;

    protected bool initGlassAreas = false;

    /// <summary>
    /// 初始化可破碎的区域节点。类型为GLASS的区域中各点所对应的节点会记录该区域的id
    /// </summary>
    public void InitGlassNodes()
    {
        // After the first call this does nothing, even if areas has changed since.
        if (!initGlassAreas)
        {
            for (int i = 0; i < areas.Count; i++)
            {
                SceneAreaModel area = areas[i];
                if (area.areaType == SceneAreaType.GLASS)
                {
                    Vector3[] pts = area.ToAreaPoints();
                    if (pts != null)
                    {
                        for (int j = 0; j < pts.Length; j++)
                        {
                            // Points with no matching node are skipped; a node shared by two glass
                            // areas keeps the id of the later area.
                            XNode node = XPathUtil.GetNode(pts[j]);
                            if (node != null)
                            {
                                node.glassID = area.id;
                            }
                        }
                    }
                }
            }
            initGlassAreas = true;
        }
    }
}

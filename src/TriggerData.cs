/*
 * Plain trigger data: a type, a delay, a collider, and scene, area and monster ids.
 */
using UnityEngine;
public class TriggerData
{
    //触发类型
    public TriggerType triggerType;
    //延迟时间
    public float lazy = 0;

    public Collider collider = null;

    public string sceneID;
    public string areaID;
    public string monsterID;
}

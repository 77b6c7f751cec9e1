/*
 * Describes a scene gear: the object it controls, whether it obstructs, and a list of deactivation
 * conditions. Each condition pairs a type with the monster, time, hit or kill values it uses.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 机关消失条件
/// </summary>
[System.Serializable]
public class GearDeactiveCondition
{
    public GearDeactiveConditionType conditionType = 0;

    public int monsterCount;//怪物数量
    public List<SceneMonsterEdit> monsters; //怪物组
    public float enterSceneTime;//进入场景时间
    public int beAttackCount;//边攻击次数
    public int killMonsterCount;//击杀怪物数量
}



public class SceneGearEdit : BaseSceneEdit
{
    public string ctrlGameObjectName;  //操控物体名称
    public int ctrlType; //操控类型
    public bool isObstruct; //是否有阻挡
    public int conditionCount;//消失条件数量
    public List<GearDeactiveCondition> deactiveConditions;
}

/*
 * Holds the inspector data shared by the scene-editing markers: a delay, a trigger collider and
 * type, kill targets with a required special-kill count, trigger parameters and a linked area.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseSceneEdit : MonoBehaviour {
    public float lazy = 0;

    public Collider triggerCollider;

    public TriggerType triggerType = TriggerType.SERVER;

    public string killmonsterID;

    public SceneMonsterEdit monsterEdit;

    public string triggerParams;
    public int killSpecialCount = 0;//特殊怪物需要击杀的数量
    public List<SceneMonsterEdit> killSpecialMonsters;  //需要杀死的特殊怪物(如：boss)

    public SceneAreaEdit area;  //关联区域
}

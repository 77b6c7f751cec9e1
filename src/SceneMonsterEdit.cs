/*
 * Marks a monster spawn and draws it in the editor. It draws a camp-coloured cube aligned with the
 * object, green and red wire spheres for radius and hatredRadius, a closed patrol loop through
 * nodes, and a yellow facing ray. MonsterLinkGroupEdit calls DrawLinkColor to tag members of a
 * link group, and UpdateName renames the object by type and id.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneMonsterEdit : BaseSceneEdit
{
    public int id;//怪物ID
    public int nodeCount;
    public float hatredRadius;
    public float radius;
    public SceneCampType campType;
    public MonsterType monsterType = MonsterType.MONSTER;
    [HideInInspector]
    public uint uniequeId = 0;//组建唯一ID
    public List<Vector3> nodes = new List<Vector3>();
    private void OnDrawGizmos()
    {
        Matrix4x4 oldMatrix = Gizmos.matrix;
        // Multiplying by localToWorldMatrix makes the unit cube drawn at the origin follow the
        // object's position, rotation and scale. The old matrix is restored afterwards so the
        // later world-space gizmos are not transformed.
        Matrix4x4 newMatrix = oldMatrix * transform.localToWorldMatrix;
        Gizmos.matrix = newMatrix;


        if (campType == SceneCampType.KCAMP_RED)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawCube(Vector3.zero, Vector3.one);
        }else if (campType == SceneCampType.KCAMP_BLUE)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawCube(Vector3.zero, Vector3.one);
        }
        else
        {
            Gizmos.color = Color.white;
            Gizmos.DrawCube(Vector3.zero, Vector3.one);
        }

        Gizmos.matrix = oldMatrix;

        if (radius > 0)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(transform.position, radius);
        }

        if (hatredRadius > 0)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.position, hatredRadius);
        }


        // The nodes are world positions. The line starts at the monster, visits each node in order
        // and then closes back at the monster.
        if (nodes != null && nodes.Count > 0)
        {
            Vector3 postPos = transform.position;
            for (int i = 0; i < nodes.Count; i++)
            {
                Gizmos.color = Color.white;
                Gizmos.DrawLine(postPos, nodes[i]);
                postPos = nodes[i];
                Gizmos.color = Color.yellow;
                Gizmos.DrawSphere(nodes[i], 0.3f);
            }
            Gizmos.color = Color.white;
            Gizmos.DrawLine(postPos, transform.position);
        }

        Gizmos.color = Color.yellow;
        Vector3 direction = transform.TransformDirection(Vector3.forward) * 1.5f;
        Gizmos.DrawRay(transform.position, direction);

    }


    public void DrawLinkColor(Color color)
    {
        Gizmos.color = color;
        Gizmos.DrawSphere(transform.position + transform.up*0.6f,0.2f);

    }

    public void UpdateName()
    {
        // Monster types other than MONSTER and TOWER leave the name unchanged.
        if(monsterType == MonsterType.MONSTER)
            gameObject.name = "怪物_" + id;
        else if(monsterType == MonsterType.TOWER)
            gameObject.name = "塔_" + id;
    }
}

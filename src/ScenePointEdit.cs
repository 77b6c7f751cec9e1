/*
 * Marks a named, numbered spawn point and also runs in edit mode. It draws a 1.5-unit forward ray
 * for facing and, when the radius is positive, a green wire sphere. UpdateName renames the object
 * to pointName_pointID.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScenePointEdit : BaseSceneEdit
{
    public string pointName = "出生点";
    public int pointID; //出生点ID
    public PointType pointType = PointType.BORN_POINT; //出生点类型 陆地 飞行
    public float radius;

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Vector3 direction = transform.TransformDirection(Vector3.forward) * 1.5f;
        Gizmos.DrawRay(transform.position, direction);
        if (radius > 0)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(transform.position, radius);
        }
    }

    public void UpdateName()
    {
        gameObject.name = pointName+ "_" + pointID ;
    }
}

/*
 * Marks a trap by id and draws its radius as a yellow wire sphere when the radius is positive.
 */
using UnityEngine;

public class SceneTrapEdit : BaseSceneEdit
{
    public string id;
    public float radius;//半径
    
    private void OnDrawGizmos()
    {
        if (radius > 0)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(transform.position, radius);
        }
    }

}

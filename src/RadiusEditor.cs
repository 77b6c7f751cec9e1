/*
 * Shows, in edit mode as well as play mode, half the x-z diagonal of a scaled BoxCollider as a
 * radius.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RadiusEditor : MonoBehaviour
{
    public BoxCollider targetCollider;
    public float scale = 1;
    public float radius = 0;

    void OnGUI()
    {
        if (targetCollider != null)
        {

            Vector3 _size = targetCollider.size * scale;
            float halfX = _size.x * 0.5f;
            float halfZ = _size.z * 0.5f;

            // For example, a size of 4 by 3 in x and z at scale 1 gives halves of 2 and 1.5, so
            // the radius is 2.5.
            radius = Mathf.Sqrt(halfX * halfX + halfZ * halfZ);
        }

        GUILayout.TextField("半径：" + radius.ToString());

    }

}

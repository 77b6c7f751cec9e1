/*
 * Axis-aligned box given by its center and half extents.
 */
using UnityEngine;

public class ColliderBound
{
    public float halfX;
    public float halfY;
    public float halfZ;
    public Vector3 center;
}

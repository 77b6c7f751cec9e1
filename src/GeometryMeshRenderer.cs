/*
 * Renderer of a skill's warning area on the ground: a rectangle of width by height, or a circle
 * sector of radius spanning degree, starting beginOffsetDegree back from the front and built in
 * steps of intervalDegree. The stand-in engine draws nothing; the component keeps the shape that
 * SkillWarningAction sets and updates.
 */
using UnityEngine;

public class GeometryMeshRenderer : MonoBehaviour
{
    public enum GeometryType
    {
        RECT,
        CIRCLE,
    }

    public GeometryType geometryType;
    public float width;
    public float height;
    public float radius;
    public float degree;
    public float beginOffsetDegree;
    public float intervalDegree;
}

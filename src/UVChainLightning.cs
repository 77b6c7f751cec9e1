/*
 * Lightning drawn along a LineRenderer from start (or startPos when start is null) to target
 * while chainActive is set. The stand-in engine draws nothing; the component keeps the ends and
 * the flag that IzChainTrajectory sets.
 */
using UnityEngine;

public class UVChainLightning : MonoBehaviour
{
    public Transform start;
    public Vector3 startPos;
    public Transform target;
    public bool chainActive;
}

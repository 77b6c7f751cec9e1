/*
 * Simulates a hanging, swinging chain of TrailJoint points that starts at this object and draws it
 * through the attached LineRenderer. Start builds jointCount linked joints. Each Update pins the
 * head to the transform, steps every joint's spring physics in list order using the tuning fields
 * here, and copies the positions into the renderer. limitMaxScaleCurrent eases toward the target
 * set by SetLimitMaxScale and scales how far apart joints may stretch.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class Trail : MonoBehaviour
{
    public enum WindSpace
    {
        LOCAL,
        WORLD
    }

    public float flexible = 10f;
    public float drag = 7f;
    public float limitMax = 0.5f;
    
    public float limitMaxScaleChangeSpeed = 2f;
    public float limitMaxScaleMoveScale = 2f;

    public float endForce = 10f;
    public Vector3 wind = Vector3.down * 0.5f;

    /// <summary>
    /// Read only in Start, so changing it later does not change the number of joints.
    /// </summary>
    public int jointCount = 7;

    protected float limitMaxScale = 1f;

    [HideInInspector]
    public float limitMaxScaleCurrent = 1f;
    private List<TrailJoint> _pointList = new List<TrailJoint>();
    private int _maxPoint = 20;
    private LineRenderer _lineRenderer;
    private float _timer;
    private TrailJoint _head;

    public WindSpace windSpace;

    [HideInInspector]
    public Transform mainTS;

    public void Dispose()
    {
        Destroy(this.gameObject);
    }

    public void SetLimitMaxScale(float _target)
    {
        limitMaxScale = _target;
    }


    /// <summary>
    /// The first joint becomes the head at the transform position. Each later joint links to the
    /// previous one and starts on top of it, so the chain begins collapsed and spreads out under
    /// the forces.
    /// </summary>
    private void AddJoint()
    {
        TrailJoint trailJoint = new TrailJoint();
        this._pointList.Add(trailJoint);
        int count = this._pointList.Count;
        if (count > 1)
        {
            TrailJoint trailJoint2 = this._pointList[count - 2];
            trailJoint2.next = trailJoint;
            trailJoint.pre = trailJoint2;
            trailJoint.pos = trailJoint2.pos;
            return;
        }
        this._head = trailJoint;
        this._head.pos = base.transform.position;
    }

    private void Start()
    {
        mainTS = transform;
        this._lineRenderer = base.gameObject.GetComponent<LineRenderer>();
        for (int i = 0; i < this.jointCount; i++)
        {
            this.AddJoint();
        }
    }

    private void Update()
    {
        // Frame-rate dependent ease toward limitMaxScale; for example, a speed of 2 at 60 fps
        // closes about 3% of the gap per frame.
        limitMaxScaleCurrent = Mathf.Lerp(limitMaxScaleCurrent, limitMaxScale, Time.deltaTime * limitMaxScaleChangeSpeed);
        // The head is moved before the loop and joints run in list order, so each joint reacts to
        // its predecessor's position from this frame.
        this._head.pos = base.transform.position;
        int count = this._pointList.Count;
        this._lineRenderer.numPositions = count;
        for (int i = 0; i < count; i++)
        {
            TrailJoint trailJoint = this._pointList[i];
            trailJoint.update(Time.deltaTime, this);
            this._lineRenderer.SetPosition(i, trailJoint.pos);
        }
    }
}

/*
 * Walks a MotionUnit (agent) along a list of world points. Each Update moves it over the ground,
 * at moveSpeed + justSpeed, toward the next point, and turns it toward targetDirection at
 * turningSpeed (the share of the remaining turn made per second, as in a slerp). It tells the
 * unit when a path starts (OnMoveStart), when a point is passed (OnMovePathNode) and when the last
 * one is reached (OnMoveEnd). A path comes from the caller (RunPath) or from an A* search on the
 * scene grid (SearchPath); vectorPath is the path being walked and isAstarPath tells that it was
 * searched here or marked as such by RunPath.
 * A unit that is a dynamic obstacle blocks the grid tile it stands on while its obstacle is
 * enabled (the tile's dynamicSetCount counts the units on it), so other units' searches go round
 * it; the tile opens again when the last one leaves.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovePathControl
{
    /// <summary>
    /// Seconds before a search toward an unchanged direction is repeated; GameScene sends stick
    /// moves at this rate too.
    /// </summary>
    public const float timeGap = 0.5f;

    public MotionUnit agent;
    public float moveSpeed;
    public float turningSpeed;
    /// <summary>
    /// Speed added to moveSpeed for the current path, so a unit behind its server position catches
    /// up; RunPath sets it back to 0.
    /// </summary>
    public float justSpeed;
    public Vector3 targetDirection;
    /// <summary>
    /// When set, the unit goes idle by itself at the end of the path (MotionUnit.OnMoveEnd).
    /// </summary>
    public bool autoControl;
    /// <summary>
    /// Set for walking the unit does itself (run state and animation), clear for moves made by a
    /// skill.
    /// </summary>
    public bool isManual;
    public bool isDynamicObstacle;

    private List<Vector3> mPath = new List<Vector3>();
    private int mPathIndex;
    private bool mTargetReached = true;
    private bool mIsAstarPath;
    private Vector3 mRunDir;
    private bool mRunDirChanged;
    private Vector3 mSearchDir;
    private float mSearchTime;
    private bool mObstacleEnabled;
    private XNode mObstacleNode;
    private System.Action<List<Vector3>> mOnPathFound;

    public MovePathControl()
    {
        mOnPathFound = OnPathFound;
    }

    public bool TargetReached
    {
        get { return mTargetReached; }
    }

    public bool isAstarPath
    {
        get { return mIsAstarPath; }
    }

    public List<Vector3> vectorPath
    {
        get { return mPath; }
    }

    /// <summary>
    /// True once the unit, walking its path, has turned onto a leg with another direction than the
    /// one before; a new path clears it.
    /// </summary>
    public bool IsRunDirChange()
    {
        return mRunDirChanged;
    }

    /// <summary>
    /// Searches a path from the unit toward the point dist ahead along targetDirection and walks
    /// it. Unless force is set, a search for the same direction is skipped while the current path
    /// still runs straight and less than timeGap has passed since the last one.
    /// </summary>
    public void SearchPath(float dist, bool force)
    {
        Vector3 dir = targetDirection;
        dir.y = 0f;
        dir.Normalize();
        if (!force && !mTargetReached && !mRunDirChanged && dir == mSearchDir && Time.time - mSearchTime < timeGap)
        {
            return;
        }
        mSearchDir = dir;
        mSearchTime = Time.time;
        Vector3 start = agent.position;
        XPathfinder.Instance.FindPath(start, start + dir * dist, mOnPathFound);
    }

    /// <summary>
    /// Searches a path from start to target and walks it, facing the way from start to target.
    /// </summary>
    public void SearchPath(Vector3 start, Vector3 target)
    {
        Vector3 dir = target - start;
        dir.y = 0f;
        if (dir != Vector3.zero)
        {
            targetDirection = dir.normalized;
        }
        XPathfinder.Instance.FindPath(start, target, mOnPathFound);
    }

    private void OnPathFound(List<Vector3> points)
    {
        RunPath(points, true);
    }

    /// <summary>
    /// Walks a copy of path (the caller may release its list). An empty path leaves the unit
    /// standing.
    /// </summary>
    public void RunPath(List<Vector3> path, bool fromAstar)
    {
        mPath.Clear();
        mPath.AddRange(path);
        mPathIndex = 0;
        mIsAstarPath = fromAstar;
        justSpeed = 0f;
        mRunDir = Vector3.zero;
        mRunDirChanged = false;
        if (mPath.Count == 0)
        {
            mTargetReached = true;
            return;
        }
        mTargetReached = false;
        SetRunDir(mPath[0] - agent.position);
        agent.OnMoveStart();
    }

    public void StopPath()
    {
        mPath.Clear();
        mPathIndex = 0;
        mTargetReached = true;
    }

    /// <summary>
    /// Makes the facing the unit has now the one it keeps, so no smooth turn follows.
    /// </summary>
    public void SetNoSmoothUpdateDir()
    {
        Vector3 dir = agent.forward;
        dir.y = 0f;
        dir.Normalize();
        targetDirection = dir;
    }

    /// <summary>
    /// The unit's model has been loaded: it faces targetDirection at once.
    /// </summary>
    public void OnAgentLoaded(GameObject go)
    {
        if (targetDirection != Vector3.zero)
        {
            go.transform.forward = targetDirection;
        }
    }

    public void EnableObstacle(bool enable)
    {
        if (enable)
        {
            if (isDynamicObstacle && !mObstacleEnabled)
            {
                mObstacleEnabled = true;
                BlockNode(XPathUtil.GetNode(agent.position));
            }
        }
        else if (mObstacleEnabled)
        {
            mObstacleEnabled = false;
            FreeNode();
        }
    }

    /// <summary>
    /// The unit has moved: an enabled obstacle moves to the tile it stands on now.
    /// </summary>
    public void OnPositionChange()
    {
        if (mObstacleEnabled)
        {
            XNode node = XPathUtil.GetNode(agent.position);
            if (node != mObstacleNode)
            {
                FreeNode();
                BlockNode(node);
            }
        }
    }

    public void Update(float dt)
    {
        if (!mTargetReached)
        {
            float step = (moveSpeed + justSpeed) * dt;
            Vector3 pos = agent.position;
            while (step > 0f && !mTargetReached)
            {
                Vector3 node = mPath[mPathIndex];
                Vector3 offset = node - pos;
                offset.y = 0f;
                float dist = offset.magnitude;
                if (dist > step)
                {
                    pos += offset * (step / dist);
                    agent.position = XPathUtil.GetHitGroundPoint(pos);
                    break;
                }

                step -= dist;
                pos.x = node.x;
                pos.z = node.z;
                agent.position = XPathUtil.GetHitGroundPoint(pos);
                mPathIndex++;
                bool last = mPathIndex >= mPath.Count;
                if (last)
                {
                    mTargetReached = true;
                }
                else
                {
                    SetRunDir(mPath[mPathIndex] - node);
                }
                agent.OnMovePathNode(node);
                if (last)
                {
                    agent.OnMoveEnd();
                    break;
                }
                pos = agent.position;
            }
        }
        TurnToTarget(dt);
    }

    private void TurnToTarget(float dt)
    {
        if (targetDirection == Vector3.zero || !agent.CanRotation())
        {
            return;
        }
        Vector3 forward = agent.forward;
        float diff = GameUtility.GetAngle(forward, targetDirection);
        if (diff == 0f)
        {
            return;
        }
        float yaw = GameUtility.GetAngle(forward) + diff * Mathf.Clamp01(turningSpeed * dt);
        agent.forward = Quaternion.Euler(0f, yaw, 0f) * Vector3.forward;
    }

    private void SetRunDir(Vector3 dir)
    {
        dir.y = 0f;
        if (dir == Vector3.zero)
        {
            return;
        }
        dir.Normalize();
        if (mRunDir != Vector3.zero && dir != mRunDir)
        {
            mRunDirChanged = true;
        }
        mRunDir = dir;
    }

    private void BlockNode(XNode node)
    {
        if (node != null && (node.walkable || node.dynamicSetCount > 0))
        {
            node.dynamicSetCount++;
            node.walkable = false;
            mObstacleNode = node;
        }
    }

    private void FreeNode()
    {
        if (mObstacleNode != null)
        {
            mObstacleNode.dynamicSetCount--;
            if (mObstacleNode.dynamicSetCount == 0)
            {
                mObstacleNode.walkable = true;
            }
            mObstacleNode = null;
        }
    }
}

/*
 * Moves a combat unit along a horizontal straight line toward a target, with constant acceleration
 * from speed to endSpeed, and keeps it on walkable ground. The caller sets executor, targetPos,
 * the speeds, and optionally crossNotWalkable and the callbacks, then calls Start and calls
 * OnUpdate each frame. End fires the end callback at most once and clears the executor. Bound
 * units are shifted by the same per-frame offset. Reset clears the state so the object can be
 * reused.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 运动控制器
/// </summary>
public class MotionControl
{
    /// <summary>
    /// 运动结束回调
    /// </summary>
    public delegate void OnMotionEnd(MotionControl kKB);
    /// <summary>
    /// Invoked after each OnUpdate step that moves the unit without finishing.
    /// </summary>
    public delegate void OnMotionMove(MotionControl kKB);

    protected float mSpeed;                 // 角色运动速度
    protected float mAccel;                 // 角色运动加速度
    protected Vector3 mMoveDir;               // 角色运动方向
    protected float mMoveTime;           	// 已运动的时间
    protected float mEndSpeed;              //结束时速度
    protected bool mCrossNotWalkable;                 // 是否可穿越障碍
    protected float mMaxNeedMoveDist;       // 角色需要运动的总距离
    /// <summary>
    /// Grows by the absolute length of each OnUpdate step.
    /// </summary>
    protected float mHasMoveDist;           // 角色已经运动的距离

    protected CombatUnit mExecutor;
    protected Vector3 mTargetPos;             // 角色需要到达的位置

    protected OnMotionEnd mMotionEndCallBack;    //结束时回调
    protected OnMotionMove mMotionMoveCallBack;    //每次移动时回调

    protected bool mActive;                 // 运动状态
    protected List<BaseUnit> mBindMotionTargets = new List<BaseUnit>();         //配其他目标同速移动

    public MotionControl()
    {
        
    }

    /// <summary>
    /// Target, direction and distances are not cleared here. Start recomputes direction and
    /// distances, but targetPos must be set again.
    /// </summary>
    public void Reset()
    {
        mSpeed = 0f;
        mAccel = 0f;
        mExecutor = null;
        mMoveTime = 0f;
        mEndSpeed = 0f;
        mCrossNotWalkable = false;
        mActive = false;
        mMotionEndCallBack = null;
        mMotionMoveCallBack = null;
        mBindMotionTargets.Clear();
    }

    public float speed
    {
        get { return mSpeed; }
        set { mSpeed = value; }
    }

    public float endSpeed
    {
        get { return mEndSpeed; }
        set { mEndSpeed = value; }
    }

    public CombatUnit executor
    {
        get { return mExecutor; }
        set { mExecutor = value; }
    }

    public Vector3 targetPos
    {
        get { return mTargetPos; }
        set { mTargetPos = value; }
    }

    public Vector3 moveDir
    {
        get { return mMoveDir; }
    }

    public float hasMoveDist
    {
        // Returns the distance still left, total minus travelled: 10 and 4 give 6.
        get { return mMaxNeedMoveDist - mHasMoveDist; }
    }

    public float moveTime
    {
        get { return mMoveTime; }
        set { mMoveTime = value; }
    }

    public bool crossNotWalkable
    {
        get { return mCrossNotWalkable; }
        set { mCrossNotWalkable = value; }
    }

    public List<BaseUnit> bindMotionTargets
    {
        get { return mBindMotionTargets; }
    }

    public bool active
    {
        get { return mActive; }
    }

    public void SetEndCallback(OnMotionEnd fnEnd)
    {
        mMotionEndCallBack = fnEnd;
    }

    public void SetMoveCallBack(OnMotionMove fnMove)
    {
        mMotionMoveCallBack = fnMove;
    }

    public void Start()
    {
        if (crossNotWalkable)
        {
            // A walkable target is kept as it is, even if the path crosses blocked ground. A
            // blocked target is searched back toward the executor for a walkable point.
            if (!XPathUtil.IsWalkable(mTargetPos))
            {
                mMoveDir = mTargetPos - mExecutor.position;
                mMoveDir.y = 0f;
                mMaxNeedMoveDist = mMoveDir.magnitude;
                mTargetPos = XPathUtil.GetLineWalkablePoint(-mMoveDir, mTargetPos, mMaxNeedMoveDist, 0.25f);
            }
        }
        else
        {
            mMoveDir = mTargetPos - mExecutor.position;
            mMoveDir.y = 0f;
            mMaxNeedMoveDist = mMoveDir.magnitude;
            // Searches forward from the executor for the farthest walkable point within the full
            // distance.
            mTargetPos = XPathUtil.GetMaxLineWalkable(mMoveDir.normalized, mExecutor.position, mMaxNeedMoveDist, 0.25f);
        }

        // Recomputed from the final target so that direction and distance match it. Setting y to
        // zero keeps the motion horizontal.
        mMoveDir = mTargetPos - mExecutor.position;
        mMoveDir.y = 0f;
        mMaxNeedMoveDist = mMoveDir.magnitude;
        mMoveDir.Normalize();
      

        // With no distance to cover, the end callback fires and the motion never becomes active.
        if (mMaxNeedMoveDist <= 0)
        {
            End();
            return;
        }

        // Distance equals average speed times time. For distance 10, speed 6 and endSpeed 4, time
        // is 2 and accel is -1.
        mMoveTime = (2 * mMaxNeedMoveDist) / (mSpeed + mEndSpeed);
        mAccel = (mEndSpeed - mSpeed) / mMoveTime;
        mActive = true;
        mHasMoveDist = 0;
    }

    /// <summary>
    /// 添加需要同步移动目标
    /// </summary>
    /// <param name="target"></param>
    public void AddBindMotion(BaseUnit target)
    {
        // A target that is already bound or already moving is skipped. The cast assumes the target
        // is a CombatUnit.
        if(!mBindMotionTargets.Contains(target))
        {
            CombatUnit cu = target as CombatUnit;
            if (!cu.IsMotion())
            {
                mBindMotionTargets.Add(target);
            }
        }
    }

    protected void UpdateBindTargetMotion(Vector3 vec3)
    {
        if(mBindMotionTargets != null)
        {
            for(int i = 0;i < mBindMotionTargets.Count; i++)
            {
                // If the shifted spot is not walkable, the unit is pulled back along the offset.
                Vector3 target = mBindMotionTargets[i].position + vec3;
                if(!XPathUtil.IsWalkable(target))
                {
                    float dist = vec3.magnitude;
                    target = XPathUtil.GetLineWalkablePoint(-vec3.normalized, target, dist, 0.25f);
                }
                // A result whose x is float.MaxValue is not applied, so that unit stays put.
                if(target.x != float.MaxValue)
                {
                    mBindMotionTargets[i].position = target;
                }
            }
        }
    }

    public void OnUpdate(float fIntervalTime)
    {
        if (mActive == false)
        {
            return;
        }
        if (mExecutor == null || mExecutor.state == UNIT_STATE.RELEASE)
        {
            End();
            return;
        }

        // Distance is v·t + a·t²/2, then speed is updated. Speed 6, accel -1 and dt 0.5 give
        // 2.875, and speed becomes 5.5.
        float fIntervalDist = mSpeed * fIntervalTime + 0.5f * mAccel * fIntervalTime * fIntervalTime;
        mSpeed += mAccel * fIntervalTime;

        // Clamped so the last step lands exactly on the full distance.
        if (mHasMoveDist + fIntervalDist > mMaxNeedMoveDist)
        {
            fIntervalDist = mMaxNeedMoveDist - mHasMoveDist;
        }

        mHasMoveDist += Mathf.Abs(fIntervalDist);
        Vector3 offset = mMoveDir * fIntervalDist;
        Vector3 point = mExecutor.position + offset;

        // Motion stops when the next point is blocked, without taking a partial step.
        if (!XPathUtil.IsWalkable(point))
        {
            End();
            return;
        }

        UpdateBindTargetMotion(offset);
        Vector3 hitPoint = XPathUtil.GetHitGroundPoint(point);
        // The position changes only when a valid ground point is found, but the distance is
        // already counted.
        if (!GameUtility.IsNaN(hitPoint))
        {
            mExecutor.position = hitPoint;
          
        }

        // Ending comes before the move callback, so the final step fires only the end callback.
        if (mHasMoveDist >= mMaxNeedMoveDist)
        {
            End();
            return;
        }
        if(mMotionMoveCallBack != null)
            mMotionMoveCallBack.Invoke(this);
    }

    public void End()
    {
        if (mMotionEndCallBack != null)
        {
            mMotionEndCallBack.Invoke(this);
            // Cleared after the call so that a second End does not fire it again.
            mMotionEndCallBack = null;
        }

        mExecutor = null;
        mActive = false;
    }
}

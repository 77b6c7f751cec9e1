/*
 * Moves a bullet effect along a fixed normalized direction at mMoveSpeed until it has covered
 * m_fMoveDest, reporting hits through the base class callbacks. IzTrajectoryManager calls OnUpdate
 * each frame. At the end of travel, on an obstruction, or on the first accepted hit, the bullet
 * calls Deactive and then the end callback. When the state is DEACTIVE or RELEASED, or the effect
 * transform is gone, OnUpdate clears the bullet, removes it from the active list and releases it.
 * FIRST_HIT stops at the first accepted target, while RIFT passes through targets and also reports
 * a hit with no target at the end point.
 */
using UnityEngine;

public class IzStrightLineTrajectory : IzBaseTrajectory
{
    public enum HIT_TYPE
    {
        FIRST_HIT,
        RIFT
    }
    /// <summary>
    /// 命中类型
    /// </summary>
    protected HIT_TYPE m_eHitType;

    /// <summary>
    /// Both setters normalize this direction, and a zero vector stays zero.
    /// </summary>
    protected Vector3 m_vec3ShotDir;

    /// <summary>
    /// Travel limit in distance units; a negative value means no limit.
    /// </summary>
    protected float m_fMoveDest;

    protected float m_fHasMoveDest;

    public IzStrightLineTrajectory()
    {
        m_fMoveDest = 10.0f;
        m_fHasMoveDest = 0.0f;
        m_eHitType = HIT_TYPE.FIRST_HIT;
        m_eType = TrajectoryType.STRIGHT_LINE;
    }

    /// <summary>
    /// Only the travelled distance and the hit type are reset. The move limit and the direction
    /// carry over from the previous use, so callers must set them again.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        m_fHasMoveDest = 0.0f;
        m_eHitType = HIT_TYPE.FIRST_HIT;
    }

    public void SetHitType(HIT_TYPE eType)
    {
        m_eHitType = eType;
    }

    public void SetShotDir(Vector3 vec3Dir)
    {
        m_vec3ShotDir = vec3Dir;
        m_vec3ShotDir.Normalize();
    }

    public void SetShotDir(float x, float y, float z)
    {
        m_vec3ShotDir.Set(x, y, z);
        m_vec3ShotDir.Normalize();
    }

    public Vector3 shotDir
    {
        get
        {
            return m_vec3ShotDir;
        }
    }

    public void SetMoveDest(float fDest)
    {
        m_fMoveDest = fDest;
    }

    public override void Active()
    {
        base.Active();

        if (mAdjustFace && mBulletEffectTS != null)
        {
            // Points the effect along the shot by looking at a spot 10 units ahead.
            Vector3 look = mBulletEffectTS.position + m_vec3ShotDir * 10;
            mBulletEffectTS.LookAt(look);
        }
    }

    public override void OnUpdate(float fIntervalTime)
    {
        if (mBulletEffectTS == null)
        {
            Clear();
            IzTrajectoryManager.ms_kSig.RemoveFromActiveList(this);
            Release();
            return;
        }

        if (m_eState == STATE.DEACTIVE || m_eState == STATE.RELEASED)
        {
            Clear();
            IzTrajectoryManager.ms_kSig.RemoveFromActiveList(this);
            Release();
            return;
        }

        // Fading bullets do not move. After m_fFadeOutTime they become DEACTIVE and are cleaned up
        // on the following update.
        if (m_eState == STATE.FADE_OUT)
        {
            m_fFadeOutTick += fIntervalTime;
            if (m_fFadeOutTick >= m_fFadeOutTime)
            {
                m_eState = STATE.DEACTIVE;
            }
            return;
        }

        float dest, oldLen;
        bool end = false;

        dest = mMoveSpeed * fIntervalTime;
        oldLen = m_fHasMoveDest;
        m_fHasMoveDest += dest;
        // The last step is clipped to the limit. For example, speed 20 and dt 0.1 give a step of
        // 2, but with 9 already travelled and a limit of 10, only 1 is moved and travel ends.
        if (m_fMoveDest >= 0.0f && m_fHasMoveDest >= m_fMoveDest)
        {
            dest = m_fMoveDest - oldLen;
            end = true;
        }

        // A non-finite direction would corrupt the position, so the bullet is dropped instead.
        if (float.IsNaN(m_vec3ShotDir.x) || float.IsNaN(m_vec3ShotDir.y) || float.IsNaN(m_vec3ShotDir.z) ||
            float.IsInfinity(m_vec3ShotDir.x) || float.IsInfinity(m_vec3ShotDir.y) || float.IsInfinity(m_vec3ShotDir.z))
        {
            Clear();
            IzTrajectoryManager.ms_kSig.RemoveFromActiveList(this);
            Release();
            return;
        }

        // The move happens in the parent's local space, and mPosition mirrors that local position.
        mBulletEffectTS.localPosition += m_vec3ShotDir * dest;
        
        mPosition = mBulletEffectTS.localPosition;

        // For RIFT, the end point itself is reported as a hit with no target.
        if (end)
        {
            Deactive();
            if (m_eHitType == HIT_TYPE.RIFT && m_fnHit != null)
            {
                m_fnHit(this, null, false, mPosition, m_kHitArg, true);
            }
            if (m_fnEnd != null) m_fnEnd(this, m_kEndArg);
        }
    }

    // check collider
    public override void OnTriggerEnter(Collider kOther)
    {
        // Collisions count only while the bullet is active.
        if (m_eState != STATE.ACTIVE)
        {
            return;
        }
        try
        {
            int effecltLayer = LayerMask.NameToLayer("Effect");
            if (kOther.gameObject.layer == effecltLayer)
            {
                return;
            }

            Vector3 hitPoint;
            // Unless penetration is on, any layer in OBSTRUCT_LAYER_MASK stops the bullet. That
            // hit is reported with true as the third argument, and the bullet then ends.
            if (!m_bPenetrateObstruct)
            {
                int hitLayer = 1 << kOther.gameObject.layer;
                if ((hitLayer & OBSTRUCT_LAYER_MASK) != 0)
                {
                    if (m_fnHit != null && mBulletEffect != null)
                    {
                        // The hit point is the closest point on the other collider's bounds to the
                        // bullet collider's centre, or to mPosition when the bullet has no
                        // collider.
                        Vector3 start = mBulletEffect.collider != null ? mBulletEffect.collider.bounds.center : mPosition;
                        hitPoint = kOther.ClosestPointOnBounds(start);
                        m_fnHit(this, kOther.gameObject, true, hitPoint, m_kHitArg, true);
                    }
                    Deactive();
                    if (m_fnEnd != null) m_fnEnd(this, m_kEndArg);
                    return;
                }
            }

            // The judge callback decides from the attacker's camp whether the object is a valid
            // target.
            if (m_fnHitJudge != null && m_fnHitJudge(m_iAttackerCamp, kOther.gameObject))
            {
                if (m_fnHit != null)
                {
                    bool isDeactive = true;
                    // For RIFT, this tells the hit callback that the bullet keeps flying.
                    if (m_eHitType == HIT_TYPE.RIFT)
                    {
                        isDeactive = false;
                    }
                    if (m_fnHit != null && mBulletEffect != null)
                    {
                        if (mBulletEffect.collider == null)
                        {
                            GLogger.LogError("null collider:" + releaseState + " current state:" + mBulletEffect.state + " state:" + m_eState);
                        }
                        Vector3 start = mBulletEffect.collider != null ? mBulletEffect.collider.bounds.center : mPosition;
                        hitPoint = kOther.ClosestPointOnBounds(start);
                        m_fnHit(this, kOther.gameObject, false, hitPoint, m_kHitArg, isDeactive);
                    }
                }
                
                if (m_eHitType == HIT_TYPE.FIRST_HIT)
                {
                    Deactive();
                    if (m_fnEnd != null) m_fnEnd(this, m_kEndArg);
                }
            }
        }
        catch (System.Exception ex)
        {
            // Any exception ends the bullet and is logged, instead of leaving the bullet flying.
            Deactive();
            if (m_fnEnd != null) m_fnEnd(this, m_kEndArg);
            GLogger.LogException(ex);
        }
    }
}

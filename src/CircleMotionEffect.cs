/*
 * Moves an effect around a circle in the horizontal plane, centred on a fixed point or on a unit
 * it follows each update. Active derives the starting angle from the time since SetInitTime, so
 * late activations stay in phase. OnUpdate then advances the angle by elapsed global system time
 * at mMoveSpeed degrees per second. Trigger hits are split into obstacle hits and ordinary hits
 * and reported through the base callbacks.
 */
using UnityEngine;

public class CircleMotionEffect : BaseMotionEffect
{
	protected float mStartAngle;
	protected float mRadius;
	protected Vector3 mCenter;
	protected BaseUnit mCenterUnit = null;
	protected Vector3 mOffset;
	protected Vector3 mRealTargetPosition;
	protected float mCurrentDegree;

	public CircleMotionEffect():base()
	{
		this.type = MotionEffectType.CIRCLE;
	}

	public override void Reset()
	{
		base.Reset();
		mCenterUnit = null;
		mStartAngle = 0f;
		mRadius = 0f;
	}

	public float startAngle
	{
		get { return mStartAngle; }
		set { mStartAngle = value; }
	}

	public float currentAngle
	{
		get { return mCurrentDegree; }
	}

	public float radius
	{
		get { return mRadius; }
		set { mRadius = value; }
	}

	public Vector3 center
	{
		get { return mCenter; }
		set { mCenter = value; }
	}

	public Vector3 offset
	{
		get { return mOffset; }
		set { mOffset = value; }
	}

	public BaseUnit centerUnit
	{
		get { return mCenterUnit; }
		set { mCenterUnit = value; }
	}

	public override void Active()
	{
		base.Active();
		this.mCurrentDegree = mStartAngle;
		lastSystemTime = Singleton<Global>.Instance.systemTime;
		if (Singleton<Global>.Instance.systemTime > mInitTime && mMoveSpeed > 0)
		{
			double passtime = Singleton<Global>.Instance.systemTime - mInitTime;
			// Seconds per lap. Example: speed 90 gives 4 s; 10 s elapsed leaves 2 s, so the angle
			// is 180 plus the start angle.
			float circleTime = 360 / mMoveSpeed;
			float time = (float)(passtime % circleTime);
			mCurrentDegree = time * mMoveSpeed + mStartAngle;
		}
	}

    private double lastSystemTime;
	public override void OnUpdate(float dt)
	{
		base.OnUpdate(dt);
		if (this.state == STATE.ACTIVE)
		{
			if (mCenterUnit != null)
			{
				mCenter = mCenterUnit.position;
			}

			this.mRealTargetPosition = mCenter;
			// Converts degrees to radians (pi/180). Only x and z change, so height stays at the
			// centre's y until the offset is added.
			float radian = 0.0174532925f * this.mCurrentDegree;
			if (null != mCenterUnit)
            {
                // Around a unit, the radius is widened by SkillUtils.GetRealRangle of the unit's
                // scale.
                mRealTargetPosition.x = mCenter.x + (mRadius + SkillUtils.GetRealRangle(mCenterUnit.scale)) * Mathf.Cos(radian);
                mRealTargetPosition.z = mCenter.z + (mRadius + SkillUtils.GetRealRangle(mCenterUnit.scale)) * Mathf.Sin(radian);
            }
			else
            {
                mRealTargetPosition.x = mCenter.x + mRadius * Mathf.Cos(radian);
                mRealTargetPosition.z = mCenter.z + mRadius * Mathf.Sin(radian);
            }
			
			this.mRealTargetPosition += mOffset;


			// Elapsed global time, not dt, drives the angle. The new angle is used on the next
			// update, so placement trails by one step.
			double passTime = Singleton<Global>.Instance.systemTime - lastSystemTime;
			lastSystemTime = Singleton<Global>.Instance.systemTime;

			this.mCurrentDegree += (float)passTime * mMoveSpeed;

			this.main.position = this.mRealTargetPosition;
		}
	}

	public override void OnTriggerEnter(Collider kOther)
	{
		if (this.mState != STATE.ACTIVE)
		{
			return;
		}

		if (!mCrossObstruct)
        {
			int layerMask = 1 << kOther.gameObject.layer;
            // Obstacle path: needs a NotWalkable layer and acceptance by the inherited hit judge.
            // Hits are flagged as obstructed and handling ends here.
            if ((layerMask & OBSTRUCT_LAYER_MASK) != 0 &&   //障碍层
                m_fnHitJudge != null && m_fnHitJudge(m_iAttackerCamp, kOther.gameObject))   //伤害过滤
            {
                if (mfnHit != null)
                {
					Bounds b = this.mMain.collider.bounds;
					Vector3 centerUp = b.center;
					// The hit point is the closest spot on the other collider's bounds to this
					// effect's collider centre.
					Vector3 vec3HitPoint = kOther.ClosestPointOnBounds(centerUp);
                    mfnHit(this, kOther.gameObject, true, vec3HitPoint, mHitArg, true);
                }

                if (this.mHitDestroy)
                {
                    if (mfnEnd != null)
                    {
                        mfnEnd(this, mEndArg);
                    }

					this.Release();
                }
                return;
            }
        }

        if (null != mfnHit && this.mMain.collider != null && m_fnHitJudge != null && m_fnHitJudge(m_iAttackerCamp, kOther.gameObject))
        {
			Bounds b = this.mMain.collider.bounds;

			Vector3 centerUp = b.center;
			Vector3 vec3HitPoint = kOther.ClosestPointOnBounds(centerUp);
			mfnHit(this, kOther.gameObject, false, vec3HitPoint, mHitArg, true);
        }

		// Reached by any trigger not handled above, so with hitDestroy set the effect ends even
		// when the judge rejected the hit.
		if(this.mHitDestroy)
		{
			if(mfnEnd != null)
			{
				mfnEnd(this, mEndArg);
			}

  			this.Release();
		}
	}

	public override void Release()
	{
		base.Release();
		// Drops the unit reference so a pooled effect does not keep following it.
		mCenterUnit = null;
	}

	public override void FadeOutRelease(int endPlayTrigger, float time)
	{
		base.FadeOutRelease(endPlayTrigger, time);		
		mCenterUnit = null;
	}
		
}

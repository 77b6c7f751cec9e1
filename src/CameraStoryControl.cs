/*
 * Moves and turns a Unity camera toward targets each frame, either at once or eased, and can lay a
 * short sine shake over its position. The setters for lookAtPos, lookAtUnit, forward and cameraPos
 * only store a target and raise a change flag. OnUpdate reads those flags, moves the camera and
 * clears each flag once its target is reached. Initilize must first be given a camera, or every
 * update and shake call does nothing. While a shake runs, OnUpdate passes control to Shakeing and
 * skips all look and move work until the shake ends and the saved position is restored.
 */
using System;
using DG.Tweening;
using UnityEngine;

//摄像机剧情控制，与c#剧情相关逻辑的类
public class CameraStoryControl
{
	protected Transform mCameraTransform;
	protected BaseUnit mLookAtUnit; //注视对象，当mLookAtType == UNIT时使用
	/// <summary>
	/// Look direction used only when the look type is FORWARD; OnUpdate normalizes it, so its
	/// length does not matter.
	/// </summary>
	protected Vector3 mforward;
	protected Vector3 mLookAtPos; //注视位置
	protected Vector3 mCameraPos; //摄像机位置
	protected LOOK_AT_TYPE mLookAtType; //注视类型
	protected bool mSmooth = false; //是否平滑移动、旋转

	//震动
	protected float mShakePlayTime;
	/// <summary>
	/// Total shake length in seconds, used as the divisor for progress; it is never counted down.
	/// </summary>
	protected float mShakeRemain;
	/// <summary>
	/// Number of full sine cycles over the whole shake; it is a float because the rate overload can
	/// give fractions.
	/// </summary>
	protected float mShakeTimes;
	protected float mShakeAmplitude;
	/// <summary>
	/// Angle in degrees around the camera's local Z axis that picks the shake direction within the
	/// view plane.
	/// </summary>
	protected float mShakeAngle;
	protected bool mIsShakeing = false;
	/// <summary>
	/// Saved only when a shake starts from rest, so restarting a running shake still returns the
	/// camera to its first position.
	/// </summary>
	protected Vector3 mBeforePosition; //震动前的原始位置

	/// <summary>
	/// In smooth mode the move factor is a distance per second, while the rotation factor is a
	/// Slerp fraction per second.
	/// </summary>
	protected float mMoveFactor = 4;  //移动插值速度
	protected float mRotFactor = 5;   //旋转插值速度

	//可以控制的变化
	protected bool mCameraPosChange = false;
	protected bool mLookAtChange = false;

	/// <summary>
	/// When false, OnUpdate does nothing, so a running shake freezes; progress comes from
	/// Time.time, so the shake later resumes as if time had kept going.
	/// </summary>
	protected bool mActive = true;

	//只有在摄像机跟随某对象时才启用
	protected Vector3 mUnitOffset = new Vector3(0, 0.5f, 0);

	public CameraStoryControl()
	{
	}

	/// <summary>
	/// A null camera leaves the transform null, which turns OnUpdate and PlayShake into no-ops.
	/// </summary>
	public void Initilize(Camera mainCamera)
	{
		if (mainCamera == null)
		{
			mCameraTransform = null;
			return;
		}
		mCameraTransform = mainCamera.transform;
	}

	public Transform cameraTS
	{
		get
		{
			return mCameraTransform;
		}
	}

	public float moveFactor
	{
		get { return mMoveFactor; }
		set { mMoveFactor = value;}
	}

	public float rotFactor
	{
		get { return mRotFactor; }
		set { mRotFactor = value; }
	}

	public bool smooth
	{
		get { return mSmooth; }
		set { mSmooth = value; }
	}

	public bool active
	{
		get { return mActive; }
		set { mActive = value;}
	}

	/// <summary>
	/// Write-only; it drops any tracked unit, so the camera stops following it.
	/// </summary>
	public Vector3 forward
	{
		set
		{
			mLookAtUnit = null;
			mLookAtChange = true;
			mLookAtType = LOOK_AT_TYPE.FORWARD;
			mforward = value;
		}

	}
	/// <summary>
	/// Switches the look type to POSITION but leaves mLookAtUnit set; the unit is simply ignored
	/// until lookAtUnit is assigned again.
	/// </summary>
	public Vector3 lookAtPos
	{
		get { return mLookAtPos; }
		set
		{
			mLookAtPos = value;
			mLookAtType = LOOK_AT_TYPE.POSITION;
			mLookAtChange = true;
		}
	}

	/// <summary>
	/// The getter returns the target, not where the camera currently is.
	/// </summary>
	public Vector3 cameraPos
	{
		get { return mCameraPos; }
		set
		{
			mCameraPosChange = true;
			mCameraPos = value;
		}
	}

    public BaseUnit lookAtUnit
    {
        get
        {
            return mLookAtUnit;
        }

        // Assigning null still selects UNIT; OnUpdate then clears the look flag every frame, so
        // the camera keeps its current orientation.
        set
        {
            mLookAtUnit = value;
			mLookAtType = LOOK_AT_TYPE.UNIT;
			if (mLookAtUnit != null)
            {
                mLookAtChange = true;
            }
        }
    }

	/// <summary>
	/// Cancels any pending move and leaves the camera wherever it is, even partway through a smooth
	/// glide.
	/// </summary>
	public void StopChangeCameraPos()
	{
		mCameraPosChange = false;
	}

    //更新摄像机信息，每帧更新
    public void OnUpdate(float dt)
	{
		if (mActive && mCameraTransform != null)
		{
			if (mIsShakeing)
			{
				// The shake owns the position, so look and move updates wait until it finishes.
				Shakeing();
                return;
			}

			Vector3 lookPos = mLookAtPos;
			if (mLookAtType == LOOK_AT_TYPE.UNIT)
			{
				if (mLookAtUnit != null)
				{
					// The look flag is forced on every frame so the camera keeps following a
					// moving unit; mLookAtPos is also updated, so its getter reports the tracked
					// point.
					lookPos = mLookAtUnit.position + mUnitOffset;
					mLookAtPos = lookPos;
					mLookAtChange = true;
				}
				else
                {
					mLookAtChange = false;
                }
			}

			//更新注视的点
			if (mLookAtChange)
			{
				Vector3 forward;
				if (mLookAtType == LOOK_AT_TYPE.FORWARD)
				{
					forward = mforward;
				}
				else
				{
					// Measured from the camera's current position, so when a move is also under
					// way the direction is recomputed each frame.
					forward = lookPos - mCameraTransform.position;
				}
				forward.Normalize(); //先归一化方向向量
				if (mSmooth)
				{

					// Unity's Vector3 == allows tiny differences, so repeated Slerp steps
					// eventually match and clear the flag. The Slerp fraction is rotFactor*dt:
					// 5*0.02 = 0.1 closes 10% of the remaining angle each frame, which gives an
					// easing curve.
					if (mCameraTransform.forward == forward)
					{
						mLookAtChange = false;
					}
					else
					{
						//旋转到目标方向
						mCameraTransform.forward = Vector3.Slerp(mCameraTransform.forward, forward, mRotFactor * dt);
					}
				}
				else
				{
					mCameraTransform.forward = forward;
					mLookAtChange = false;
				}
			}

			//更新摄像机的移动
			if (mCameraPosChange)
			{
				if (mSmooth)
				{
					// The early returns end OnUpdate, which is the last work in the frame.
					if (mCameraTransform.position == mCameraPos)
					{
						mCameraPosChange = false;
						return;
					}
					Vector3 vec = mCameraPos - mCameraTransform.position;
					// Despite the name, this is the plain distance, not a squared value.
					float sqrtMagnitude = vec.magnitude;
					// Step length is moveFactor*dt: 4*0.05 = 0.2 units per frame. With 0.15 units
					// left, the step covers it and the camera lands exactly on the target instead
					// of overshooting.
					float lodisq = moveFactor * dt;
					if (lodisq >= sqrtMagnitude)
					{
						mCameraTransform.position = mCameraPos;
						mCameraPosChange = false;
						return;
					}
					mCameraTransform.position += vec.normalized * lodisq;
				}
				else
				{
					mCameraTransform.position = mCameraPos;
					mCameraPosChange = false;
				}
			}
		}
	}

    /// <summary>
    /// 播放震动. 当震动播放结束后位置会回到播放之前
    /// </summary>
    /// <param name="remainTime"> 播放时间</param>
    /// <param name="times"> 震动次数</param>
    /// <param name="amplitude"> 震动幅度</param>
    public void PlayShake(float remainTime, int times, float amplitude)
    {
        // Random.Range(0, 2) returns 0 or 1, so each call picks, with equal odds, an axis within
        // 60 degrees of the camera's right or one between 120 and 240 degrees, around its left.
        if (mCameraTransform != null)
        {
            this.mShakePlayTime = Time.time;
            this.mShakeRemain = remainTime;
            // Whole cycles make the sine end at zero, so there is no jump when the position is
            // restored.
            this.mShakeTimes = times;
            this.mShakeAmplitude = amplitude;
            if(UnityEngine.Random.Range(0, 2) == 1)
            {
                this.mShakeAngle = UnityEngine.Random.Range(-60f, 60f);
            }
            else
            {
                this.mShakeAngle = UnityEngine.Random.Range(120f, 240f);
            }
            // Keeps the position saved by a shake that is already running.
            if (!mIsShakeing)
                this.mBeforePosition = mCameraTransform.position;
            mIsShakeing = true;
        }
    }

    /// <summary>
    /// 播放震动. 当震动播放结束后位置会回到播放之前
    /// </summary>
    /// <param name="remainTime"> 播放时间</param>
    /// <param name="rate"> 震动次数= rate * remainTime </param>
    /// <param name="amplitude"> 震动幅度</param>
    public void PlayShake(float remainTime, float rate, float amplitude)
    {
        if (mCameraTransform != null)
        {
            this.mShakePlayTime = Time.time;
            this.mShakeRemain = remainTime;
            // Example: rate 10 over 0.5 s gives 5 cycles; fractional results can leave an offset
            // that the final restore snaps away.
            this.mShakeTimes = rate * remainTime;
            this.mShakeAmplitude = amplitude;
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                this.mShakeAngle = UnityEngine.Random.Range(-60f, 60f);
            }
            else
            {
                this.mShakeAngle = UnityEngine.Random.Range(120f, 240f);
            }
            if (!mIsShakeing)
                this.mBeforePosition = mCameraTransform.position;
            mIsShakeing = true;
        }
    }

    protected void Shakeing()
    {
        if (mIsShakeing)
        {
            // A remainTime of zero makes progress infinite or NaN, and both fail the progress <= 1
            // test, so the shake ends at once.
            float progress = (Time.time - mShakePlayTime) / mShakeRemain;
            float circle_count = Mathf.PI * 2 * mShakeTimes;
            if (progress <= 1)
            {
                // Example: times 3, amplitude 0.2, progress 0.25 gives sin(1.5π)*0.2 = -0.2, a
                // full-amplitude offset to the negative side.
                float ratio = Mathf.Sin(progress * circle_count) * mShakeAmplitude;
                // The direction is built in camera-local XY and rotated into world space, so the
                // shake stays in the view plane whichever way the camera faces.
                Vector3 moveDir = (Quaternion.Euler(new Vector3(0, 0, mShakeAngle)) * Vector3.right);
                //自身坐标系与相机的相对关系不会发生变化
                moveDir = mCameraTransform.rotation * moveDir;
                this.mCameraTransform.position = mBeforePosition + moveDir * ratio;
            }
            else
            {
                // Puts the camera back where it was before the shake started.
                mIsShakeing = false;
                this.mCameraTransform.position = mBeforePosition;
            }
        }
    }

    protected enum LOOK_AT_TYPE
    {
		POSITION,
		UNIT,
        FORWARD,
    }
}

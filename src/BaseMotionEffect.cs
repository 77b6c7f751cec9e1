/*
 * Base for pooled effects that move an Effect object each update and report trigger hits through
 * callbacks. State goes READY after Reset, ACTIVE via Active, and RELEASED via Release or
 * FadeOutRelease; Active cannot leave RELEASED. LoadEffect starts the visual, and when loading
 * finishes the object gets a trigger collider, a kinematic rigidbody and a listener that routes
 * collisions back here. Release detaches the listener so later collisions cannot reach a pooled
 * instance. Subclasses supply the motion in OnUpdate and the collision handling.
 */
using UnityEngine;

public class BaseMotionEffect : IzCollideResponder
{

	/// <summary>
	/// Single-bit mask for the "NotWalkable" layer, tested against 1 &lt;&lt; other.layer to detect
	/// obstacles.
	/// </summary>
	public static int OBSTRUCT_LAYER_MASK = 1 << LayerMask.NameToLayer("NotWalkable"); //表阻挡层
	public delegate void ON_END(BaseMotionEffect kBT, object kArg);
	public delegate void ON_HIT(BaseMotionEffect kBT, GameObject kHitGO, bool bHitObstruct, Vector3 vec3HitPoint, object kArg, bool bSpurting);

	public enum STATE
	{
		READY = 0,
		ACTIVE = 1,
		RELEASED = 2
	}

    public MotionEffectType type;
	protected STATE mState = STATE.READY;
	protected float mInitTime;
	protected string mResID;
	protected Vector3 mPosition;
	protected float mScale = 1f;  //缩放
	protected float mMoveSpeed = 5;
	protected bool mCrossObstruct;
	protected bool mHitDestroy;
	protected bool mAdjustFace = false;
	protected bool mIgnoreCollider = false;  //是否忽略碰撞

	protected Effect mMain;
	protected IzOnCollideListener mListener;

	protected ON_HIT mfnHit;
	protected object mHitArg;

	protected ON_END mfnEnd;
	protected object mEndArg;

	public BaseMotionEffect()
	{
		mState = STATE.READY;
		mMoveSpeed = 5;
		mAdjustFace = false;
		mCrossObstruct = false;
	}
	public virtual void Reset()
	{
		mState = STATE.READY;
		// Pooled effects restart at 0.5 rather than the constructor's 5, so callers set a speed
		// after getting one.
		mMoveSpeed = 0.5f;
		mAdjustFace = false;
        mIgnoreCollider = false;
		mCrossObstruct = false;
		mfnHit = null;
		mHitArg = null;
		mfnEnd = null;
		mEndArg = null;
		mScale = 1f;
	}

	public STATE state
	{
		get { return mState; }
	}

	public void SetResID(string res)
	{
		mResID = res;
	}

	public bool hitDestroy
	{
		set { mHitDestroy = value; }
	}

	public bool ignoreCollider
	{
		set { mIgnoreCollider = value; }
	}

	public void SetInitTime(float t)
	{
		mInitTime = t;
	}
	public void SetScale(float _scale)
	{
		mScale = _scale;
	}
	
	public void SetPosition(Vector3 vec3Pos)
	{
		mPosition = vec3Pos;
	}

	public void SetPosition(float x, float y, float z)
	{
		mPosition.Set(x, y, z);
	}

	public virtual void SetMoveSpeed(float fSpeed)
	{
		mMoveSpeed = fSpeed;
	}

	public bool crossObstruct
	{
		get { return mCrossObstruct; }
		set { mCrossObstruct = value; }
	}

	public void SetAdjustFace(bool bAdjust)
	{
		mAdjustFace = bAdjust;
	}

	public void SetHitCallback(ON_HIT fnHit, object kArg = null)
	{
		mfnHit = fnHit;
		mHitArg = kArg;
	}

	public void SetEndCallback(ON_END fnEnd, object kArg = null)
	{
		mfnEnd = fnEnd;
		mEndArg = kArg;
	}

	public Effect main
	{
		get { return mMain; }
	}

	public virtual void LoadEffect()
	{
		if(mMain == null)
		{
			Effect.ON_LOAD_RES_FINISH f = (Effect kEffect, bool bSucceed) =>
			{		
				// Loading is asynchronous; if the effect was released meanwhile, the loaded object
				// must not be wired to this instance.
				if(this.state == STATE.RELEASED)
				{
					return;
				}

				SetCollideListener(kEffect.gameObject);
			};

			mMain = EffectManager.Instance.CreateEffect();
            mMain.removeParentOnExitScene = true;
            mMain.scale = mScale;
			mMain.SetLoadedCallBack(f);
			mMain.Play(mResID);
		}
	}

	protected virtual void SetCollideListener(GameObject kGO)
	{
        // 忽略碰撞
        if (mIgnoreCollider)
            return;

        Collider kCollider = kGO.GetComponent<Collider>();
		if (kCollider == null)
		{
			GLogger.LogError("Can not find collider: " + kGO.name);
			this.Clear();
		}
		else
		{
			// Unity only raises trigger events when one side has a Rigidbody. Making it kinematic
			// with no gravity keeps physics from moving the effect while OnUpdate positions it.
			kCollider.isTrigger = true;

            mListener = kGO.GetComponent<IzOnCollideListener>();
            if (null == mListener)
            {
                mListener = kGO.AddComponent<IzOnCollideListener>();
            }
			mListener.SetHitResponder(this);

			Rigidbody kRigidbody = kGO.GetComponent<Rigidbody>();
			if (kRigidbody == null)
			{
				kRigidbody = kGO.AddComponent<Rigidbody>();
			}

			kRigidbody.useGravity = false;
			kRigidbody.angularDrag = 0f;
			kRigidbody.drag = 0f;
			kRigidbody.mass = 0.0000001f;
			kRigidbody.isKinematic = true;
		}
    }

	public virtual void Active()
	{
		if(mState == STATE.RELEASED || mState == STATE.ACTIVE)
		{
			return;
		}

		mState = STATE.ACTIVE;
	}

	public virtual void FadeOutRelease(int endPlayTrigger, float time)
	{
		mState = STATE.RELEASED;

		if(mListener != null)
		{
			mListener.SetHitResponder(null);
		}

		if(mMain != null)
		{
			mMain.SetLoadedCallBack(null);
			// A nonzero trigger replays the same resource with that trigger for the given time
			// instead of releasing at once. The reference is dropped either way, so this instance
			// no longer controls the effect.
			if(endPlayTrigger != 0)
			{
				mMain.playTrigger = endPlayTrigger;
				mMain.Play(mMain.url, time);
			}
			else
			{
				mMain.Release();
			}

			mMain = null;
		}
		
		mListener = null;
    }
	
	public virtual void Release()
	{
		mState = STATE.RELEASED;

		if(mListener != null)
		{
			mListener.SetHitResponder(null);
		}

        mListener = null;

		if(mMain != null)
		{
			mMain.Release();
			mMain = null;
		}	
	}
	
	//must override this
	public virtual void OnUpdate(float fIntervalTime) {}
}

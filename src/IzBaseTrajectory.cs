/*
 * Drives a pooled, effect-based trajectory through a small state machine. LoadEffect asks
 * EffectManager for an Effect. When the effect finishes loading, SetManipulatedObject turns its
 * object into a kinematic trigger with a collide listener, and Active then places it at mPosition
 * and registers it in IzTrajectoryManager's active list. Deactive stops the effect and moves to
 * DEACTIVE, or to FADE_OUT when a fade-out time is set. Release frees the effect and hands the
 * instance back through ReclaimTrajectory, and Reset restores defaults for reuse.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class IzBaseTrajectory : IzCollideResponder {
    /// <summary>
    /// Bit mask with only the bit of the layer named NotWalkable set, computed once when the class
    /// is first used.
    /// </summary>
    public static int OBSTRUCT_LAYER_MASK = 1 << LayerMask.NameToLayer("NotWalkable");

    /// <summary>
    /// DEACTIVE is the starting and idle state. RELEASED is set first thing in Release and makes
    /// both Active and a late effect-load callback bail out.
    /// </summary>
    public enum STATE {
        ACTIVE,
        DEACTIVE,
        FADE_OUT,
        RELEASED
    }

    public delegate void ON_EFFECT_LOAD_FINISH(IzBaseTrajectory kBT, bool bSucceed);
    public delegate void ON_HIT(IzBaseTrajectory kBT, GameObject kHitGO, bool bHitObstruct, Vector3 vec3HitPoint, object kArg,bool bSpurting);
    public delegate void ON_END(IzBaseTrajectory kBT, object kArg);
    public delegate void ON_UPDATE(IzBaseTrajectory kBT, object kArg);

    public TrajectoryType m_eType;

    protected STATE m_eState;

    /// <summary>
    /// Both are zeroed by Reset, and the tick is also zeroed by Active and Deactive. A fade-out
    /// time above zero is what enables the FADE_OUT path and the renderer list built in
    /// SetManipulatedObject.
    /// </summary>
    protected float m_fFadeOutTick;
    protected float m_fFadeOutTime;
        
    /// <summary>
    /// Written to the effect transform's localPosition in Active, which releases the trajectory
    /// instead if any component is NaN or infinite.
    /// </summary>
    public Vector3 mPosition;
	protected float mMoveSpeed;

    protected bool m_bPenetrateObstruct;

    protected bool mAdjustFace;
    /// <summary>
    /// When true, SetManipulatedObject skips collider, listener and rigidbody setup, so no hit
    /// responder is ever attached.
    /// </summary>
    protected bool ignoreCollider=false;

    protected Effect mBulletEffect;
    protected Transform mBulletEffectTS;
    protected IzOnCollideListener m_kListener;
    /// <summary>
    /// Renderers hidden during fade-out; Release turns them back on and drops the list.
    /// </summary>
    protected List<Renderer> m_listNotFadeOut;

    protected ON_HIT m_fnHit;
    protected object m_kHitArg;

    protected ON_END m_fnEnd;
    protected object m_kEndArg;

    public bool hitSomeThing =false;

    protected float mScale = 1;

    public IzBaseTrajectory() {
        m_eState = STATE.DEACTIVE;
        mMoveSpeed = 5.0f;
        mAdjustFace = false;
        m_bPenetrateObstruct = false;
    }

    /// <summary>
    /// Restores pooled-instance defaults and drops both callbacks with their arguments. The speed
    /// set here is 0.5, not the constructor's 5.0.
    /// </summary>
    public virtual void Reset() {
        m_eState = STATE.DEACTIVE;

        mMoveSpeed = 0.5f;
        mAdjustFace = false;
        ignoreCollider = false;

        m_fFadeOutTick = 0f;
        m_fFadeOutTime = 0f;

        m_bPenetrateObstruct = false;
        hitSomeThing = false;
        m_fnHit = null;
        m_kHitArg = null;
        m_fnEnd = null;
        m_kEndArg = null;

        mScale = 1;
        releaseState = -1;
    }

    public STATE state {
		get {
			return m_eState;
		}
	}

    


    /// <summary>
    /// Only read in LoadEffect when the effect is created, so it must be set before that call to
    /// have any effect.
    /// </summary>
    public void SetScale(float _scale)
    {
        mScale = _scale;
    }
	
	public void SetPosition(Vector3 vec3Pos) {
		mPosition = vec3Pos;
	}

	public void SetPosition(float x, float y, float z) {
		mPosition.Set(x, y, z);
	}

	public virtual void SetMoveSpeed(float fSpeed) {
		mMoveSpeed = fSpeed;
	}

    /// <summary>
    /// Must be set before the effect finishes loading, because SetManipulatedObject only collects
    /// fade-out renderers when this time is above zero.
    /// </summary>
    public virtual void SetFadeOutTime(float ftime) {
        m_fFadeOutTime = ftime;
    }

    public bool penetrateObstruct {
        get {
            return m_bPenetrateObstruct;
        }
        set {
            m_bPenetrateObstruct = value;
        }
    }

    public void SetAdjustFace(bool bAdjust) {
        mAdjustFace = bAdjust;
    }

    public void SetHitCallback(ON_HIT fnHit, object kArg = null) {
        m_fnHit = fnHit;
        m_kHitArg = kArg;
    }

    public void SetEndCallback(ON_END fnEnd, object kArg = null) {
        m_fnEnd = fnEnd;
        m_kEndArg = kArg;
    }

    public Effect bulletEffect {
        get {
            return mBulletEffect;
        }
    }

    /// <summary>
    /// The trajectory activates itself from the load callback built here, not in this method's own
    /// body.
    /// </summary>
    public virtual void LoadEffect(string strEffectID, ON_EFFECT_LOAD_FINISH fnEffectLoadFinish = null) {
        Effect.ON_LOAD_RES_FINISH fnLoadFinish = (Effect kEffect, bool bSucceed) => {
            // The trajectory may have been released while the effect was loading. In that case the
            // loaded effect is freed here, and the field is cleared only if it still points at
            // this effect.
            if (state == STATE.RELEASED) {
                releaseState = 1;
                kEffect.Release();
                if (mBulletEffect == kEffect)
                {
                    mBulletEffect = null;
                }
                return;
            }

            // On failure the caller is told first, then the trajectory detaches its responder,
            // leaves the active list and is released.
            if (!bSucceed) {
                if (fnEffectLoadFinish != null) {
                    fnEffectLoadFinish(this, false);
                }
                ClearRelease();
                return;
            }

            // On success the order is: set up the object, notify the caller, then Active. This
            // lets the caller's callback still change mPosition before Active reads it.
            SetManipulatedObject(kEffect.gameObject);

            if (fnEffectLoadFinish != null) {
                fnEffectLoadFinish(this, true);
            }

            Active();
        };

        // The load callback is registered before Play, so it is in place however soon loading
        // completes.
        mBulletEffect = EffectManager.Instance.CreateEffect();
        mBulletEffect.removeParentOnExitScene = true;
        mBulletEffect.scale = mScale;
        mBulletEffect.SetLoadedCallBack(fnLoadFinish);
        mBulletEffect.Play(strEffectID);

    }

    /// <summary>
    /// Prepares the loaded effect object. The transform is remembered for positioning, and unless
    /// ignoreCollider is set the object gets a trigger collider, a collide listener and a
    /// rigidbody.
    /// </summary>
    protected virtual void SetManipulatedObject(GameObject kGO) {
        

        mBulletEffectTS = kGO.transform;

        if (!ignoreCollider) {
            // A collider is required; without one the error is logged, the responder is detached
            // and setup stops.
            Collider kCollider = kGO.GetComponent<Collider>();
            if (kCollider == null) {
                GLogger.LogError("Can not find collider: " + kGO.name);
                Clear();
                return;
            }
            kCollider.isTrigger = true;

            m_kListener = kGO.GetComponent<IzOnCollideListener>();
            if (m_kListener == null) {
                m_kListener = kGO.AddComponent<IzOnCollideListener>();
            }

            // Unity only reports trigger contacts when a rigidbody is involved. Making it
            // kinematic with no gravity or drag keeps physics from moving an object whose position
            // is set directly.
            Rigidbody kRigidbody = kGO.GetComponent<Rigidbody>();
            if (kRigidbody == null) {
                kRigidbody = kGO.AddComponent<Rigidbody>();
            }
            kRigidbody.useGravity = false;
            kRigidbody.angularDrag = 0f;
            kRigidbody.drag = 0f;
            kRigidbody.mass = 0.0000001f;
            kRigidbody.isKinematic = true;
        }

        if (m_fFadeOutTime > 0) {
            if (m_listNotFadeOut == null) {
                m_listNotFadeOut = new List<Renderer>();
            }
            m_listNotFadeOut.Clear();
            Renderer[] krdArr = kGO.GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < krdArr.Length; i++) {

                // Objects tagged Tail, and trail, line and particle renderers, are left out of the
                // list. They therefore stay visible while the main body is hidden during fade-out.
                if (!krdArr[i].gameObject.CompareTag("Tail")
                    && !(krdArr[i] is TrailRenderer)
                    && !(krdArr[i] is LineRenderer)
                    && !(krdArr[i] is ParticleSystemRenderer)) {
                    m_listNotFadeOut.Add(krdArr[i]);
                }
            }
        }
    }

    /// <summary>
    /// Skips released instances. Otherwise it validates the effect and position, places the effect
    /// and re-enables its collider, which Deactive disables. It then plays the effect, routes
    /// collisions to this object and joins the active list.
    /// </summary>
    public virtual void Active()
    {
        if (m_eState == STATE.RELEASED)
        {
            return;
        }

        try {
            // A missing effect or transform, or any non-finite coordinate, makes the trajectory
            // leave the active list and release instead of activating.
            if (mBulletEffect == null || mBulletEffectTS == null
                || float.IsNaN(mPosition.x) || float.IsNaN(mPosition.y) || float.IsNaN(mPosition.z)
                || float.IsInfinity(mPosition.x) || float.IsInfinity(mPosition.y) || float.IsInfinity(mPosition.z)) {
                IzTrajectoryManager.ms_kSig.RemoveFromActiveList(this);
                Release();
                return;
            }
            
            m_eState = STATE.ACTIVE;


            if (mBulletEffect != null && mBulletEffectTS != null) {
                mBulletEffectTS.localPosition = mPosition;

                if (mBulletEffect.collider != null) {
                    mBulletEffect.collider.enabled = true;
                }
                mBulletEffect.Play();
            }

            if (m_eState != STATE.ACTIVE) {
                return;
            }

            m_fFadeOutTick = 0F;
            if (m_kListener != null) {
                // Routes collisions reported by the listener to this responder; Clear sets the
                // responder back to null.
                m_kListener.SetHitResponder(this);
            }
            IzTrajectoryManager.ms_kSig.AddToActiveList(this);
        } catch (Exception e) {
            GLogger.LogException(e);
            IzTrajectoryManager.ms_kSig.RemoveFromActiveList(this);
            Release();
        }
    }

    /// <summary>
    /// Only valid from ACTIVE; any other state logs a warning and returns. Clear detaches the
    /// responder first, so no hit arrives while the effect is stopping. With no effect, the state
    /// stays ACTIVE.
    /// </summary>
    public virtual void Deactive() {
        if (m_eState != STATE.ACTIVE) {
            GLogger.LogWarning("The trajectory has not actived: " + ToString());
            return;
        }

        Clear();
        

        if (mBulletEffect != null) {
            mBulletEffect.Stop();

            if (mBulletEffect.collider != null) {
                mBulletEffect.collider.enabled = false;
            }

            // With a fade-out time, the listed renderers are hidden and the state becomes
            // FADE_OUT; otherwise it goes straight to DEACTIVE.
            if (m_fFadeOutTime > 0) {
                m_eState = STATE.FADE_OUT;

                if (m_listNotFadeOut != null) {
					for (int i = 0; i < m_listNotFadeOut.Count; i++) {
						if (m_listNotFadeOut [i] != null) {
							m_listNotFadeOut [i].enabled = false;
						}
					}

                    m_fFadeOutTick = 0f;
                }
            } else {
                m_eState = STATE.DEACTIVE;
            }
        }
    }

    /// <summary>
    /// Detaching the listener's responder keeps later collisions from reaching this instance.
    /// </summary>
    protected override void Clear() {
        base.Clear();

        if (m_kListener != null) {
            m_kListener.SetHitResponder(null);
        }
    }

    /// <summary>
    /// The order is detach the responder, leave the manager's active list, then release.
    /// </summary>
    public virtual void ClearRelease() {
        Clear();
        IzTrajectoryManager.ms_kSig.RemoveFromActiveList(this);
        Release();

    }

    /// <summary>
    /// Records how the effect was released: 1 when a load finished after release, 3 when Release
    /// freed it, and -1 after Reset.
    /// </summary>
    protected int releaseState = -1;
    public virtual void Release() {
       
        // Set first so that a load callback still pending sees RELEASED and frees its own effect.
        m_eState = STATE.RELEASED;
        m_kListener = null;
        mBulletEffectTS = null;
        // Renderers hidden for fade-out are switched back on before the effect is released.
        if (m_listNotFadeOut != null)
        {
            for (int i = 0; i < m_listNotFadeOut.Count; i++)
            {
                if (m_listNotFadeOut[i] != null)
                {
                    m_listNotFadeOut[i].enabled = true;
                }
            }
            m_listNotFadeOut.Clear();
            m_listNotFadeOut = null;
        }
        if (mBulletEffect != null) {
            releaseState = 3;
            mBulletEffect.Release();
            
            mBulletEffect = null;

       
        }

        // Hands the instance back to IzTrajectoryManager.
        IzTrajectoryManager.ms_kSig.ReclaimTrajectory(this);
    }

    /// <summary>
    /// Per-frame hook that does nothing in this class.
    /// </summary>
    public virtual void OnUpdate(float fIntervalTime) {
    }
}

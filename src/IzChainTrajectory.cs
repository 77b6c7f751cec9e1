/*
 * Moves a chain-lightning effect along a fixed shot direction. A UVChainLightning component on the
 * LineRenderer's object links a start transform or point to the effect's collider. Active wires up
 * the chain, OnUpdate advances the effect until shotDist is used up, and OnTriggerEnter ends the
 * shot on an obstacle or on any object the hit-judge callback accepts. Release marks the chain
 * inactive.
 */
using UnityEngine;
public class IzChainTrajectory : IzBaseTrajectory {
    public  Transform startTS ;
    public  Vector3 startPos ;
    /// <summary>
    /// Maximum travel distance; a negative value means only a trigger can end the shot.
    /// </summary>
    public  float shotDist ;
    public  float time ;
    //-------------------------------------
    protected Vector3 mShotDir ;
    protected UVChainLightning chain ;
    protected float mTimeTick = 0f ;
    // per frame
    protected float  m_fHasMoveDest ;
    //-------------------------
    public IzChainTrajectory() {
        m_eType = TrajectoryType.CHAIN ;
    }//--
    public override void Reset() {
        base.Reset() ;
        m_fHasMoveDest = 0 ;
    }//--
    /// <summary>
    /// Normalized so that each OnUpdate step is exactly speed times frame time.
    /// </summary>
    public void SetShotDir( Vector3 vec3Dir ) {
        mShotDir = vec3Dir ;
        mShotDir.Normalize() ;
    }//SetShotDir
//======================================================
    // BEGIN : IzBaseTrajectory interface Impl
    //======================================================
    public override void Active() {
        base.Active() ;
        mTimeTick = 0 ;
        if ( mBulletEffectTS != null ) {
            if ( mAdjustFace ) {
                mBulletEffectTS.forward = mShotDir ;
            }//if
            // A LineRenderer and a Collider are both needed under the effect. If either is
            // missing, an error is logged and the chain stays unconfigured, while movement in
            // OnUpdate still runs.
            LineRenderer _lineComp = mBulletEffectTS.GetComponentInChildren< LineRenderer >() ;
            if ( _lineComp == null ) {
                GLogger.LogError( "没有添加LineRenderer组件" ) ;
                return ;
            }
            Collider _collider = mBulletEffectTS.GetComponentInChildren< Collider >() ;
            if ( _collider == null ) {
                GLogger.LogError( "没有添加Collider组件" ) ;
                return ;
            }
            // Reuses the component if present, so repeated activation does not add another.
            chain = _lineComp.gameObject.GetComponent< UVChainLightning >() ;
            if ( chain == null ) {
                chain = _lineComp.gameObject.AddComponent< UVChainLightning >() ;
            }//if
            // Both ends are cleared before assigning, so a start transform from an earlier use is
            // not kept when only startPos is given.
            chain.start = null ;
            chain.target = null ;
            chain.chainActive = true ;
            if ( startTS != null ) {
                chain.start = startTS ;    
            }//if
            else {
                chain.startPos = startPos ;
            }//else
            // The chain's far end is the moving collider, so the link stretches as the effect
            // travels.
            chain.target = _collider.transform ;
        }//if
    }//Active
    public override void OnUpdate( float fIntervalTime ) {
        if ( mBulletEffectTS == null ) {
            Clear() ;
            IzTrajectoryManager.ms_kSig.RemoveFromActiveList( this ) ;
            Release() ;
            return ;
        }//if
        if ( m_eState == STATE.DEACTIVE ||
             m_eState == STATE.RELEASED ) {
            Clear() ;
            IzTrajectoryManager.ms_kSig.RemoveFromActiveList( this ) ;
            Release() ;
            return ;
        }//if
        if ( m_eState == STATE.FADE_OUT ) {
            m_fFadeOutTick += fIntervalTime ;
            if ( m_fFadeOutTick >= m_fFadeOutTime ) {
                m_eState = STATE.DEACTIVE ;
            }//if
            return ;
        }//if
        // invisible place calculate
        float _fStep ;
        float _old ;
        bool  _exit = false ;
        _fStep = mMoveSpeed * fIntervalTime ;
        _old = m_fHasMoveDest ;
        m_fHasMoveDest += _fStep ;
        // The last step is trimmed to land exactly on shotDist. With speed 10, a 0.1 s frame,
        // shotDist 5 and 4.5 already travelled, the counter reaches 5.5, so the step becomes 0.5
        // and the shot ends this frame.
        if ( shotDist >= 0 ) {
            if ( m_fHasMoveDest >= shotDist ) {
                _fStep = shotDist - _old ;
                _exit = true ;
            }//if
        }//if
        // if distance less and equal with attack range then hit target
        if ( float.IsNaN( mShotDir.x ) ||
             float.IsNaN( mShotDir.y ) ||
             float.IsNaN( mShotDir.z ) || 
             float.IsInfinity( mShotDir.x ) || 
             float.IsInfinity( mShotDir.y ) || 
             float.IsInfinity( mShotDir.z )) {
            // A non-finite shot direction ends the shot with no hit or end callbacks.
            Clear() ;
            IzTrajectoryManager.ms_kSig.RemoveFromActiveList( this ) ;
            Release() ;
            return ;
        }//if
        // Moves the effect in its parent's space and copies the result back into mPosition.
        mBulletEffectTS.localPosition += (mShotDir*_fStep) ;
        mPosition = mBulletEffectTS.localPosition ;
        // Distance used up: the shot deactivates first, then reports a hit with no object at the
        // end point, then fires the end callback.
        if ( _exit ) {
            Deactive() ;
            if ( m_fnHit != null ) {
                m_fnHit( this, null, false, mPosition, m_kHitArg, true ) ;
            }//if
            if ( m_fnEnd != null ) {
                m_fnEnd( this, m_kEndArg ) ;
            }//if
        }//if
    }//OnUpdate
    public override void OnTriggerEnter( Collider kOther ) {
        if ( m_eState != STATE.ACTIVE ) return ;
        try {
            // ignore
            int nEffectLayer = LayerMask.NameToLayer( "Effect" ) ;
            if ( kOther.gameObject.layer == nEffectLayer ) {
                return ;
            }//if
            if ( !m_bPenetrateObstruct ) {
                int nGameObjLayer = 1 << kOther.gameObject.layer ;
                if ( (nGameObjLayer & OBSTRUCT_LAYER_MASK) != 0 ) {
                    if ( m_fnHit != null && mBulletEffect != null ) {
                        Vector3 _center = mBulletEffect.collider.bounds.center ;
                        Vector3 _hitPos = kOther.ClosestPointOnBounds( _center ) ;
                        m_fnHit( this, kOther.gameObject, true, _hitPos, m_kHitArg, true ) ;
                    }//if
                    // whatever. arrive end
                    Deactive() ;
                    if ( m_fnEnd != null ) {
                        m_fnEnd( this, m_kEndArg ) ;
                    }//if
                    return ;
                }//if
            }//if
            // Any object the judge callback accepts for the attacker's camp ends the shot, not
            // only an assigned target. This hit passes false as the last callback argument, where
            // the obstacle path passes true.
            if ( m_fnHitJudge != null && m_fnHitJudge(m_iAttackerCamp, kOther.gameObject) ) {
                if ( m_fnHit != null ) {
                    if ( m_fnHit != null && mBulletEffect != null ) {
                        Vector3 _center = mBulletEffect.collider.bounds.center ;
                        Vector3 _hitPos = kOther.ClosestPointOnBounds( _center ) ;
                        m_fnHit( this, kOther.gameObject, false, _hitPos, m_kHitArg, false ) ;
                    }//if
                }//if
                // arrive end
                Deactive() ;
                if ( m_fnEnd != null ) {
                    m_fnEnd( this, m_kEndArg ) ;
                }//if
            }//if
        }//try
        catch ( System.Exception e ) {
            // An exception from a callback or collider access still ends the shot and fires the
            // end callback before it is logged.
            Deactive() ;
            if ( m_fnEnd != null ) {
                m_fnEnd( this, m_kEndArg ) ;
            }//if
            GLogger.LogException( e ) ;
        }//catch
    }//OnTriggerEnter
    /// <summary>
    /// Marks the chain inactive when the trajectory is released.
    /// </summary>
    public override void Release() {
        base.Release() ;
        if ( chain != null ) {
            chain.chainActive = false ;
        }//if
    }//Release
    //======================================================
    // END : IzBaseTrajectory interface Impl
    //======================================================
}

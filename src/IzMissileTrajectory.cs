/*
 * Homing missile flying toward a target object or point. After an optional straight pre-move
 * phase, it turns toward the aim each frame, turning harder as travelled distance nears the launch
 * distance, and it can add a decaying sine sway across its path. Active sets up the timers, the
 * reference distance and the sway. OnUpdate handles release, fade, time limit, pre-move, arrival
 * by distance, steering and sway in that order, and OnTriggerEnter ends the flight on obstacles or
 * the target's collider. moveDir should be set before Active, since both the first facing and
 * pre-move use it.
 */
using UnityEngine;
public class IzMissileTrajectory : IzNeedTargetTrajectory {
    /**
     * factor in (0, 1]
     */
    private float m_fTurnFactor ;
    protected Vector3 m_vec3Dir ;
    // flags
    protected bool m_bTargetCollideDetect ;
    // sin shape motion : 1.move preTime first, 2.swing after preTime
    protected Collider m_kTargetCld ;
    /// <summary>
    /// Sway angular frequency in radians per second; sway runs only when both this and m_fSinAmp
    /// are positive.
    /// </summary>
    protected float m_fSinFreq ;
    protected float m_fSinAmp ;
    /// <summary>
    /// Sway phase clock; -1 means no sway.
    /// </summary>
    private float m_fSinTime ;
    /// <summary>
    /// Sway axis chosen in Active.
    /// </summary>
    private Vector3 m_vec3SinDir ;
    /// <summary>
    /// Sway offset applied last frame, so each frame adds only the change.
    /// </summary>
    private float m_fLastSinLen ;
    // optimize
    private float m_fRefMoveDist ;
    /// <summary>
    /// Steered path length flown since Active, excluding pre-move and sway.
    /// </summary>
    private float m_fHasMoveDist ;
    private float m_fPreMoveTime ;
    /// <summary>
    /// Pre-move clock; -1 when pre-move is off or over.
    /// </summary>
    private float m_fPreMoveTick ;
    private float m_fTotalMoveTime ;
    /// <summary>
    /// Total flight clock; -1 when no limit is set.
    /// </summary>
    private float m_fTotalMoveTick ;
    //-----------------------------------------
    // CTOR:
    //-----------------------------------------
    public IzMissileTrajectory() {
        m_eType = TrajectoryType.MISSILE ;
        m_fTurnFactor = 0.02f ;
        m_fSinFreq = 0f ;
        m_fSinAmp = 0f ;
        m_fPreMoveTime = 0f ;
        m_fPreMoveTick = 0f ;
        m_fTotalMoveTime = 0f ;
        m_fTotalMoveTick = 0f ;
    }//--
    public override void Reset() {
        base.Reset() ;
        m_bTargetCollideDetect = true ;
        m_fRefMoveDist = 0f ;
        m_fHasMoveDist = 0f ;
        m_fSinTime = -1f ;
        m_fLastSinLen = float.MaxValue ;
        m_fPreMoveTime = 0f ;
        m_fPreMoveTick = -1f ;
        m_fTotalMoveTime = 0f ;
        m_fTotalMoveTick = 0f ;
    }//--
    /// <summary>
    /// Starting weight of the per-frame turn toward the aim; the default 0.02 gives a slow turn
    /// early in flight, and 1 or above turns straight at the aim.
    /// </summary>
    public void SetTurnFactor( float fFactor ) {
        m_fTurnFactor = fFactor ;
    }//--
    public Vector3 moveDir {
        get { return m_vec3Dir ; }
        // Stored normalized.
        set { 
            m_vec3Dir = value ; 
            m_vec3Dir.Normalize() ;
        }//--
    }//--
    public bool targetCollideDetect {
        get { return m_bTargetCollideDetect ; }
        set { m_bTargetCollideDetect = value ; }
    }//--
    public float preMoveTime {
        get { return m_fPreMoveTime ; }
        set { m_fPreMoveTime = value ; }
    }//--
    public float totalMoveTime {
        get { return m_fTotalMoveTime ; }
        set { m_fTotalMoveTime = value ; }
    }//--
    public float sinFreq {
        get { return m_fSinFreq ; }
        set { m_fSinFreq = value ; }
    }//--
    public float sinAmp {
        get { return m_fSinAmp ; }
        set { m_fSinAmp = value ; }
    }//--
    /// <summary>
    /// A null object is ignored and leaves the previous target in place. The cached collider
    /// decides later whether arrival waits for a trigger: when it is missing or disabled, distance
    /// decides instead.
    /// </summary>
    public override void SetTarget( GameObject kGO ) {
        if ( kGO == null ) return ;
        base.SetTarget( kGO ) ;
        m_kTargetCld = kGO.GetComponent< Collider >() ;
    }//SetTarget
    //======================================================
    // BEGIN : IzBaseTrajectory interface Impl
    //======================================================
    public override void Active() {
        if ( m_eState == STATE.RELEASED ) return ;
        base.Active() ;
        if ( m_fPreMoveTime > 0f ) {
            m_fPreMoveTick = 0f ;
        }//if
        else {
            m_fPreMoveTick = -1f ;
        }//else
        if ( m_fTotalMoveTime > 0 ) {
            m_fTotalMoveTick = 0f ;
        }//if
        else {
            m_fTotalMoveTick = -1f ;
        }//else
        // The missile first faces along moveDir; steering starts only in OnUpdate.
        if ( mAdjustFace ) {
            Vector3 _end = mPosition + m_vec3Dir*10f ;
            mBulletEffectTS.LookAt( _end ) ;
        }//if
        Vector3 _target ;
        if ( mTargetGO != null && m_bObjectTarget ) {
            _target = hitPoint ;
        }//if
        else {
            _target = mTargetPoint ;
        }//else
        // The reference distance is measured to the aim without mTargetPointOffset. A zero
        // distance makes OnUpdate turn straight at the aim every frame.
        m_fRefMoveDist = Vector3.Distance( _target, mPosition ) ;
        m_fHasMoveDist = 0f ;
        // sin motion 
        if ( m_fSinFreq > 0 && m_fSinAmp > 0 ) {
            // A random phase within one cycle keeps missiles launched together from swaying in
            // step; frequency pi gives a 2 s cycle.
            float _cycleTime = (Mathf.PI*2f)/m_fSinFreq ;
            m_fSinTime = UnityEngine.Random.Range(0f, _cycleTime) ;
            m_fLastSinLen = 0f ;
            Vector3 vec3Up = _target - mPosition ;
            // The sway axis is world up, rotated by a random -60 to 60 degrees about the line to
            // the target. When that line is within 5 degrees of vertical, up itself is used.
            if ( Vector3.Angle( vec3Up, Vector3.up ) < 5 ) {
                // terminal
                m_vec3SinDir = Vector3.up ;
            }//if
            else {
                float _angle = UnityEngine.Random.Range( -60f, 60f ) ;
                Quaternion _quat = Quaternion.AngleAxis( _angle, vec3Up ) ;
                m_vec3SinDir = _quat * Vector3.up ;
            }//else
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
             // halt character's any action MUST check destroyed which Hurt object would be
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
        // When the time limit is reached, the end callback fires but no hit is reported.
        if ( m_fTotalMoveTick >= 0 ) {
            m_fTotalMoveTick += fIntervalTime ;
            if ( m_fTotalMoveTick >= m_fTotalMoveTime ) {
                m_fTotalMoveTick = -1f ;
                Deactive() ;
                if ( m_fnEnd != null ) {
                    m_fnEnd( this, m_kEndArg ) ;
                }//if
                return ;
            }//if
        }//if
        Vector3 _pos ;
        float _fStep = mMoveSpeed * fIntervalTime ;
        // Pre-move: the missile flies straight along moveDir, with no homing, sway or progress
        // counting, until preMoveTime passes.
        if ( m_fPreMoveTick >= 0f ) {
            mPosition += m_vec3Dir * _fStep ;
            mBulletEffectTS.localPosition = mPosition ;
            m_fPreMoveTick += fIntervalTime ;
            if ( m_fPreMoveTick >= m_fPreMoveTime ) {
                m_fPreMoveTick = -1f ;
            }//if
            return ;
        }//if
        // Arrival is judged by distance when the target became inactive (frozen at its last hit
        // point), is a point, has detection off, or has no enabled collider. Only a live target
        // with an enabled collider and detection on relies on OnTriggerEnter.
        bool bLinear = false ;
        if ( mTargetGO != null && m_bObjectTarget ) {
            if ( !mTargetGO.activeSelf ) {
                mTargetPoint = hitPoint ;
                mTargetGO = null ;
                _pos = mTargetPoint ;
                bLinear = true ;
            }//if
            else {
                _pos = hitPoint ;
                mTargetPoint = _pos ;
                if ( !m_bTargetCollideDetect ) {
                    bLinear = true ;
                }//if
                else {
                    bLinear = true ;
                    if ( m_kTargetCld != null && m_kTargetCld.enabled ) {
                        bLinear = false ;
                    }//if
                }//else
            }//if
        }//if
        else {
            _pos = mTargetPoint ;
            bLinear = true ;
        }//else
        _pos += mTargetPointOffset ;
        Vector3 vec3DirNew = _pos - mPosition ;
        float _distSqrStep = _fStep * _fStep ;
        float _distSqr = vec3DirNew.sqrMagnitude ;
        // Squared lengths avoid a square root. If this frame's step covers the remaining distance,
        // the missile snaps onto the aim and reports a hit: no object when detection is on, the
        // target when it is off. It then deactivates and fires the end callback.
        if ( bLinear && _distSqrStep >= _distSqr ) {
            mPosition = _pos ;
            mBulletEffectTS.localPosition = _pos ;
            if ( m_fnHit != null ) {
                if ( m_bTargetCollideDetect ) {
                    m_fnHit( this, null, false, _pos, m_kHitArg, true ) ;
                }//if
                else {
                    m_fnHit( this, mTargetGO, false, _pos, m_kHitArg, true ) ;
                }//esle
            }//if
            Deactive() ;
            if ( m_fnEnd != null ) {
                m_fnEnd( this, m_kEndArg ) ;
            }//if
            return ;
        }//if
        float _t1, _t2, _t ;
        // Progress t is flown distance over launch distance, clamped to 1. The turn weight rises
        // from m_fTurnFactor to 1 with t cubed. With factor 0.02 and t 0.5, the weight is 0.02 +
        // 0.98 * 0.125, about 0.14; at t 1 the missile points straight at the aim.
        if ( m_fRefMoveDist > 0 ) {
            _t = m_fHasMoveDist / m_fRefMoveDist ;
            if ( _t > 1 ) { _t = 1f ; }
        }//if
        else {
            _t = 1f ;
        }//else
        if ( m_fRefMoveDist > 0 ) {
            if ( m_fTurnFactor >= 1 ) {
                _t2 = 1f ;
            }//if
            else {
                _t1 = Mathf.Pow( _t, 3f ) ;
                _t2 = Mathf.Lerp( m_fTurnFactor, 1f, _t1 ) ;
            }//else
        }//if
        else {
            _t2 = 1f ;
        }//else
        Vector3 dir = Vector3.Slerp( m_vec3Dir, vec3DirNew, _t2 ) ;
        m_vec3Dir = dir ;
        m_vec3Dir.Normalize() ;
        if ( mAdjustFace ) {
            Vector3 _end = mPosition + m_vec3Dir*10f ;
            mBulletEffectTS.LookAt( _end ) ;
        }//if
        mPosition += m_vec3Dir * _fStep ;
        // A non-finite position ends the flight: the missile leaves the active list and is
        // released without callbacks.
        if ( float.IsNaN( mPosition.x ) ||
             float.IsNaN( mPosition.y ) ||
             float.IsNaN( mPosition.z ) || 
             float.IsInfinity( mPosition.x ) || 
             float.IsInfinity( mPosition.y ) || 
             float.IsInfinity( mPosition.z )) {
             Clear() ;
             IzTrajectoryManager.ms_kSig.RemoveFromActiveList( this ) ;
             Release() ;
            return ;
        }//if
        // sin motioan adjust
        if ( m_fSinTime >= 0 ) {
            // Sway amplitude shrinks from m_fSinAmp to 0 as t cubed rises, so the missile settles
            // onto its aim near the end. Only the difference from last frame's offset is added, so
            // the position holds the current offset rather than a running sum; offsets 0.5 then
            // 0.8 add 0.5 and then 0.3.
            m_fSinTime += fIntervalTime ;
            _t2 = Mathf.Pow( _t, 3f ) ;
            float _len = Mathf.Lerp( m_fSinAmp, 0, _t2 ) ;
            float _sin = _len * Mathf.Sin( m_fSinTime * m_fSinFreq ) ;
            float _delta = _sin - m_fLastSinLen ;
            mPosition += m_vec3SinDir * _delta ;
            m_fLastSinLen = _sin ;
        }//if
        mBulletEffectTS.localPosition = mPosition ;
        // Only the steering step counts; sway displacement does not advance progress.
        m_fHasMoveDist += _fStep ;
    }//OnUpdate
    /// <summary>
    /// Only an active missile reacts, and "Effect"-layer colliders are ignored. Obstacles end the
    /// flight unless it penetrates them. Otherwise only the assigned target's collider counts, and
    /// only with detection on. The hit position is the point on the other bounds closest to the
    /// effect collider's center.
    /// </summary>
    public override void OnTriggerEnter( Collider kOther ) {
        if ( m_eState != STATE.ACTIVE ) return ;
        int nEffectLayer = LayerMask.NameToLayer( "Effect" ) ;
        if ( kOther.gameObject.layer == nEffectLayer ) {
            return ;
        }//if
        if ( !m_bPenetrateObstruct ) {
            int nGameObjLayer = 1 << kOther.gameObject.layer ;
            if ( (nGameObjLayer & OBSTRUCT_LAYER_MASK) != 0 ) {
                if ( m_fnHit != null ) {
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
        if ( !m_bTargetCollideDetect ) return ;
        // trigger target only
        if ( mTargetGO == null || kOther.gameObject != mTargetGO ) return ;
        // valid
        if ( m_fnHit != null ) {
            Vector3 _center = mBulletEffect.collider.bounds.center ;
            Vector3 _hitPos = kOther.ClosestPointOnBounds( _center ) ;
            m_fnHit( this, kOther.gameObject, false, _hitPos, m_kHitArg, true ) ;
        }//if
        // arrive end
        Deactive() ;
        if ( m_fnEnd != null ) {
            m_fnEnd( this, m_kEndArg ) ;
        }//if
    }//OnTriggerEnter    
    //======================================================
    // END : IzBaseTrajectory interface Impl
    //======================================================
}

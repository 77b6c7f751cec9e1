/*
 * Steers an arrow-like projectile toward a target object or a fixed point, either on a flat path
 * or along an upward arc. Active picks a start direction pitched upward by the curve angle and
 * records the launch point. Each OnUpdate then re-aims at the current target, blending heading and
 * pitch by the share of horizontal distance already flown, and moves by speed times frame time.
 * The flight ends by a distance test, or for live targets through OnTriggerEnter. Release,
 * fade-out and the optional total flight time are handled at the top of OnUpdate, before any
 * movement.
 */
using UnityEngine;
public class IzArrowTrajectory : IzNeedTargetTrajectory {
    //-------------------------------------------
    protected float m_fCurveAngle ;
    /**
     * factor in (0, 1]
     */
    protected float m_fTurnFactor ;
    /// <summary>
    /// Current unit flight direction; each OnUpdate builds the new one from this value, so the turn
    /// carries over from frame to frame.
    /// </summary>
    protected Vector3 m_vec3Dir ;
    // optimize lerp
    private float m_fHasMoveDistXZ ;
    /// <summary>
    /// Launch position captured in Active, the reference point for that progress ratio.
    /// </summary>
    private Vector3 m_vec3OrgPos ;
    // flags
    protected bool m_bTargetCollideDetect ;
    /// <summary>
    /// Flight time limit in seconds; zero or less means no limit.
    /// </summary>
    private float m_fTotalMoveTime ;
    /// <summary>
    /// Seconds flown so far, or -1 when no limit is running.
    /// </summary>
    private float m_fTotalMoveTick ;
    //-------------------------------------------
    public IzArrowTrajectory() {
        m_eType = TrajectoryType.ARROW ;
        m_fCurveAngle = 45f ;
        m_fTurnFactor = 0.35f ;
        m_fTotalMoveTime = 0f ;
        m_fTotalMoveTick = 0f ;
    }//--
    /// <summary>
    /// Restores per-flight defaults, including target collision detection.
    /// </summary>
    public override void Reset() {
        base.Reset() ;
        m_fTotalMoveTime = 0f ;
        m_fTotalMoveTick = 0f ;
        m_bTargetCollideDetect = true ;
    }//--
    public void SetTurnFactor( float fFactor ) {
        m_fTurnFactor = fFactor ;
    }//--
    public Vector3 moveDir {
        get { return m_vec3Dir ; }
    }//--
    public bool targetCollideDetect {
        get { return m_bTargetCollideDetect ; }
        set { m_bTargetCollideDetect = value ; }
    }//--
    public float totalMoveTime {
        get { return m_fTotalMoveTime ; }
        set { m_fTotalMoveTime = value ; }
    }//--
    /// <summary>
    /// Aims lower than the base class. Here _dy is the collider's bottom relative to the transform:
    /// an arc aims 60 percent of the half height above that bottom, and a flat shot aims at the
    /// bound center height. With halfY 1 and a bound center 1 above the transform, _dy is 0, so the
    /// arc aims 0.6 and the flat shot 1.0 above the transform. It reads mTargetTRS, so an object
    /// target must be set.
    /// </summary>
    public override Vector3 hitPoint {
        get {
            Vector3 _center = mTargetTRS.position ;
            float _dy = mTargetBound.center.y - mTargetBound.halfY ;
            if ( m_fCurveAngle > 0 ) {
                _center.y += (mTargetBound.halfY*0.6f + _dy) ;                
            }//if
            else {
                _center.y += (mTargetBound.halfY + _dy) ;
            }//else
            return _center ;
        }
    }//--
    /// <summary>
    /// The curve angle is the launch pitch in degrees. It is clamped to [0, 89.9] so the launch
    /// direction never pitches fully vertical; zero switches OnUpdate to the flat steering branch.
    /// </summary>
    public void SetCurveFactor( float fFactor ) {
        m_fCurveAngle = fFactor ;
        if ( m_fCurveAngle < 0 ) { 
            m_fCurveAngle = 0f ; 
        }//if
        else if ( m_fCurveAngle >= 90f ) {
            m_fCurveAngle = 89.9f ;
        }//if
    }//SetCurveFactor
    //======================================================
    // BEGIN : IzBaseTrajectory interface Impl
    //======================================================
    public override void Active() {
        // A released trajectory is not restarted.
        if ( m_eState == STATE.RELEASED ) return ;
        base.Active() ;
        // The flight clock starts only when a limit was set; -1 tells OnUpdate to skip the time
        // check.
        if ( m_fTotalMoveTime > 0 ) {
            m_fTotalMoveTick = 0f ;
        }//if
        else {
            m_fTotalMoveTick = -1f ;
        }//else
        Vector3 _pos ;
        if ( m_bObjectTarget ) {
            _pos = hitPoint ;
        }//if
        else {
            _pos = mTargetPoint ;
        }//else
        // The offset is added after the aim point is chosen, so it applies to object and point
        // targets alike.
        _pos += mTargetPointOffset ;
        m_fHasMoveDistXZ = 0 ;
        // The launch point and the zeroed distance counter define progress 0 for this flight.
        m_vec3OrgPos = mPosition ;
        if ( m_fCurveAngle > 0 ) {
            // 曲线上升
            m_vec3Dir = _pos - mPosition ; m_vec3Dir.y = 0 ;
            // The flattened aim is rotated about the horizontal axis Cross(dir, up), which pitches
            // it upward by m_fCurveAngle; at 45, the arrow leaves 45 degrees above the horizontal,
            // heading toward the target.
            Vector3 _axis = Vector3.Cross( m_vec3Dir, Vector3.up ) ;
            Quaternion _quat = Quaternion.AngleAxis( m_fCurveAngle, _axis ) ;
            m_vec3Dir = _quat * m_vec3Dir ;
            m_vec3Dir.Normalize() ;
        }//if
        else {
            m_vec3Dir = _pos - mPosition ;
            m_vec3Dir.Normalize() ;
        }//else
        if ( mAdjustFace ) {
            // don't know this class's model face whether 2D or 3D, the forward direction must be 3D
            Vector3 _end = mPosition + m_vec3Dir*10f ;
            // Looks at a point ten units ahead so the effect's forward axis follows the full 3D
            // direction.
            mBulletEffectTS.LookAt( _end ) ;
        }//if
    }//Active
    /// <summary>
    /// Replaces the flight direction directly and turns the effect to match.
    /// </summary>
    public void FinalAdjustFace( Vector3 vec3Face ) {
        m_vec3Dir = vec3Face ;
        // IMPORTANT : only on 2D shooting, because I don't know the effect's forward face is for 2D or 3D 
        if ( mAdjustFace ) {
            Vector3 _end = mPosition + m_vec3Dir*10f ;
            mBulletEffectTS.LookAt( _end ) ;
        }//if
        if ( m_fCurveAngle > 0 ) {
            // 找基于XZ的角度， 计算并进行替换
            Vector3 _dirXZ = vec3Face ; _dirXZ.y = 0 ; _dirXZ.Normalize() ;
            // On an arc, the curve angle becomes the elevation of the new face, meaning the angle
            // between the face and its horizontal projection. Vector3.Angle is unsigned, so a face
            // tilted below the horizon also gives a positive angle. A horizontal face keeps the
            // old angle.
            float fAngle = Vector3.Angle( _dirXZ, vec3Face ) ;
            if ( fAngle > 0 ) {
                m_fCurveAngle = fAngle ;
            }//if
        }//if
    }//FinalAdjustFace
    public override void OnUpdate( float fIntervalTime ) {
        // The effect object is gone, so the trajectory leaves the manager's active list and is
        // released without hit or end callbacks.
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
        // While fading out nothing moves; once the fade time passes, the next frame releases it
        // through the branch above.
        if ( m_eState == STATE.FADE_OUT ) {
            m_fFadeOutTick += fIntervalTime ;
            if ( m_fFadeOutTick >= m_fFadeOutTime ) {
                m_eState = STATE.DEACTIVE ;
            }//if
            return ;
        }//if
        // When the time limit is reached, the arrow is deactivated without hit or end callbacks.
        if ( m_fTotalMoveTick >= 0 ) {
            m_fTotalMoveTick += fIntervalTime ;
            if ( m_fTotalMoveTick >= m_fTotalMoveTime ) {
                m_fTotalMoveTick = -1f ;
                Deactive() ;
                return ;
            }//if
        }//if
        // this bullet's movement depends on target position, target may be destroied, so linear movement may be incorrect
        Vector3 _pos ;
        bool _bLinear = false ;
        // Chooses the aim and whether arrival is judged by distance (_bLinear). A target that
        // became inactive is frozen at its last hit point and dropped, so later frames fly to that
        // fixed point.
        if ( mTargetGO != null && m_bObjectTarget ) {
            if ( !mTargetGO.activeSelf ) {
                mTargetPoint = hitPoint ;
                mTargetGO = null ;
                _pos = mTargetPoint ;
                _bLinear = true ;
            }//if
            else {
                _pos = hitPoint ;
                mTargetPoint = _pos ;
                // A live target with collision detection off is never hit in OnTriggerEnter, so
                // distance must end the flight.
                if ( !m_bTargetCollideDetect ) {
                    _bLinear = true ;
                }//if
            }//if
        }//if
        else {
            _pos = mTargetPoint ;
            _bLinear = true ;
        }//else
        _pos += mTargetPointOffset ;
        Vector3 vec3DirNew = _pos - mPosition ;
        float _fStep = mMoveSpeed * fIntervalTime ;
        // interpolation
        float _t1, _t2 ;
        // Horizontal distance from the launch point to the current aim. A moving target changes it
        // every frame, so the ratio is recomputed each time and clamped to 1 for the blends below.
        float _total = Mathf.Sqrt( (m_vec3OrgPos.x - _pos.x)*(m_vec3OrgPos.x - _pos.x) + (m_vec3OrgPos.z - _pos.z)*(m_vec3OrgPos.z - _pos.z) ) ;
        float _ratio = m_fHasMoveDistXZ / _total ;
        float _ratioClamp = _ratio ;
        if ( _ratioClamp > 1 ) { _ratioClamp = 1f ; }
        if ( m_fCurveAngle > 0 ) {
            // 上升那段使用cubic的ratio参数
            _t1 = _ratioClamp ;
            // Progress is complete. With the ratio at 1, its cube is 1 and so is _t2, so both
            // branches point the arrow straight at the target.
            if ( _t1 >= 1 ) {
                // terminal
                if ( m_fTurnFactor >= 1 ) {
                    // straight to target 
                    m_vec3Dir = vec3DirNew ;
                    m_vec3Dir.Normalize() ;
                }//if
                else {
                    _t1 = Mathf.Pow( _ratioClamp, 3f ) ;
                    _t2 = Mathf.Lerp( m_fTurnFactor, 1f, _t1 ) ;
                    m_vec3Dir = Vector3.Slerp( m_vec3Dir, vec3DirNew, _t2 ) ;
                    m_vec3Dir.Normalize() ;
                }//else
            }//if
            else {
                // Arc phase: the heading turns toward the target by the ratio cubed, so it changes
                // little early on, while the pitch moves from +curve to -curve by ratio^0.8. With
                // curve 45 and ratio 0.5, ratio^0.8 is about 0.574, giving a pitch near -6.7
                // degrees (already descending) and a heading blend of 0.125.
                _t1 = Mathf.Pow( _ratioClamp, 3f ) ;
                Vector3 dir1 = vec3DirNew ; dir1.y = 0 ;
                Vector3 dir2 = m_vec3Dir ; dir2.y = 0f ;
                Vector3 dir = Vector3.Slerp( dir2, dir1, _t1 ) ;
                _t1 = Mathf.Pow( _ratioClamp, 0.8f ) ;
                Vector3 _axis = Vector3.Cross( dir, Vector3.up ) ;
                float _angle = Mathf.Lerp( m_fCurveAngle, -1f * m_fCurveAngle, _t1 ) ;
                Quaternion _quat = Quaternion.AngleAxis( _angle, _axis ) ;
                m_vec3Dir = _quat * dir ;
                m_vec3Dir.Normalize() ;
            }//else
        }//if
        else {
            if ( m_fTurnFactor >= 1 ) {
                // straight to target 
                m_vec3Dir = vec3DirNew ;
                m_vec3Dir.Normalize() ;
            }//if
            else {
                // Flat path: the blend weight starts at m_fTurnFactor and rises to 1 with the
                // ratio cubed. With factor 0.35 and ratio 0.5, the weight is 0.35 + 0.65 * 0.125,
                // about 0.43.
                _t1 = Mathf.Pow( _ratioClamp, 3f ) ;
                _t2 = Mathf.Lerp( m_fTurnFactor, 1f, _t1 ) ;
                m_vec3Dir = Vector3.Slerp( m_vec3Dir, vec3DirNew, _t2 ) ;
                m_vec3Dir.Normalize() ;
            }//else
        }//else
        if ( mAdjustFace ) {
            // don't know this class's model face whether 2D or 3D, the forward direction must be 3D
            Vector3 _end = mPosition + m_vec3Dir*10f ;
            mBulletEffectTS.LookAt( _end ) ;
        }//if
        Vector3 _oldPos = mPosition ;
        // Advances by speed times frame time. A non-finite result ends the flight at once: the
        // trajectory is cleared, leaves the active list and is released without callbacks.
        mPosition += m_vec3Dir * _fStep ;
        // if distance less and equal with attack range then hit target
        if ( float.IsNaN( mPosition.x ) ||
             float.IsNaN( mPosition.y ) ||
             float.IsNaN( mPosition.z ) || 
             float.IsInfinity( mPosition.x ) || 
             float.IsInfinity( mPosition.y ) || 
             float.IsInfinity( mPosition.z )) {
            // clear first
            Clear() ;//---- MUST : will hide hitEff, if not will hit target some times
            IzTrajectoryManager.ms_kSig.RemoveFromActiveList( this ) ;
            Release() ;
            return ;
        }//if
        // Squared horizontal step length. It is compared below with the squared horizontal
        // distance to the aim, so the arrival test needs no square root.
        float _diff = (_oldPos.x - mPosition.x)*(_oldPos.x - mPosition.x) + 
                          (_oldPos.z - mPosition.z)*(_oldPos.z - mPosition.z) ;
        if ( _bLinear ) {
            float _totalXZ = (_oldPos.x - _pos.x)*(_oldPos.x - _pos.x) + 
                              (_oldPos.z - _pos.z)*(_oldPos.z - _pos.z) ;
            // The step reaches or passes the aim horizontally. The arrow stops where it landed
            // this frame, without snapping onto the aim, and reports a hit: with no object when
            // collision detection is on, or with the target when it is off. It then deactivates
            // and fires the end callback.
            if ( _diff >= _totalXZ ) {
                _pos = mPosition ;
                mBulletEffectTS.localPosition = mPosition ;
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
        }//if
        mBulletEffectTS.localPosition = mPosition ;
        // Only the horizontal part of the step counts toward progress, matching the XZ ratio
        // above.
        m_fHasMoveDistXZ += Mathf.Sqrt(_diff) ;
    }//OnUpdate
    /// <summary>
    /// Only an active arrow reacts. Obstacle layers stop it, reported with the obstacle flag true,
    /// unless it penetrates obstructions. Otherwise only the assigned target's own collider counts,
    /// and only with detection on. The hit position is the point on the other collider's bounds
    /// closest to the effect collider's center.
    /// </summary>
    public override void OnTriggerEnter( Collider kOther ) {
        if ( m_eState != STATE.ACTIVE ) return ;        
        if ( !m_bPenetrateObstruct ) {
            int nGameObjLayer = 1 << kOther.gameObject.layer ;
            if ( (nGameObjLayer & OBSTRUCT_LAYER_MASK) != 0 ) {
                if ( m_fnHit != null ) {
                    Vector3 _center = mBulletEffect.collider.bounds.center ;
                    Vector3 _hitPos = kOther.ClosestPointOnBounds( _center ) ;
                    m_fnHit( this, kOther.gameObject, true, _hitPos, m_kHitArg, true ) ;
                }//if
                // arrive end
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

/*
 * Base for trajectories that aim at a target, selected by m_bObjectTarget: either a GameObject,
 * whose transform and collider size give a moving aim point, or a fixed point. Point targets clear
 * the flag but leave mTargetGO as it was, so subclasses test both.
 */
using UnityEngine;
public class IzNeedTargetTrajectory : IzBaseTrajectory {
    protected GameObject          mTargetGO ;
    protected Transform           mTargetTRS ;
    protected Vector3             mTargetPoint ;
    protected Vector3             mTargetPointOffset ;
    protected ColliderBound       mTargetBound ;
    // flags
    protected bool m_bObjectTarget ;
    public IzNeedTargetTrajectory() {
        mTargetPointOffset = Vector3.zero ;
        mTargetBound = new ColliderBound() ;
        m_bObjectTarget = false ;
    }//--
    public override void Reset() {
        base.Reset() ;
        m_bObjectTarget = false ;
    }//--
    public virtual void SetTarget( GameObject kGO ) {
        if ( kGO ==null ) return ;
        mTargetGO = kGO ;
        mTargetTRS = mTargetGO.transform ;
        // Without a collider, the bound keeps its earlier values.
        Collider kCld = kGO.GetComponent< Collider >() ;
        if ( kCld != null ) {
            Vector3 _extent, _center ;
            CommonUtil.GetColliderExtendAndCenter( kCld, out _center, out _extent, false ) ;
            mTargetBound.halfX = _extent.x ;
            mTargetBound.halfY = _extent.y ;
            mTargetBound.halfZ = _extent.z ;
            mTargetBound.center = _center ;
        }//if
        m_bObjectTarget = true ;
    }//SetTarget
    /// <summary>
    /// Transform position raised by half the collider height.
    /// </summary>
    public Vector3 center {
        get {
            Vector3 _center = mTargetTRS.position ;
            _center.y += mTargetBound.halfY ;
            return _center ;
        }
    }//--
    /// <summary>
    /// Aims a tenth of the half height above the bound center: transform y + center.y - halfY + 1.1
    /// * halfY. With halfY 1 and center.y 1, that is 1.1 above the transform.
    /// </summary>
    public virtual Vector3 hitPoint {
        get {
            Vector3 _center = mTargetTRS.position ;
            float _dy = mTargetBound.center.y - mTargetBound.halfY ;
            _center.y += (mTargetBound.halfY*1.1f + _dy) ;
            return _center ;
        }
    }//--
    public virtual void SetTarget( Vector3 vec3Target ) {
        mTargetPoint = vec3Target ;
        m_bObjectTarget = false ;
    }//SetTarget
    public virtual void SetTarget( float x, float y, float z ) {
        mTargetPoint.Set( x, y, z ) ;
        m_bObjectTarget = false ;
    }//SetTarget
    public virtual void SetTargetOffset( Vector3 vec3Offset ) {
        mTargetPointOffset = vec3Offset ;
    }//SetTargetOffset
    /// <summary>
    /// Drops the target references so a finished trajectory no longer holds the object.
    /// </summary>
    protected override void Clear() {
        base.Clear() ;
        mTargetGO = null ;
        mTargetTRS = null ;
    }//--
}

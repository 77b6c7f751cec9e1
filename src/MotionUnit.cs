/*
 * Base for units that walk and animate. It joins an AnimatorStateControl, which picks animation
 * states, with a MovePathControl, which moves the unit along paths and turns it. Server records
 * set position, speed and revival, and unit state changes map to animation states: idle, dead, and
 * run variants chosen from the speedup flag or the move value. Each position change checks glass
 * areas, and units other than the main role and teammates move to the "Invisible" layer while on a
 * valid glass area. Update advances the scale tween and both controllers, and OnRelease returns
 * the shadow to its pool and stops pathing.
 */
using UnityEngine;
using System.Collections.Generic;

public class MotionUnit : BaseUnit, IAnimationEventHandler
{
    public const float normalizeRadius = 0.5f;

    protected float mPlaySpeed;
    protected float mMoveSpeed;
    protected float mTurningSpeed;
    protected float mScaleTime;
    /// <summary>
    /// A negative value means no scale tween is running; BeginScale sets it to 0 to start one.
    /// </summary>
    protected float mScaleTimeTick;
    protected float mTargetScale;

    protected AnimatorStateControl mAnimatorControl;
    protected MovePathControl mMovePathControl;
    protected Transform mShadow;

    protected bool mControlBySelf;
    /// <summary>
    /// 0 means the unit is outside any glass area; OnPositionChange keeps it current.
    /// </summary>
    protected int mGlassID;
    protected float mInvisibleTimeTick;

    /// <summary>
    /// Both controllers are created once per instance and kept across Reset; the path control gets
    /// a back-reference so it can call the move callbacks.
    /// </summary>
    public MotionUnit(uint mtype):base(mtype)
    {
        mAnimatorControl = new AnimatorStateControl();
        mMovePathControl = new MovePathControl();
        mMovePathControl.agent = this;
    }

    public override void InitDataModel(Game.p_vmap_object mModel)
    {
        base.InitDataModel(mModel);
        // Non-human records cast to null and leave position and speed unchanged.
        Game.p_vmap_human mRecord = this.GetElementData<Game.p_vmap_human>();
        if (mRecord != null)
        {
            if (mRecord.pos != null)
            {
                Vector3 m_pos = new Vector3(mRecord.pos.tx, 0, mRecord.pos.tz);
                position = XPathUtil.GetHitGroundPoint(m_pos);
                angle = mRecord.pos.dir;
            }
            // Going through the property setter also pushes the speed into the path control.
            moveSpeed = mRecord.move;
        }
    }

    protected override void OnUpdateDataModel(Game.p_vmap_object oldData, Game.p_vmap_object newData)
    {
        base.OnUpdateDataModel(oldData, newData);

        Game.p_vmap_human mRecord = newData as Game.p_vmap_human;
        // A dead unit whose new record shows positive hp is revived and placed at the record's
        // position.
        if (state == UNIT_STATE.DEAD && mRecord.hp > 0)
        {
            OnRelive();
        }
        if(type == UNIT_TYPE.ROLE)
        {
            Game.p_vmap_role _oldData = oldData as Game.p_vmap_role;
            Game.p_vmap_role _newData = newData as Game.p_vmap_role;
            // The smooth flag is set only when the speedup value changed and the unit is not
            // server-driven; the base ChangeSpeedSmooth ignores it and applies the new speed at
            // once.
            if (_oldData.speedup != _newData.speedup && IsServerControlAI() == false)
            {
                ChangeSpeedSmooth(_newData.move, _oldData.move, true);
            }
            else
            {
                ChangeSpeedSmooth(_newData.move, _oldData.move, false);
            }
        }
        else
        {
            moveSpeed = mRecord.move;
        }
    }

    public override void Reset(uint uid)
    {
        base.Reset(uid);
        mGlassID = 0;
        mControlBySelf = false;
        // The property setter is used so the animator play speed is reset too.
        playSpeed = 1.0f;
        mTurningSpeed = 21f;
        mMoveSpeed = 3.5f;
        mScaleTime = 1.2f;
        // -1 leaves no scale tween running after Reset.
        mScaleTimeTick = -1f;
        mTargetScale = 1f;
        mMovePathControl.isDynamicObstacle = true;
        mAnimatorControl.OnInit();
    }

    protected virtual void OnRelive()
    {
        Game.p_vmap_human mRecord = this.GetElementData<Game.p_vmap_human>();
        if (mRecord.pos != null)
        {
            Vector3 m_pos = new Vector3(mRecord.pos.tx, 0, mRecord.pos.tz);
            position = XPathUtil.GetHitGroundPoint(m_pos);
            angle = mRecord.pos.dir;
        }
        ChangeState(UNIT_STATE.IDLE, false, true);
    }

    public AnimatorStateControl animatorControl { get { return mAnimatorControl; } }
    public MovePathControl movePathControl { get { return mMovePathControl; } }

    public int glassID { get { return mGlassID; } }

    public bool IsOnGlass()
    {
        if (mGlassID > 0 && XPathUtil.IsInvlidGlassArea(mGlassID) == false)
        {
            return true;
        }
        return false;
    }

    public bool IsGlassEffect()
    {
        if (isMainRole || IsTeamFriend())
        {
            return false;
        }
        return IsOnGlass();
    }

    public bool IsTeamFriend()
    {
        return !isMainRole && Singleton<GameScene>.Instance.mainRole != null && camp != 0 && Singleton<GameScene>.Instance.mainRole.camp == camp;
    }

    protected virtual void OnEnterGlassArea(int glassID)
    {
        mGlassID = glassID;
        OnInvisibleChange();
    }

    protected virtual void OnQuitGlassArea()
    {
        mGlassID = 0;
        OnInvisibleChange();
    }

    protected virtual void OnInvisibleChange()
    {
        if(mMainGo != null && isMainRole == false && IsTeamFriend() == false)
        {
            if (mGlassID > 0 && XPathUtil.IsInvlidGlassArea(mGlassID) == false)
            {
                SetLayer("Invisible");
            }
            else
            {
                SetLayer("Actor");
            }
        }
    }

    public float playSpeed
    {
        get { return mPlaySpeed; }
        set
        {
            mPlaySpeed = value;
            mAnimatorControl.ChangePlaySpeed(mPlaySpeed);
        }
    }

    public bool controlBySelf
    {
        get { return mControlBySelf; }
        set { mControlBySelf = value; }
    }

    public float moveSpeed
    {
        get { return mMoveSpeed; }
        set
        {
            mMoveSpeed = value;
            OnChangeMoveSpeed();
        }
    }

    protected virtual void OnChangeMoveSpeed()
    {
        mMovePathControl.moveSpeed = mMoveSpeed;
    }

    protected virtual void ChangeSpeedSmooth(float targetSpeed, float currentSpeed, bool smooth)
    {
        moveSpeed = targetSpeed;
    }

    public float turningSpeed
    {
        get { return mTurningSpeed; }
        set
        {
            mTurningSpeed = value;
            OnChangeTurningSpeed();
        }
    }

    protected virtual void OnChangeTurningSpeed()
    {
        mMovePathControl.turningSpeed = mTurningSpeed;
    }

    protected override void OnLoadedElement()
    {
        base.OnLoadedElement();

        if (mMainTS != null)
        {
            // This block runs only once a model transform exists. The current state is replayed
            // after the animator is ready, so a state set before loading still gets its animation,
            // and the layer is applied last.
            mAnimatorControl.resURL = loadResUrl;
            CreateShadow();
            mMovePathControl.OnAgentLoaded(mMainGo);
            mAnimatorControl.OnAnimatorReady(mSceneUnitInfo.animator, this);
            OnStateChange(mState, true);
            OnInvisibleChange();
        }
    }

    protected override void OnScaleChange()
    {
        base.OnScaleChange();
        // Slows movement animation for larger units. Mathf.Lerp clamps t, so scale 1 or less gives
        // 1, 1.75 gives 0.875, and 2.5 or more gives 0.75.
        mAnimatorControl.moveSpeedFactor = Mathf.Lerp(1f, 0.75f, (scale - 1f) / 1.5f);//动作过快修正值
    }

    protected virtual void CreateShadow()
    {
        // A shadow is spawned only when no RTShadowManager exists. It is spawned once and
        // re-parented on later loads, placed 0.02 above the root, and turned 90 degrees about the
        // left axis from identity.
        if (RTShadowManager.ms_kSig == null) {
            if (mShadow == null)
            {
                mShadow = PrefabPoolMgr.Spawn(AssetBundleURL.ACTOR_SHADOW, mMainTS);
                Shaders.RefreshShader(mShadow.gameObject);
                mShadow.name = AssetBundleURL.ACTOR_SHADOW;
            }
            else
            {
                mShadow.parent = mMainTS;
            }
            mShadow.localPosition = new Vector3(0f, 0.02f, 0f);
            mShadow.localScale = Vector3.one;
            mShadow.rotation = Quaternion.identity;
            mShadow.Rotate(Vector3.left, 90f);
        }
    }

    public virtual bool CanRotation()
    {
        return true;
    }

    public override void SetFaceTarget(Vector3 target, bool smooth, bool isDir = false)
    {
        // The smooth path flattens and normalizes the direction and lets the path control turn
        // toward it over time. When isDir is false, target is treated as a point and converted to
        // a direction from the current position.
        if (smooth)
        {
            Vector3 _target = target;
            if (isDir == false)
            {
                _target = target - position;
            }
            _target.y = 0;
            _target.Normalize();
            mMovePathControl.targetDirection = _target;
        }
        else
        {
            base.SetFaceTarget(target, smooth, isDir);
            // An instant facing needs the path control to drop any pending smooth turn.
            mMovePathControl.SetNoSmoothUpdateDir();
        }
    }

    public override float angle
    {
        get
        {
            return base.angle;
        }
        set
        {
            base.angle = value;
            // Any direct angle assignment also cancels a smooth turn in progress.
            mMovePathControl.SetNoSmoothUpdateDir();
        }
    }

    /// <summary>
    /// Movement by direction. Calls during a deactive state are ignored, and autoControl false
    /// means reaching the end does not switch the unit to IDLE in OnMoveEnd.
    /// </summary>
    public virtual void MoveTarget(Vector3 moveDir, bool isManual = true, bool force = false)
    {
        if (IsDeActiveState())
        {
            return;
        }
        mMovePathControl.moveSpeed = moveSpeed;
        mMovePathControl.turningSpeed = turningSpeed;
        mMovePathControl.targetDirection = moveDir;
        mMovePathControl.autoControl = false;
        mMovePathControl.isManual = isManual;
        mMovePathControl.SearchPath(3f, force);
    }

    /// <summary>
    /// Paths to a point with autoControl on, so OnMoveEnd returns the unit to IDLE when the target
    /// is reached.
    /// </summary>
    protected virtual void RunTarget(Vector3 target)
    {
        if (IsDeActiveState())
        {
            return;
        }
        mMovePathControl.moveSpeed = moveSpeed;
        mMovePathControl.turningSpeed = turningSpeed;
        mMovePathControl.autoControl = true;
        mMovePathControl.isManual = true;
        mMovePathControl.SearchPath(position, target);
    }

    /// <summary>
    /// Replays a given path; autoControl and isManual decide what OnMoveEnd and OnMoveStart change.
    /// </summary>
    public virtual void SetPath(List<Vector3> path, Vector3 dir, bool autoControl, bool isManual, bool fromAstar = false)
    {
        if (IsDeActiveState())
        {
            return;
        }
        mMovePathControl.autoControl = autoControl;
        mMovePathControl.moveSpeed = moveSpeed;
        mMovePathControl.turningSpeed = turningSpeed;
        mMovePathControl.targetDirection = dir;
        mMovePathControl.isManual = isManual;
        mMovePathControl.RunPath(path, fromAstar);
    }

    public bool IsServerControlAI()
    {
        // Roles with an id below 1000 and every pet count as server-driven; for example, a role
        // with id 999 does and one with id 1000 does not.
        return (type == UNIT_TYPE.ROLE && id < 1000) || type == UNIT_TYPE.PET;
    }

    public virtual void StopWalk()
    {
        mMovePathControl.StopPath();
        mMovePathControl.SetNoSmoothUpdateDir();
        // Switches to IDLE and fires OnMoveStopPath only if the unit was moving or still had an
        // unfinished path.
        if (state == UNIT_STATE.MOVE || mMovePathControl.TargetReached == false)
        {
            ChangeState(UNIT_STATE.IDLE, false, false);
            OnMoveStopPath();
        }
    }

    public bool HasPath()
    {
        return mMovePathControl.TargetReached == false;
    }

    protected override void OnPositionChange()
    {
        base.OnPositionChange();
        mMovePathControl.OnPositionChange();

        int _glassID = XPathUtil.GetGlassID(position);
        // Entering also triggers when moving straight from one glass area into another with a
        // different id; leaving is detected only when the new id is 0.
        if (_glassID > 0 && _glassID != mGlassID)
        {
            OnEnterGlassArea(_glassID);
        }
        else if (_glassID == 0 && glassID != 0)
        {
            OnQuitGlassArea();
        }

        if (isMainRole)
        {
            // The main role publishes its current glass id into XPathUtil.
            XPathUtil.mainRoleGlassID = _glassID;
        }
    }

    public virtual void OnMoveStopPath()
    {
    }

    public virtual void OnMoveEnd()
    {   
        // Only paths started with autoControl, such as those from RunTarget, return to IDLE here.
        if(mMovePathControl.autoControl)
        {
            ChangeState(UNIT_STATE.IDLE, false, true);
        }
    }

    public virtual void OnMoveStart()
    {
        // Only manually driven movement switches the state to MOVE.
        if (movePathControl.isManual)
        {
            ChangeState(UNIT_STATE.MOVE, false, true);
        }
    }

    public virtual void OnMovePathNode(Vector3 node)
    {
        
    }

    public virtual void SetAnimatorState(int animstate)
    {
        // A dead unit accepts only state 30, the death animation used by OnStateChange; other
        // requests are dropped.
        if(state == UNIT_STATE.DEAD && animstate != 30)
        {
            return;
        }
        // Clears any queued states so the new trigger is not followed by older queued ones.
        mAnimatorControl.CleanAnimStateQueue();
        mAnimatorControl.SetAnimatorState(animstate, mPlaySpeed, AnimatorParamter.Trigger);
    }

    public virtual void SetAnimatorStateQueued(List<AnimationStateQueueInfo> animStateQueuedInfoList)
    {
        if (IsDeActiveState())
        {
            return;
        }
        mAnimatorControl.SetStateQueued(animStateQueuedInfoList);
    }

    public virtual void SetAnimatorStateQueued(List<int> animStateQueueList)
    {
        if (IsDeActiveState())
        {
            return;
        }
        mAnimatorControl.SetStateQueued(animStateQueueList);
    }

    protected override void OnStateChange(UNIT_STATE _currentState, bool playAnim = true)
    {
        base.OnStateChange(_currentState, playAnim);
        if (playAnim)
        {
            if (mState == UNIT_STATE.IDLE)
            {
                SetAnimatorState(1);
                return;
            }
            else if (mState == UNIT_STATE.DEAD)
            {
                // Without an animator no death animation can end, so OnAnimEnd is called directly
                // and the dead unit is released at once.
                if(mAnimatorControl.animator == null)
                {
                    OnAnimEnd(30);
                }
                else
                {
                    SetAnimatorState(30);
                }
                return;
            }
            else if(mState == UNIT_STATE.MOVE)
            {
                CheckPlayRunAnimation();
            }
        }
        else
        {
            // When no animation should play, an idle unit is still put back to its ready pose.
            if (mState == UNIT_STATE.IDLE)
            {
                mAnimatorControl.ToReady();
            }
        }
    }

    protected virtual void CheckPlayRunAnimation()
    {
        // While in animator state 33, the run animation is set only for server-driven units or
        // manual movement; otherwise it is set unless state 36 or 34 is active.
        if (mAnimatorControl.IsInState(33))
        {
            if (IsServerControlAI())
            {
                SetRunAnimationBySpeed();
            }
            else if(mMovePathControl.isManual)
            {
                SetRunAnimationBySpeed();
            }
        }
        else if(IsOverrideRunAnimationState() == false)
        {
            SetRunAnimationBySpeed();
        }
    }

    protected virtual void SetRunAnimationBySpeed()
    {
        Game.p_vmap_role mRecord = this.GetElementData<Game.p_vmap_role>();
        if (mRecord != null)
        {
            // Speedup 0 picks from the move value, 1 and 2 pick fixed states, and any other value
            // leaves the animation unchanged.
            if (mRecord.speedup == 0)
            {
                SetAnimatorState(GetNormalStateBuffMoveAnimation());
            }
            else if (mRecord.speedup == 1)
            {
                SetAnimatorState(9991);
            }
            else if (mRecord.speedup == 2)
            {
                SetAnimatorState(9992);
            }
        }
        else
        {
            // Units whose record is not a role always use the move-value choice.
            SetAnimatorState(GetNormalStateBuffMoveAnimation());
        }
    }

    protected virtual int GetNormalStateBuffMoveAnimation()
    {
        Game.p_vmap_human m_record = this.GetElementData<Game.p_vmap_human>();
        // This reads the record's move value, not the current moveSpeed; for example, a move of
        // 3.0 gives 9991 and 2.9 gives 9990.
        if(m_record.move > 2.9f)
        {
            return 9991;
        }
        return 9990;
    }

    public virtual void BeginScale(float _scale)
    {
        mScaleTimeTick = 0f;
        mTargetScale = _scale;
    }

    protected override void Update(float dt)
    {
        base.Update(dt);
      
        // The scale tween runs before the controllers, so this frame's scale is in place when they
        // update.
        UpdateScale(dt);
        mAnimatorControl.Update(dt);
        mMovePathControl.Update(dt);

        // Re-checked every frame, so a moving unit whose animator has left the run states gets a
        // run animation again.
        if(state == UNIT_STATE.MOVE && mAnimatorControl.IsRun() == false)
        {
            CheckPlayRunAnimation();
        }

        // This polls for glass areas that change validity while the unit stands still, and
        // reapplies the layer when the current layer no longer matches.
        if (mGlassID > 0
            && mMainGo != null
            && isMainRole == false)
        {
            if (XPathUtil.IsInvlidGlassArea(mGlassID) && mMainGo.layer == LayerMask.NameToLayer("Invisible"))
            {
                OnInvisibleChange();
            }
            else if(XPathUtil.IsInvlidGlassArea(mGlassID) == false && mMainGo.layer == LayerMask.NameToLayer("Actor"))
            {
                OnInvisibleChange();
            }
        }
    }

    protected virtual bool IsOverrideRunAnimationState()
    {
        if (mAnimatorControl.IsInState(36))
        {
            return true;
        }
        else if (mAnimatorControl.IsInState(34))
        {
            return true;
        }
        return false;
    }

    protected virtual bool UpdateScale(float dt)
    {
        // Each frame lerps from the current scale with t = tick / mScaleTime; with mScaleTime 1.2,
        // t reaches 0.5 at 0.6 seconds. The last frame clamps t to 1 so the scale lands exactly on
        // the target, and the method returns true while a tween is running.
        if (mScaleTimeTick >= 0f)
        {
            mScaleTimeTick += dt;
            bool _fine = false;
            if (mScaleTimeTick > mScaleTime)
            {
                mScaleTimeTick = mScaleTime;
                _fine = true;
            }
            scale = Mathf.Lerp(scale, mTargetScale, mScaleTimeTick / mScaleTime);
            if (_fine)
            {
                mScaleTimeTick = -1f;
            }
            return true;
        }
        return false;
    }

    public virtual void OnAnimBegin()
    {

    }

    public virtual void OnAnimationKeyEvent(string args)
    {
    }

    public virtual void OnAnimStateChange(int newState, int oldState)
    {
    }

    public virtual bool isMainRole
    {
        get { return false; }
    }

    public virtual void OnAnimEnd(int animState)
    {
        // Once an animation ends and the unit counts as dead, it is released into the cache.
        if (IsDeadRemoved())
        {
            Release(true);
        }
    }

    protected virtual bool IsDeadRemoved()
    {
        return state == UNIT_STATE.DEAD;
    }

    protected override void ReleaseModel()
    {
        // The animator control is reset before the base class releases the model it refers to.
        mAnimatorControl.ResetAnimator();
        base.ReleaseModel();
    }

    protected override void OnRelease(bool cache = true)
    {
        base.OnRelease(cache);
        mMovePathControl.StopPath();
        mMovePathControl.SetNoSmoothUpdateDir();

        // The path obstacle is disabled so the released unit no longer blocks others.
        mMovePathControl.EnableObstacle(false);
        if (mShadow != null)
        {
            PrefabPoolMgr.Despawn(mShadow, AssetBundleURL.ACTOR_SHADOW);
            mShadow = null;
        }

        // When the unit is not cached, the animator control is destroyed and cleared, since this
        // instance will not be reset again.
        if (cache == false)
        {
            mAnimatorControl.Destroy();
            mAnimatorControl = null;
        }
    }
}

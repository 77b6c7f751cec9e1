/*
 * Gives a moving scene unit its combat layer: the active skill, a dictionary of buffs,
 * taunt-driven movement, short forced motions, HUD health bars and damage numbers, material
 * flicker and alpha, and cleanup on death and release. Server snapshots arrive through
 * InitDataModel and OnUpdateDataModel, which set camp, buffs, HP bars, path and death. The buff
 * dictionary and mCurrentSkill are shared state that the movement, rotation, attack and speed
 * checks read. Each frame Update drives the motion controller, material updates, taunt logic, buff
 * animation replay and the timer that releases dead non-main units. OnDead and OnRelease end
 * motion, cancel the skill and remove buffs before the base cleanup runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatUnit : MotionUnit
{
    /// <summary>
    /// Turning speed given to the path controller whenever IsServerControlAI() is true, in place of
    /// the skill's or the unit's own turning speed (see SetPath and SetPathBySkill).
    /// </summary>
    public const float AI_TURNSPEED = 100;

    /// <summary>
    /// Created on the first BeginMotion call and null until then, which is why Update, EndMotion
    /// and IsMotion all test it for null.
    /// </summary>
    protected MotionControl mMotionControl;
    protected BaseHUDText mHUDText = null;
    /// <summary>
    /// Set by UseSkill and cleared by OnSkillEnd, CancelSkill, ClearCurrentSkill and OnRelease;
    /// CanMove, CanRotation, CanSpeedUp and the speed overrides all read it.
    /// </summary>
    protected Skill mCurrentSkill; //当前技能
    protected int mDefaultSkillID;
    /// <summary>
    /// Keyed by buff id, so a second buff with an id already present refreshes the existing entry
    /// instead of adding a new one (see AddBuff).
    /// </summary>
    protected Dictionary<int, Buff> mBuffs; //附加到当前角色的Buff效果
    /// <summary>
    /// Only OnTaunt assigns it, and only for buffs whose config reports IsTauntBuff; OnTauntRemove
    /// clears it only when that same instance is removed.
    /// </summary>
    protected Buff mTauntBuff = null; //嘲讽BUFF

    /// <summary>
    /// Caster position that the last taunt move was aimed at; a new move is only issued once the
    /// caster's position differs from it.
    /// </summary>
    protected Vector3 mTauntTargetPosition;
    /// <summary>
    /// Seconds since the last taunt move; OnTaunt starts it at mTanutTime so the first update can
    /// act at once.
    /// </summary>
    protected float mTauntTimeTick = 0;
    /// <summary>
    /// Minimum gap between taunt move commands, so RunTarget fires at most about once every 0.2
    /// seconds.
    /// </summary>
    protected float mTanutTime = 0.2f;

    /// <summary>
    /// Raised by RemoveBuff when a buff with an animation leaves while another animated buff
    /// remains; Update replays the buff animation once the animator is in ATTACK_1, then lowers it.
    /// </summary>
    protected bool checkBuffAnimation = false;
    /// <summary>
    /// Handle returned by BeginUpdateProperty, kept so that EndFlicker can stop the running
    /// flicker; OnFlickEnd sets it back to null.
    /// </summary>
    protected MaterialUpdateMgr.MaterialProperties mFlickMaterialProperties = null;
    protected MaterialUpdateMgr materialUpdateMgr;
    /// <summary>
    /// True while a flicker runs, so BeginFlicker will not start a second one; the intensity and
    /// time below are passed to both duration arguments of the property update.
    /// </summary>
    protected bool mflicker = false;
    protected float mIntensityFlicker = 8.0f;
    protected float mFlickerTime = 0.35f;

    /// <summary>
    /// Countdown in seconds to Release after death; OnDead sets it to 4 only for non-main units,
    /// and a value of 0 means no timed release.
    /// </summary>
    protected float mDeadTimeTick = 0;

    protected bool mProxyServerControlUnit = false; //是否代理服务器端操作的角色
    /// <summary>
    /// CreateHUDText is virtual and runs here before any subclass constructor body and before
    /// mBuffs exists, so an override may not rely on subclass constructor state or on the buff
    /// dictionary.
    /// </summary>
    public CombatUnit( uint mtype) : base(mtype){
        CreateHUDText();
        mBuffs = new Dictionary<int, Buff>();
        materialUpdateMgr = new MaterialUpdateMgr();
    }

    /// <summary>
    /// Prepares the unit for a new uid. Buffs are not cleared here; _alpha goes back to 1 but is
    /// only pushed to the materials later, when SetAlpha is called from OnLoadedElement.
    /// </summary>
    public override void Reset(uint uid)
    {
        base.Reset(uid);
        checkBuffAnimation = false;
        mProxyServerControlUnit = false;
        mDefaultSkillID = 0;
        _alpha = 1f;
        if (mHUDText != null)
        {
            mHUDText.Reset();
        }
    }

    /// <summary>
    /// Applies a full server snapshot: camp, whether the local player controls this unit, buffs, HP
    /// bar, current path, and a forced death if the server reports no HP.
    /// </summary>
    public override void InitDataModel(Game.p_vmap_object mModel)
    {
        base.InitDataModel(mModel);
        Game.p_vmap_human player = mModel as Game.p_vmap_human;
        this.camp = player.camp;
        // controlBySelf is only ever set to true here; this method does not clear it for other
        // ids.
        if (player.id == Singleton<Global>.Instance.role.id)
        {
            this.controlBySelf = true; //如果是自己
        }

        // If the client still holds buffs but the snapshot lists none, all of them are dropped. If
        // the snapshot lists some, buffs missing from it stay, and listed ids already present are
        // only refreshed by AddBuff.
        if (mBuffs.Count > 0 && player.buffs.Count == 0)
        {
            RemoveBuffs(); //清空buff，buff可能被移除了
            GLogger.LogError("Buff Error添加了不可释放技能的BUFF");
        }

        for (int i = 0; i < player.buffs.Count; i++)
        {
            AddBuff(player.buffs[i]);
        }

        //HUD血条处理
        //用户状态比如复活，HP会发生做闭环，这里从新设置血条
        if (mHUDText != null)
        {
            // The cast expects the HUD to be a RoleHUDText. CheckMainRole gets true only when the
            // unit is of type ROLE and its id is the local player's.
            RoleHUDText roleText = mHUDText as RoleHUDText;
            roleText.SetHP(player.hp, player.max_hp, false);
            roleText.CheckMainRole((type == (uint)UNIT_TYPE.ROLE) && (id == Singleton<Global>.Instance.role.id));
        }

        //设置客户端不受操作的Unit的方向数据
        if (player.path.Count > 0)
        {
            // The facing direction is the first waypoint minus the current position, flattened and
            // normalised. Example: position (0,1,0) and path[0] (3,5,4) give (3,0,4), which
            // becomes (0.6,0,0.8). Server AI units get autoChangeIdle = true.
            List<Vector3> path = BaseController<SceneController>.Instance.GetPathList(player.path);
            Vector3 dir = path[0] - position;
            dir.y = 0;
            dir.Normalize();
            SetPath(path, dir, IsServerControlAI(), true);
        }

        //休正如果服务器端拒绝了而客户端还维持着活着的假象。
        if (player.hp <= 0 && state != UNIT_STATE.DEAD) {
            OnDead();
        }
    }

    /// <summary>
    /// Incremental update: rebuilds the weapon control, refreshes camp and the HP bar, and turns
    /// obstacle avoidance back on, which OnDead and ReleaseModel turn off.
    /// </summary>
    override protected void OnUpdateDataModel(Game.p_vmap_object oldData, Game.p_vmap_object newData)
    {
        base.OnUpdateDataModel(oldData, newData);
        CreateWeaponControl();
        RoleHUDText roleText = mHUDText as RoleHUDText;
        Game.p_vmap_human player = newData as Game.p_vmap_human;
        this.camp = player.camp;
        //HUD血条处理
        if (roleText != null)
        {
            roleText.SetHP(player.hp,player.max_hp);
        }

        mMovePathControl.EnableObstacle(true);
    }

    /// <summary>
    /// Hook with no body here; subclasses that need a HUD assign mHUDText in it.
    /// </summary>
    protected virtual void CreateHUDText()
    {
    }

    /// <summary>
    /// Does nothing when the unit has no HUD; otherwise the HUD is assumed to be a RoleHUDText.
    /// </summary>
    public virtual void SetHUDShield(double value)
    {
        if(mHUDText != null)
        {
            RoleHUDText roleText = mHUDText as RoleHUDText;
            roleText.SetShield(value);
        }
    }

    /// <summary>
    /// Dead or released units ignore the call. Only self-controlled units go through SkillReady
    /// (AP, target, facing); server-driven units start the skill without those checks. The previous
    /// skill is dropped through ClearCurrentSkill, not cancelled. Skills with keep_walk neither
    /// stop walking nor enter ATTACK; a missing config counts as a skill without keep_walk.
    /// </summary>
    public virtual void UseSkill(int skillID, bool internalCall = false, ushort matchID = 0, float storeageCapacityPercent = 1f)
    {
        if (mState == UNIT_STATE.DEAD || mState == UNIT_STATE.RELEASE)
        {
            return;
        }
       
        if (controlBySelf)
        {
            // Only the readiness result and SkillReady's facing change are used here; the chosen
            // target is not passed on.
            object target;
            if (!SkillReady(skillID, out target))
            {
                return;
            }
        }

        ClearCurrentSkill();

        ConfigSkillData skillData = Singleton<SceneConfigMgr>.Instance.GetSkillConfig(skillID);
        if(skillData == null || !skillData.keep_walk)
        {
            StopWalk();
        }
        

        mCurrentSkill = Singleton<SkillManager>.Instance.RegisterSkill(skillID);
        mCurrentSkill.serverMatchID = matchID;
        mCurrentSkill.storeageCapacityPercent = storeageCapacityPercent;
        // The unit's own OnSkillBegin hook runs before the skill's OnSkillBegin, so subclasses see
        // the new skill before it starts acting.
        OnSkillBegin(mCurrentSkill);
        mCurrentSkill.OnSkillBegin(this);
        
        if(skillData == null || !skillData.keep_walk)
        {
            ChangeState(UNIT_STATE.ATTACK, false, true);
        }
    }

    /// <summary>
    /// Registers and starts a skill without touching mCurrentSkill, the unit state or walking, so
    /// it runs alongside whatever active skill is in progress.
    /// </summary>
    public virtual void UsePassiveSkill(int skillID, ushort matchID = 0)
    {
        if (mState == UNIT_STATE.DEAD || mState == UNIT_STATE.RELEASE)
        {
            return;
        }
        Skill skill = Singleton<SkillManager>.Instance.RegisterSkill(skillID);
        skill.serverMatchID = matchID;
        skill.OnSkillBegin(this);
    }

    /// <summary>
    /// When this unit has a glass id above 0, the first hit MotionUnit with a different glassID
    /// makes XPathUtil.SetGlassInvlid run once for mGlassID, and the loop stops; targets that are
    /// not MotionUnits are skipped.
    /// </summary>
    public virtual void OnDemageTargets(List<BaseUnit> targets)
    {
        if(mGlassID > 0)
        {
            for (int i = 0; i < targets.Count; i++)
            {
                MotionUnit mu = targets[i] as MotionUnit;
                if(mu != null)
                {
                    if(mu.glassID != mGlassID)
                    {
                        XPathUtil.SetGlassInvlid(mGlassID);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Alpha becomes 0.2 while mGlassID is above 0 and 1 otherwise. The change then goes on to the
    /// current skill and every buff, the HUD of non-main units is hidden or shown again, and the
    /// shadow caster is updated.
    /// </summary>
    protected override void OnInvisibleChange()
    {
        base.OnInvisibleChange();
        if(mGlassID >0)
        {
            SetAlpha(0.2f);
        }else
        {
            SetAlpha(1f);
        }
        if (mCurrentSkill != null)
        {
            mCurrentSkill.OnInvisibleChange();
        }

        Dictionary<int, Buff>.Enumerator iter = mBuffs.GetEnumerator();
        while (iter.MoveNext())
        {
            iter.Current.Value.OnInvisibleChange();
        }

        // The main role's HUD is never hidden or re-shown here; other units lose their HUD while
        // IsOnGlass is true and get it back, repositioned, when it is false.
        if(IsOnGlass())
        {
            if(!isMainRole){
                mHUDText.Hide();
            }
        }
        else
        {
            if(!isMainRole)
            {
                mHUDText.ReShow();
                SetHUDPosition();
            }
        }

        AddRealTimeShadow();
    }

    /// <summary>
    /// Despite its name, this either removes or adds the box collider as a shadow caster, depending
    /// on IsOnGlass; the main role and units without a collider are left alone.
    /// </summary>
    protected virtual void AddRealTimeShadow()
    {
        if (!isMainRole && mBoxCollider != null)
        {
            if (IsOnGlass())
            {
                if (RTShadowManager.ms_kSig != null)
                {
                    RTShadowManager.ms_kSig.RemoveCaster(mBoxCollider);
                }
            }
            else
            {
                if (RTShadowManager.ms_kSig != null)
                {
                    RTShadowManager.ms_kSig.AddCaster(mBoxCollider);
                }
            }
        }
    }

    /// <summary>
    /// Called for every buff AddBuff creates, but only taunt buffs take effect. Setting the tick to
    /// mTanutTime and the target to zero lets the next OnTauntUpdate issue a move at once, unless
    /// the caster stands exactly at the origin.
    /// </summary>
    public virtual void OnTaunt(Buff buff)
    {
        if (buff != null && buff.configBuff != null && buff.configBuff.IsTauntBuff())
        {
            mTauntBuff = buff;
            mTauntTimeTick = mTanutTime;
            mTauntTargetPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Compares instances, so removing any other buff leaves the taunt in place.
    /// </summary>
    public virtual void OnTauntRemove(Buff buff)
    {
        if (buff == mTauntBuff)
        {
            mTauntBuff = null;
        }
    }

    /// <summary>
    /// Runs only for the main role with a default skill, a READY taunt buff and a live caster.
    /// Distance splits into three zones. Example: radius 0.5, caster radius 1 and skill distance 3
    /// give minDis 1.5. At distance 4 the unit runs toward the caster, at 1 it backs off to 1.5,
    /// and at 2 it faces the caster and uses the default skill.
    /// </summary>
    public virtual void OnTauntUpdate(float dt)
    {
        if (mTauntBuff != null && mTauntBuff.state == BuffState.READY && mDefaultSkillID != 0 && isMainRole)
        {
            if (mTauntBuff.caster != null && !mTauntBuff.caster.IsDeActiveState())
            {
                ConfigSkillData skillData = Singleton<SceneConfigMgr>.Instance.GetSkillConfig(mDefaultSkillID);
                if (skillData != null)
                {
                    float tauntDistance = (float)skillData.distance;
                    float minDis = radius + mTauntBuff.caster.radius;
                    float dist = SkillUtils.Dist(position, mTauntBuff.caster.position);

                    // The tick grows every frame while the taunt is active, even in frames that
                    // issue no move, so the 0.2-second gate counts real time since the last
                    // command.
                    mTauntTimeTick += dt;

                    if (dist > tauntDistance)
                    {
                        // Out of range: the unit re-paths only when it is not attacking, the
                        // caster has moved since the last command and the interval has passed;
                        // otherwise it keeps its current path.
                        if (state != UNIT_STATE.ATTACK && mTauntTargetPosition != mTauntBuff.caster.position && mTauntTimeTick >= mTanutTime)
                        {
                            mTauntTargetPosition = mTauntBuff.caster.position;
                            mTauntTimeTick = 0;
                            RunTarget(mTauntBuff.caster.position);
                        }
                    }
                    else if (dist < minDis)
                    {
                        // Too close. If the caster has not moved or the interval has not passed,
                        // the else branch attacks at once. If those hold but the unit is already
                        // attacking, nothing happens this frame.
                        if (mTauntTargetPosition != mTauntBuff.caster.position && mTauntTimeTick >= mTanutTime)
                        {

                            if (state != UNIT_STATE.ATTACK)
                            {
                                mTauntTargetPosition = mTauntBuff.caster.position;
                                mTauntTimeTick = 0;

                                // The retreat point lies along the flattened line from caster to
                                // unit, at minDis from the caster. Example: unit at (1,0,0),
                                // caster at (0,0,0) and minDis 1.5 give (1.5,0,0).
                                Vector3 networkPosOffset = position - mTauntBuff.caster.position;
                                networkPosOffset.y = 0;
                                networkPosOffset.Normalize();
                                Vector3 targetPosition = mTauntBuff.caster.position + (networkPosOffset * minDis);
                                RunTarget(targetPosition);
                            }
                        }
                        else
                        {
                            // ForceFaceTarget skips CanRotation, so a taunted unit turns to the
                            // caster even when its buffs or skill forbid rotation.
                            ForceFaceTarget(mTauntBuff.caster.position, false);
                            UseSkill(mDefaultSkillID, true);
                        }
                    }
                    else
                    {
                        ForceFaceTarget(mTauntBuff.caster.position, false);
                        UseSkill(mDefaultSkillID, true);
                    }
                }
            }
        }
    }
   
    protected virtual void OnSkillBegin(Skill mSkill)
    {
    }

    /// <summary>
    /// Units not controlled by the local player always pass with a null target. For the local
    /// player: the AP check applies only when the skill costs AP. TARGET and TARGET_POINT skills
    /// need a foe found with unlimited circular range and fail without one. SELF_PERSONAL skills
    /// target the unit itself. Other cast types pass with no target and no facing change.
    /// </summary>
    protected virtual bool SkillReady(int skillId, out object target)
    {
        target = null;
        ConfigSkillData skillData = Singleton<SceneConfigMgr>.Instance.GetSkillConfig(skillId);
        if (controlBySelf)//主控角色
        {
            if (skillData.ap > 0)
            {
                if (this.GetElementData<Game.p_vmap_human>().ap < skillData.ap)
                {
                    return false;
                }
            }
            Skill rawSkill = Singleton<SkillManager>.Instance.GetRawSkill(skillId);
            if (rawSkill.spellType == SkillCastType.TARGET || rawSkill.spellType == SkillCastType.TARGET_POINT)
            {
                BaseUnit firstTarget = UnitManager.ms_kSig.FindUnit(this, position, forward, SkillRangeType.CIRCLE, (int)SkillTargetType.Target_Foe, float.MaxValue, 0, 0, 0, null);
                if (rawSkill.spellType == SkillCastType.TARGET)
                {
                    target = firstTarget;
                }
                else if (firstTarget != null)
                {
                    target = firstTarget.position;
                }

                // target is an object, so a boxed Vector3 for TARGET_POINT is never null here;
                // only a missing foe makes this fail.
                if (target == null)
                {
                    return false;
                }
            }
            else if (rawSkill.spellType == SkillCastType.SELF_PERSONAL)
            {
                target = this;
            }
            // Facing goes through SetFaceTarget without smoothing, so it still obeys CanRotation.
            if (target != null)
            {
                if (target is Vector3)
                {
                    SetFaceTarget((Vector3)target, false);
                }
                else
                {
                    if (target is BaseUnit)
                    {
                        SetFaceTarget(((BaseUnit)target).position, false);
                    }
                }
            }
        }
        return true;
    }

    public Skill currentSkill
    {
        get
        {
            return mCurrentSkill;
        }
    }

    /// <summary>
    /// The condition reads as (skill exists and is cancellable) or force. With force and no current
    /// skill, the path still stops and the state still becomes IDLE. A cancel request goes to the
    /// server only for self-controlled units when cast is true.
    /// </summary>
    public virtual void CancelSkill(bool cast, bool force)
    {
        if (mCurrentSkill != null && mCurrentSkill.isCanCancelSkill || force)
        {
            if (mCurrentSkill != null)
            {
                if (controlBySelf)
                {
                    if (cast)
                    {
                        BaseController<FightController>.Instance.RequestCancelSkill(mCurrentSkill.id, this);
                    }                   
                }
                mCurrentSkill.CancelSkill();
                mCurrentSkill = null;
            }
            mMovePathControl.StopPath();
            ChangeState(UNIT_STATE.IDLE, false, true);
        }
    }

    /// <summary>
    /// Unlike CancelSkill, this leaves mCurrentSkill set and the state unchanged; OnSkillEnd clears
    /// them when it is called with this same skill.
    /// </summary>
    public virtual void EndSkill(bool cast)
    {
        if(mCurrentSkill != null)
        {
            if(controlBySelf)
            {
                if(cast)
                {
                    BaseController<FightController>.Instance.RequestEndSkill(mCurrentSkill.id, this);
                }
            }
            mMovePathControl.StopPath();
            mCurrentSkill.EndSkill();
        }
    }

    //动作结束回调
    public virtual void OnSkillEnd(Skill skill)
    {
        // Callbacks from a skill that was already replaced are ignored. The unit returns to IDLE
        // only if it is still ATTACK, which keep_walk skills never enter, and playSpeed goes back
        // to 1.
        if (mCurrentSkill == skill)
        {
            mCurrentSkill = null;
            if (state == UNIT_STATE.ATTACK)
            {
                ChangeState(UNIT_STATE.IDLE, false, false);
                playSpeed = 1f;
            }
        }
    }

    //检测buff是否可以移动
    public bool CheckBuffCanMove()
    {
        // One buff that forbids movement is enough to block it; with no buffs the answer is true.
        // CheckBuffCanUseSkill and CheckBuffCanRotation follow the same rule.
        Dictionary<int, Buff>.Enumerator iter = mBuffs.GetEnumerator();
        while (iter.MoveNext())
        {
            if (!iter.Current.Value.isCanMove)
            {
                return false;
            }
        }
        return true;
    }

    //检测buff是否可以使用技能
    public bool CheckBuffCanUseSkill()
    {
        Dictionary<int, Buff>.Enumerator iter = mBuffs.GetEnumerator();
        while (iter.MoveNext())
        {
            if (!iter.Current.Value.isCanUseSkill)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 返回需要改变平常技能的id. 如果没有则为0；
    /// </summary>
    public int GetBuffChangeNormalSkillID() {
        // Returns the first positive changeNormalSkillID in the dictionary's enumeration order,
        // which with several such buffs is not ordered by buff id.
        Dictionary<int, Buff>.Enumerator iter = mBuffs.GetEnumerator();
        int skillId = 0;
        while (iter.MoveNext()) {
            skillId = iter.Current.Value.changeNormalSkillID;
            if (skillId > 0) { return skillId; }
        }
        return skillId;
    }

    //检测buff是否可以转身
    public bool CheckBuffCanRotation()
    {
        Dictionary<int, Buff>.Enumerator iter = mBuffs.GetEnumerator();
        while (iter.MoveNext())
        {
            if (!iter.Current.Value.isRotation)
            {
                return false;
            }
        }
        return true;
    }

    //检测锁定动画
    public bool CheckBuffLockAnimator()
    {
        // The opposite rule from the checks above: one buff that locks the animator is enough for
        // true.
        Dictionary<int, Buff>.Enumerator iter = mBuffs.GetEnumerator();
        while (iter.MoveNext())
        {
            if (iter.Current.Value.isLockAnimator)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Passes the id of another buff to every buff currently held; OnRemoveOtherBuff below does the
    /// same for removals.
    /// </summary>
    public void OnAddOtherBuff(int buffID) {
        Dictionary<int, Buff>.Enumerator iter = mBuffs.GetEnumerator();
        while (iter.MoveNext())
        {
            iter.Current.Value.OnAddOtherBuff(buffID);
        }
    }

    public void OnRemoveOtherBuff(int buffID) {
        Dictionary<int, Buff>.Enumerator iter = mBuffs.GetEnumerator();
        while (iter.MoveNext())
        {
            iter.Current.Value.OnRemoveOtherBuff(buffID);
        }
    }

    //检测buff是否有动作
    public bool CheckBuffHasAnimation()
    {
        Dictionary<int, Buff>.Enumerator iter = mBuffs.GetEnumerator();
        while (iter.MoveNext())
        {
            if (iter.Current.Value.HasAnimation())
            {
                return true;
            }
        }
        return false;
    }

    protected void RePlayBuffAnimation()
    {
        Dictionary<int, Buff>.Enumerator iter = mBuffs.GetEnumerator();
        // Picks the largest animation state value among all buffs; -1 means no buff gave one, so
        // the animator is left as it is. Example: buffs reporting 3 and 7 set state 7.
        int targetState = -1;
       
        while (iter.MoveNext())
        {
            int state = iter.Current.Value.GetAnimationStateName();
            if (state > targetState)
            {
                targetState = iter.Current.Value.GetAnimationStateName();
            }
        }
        if (targetState != -1)
        {
            SetAnimatorState(targetState);
        }
    }

    /// <summary>
    /// 以防buffid相同.怪物多个光环引起buff被覆盖
    /// </summary>
    public virtual bool AddBuff(int buffid, Game.p_buff buffData, bool tempBuff = false){
        // A repeated id only refreshes server data and, for the main role, re-sends the
        // normal-skill change. OnBegin and OnTaunt do not run again, and the method returns false.
        // True is returned only when a new buff is created.
        if (mBuffs.ContainsKey(buffid))
        {
            Buff cur = mBuffs[buffid];
            cur.SetBuffServerData(buffData);
            if (isMainRole && cur.changeNormalSkillID > 0) {
                GameDispatcher.Dispatch<Buff>("BUFF_CHANGE_NORMAL_SKILL", cur);
            }
            return false;
        }

        Buff buff = Singleton<BuffManager>.Instance.RegisterBuff(buffid);
        if (buff != null)
        {
            mBuffs.Add(buffid, buff);
            buff.tempBuff = tempBuff;
            // configBuff must be set before OnTaunt, because OnTaunt reads IsTauntBuff from it.
            buff.configBuff = Singleton<BuffManager>.Instance.GetBuffConfig(buff.id);
            buff.OnBegin(this, buffData);
            OnTaunt(buff);
            // The animator lock is only switched on here and only switched off in RemoveBuff and
            // RemoveBuffs, once no remaining buff asks for it.
            if (CheckBuffLockAnimator())
            {
                mAnimatorControl.lockAnimator = true;
            }

            if (isMainRole)
            {
                GameDispatcher.Dispatch("MAINROLE_BUFF_LIST_CHANGE");

                if (buff.changeNormalSkillID > 0) {
                    GameDispatcher.Dispatch<Buff>("BUFF_CHANGE_NORMAL_SKILL", buff);
                }
            }
            return true;
        }
        return false;
    }

    public virtual bool AddBuff(Game.p_buff buffData)
    {
        // Uses the id from the server data, cast to int, and never marks the buff as temporary.
        return AddBuff((int)buffData.id, buffData, false);
    }

    public virtual bool HasBuff(int buffID)
    {
        return mBuffs.ContainsKey(buffID);
    }

    /// <summary>
    /// An unknown id does nothing. OnRemoved runs before the entry is removed. The lock is
    /// re-evaluated afterwards, so it is released only when no remaining buff locks. A buff
    /// animation replay is requested if the removed buff had an animation and another buff still
    /// has one.
    /// </summary>
    public virtual void RemoveBuff(int buffID, bool forceRemoveBuff = false)
    {
        Buff buff;
        mBuffs.TryGetValue(buffID, out buff);
        if (buff != null)
        {
            buff.OnRemoved(forceRemoveBuff);

            OnTauntRemove(buff);
            mBuffs.Remove(buffID);

            if (isMainRole)
            {
                GameDispatcher.Dispatch("MAINROLE_BUFF_LIST_CHANGE");
            }
            if (!CheckBuffLockAnimator())
            {
                mAnimatorControl.lockAnimator = false;
            }
            if (buff.HasAnimation() && CheckBuffHasAnimation())
            {
                checkBuffAnimation = true;
            }
        }
    }

    /// <summary>
    /// Entries are removed with a single Clear after the loop, because changing a Dictionary while
    /// enumerating it would make MoveNext throw. Every buff gets OnRemoved(true) first, and the
    /// main role's buff list event fires even when there were no buffs.
    /// </summary>
    public virtual void RemoveBuffs()
    {
        Dictionary<int, Buff>.Enumerator iter = mBuffs.GetEnumerator();
        while (iter.MoveNext())
        {
            KeyValuePair<int, Buff> keyValue = iter.Current;
            keyValue.Value.OnRemoved(true);
            OnTauntRemove(iter.Current.Value);
        }
        mBuffs.Clear();

        if (mAnimatorControl.lockAnimator)
        {
            mAnimatorControl.lockAnimator = false;
        }
        checkBuffAnimation = false;

        if (isMainRole)
        {
            GameDispatcher.Dispatch("MAINROLE_BUFF_LIST_CHANGE");
        }
    }
        
    /// <summary>
    /// Falls back to the main transform when no scene info is loaded; a bone that is not found can
    /// still come back as null, which the hit-point helpers handle.
    /// </summary>
    public virtual Transform GetBoneNode(string nodeName)
    {
        if (mSceneUnitInfo != null)
        {
            return mSceneUnitInfo.GetBoneNode(nodeName);
        }
        return mMainTS;
    }

    /// <summary>
    /// Any active motion is ended before the controller is reset and configured again, so only one
    /// motion runs at a time and the new callbacks replace the old ones.
    /// </summary>
    public void BeginMotion(float speed, float endSpeed, float moveTime, bool walkableCheck, Vector3 targetPos, MotionControl.OnMotionEnd OnMotionEnd, MotionControl.OnMotionMove OnMotionMove)
    {
        if (mMotionControl == null)
        {
            mMotionControl = new MotionControl();
        }
        if (mMotionControl.active)
        {
            mMotionControl.End();
        }
        mMotionControl.Reset();
        mMotionControl.speed = speed;
        mMotionControl.endSpeed = endSpeed;
        mMotionControl.executor = this;
        mMotionControl.targetPos= targetPos;
        mMotionControl.crossNotWalkable = walkableCheck;

        mMotionControl.SetEndCallback(OnMotionEnd);
        mMotionControl.SetMoveCallBack(OnMotionMove);
        mMotionControl.Start();        
    }

    public void EndMotion()
    {
        if (mMotionControl != null)
        {
            mMotionControl.End();
        }
    }

    /// <summary>
    /// Binding only happens while a motion is active; otherwise the call is ignored.
    /// </summary>
    public void AddBindMotion(BaseUnit target)
    {
        if (IsMotion())
        {
            mMotionControl.AddBindMotion(target);
        }
    }

    public bool IsMotion()
    {
        return mMotionControl != null && mMotionControl.active;
    }

    //获取模型受击点坐标
    public Vector3 GetHurtPoint(string hurtPointName = "")
    {
        // Even an empty name goes through GetBoneNode; when no transform comes back, the point is
        // at half the unit's height.
        Transform findTs = GetBoneNode(hurtPointName);
        if (findTs != null)
        {
            return findTs.position;
        }
        return GetHeightOffset(0.5f);
    }

    //获取模型受击点坐标
    public Vector3 GetShotPoint(string hurtPointName = "")
    {
        // Unlike GetHurtPoint, an empty name skips the bone lookup and goes straight to the
        // half-height point.
        if (!string.IsNullOrEmpty(hurtPointName))
        {
            Transform findTs = GetBoneNode(hurtPointName);
            if (findTs != null)
            {
                return findTs.position;
            }
        }
        return GetHeightOffset(0.5f);
    }

    public override void MoveTarget(Vector3 dir, bool isManual = true, bool force = false)
    {
        // While a skill command is pending or movement is blocked, input only turns the unit
        // smoothly toward position + dir and does not move it.
        if (HasPenddingCommand(RoleActionCommand.CommandType.USE_SKILL) || !CanMove())
        {
            SetFaceTarget(dir + position, true);
            return;
        }

        // Movement input is ignored for as long as a forced motion is running.
        if (IsMotion())
        {
            return;
        }

        base.MoveTarget(dir, isManual, force);
    }

    protected override void OnChangeMoveSpeed()
    {
        // A current skill that reports ChangeMoveSpeed true takes over the move speed, and the
        // base update is skipped.
        if (currentSkill == null || !currentSkill.ChangeMoveSpeed())
        {
            base.OnChangeMoveSpeed();
        }
    }

    protected override void OnChangeTurningSpeed()
    {
        if (currentSkill == null || !currentSkill.ChangeTurnSpeed())
        {
            // Server AI units keep AI_TURNSPEED, which SetPath applies, instead of recomputing
            // their turning speed.
            if (!IsServerControlAI())
            {
                base.OnChangeTurningSpeed();
            }
        }
    }

    /// <summary>
    /// Ignored when the unit is deactivated or has no current skill. It runs the path with the
    /// skill's speeds and turns off auto control and manual mode.
    /// </summary>
    virtual public void SetPathBySkill(List<Vector3> path, Vector3 dir)
    {
        if(IsDeActiveState())
        {
            return;
        }
        if (mCurrentSkill != null)
        {
            mMovePathControl.turningSpeed = IsServerControlAI() ? AI_TURNSPEED : mCurrentSkill.turnSpeed;
            mMovePathControl.moveSpeed = mCurrentSkill.moveSpeed;
            mMovePathControl.targetDirection = dir;
            mMovePathControl.autoControl = false;
            mMovePathControl.isManual = false;
            mMovePathControl.RunPath(path, true);
        }
    }

    public override void SetPath(List<Vector3> path, Vector3 dir, bool autoChangeIdle, bool isManual, bool fromAstar = false)
    {
        // A taunted ROLE unit that is not server AI always returns to idle when its path ends.
        if (mTauntBuff != null && type == (uint)UNIT_TYPE.ROLE && !IsServerControlAI())
        {
            autoChangeIdle = true;
        }
        base.SetPath(path, dir, autoChangeIdle, isManual, fromAstar);

        // The speeds are set after base.SetPath, so they override whatever the base set: the
        // skill's speeds while a skill is active, otherwise the unit's own turning speed.
        if (mCurrentSkill != null) {
            mMovePathControl.turningSpeed = IsServerControlAI() ? AI_TURNSPEED : mCurrentSkill.turnSpeed;
            mMovePathControl.moveSpeed = mCurrentSkill.moveSpeed;
        } else {
            mMovePathControl.turningSpeed = IsServerControlAI() ? AI_TURNSPEED : turningSpeed;
        }
    }

    /// <summary>
    /// Default with no pending commands; subclasses that queue commands override it, and MoveTarget
    /// reads it.
    /// </summary>
    virtual public bool HasPenddingCommand(RoleActionCommand.CommandType commandType)
    {
        return false;
    }
    
    override public void SetFaceTarget(Vector3 target, bool smooth, bool isDir = false)
    {
        // Only takes effect when CanRotation allows it; ForceFaceTarget below skips this check.
        if (!CanRotation())
        {
            return;
        }
        base.SetFaceTarget(target, smooth, isDir);
    }

    protected void ForceFaceTarget(Vector3 target, bool smooth)
    {
        base.SetFaceTarget(target, smooth);
    }

    override public bool CanRotation()
    {
        // Buff and skill limits apply only to self-controlled or proxy-controlled units; other
        // units turn as the server drives them.
        if (controlBySelf || isProxySeverControl)
        {
            if (!CheckBuffCanRotation() || (mCurrentSkill != null && !mCurrentSkill.isRotation))
            {
                return false;
            }
        }

        return base.CanRotation();
    }

    public bool CanMove()
    {
        // Same rule as CanRotation: limits apply only to self-controlled or proxy units, and there
        // is no base check.
        if (controlBySelf || isProxySeverControl)
        {
            if (!CheckBuffCanMove() || (mCurrentSkill != null && !mCurrentSkill.isCanMove))
            {
                return false;
            }
        }

        return true;
    }

    //检测是否可以被攻击
    virtual public bool CanBeAttack()
    {
        // Buffs without a config are skipped; any buff whose config reports IsIMMuno makes the
        // unit unattackable.
        Dictionary<int, Buff>.Enumerator iter = mBuffs.GetEnumerator();
        while (iter.MoveNext())
        {
            KeyValuePair<int, Buff> keyValue = iter.Current;
            if (keyValue.Value.configBuff != null)
            {
                if (iter.Current.Value.configBuff.IsIMMuno())
                {
                    return false;
                }
            }
        }
        return true;
    }

    //检测是否可以被击飞
    virtual public bool CanBePush()
    {
        return true;
    }

    /// <summary>
    /// True only while in MOVE state. With a skill active, it needs skill type 3 or a skill that
    /// allows both skill use and movement, and any storage-capacity skill id above 0 gives false.
    /// Any taunt gives false. Example: moving, a type 3 skill, storage id 0, no taunt: true.
    /// </summary>
    public bool CanSpeedUp() {
        bool rt = false;

        if (state == UNIT_STATE.MOVE && currentSkill == null) {
            rt = true;
        } else if(state == UNIT_STATE.MOVE && currentSkill != null)
        {
            ConfigSkillData configData = currentSkill.skillData;
            bool addSkillOK = ((configData != null && configData.type == 3) || (currentSkill.isCanUseSkill && currentSkill.isCanMove));
            if (currentSkill.storeageCapacitySkillID > 0)
            {
                return false;
            }
            
            rt = addSkillOK;
        }

        rt = rt && mTauntBuff == null;

        return rt;
    }

    /// <summary>
    /// Marks a unit whose actions this client sends on the server's behalf; CanMove and CanRotation
    /// then apply buff and skill limits as they do for the local player.
    /// </summary>
    public bool isProxySeverControl
    {
        get
        {
            return mProxyServerControlUnit;
        }
        set
        {
            mProxyServerControlUnit = value;
        }
    }

    /// <summary>
    /// Only applies to a motion-move skill that allows movement. If the target has not been
    /// reached, the animator goes back to ready and the stop-path handler runs before the path is
    /// stopped.
    /// </summary>
    virtual public void StopSkillWalk()
    {
        if (mCurrentSkill != null && mCurrentSkill.isMotionMove && mCurrentSkill.isCanMove)
        {
            if (!mMovePathControl.TargetReached)
            {
                mAnimatorControl.ToReady();
                OnMoveStopPath();
            }
            mMovePathControl.StopPath();
            mMovePathControl.SetNoSmoothUpdateDir();
        }
    }

    public override void OnMoveStart()
    {
        // A motion-move skill without keep_walk suppresses the base move start; skillData must be
        // non-null in that case.
        if ((mCurrentSkill != null && mCurrentSkill.isMotionMove) && mCurrentSkill.skillData.keep_walk == false)
        {
            return;
        }
        
        base.OnMoveStart();
    }

    public override void OnMoveEnd()
    {
        // Any motion-move skill suppresses the base move end, whatever its keep_walk setting.
        if (mCurrentSkill != null && mCurrentSkill.isMotionMove)
        {
            return;
        }

        base.OnMoveEnd();
    }

    public override void OnAnimBegin()
    {
        base.OnAnimBegin();
        Dictionary<int, Buff>.Enumerator iter = mBuffs.GetEnumerator();
        while (iter.MoveNext())
        {
            // Buffs are told about the animator state after the base has handled the new
            // animation.
            iter.Current.Value.OnAnimBegin(mAnimatorControl.state);
        }
    }

    public float hp
    {
        get
        {
            // Gives 0 when the unit has no human element data, instead of failing.
            return (this.GetElementData<Game.p_vmap_human>()?.hp).GetValueOrDefault();
        }
    }

    public float ap
    {
        get
        {
            return (this.GetElementData<Game.p_vmap_human>()?.ap).GetValueOrDefault();
        }
    }

    /// <summary>
    /// Turns absolute values into deltas, stored minus new, so a positive delta is a loss. Example:
    /// stored hp 100 and curHp 70 give hp 30, which Hurt shows as damage; the source id passed is
    /// 0.
    /// </summary>
    public void UpdateHPMP(ushort curHp, ushort curAp)
    {
        Game.p_vmap_human humanmsg = this.GetElementData<Game.p_vmap_human>();
        short hp = (short)(humanmsg.hp - curHp);
        short ap = (short)(humanmsg.ap - curAp);

        Hurt(0, hp, ap, curHp, curAp);
    }

    /// <summary>
    /// States 2 and 4 are compared as whole values, while 1 and 16 are tested as bits, so state 17
    /// takes the bit-1 branch. State 32 shows its marker and returns without touching HP only when
    /// the local player is involved or the setting is on; otherwise it falls through to the normal
    /// update.
    /// </summary>
    virtual public void Hurt(uint srcID, short hp, short ap, ushort curHp, ushort curAp, uint state = 0, float xOffset = 0f)
    {
        if(state == 2u || state == 4u)//闪避不加文字 2 闪避 瞄准镜32，霸体16 4:反击
        {
            return;
        }

        if (state==32u)
        {
            if (srcID == Singleton<Global>.Instance.role.id || id == Singleton<Global>.Instance.role.id || GameSettings.open_other_hurt_number)
            {
                Vector3 tp = position + size.y * Vector3.up * 1.1f;
                NewBloodText("c", tp, Color.white, 50, 50f, 1.0f, 0f, Guidance.Up, 60,"HUD3");
                return;
            }
        }


        // Stored HP and AP are overwritten with the absolute values from the server, so the delta
        // arguments only affect the text shown.
        Game.p_vmap_human human = this.GetElementData<Game.p_vmap_human>();
        human.hp = curHp;
        human.ap = curAp;

        RoleHUDText roleText = mHUDText as RoleHUDText;
        roleText.SetHP(curHp, human.max_hp);
        roleText.SetAP(curAp, human.max_ap);

        // Numbers are shown when the local player caused the damage, when this is the local
        // player's unit, or when the setting to show other units' damage is on.
        if (srcID == Singleton<Global>.Instance.role.id || id == Singleton<Global>.Instance.role.id || GameSettings.open_other_hurt_number)
        {
            Vector3 tp = position + size.y * Vector3.up * 1.1f;

            // Only positive deltas, meaning losses, produce text; healing and zero show nothing.
            if (hp != 0)
            {
                if (hp > 0)
                {
                    // Bit 1 moves the text sideways by xOffset and adds a prefix that depends on
                    // the language in the HUD font. Bit 16 uses white text in the HUD2 font.
                    // Anything else shows the plain number in red.
                    if ((state&1) == 1)
                    {
                        tp += xOffset * Vector3.right;
                        if (ContextManager.language == "Chinese")
                        {
                            NewBloodText("b" + hp.ToString(), tp, ColorUtil.DEMAGE_R, 50, 50f, 1.0f, 0f, Guidance.Up, 60, "HUD");
                        }
                        else
                        {
                            NewBloodText("d" + hp.ToString(), tp, ColorUtil.DEMAGE_R, 50, 50f, 1.0f, 0f, Guidance.Up, 60, "HUD");
                        }
                        
                    }
                    else if((state&16)==16)
                    {
                        if (ContextManager.language == "Chinese")
                        {
                            NewBloodText("c" + hp.ToString(), tp, Color.white, 50, 50f, 1.0f, 0f, Guidance.Up, 60,"HUD2");
                        }
                        else
                        {
                            NewBloodText("e" + hp.ToString(), tp, Color.white, 50, 50f, 1.0f, 0f, Guidance.Up, 60, "HUD2");
                        }
                    }
                    else
                    {
                        NewBloodText(hp.ToString(), tp, ColorUtil.DEMAGE_R, 50, 50f, 1.0f, 0f, Guidance.Up, 60);
                    }
                }
            }
        }

        // Death is decided from the stored HP after the update, not from the delta.
        if (human.hp <= 0)
        {
            OnDead();
        }
    }

    virtual public BaseHUDText NewBloodText(string text, Vector3 startPos, Color color, int size, float speed, float yAcceleration, float yAccelerationScaleFactor, Guidance movement, int height, string font = "HUD")
    {
        // Non-main units standing on glass show no floating text, and callers get null.
        if (IsOnGlass() && !isMainRole)
        {
            return null;
        }
        return SingletonMonoBehaviour<HUDTextManager>.Instance.NewBloodText(text, startPos, color, size, speed, yAcceleration, yAccelerationScaleFactor, movement, height, font);
    }

    virtual public void CreateWeaponControl()
    {
    }

    virtual protected void CreateSoundControl()
    {

    }

    public virtual SoundAudio PlaySound(string soundName, bool loop, float delayed = 0, float playSpeed = 1f)
    {
        //怪物和其他角色说话声音要越来越小
        float volume = 1f;
        // Other units fade with the square of their distance from the main role, clamped to 8.
        // Example: distance 4 gives ((8-4)/8)^2 = 0.25, and 8 or more gives 0, so no sound plays
        // and null is returned.
        if (!isMainRole)
        {
            if (Singleton<GameScene>.Instance.mainRole != null)
            {
                float distance = SkillUtils.Dist(this.position, Singleton<GameScene>.Instance.mainRole.position);
                distance = Mathf.Clamp(distance, 0f, 8f);
                volume = Mathf.Pow((8f - distance) / 8f, 2);
            }
        }
        if (volume == 0)
        {
            return null;
        }
        return SingletonMonoBehaviour<SoundManager>.Instance.PlaySound(soundName, loop, delayed, volume);
    }

    protected override void OnLoadedElement()
    {
        // Renderers are refreshed before the base handles the load, and the setup below runs only
        // when a main transform exists. Buffs reattach to the new model, and the stored alpha is
        // applied again so a value set before loading takes effect.
        mSceneUnitInfo.RefreshRenderers();
        base.OnLoadedElement();
        if (mMainTS != null)
        {
            SetLayer("Actor");
            CreateSoundControl();
            CreateWeaponControl();
            Dictionary<int, Buff>.Enumerator iter = mBuffs.GetEnumerator();
            while (iter.MoveNext())
            {
                iter.Current.Value.OnAttachChange();
            }
            AddRealTimeShadow();

            SetAlpha(_alpha);
        }
    }

    /// <summary>
    /// Order per frame: base update, forced motion, material updates, taunt, buff animation replay,
    /// then the dead countdown, which calls Release once it reaches 0.
    /// </summary>
    protected override void Update(float dt)
    {
        base.Update(dt);

        if (mMotionControl != null)
        {
            mMotionControl.OnUpdate(dt);
        }

        materialUpdateMgr.Update(dt);
        OnTauntUpdate(dt);//嘲讽需要在角色移动之前调用，不然会出现嘲讽BUFF的目标点跟着角色一起移动

        if (checkBuffAnimation && animatorControl.IsInState(ANIM_STATE.ATTACK_1))
        {
            checkBuffAnimation = false;
            RePlayBuffAnimation();
        }
        if (state == UNIT_STATE.DEAD && mDeadTimeTick > 0)
        {
            mDeadTimeTick -= dt;
            if (mDeadTimeTick <= 0)
            {
                Release();
            }
        }
    }

    protected override bool IsOverrideRunAnimationState()
    {
        bool res = base.IsOverrideRunAnimationState();
        // While a keep_walk skill is active, the run animation is overridden except while the
        // animator is entering ATTACK_1, which lets walking and attacking show together.
        if (!res && mCurrentSkill != null && mCurrentSkill.skillData != null && mCurrentSkill.skillData.keep_walk)
        {
            if (mAnimatorControl.InEnterState(ANIM_STATE.ATTACK_1))
            {
                return false;
            }
            return true;
        }
        return res;
    }

    override public void CaculateBounds()
    {
        base.CaculateBounds();
        // The HUD is moved to follow the new bounds and every position change.
        SetHUDPosition();
    }

    override protected void OnPositionChange()
    {
        base.OnPositionChange();
        SetHUDPosition();
    }

    virtual protected void SetHUDPosition()
    {
        // Moved only while the HUD is showing: one unit height up plus 0.6 more.
        if (mHUDText != null && mHUDText.state == BaseHUDText.HudTextState.SHOW)
        {
            mHUDText.Set3DPosition(GetHeightOffset(1.0f) + Vector3.up * 0.6f);
        }
    }

    protected override bool IsDeadRemoved()
    {
        // Only non-main units are removed after death; the main role stays in the scene.
        return mState == UNIT_STATE.DEAD && !isMainRole;
    }
    public override void OnDead()
    {
        // Runs once per death. Non-main units get a 4-second release timer, and flicker and
        // material updates stop. Motion ends and the skill is force-cancelled without a server
        // request. Walking stops, the unit stops acting as an obstacle, and all buffs are removed
        // before the base marks the unit dead.
        if (state != UNIT_STATE.DEAD)
        {
            if (!isMainRole)
            {
                mDeadTimeTick = 4;
            }
            materialUpdateMgr.Clear();
            if (mMotionControl != null && mMotionControl.active)
            {
                mMotionControl.End();
            }
            CancelSkill(false, true);
            StopWalk();
            mMovePathControl.EnableObstacle(false);
            RemoveBuffs();
            base.OnDead();
        }
    }

    protected override void ReleaseModel()
    {
        // Resets the layer to Actor so an Invisible layer is not left on the model, and drops the
        // shadow caster, obstacle and material effects before the base releases the model.
        SetLayer("Actor");
        if (RTShadowManager.ms_kSig != null && mBoxCollider != null)
        {
            RTShadowManager.ms_kSig.RemoveCaster(mBoxCollider);
        }
        mMovePathControl.EnableObstacle(false);
        EndFlicker();
        materialUpdateMgr.Clear();
        base.ReleaseModel();
    }

    virtual protected void ClearCurrentSkill()
    {
        if (mCurrentSkill != null)
        {
            // The old skill is marked WAITING_RELEASE instead of cancelled, so no cancel request
            // or CancelSkill call happens when UseSkill replaces it.
            mCurrentSkill.state = SkillState.WAITING_RELEASE;
            mCurrentSkill = null;
        }
    }

    virtual public void BeginFlicker()
    {
        // Skips when a flicker is already running, when there are no materials, when flicker is
        // turned off in settings, or when the unit is released.
        if (mflicker || mSceneUnitInfo == null || mSceneUnitInfo.materials == null || !GameSettings.open_flick)
        {
            return;
        }

        if (mState == UNIT_STATE.RELEASE)
        {
            return;
        }

        if (mSceneUnitInfo != null && mSceneUnitInfo.materials.Count > 0)
        {
            // Drives _LightIntensity on every material toward 8, with 0.35 seconds passed for both
            // timing arguments; OnFlickEnd clears the flag when the update finishes.
            mFlickMaterialProperties= materialUpdateMgr.BeginUpdateProperty(mSceneUnitInfo.materials.ToArray(), "_LightIntensity", mIntensityFlicker, mFlickerTime, mFlickerTime, OnFlickEnd);
            mflicker = true;
        }
        
    }

    virtual protected void OnFlickEnd()
    {
        mflicker = false;
        mFlickMaterialProperties = null;
    }

    /// <summary>
    /// Kept so that OnLoadedElement can reapply the last alpha to materials that load later.
    /// </summary>
    protected float _alpha = 1.0f;
    public void SetAlpha(float _a)
    {
        _alpha = _a;
        if (mSceneUnitInfo != null && mSceneUnitInfo.materials!=null)
        {
            for (int i = 0; i < mSceneUnitInfo.materials.Count; ++i)
            {
                // Only materials that have an _Alpha property are changed; others keep their look.
                if (mSceneUnitInfo.materials[i].HasProperty("_Alpha"))
                {
                    mSceneUnitInfo.materials[i].SetFloat("_Alpha", _alpha);
                }
            }
        }
    }

    override public void SetLayer(string layer)
    {
        base.SetLayer(layer);
        // Body effects join the unit on the Invisible layer; for any other layer they are put on
        // the Effect layer rather than the requested one.
        if (layer == "Invisible")
        {            
            if (mSceneUnitInfo != null && mSceneUnitInfo.bodyEffects != null)
            {
                for (int i = 0; i < mSceneUnitInfo.bodyEffects.Count; i++)
                {
                    GameUtility.SetLayer(mSceneUnitInfo.bodyEffects[i].gameObject, UnityEngine.LayerMask.NameToLayer(layer));
                }
            }
        }
        else
        {
            if (mSceneUnitInfo != null && mSceneUnitInfo.bodyEffects != null)
            {
                for (int i = 0; i < mSceneUnitInfo.bodyEffects.Count; i++)
                {
                    GameUtility.SetLayer(mSceneUnitInfo.bodyEffects[i].gameObject, UnityEngine.LayerMask.NameToLayer("Effect"));
                }
            }
        }        
    }

    virtual protected void EndFlicker()
    {
        if (mFlickMaterialProperties != null)
        {
            materialUpdateMgr.RemoveUpdateProperty(mFlickMaterialProperties);
        }
    }

    /// <summary>
    /// Motion, buffs and the current skill are cleared without a server request. With cache true
    /// the HUD is only hidden so it can be shown again; otherwise it is released and set to null.
    /// </summary>
    override protected void OnRelease(bool cache = true)
    {
        base.OnRelease(cache);
        EndMotion();
        RemoveBuffs();
        if (mCurrentSkill != null)
        {
            mCurrentSkill.CancelSkill();
            mCurrentSkill = null;
        }
        if (mHUDText != null)
        {
            if (cache)
            {
                mHUDText.Hide();             
            }
            else
            {
                mHUDText.Release();
                mHUDText = null;
            }
        }
    }
}

/*
 * Runs one use of a skill as a set of SkillAction objects that are started at set moments: skill
 * begin, damage, bullet end, a numbered event and skill end. SkillManager gets a Skill by cloning
 * a template and calling Reset, then OnSkillBegin binds the attacker, works out the attack-speed
 * multiplier and notifies the fight controller and game events. Each frame Update advances every
 * unfinished action with time scaled by that multiplier. Once no action is beginning or executing,
 * EndSkill starts the skill-end actions and ReallyEndSkill calls Release. Hits enter through
 * DemageTargets, which filters the targets, reports them and then starts the damage-timed actions
 * through OnDemageTargets.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Plain data for one animation step; animName starts at -1 and speed at 1 until values are
/// assigned.
/// </summary>
public class SkillAnimation
{
	public SkillAnimation()
	{
	}

	[XMLPropertyAttribute("paramter")]
	public AnimatorParamter paramter;
	[XMLPropertyAttribute("time")]
	public float time = 0;
	[XMLPropertyAttribute("name")]
	public int animName = -1;
    [XMLPropertyAttribute("speed")]
    public float speed = 1;
}

/// <summary>
/// 技能类
/// </summary>
public class Skill : IConfig<int>
{
	/// <summary>
	/// Counter shared by all Skill instances; the constructor takes its value and then increments
	/// it, so the first skill gets uid 1, the next 2, and clones get fresh uids too.
	/// </summary>
	public static int SKILL_UID = 1;
    public Skill()
    {
		uid = SKILL_UID++;
    }

	/// <summary>
	/// The IConfig&lt;int&gt; key is the skill id, so templates are looked up by id rather than by
	/// uid.
	/// </summary>
	public int GetKey()
	{
		return id;
	}

	[XMLPropertyAttribute("id")]
	public int id;
	[XMLPropertyAttribute("name")]
	public string name = string.Empty;

	[XMLPropertyAttribute("spellType")]
	public SkillCastType spellType = SkillCastType.None;
	[XMLPropertyAttribute("continuousBreakTime")]
	public float continuousBreakTime = 0;

	[XMLPropertyAttribute("continuousTime")]
	public float continuousTime;

	[XMLPropertyAttribute("comboGroupId")]
	public int comboGroupId = 0;

	[XMLPropertyAttribute("skillType")]
	public SkillType skillType = SkillType.Immediately;

	/// <summary>
	/// Ordered action list; every lifecycle method below walks it from index 0 upward.
	/// </summary>
	[XMLPropertyAttribute("actions","createAction", "actionType")]
	public SkillAction[] skillActions;

	/// <summary>
	/// When true, DemageTargets drops any target whose key is already in mDemagedTargetIDList, so a
	/// unit is hit at most once per use of the skill.
	/// </summary>
	[XMLPropertyAttribute("hitTargetConflict")]
	public bool hitTargetConflict;

	protected SkillState mState = SkillState.READY;

	protected bool mIsMotionMove = false;

	protected bool mIsRotation = true;

	protected bool mIsCanMove;

	protected bool mIsCanUseSkill = false;

	protected bool mIsCanCancelSkill = false;

	protected int mComboSkillID = 0;

	protected bool mActionConditionMatch;

	/// <summary>
	/// -1 means "no override": the moveSpeed and turnSpeed getters then fall back to the attacker's
	/// own values.
	/// </summary>
	protected float mMoveSpeed = -1f;
	protected float mTurnSpeed = -1f;
    public ushort serverMatchID = 0;

    //储能技之间的互斥
    public float storeageCapacityPercent = 1.0f;
    public int storeageCapacitySkillID = 0;
    //弹道数量
    public int trajectoryCount = 0;
    public int trajectoryEndCount = 0;

    /// <summary>
    /// 技能释放者
    /// </summary>
    protected CombatUnit mAttacker;
    /// <summary>
    /// 技能目标
    /// </summary>
    protected object mTarget;
    /// <summary>
    /// 命中对象,用于互斥
    /// </summary>
    protected List<long> mDemagedTargetIDList = new List<long>();
    protected ConfigSkillData mSkillConfig;

    protected float mAttackSpeed;

    /// <summary>
    /// Set by OnDemageTargets and exposed as hasHitTarget.
    /// </summary>
    protected bool mIsDemagedTarget = false;

	protected bool mHasRequestEndSkill=false;

	/// <summary>
	/// Makes EndSkill run its body only once; after that Update calls ReallyEndSkill directly.
	/// </summary>
	protected bool mHasCallTheSkillEnd = false;


	public int uid = 0;
	public float startTime = 0;

	/// <summary>
	/// Three states: -1 not yet checked, 1 at least one ON_BULLET_HIT_OR_END action exists, 0 none
	/// exists. Reset does not touch it, so what one scan finds stays with this pooled instance.
	/// </summary>
	protected int mCheckHasOnBulletEndActionFlag = -1;

	/// <summary>
	/// Restores per-use state before each use, whether the instance is a new clone or comes from
	/// SkillManager's cache, and resets every action.
	/// </summary>
	public virtual void Reset()
	{
		trajectoryCount = 0;
		trajectoryEndCount = 0;
		mAttackSpeed = 1f;
		mMoveSpeed = -1;
		mTurnSpeed = -1;
        serverMatchID = 0;
        mState = SkillState.READY;
        storeageCapacityPercent = 1.0f;
        storeageCapacitySkillID = 0;
		mIsDemagedTarget = false;
        mIsCanMove = true;
        mIsRotation = true;
        mIsMotionMove = false;
        mIsCanUseSkill = false;
        mHasRequestEndSkill = false;
        mIsCanCancelSkill = false;
        mHasCallTheSkillEnd = false;
		mActionConditionMatch = true;
        mAttacker = null;
        mDemagedTargetIDList.Clear();
        mTarget = null;
		if (skillActions != null) {
			for(int i = 0, count = skillActions.Length; i < count; i++)
            {
				skillActions[i].Reset();
				// Ties each action back to this instance so that actions can reach the owning
				// skill.
				skillActions[i].skill = this;
            }
		}
	}

	/// <summary>
	/// Copies only the configured fields listed below and clones each action one by one; other
	/// fields, such as name and the runtime flags, keep their constructor defaults until Reset
	/// runs.
	/// </summary>
	public virtual Skill Clone()
	{
		Skill skill = new Skill();
		skill.id = id;
        skill.comboGroupId = comboGroupId;
		skill.spellType = spellType;
		skill.hitTargetConflict = hitTargetConflict;
		skill.skillType = skillType;
		skill.continuousTime = continuousTime;
		skill.continuousBreakTime = continuousBreakTime;

		if (skillActions != null)
        {
			skill.skillActions = new SkillAction[skillActions.Length];
			for (int i = skillActions.Length, j = 0; j < i; j++)
            {
				skill.skillActions[j] = skillActions[j].Clone();
            }
        }
        return skill;
	}

	/// <summary>
	/// Multiplier applied to dt in Update; OnSkillBegin sets it from the skill config.
	/// </summary>
	public float attackSpeed
	{
		get
		{
			return mAttackSpeed;
		}
	}

    public SkillState state
    {
        get
        {
            return mState;
        }
		set
		{
			mState = value;
		}
    }

    public CombatUnit attacker
	{
		get
		{
			return mAttacker;
		}
		set
		{
			mAttacker = value;
		}
	}

	/// <summary>
	/// 使用随着动作移动标识
	/// </summary>
	/// <value><c>true</c> if is motion move; otherwise, <c>false</c>.</value>
	public bool isMotionMove
	{
		get
		{
			return mIsMotionMove;
		}
		set
		{
			mIsMotionMove = value;
		}
	}

	/// <summary>
	/// 技能中是否允许移动
	/// </summary>
	public bool isCanMove
	{
		get
		{
			return mIsCanMove;
		}
		set
		{
			mIsCanMove = value;
		}
	}

	/// <summary>
	/// 保持朝向
	/// </summary>
	public bool isRotation
	{
		get
		{
			return mIsRotation;
		}
		set
		{
			mIsRotation = value;
		}
	}

	/// <summary>
	/// 可以被使用标识
	/// </summary>
	public bool isCanUseSkill
	{
		get
		{
			return mIsCanUseSkill;
		}
		set
		{
			mIsCanUseSkill = value;
		}
	}

    public bool isCanCancelSkill
    {
        get
        {
            return mIsCanCancelSkill;
        }
        set
        {
            mIsCanCancelSkill = value;
        }
    }

    public int comboSkillID
	{
		get
		{
			return mComboSkillID;
		}
		set
		{
			mComboSkillID = value;
		}
	}

	public ConfigSkillData skillData
	{
		get
		{
			return mSkillConfig;
		}
	}

	public object target
	{
		get
		{
			return mTarget;
		}
		set
		{
			mTarget = value;
		}
	}

	public bool actionConditionMatch
	{
		get
		{
			return mActionConditionMatch;
		}
		set
		{
			mActionConditionMatch = value;
		}
	}

	public bool hasHitTarget
	{
		get
		{
			return mIsDemagedTarget;
		}
	}

    /// <summary>
    /// Reads attacker.moveSpeed while no override is set, so an attacker must be bound before the
    /// getter is used in that case.
    /// </summary>
    public float moveSpeed
    {
        get
        {
			if (mMoveSpeed == -1)
			{
				return attacker.moveSpeed;
			}
            return mMoveSpeed;
        }
        set
        {
            mMoveSpeed = value;
        }
    }


	/// <summary>
	/// True when any value other than -1 has been assigned as an override.
	/// </summary>
	public bool ChangeMoveSpeed()
	{
		return !(mMoveSpeed == -1);
	}

	public float turnSpeed
	{
		get
		{
			if (mTurnSpeed == -1)
			{
				return attacker.turningSpeed;
			}
			return mTurnSpeed;
		}
		set
		{
			mTurnSpeed = value;
		}
	}

	/// <summary>
	/// True when any value other than -1 has been assigned as the turn speed override.
	/// </summary>
	public bool ChangeTurnSpeed()
	{
		return !(mTurnSpeed == -1);
	}

	public virtual void OnInvisibleChange()
	{
		if (skillActions == null)
			return;
		for (int i = 0, count = skillActions.Length; i < count; i++)
        {
            SkillAction skillAction = skillActions[i];
			skillAction.OnInvisibleChange();
        }
	}

	/// <summary>
	/// The config, the attack speed and all begin notifications are only set up when the skill has
	/// actions.
	/// </summary>
	public virtual void OnSkillBegin(CombatUnit attacker)
	{
		mAttacker = attacker;
		startTime = Time.time;
		if (skillActions != null)
		{
			mSkillConfig = SceneConfigMgr.Instance.GetSkillConfig(id);
			// For FIXED skills, attack frequency shortens the cast time: cast_time 1000 and
			// ack_freq 2500 give 1000*10000/12500 = 800, so mAttackSpeed = 1000/800 = 1.25.
			if (mSkillConfig.type == SpeedLimitType.FIXED) {
				Game.p_vmap_human roleAttr = attacker.GetElementData<Game.p_vmap_human>();
				float new_attack_time = mSkillConfig.cast_time * 10000 / (10000 + roleAttr.ack_freq);
				mAttackSpeed = (float)mSkillConfig.cast_time / new_attack_time;
			} else {
				mAttackSpeed = 1f;
			}

            // Locally controlled casters send the begin request. The main role also raises
            // BEGIN_USE_SKILL and locks the skill id in SkillManager until UnLockWaitServer clears
            // it.
            if (attacker.controlBySelf)
            {
				FightController.Instance.RequestBeginSkill(this);
				if (attacker.isMainRole) {
					GameDispatcher.Dispatch (GameEvent.BEGIN_USE_SKILL, id);
					SkillManager.Instance.LockWaitServer (id);
				}
            }

			// The object cast forces a reference comparison with the scene's main role.
			if ((object)attacker == GameScene.Instance.mainRole && skillType == SkillType.Immediately)
				GameDispatcher.Dispatch(GameEvent.BEGIN_CONTINUS_SKILL,id,continuousTime,continuousBreakTime);

			for (int i = 0, count = skillActions.Length; i < count; i++)
            {
                SkillAction skillAction = skillActions[i];
				skillAction.Begin(SkillActionBeginTiming.ON_SKILL_BEGIN);
            }
		}
	}

	//画伤害范围区域
	protected void DrawDemageRange()
	{
	}

	/// <summary>
	/// Rotates forward about the Y axis by offsetAngle and moves the start point offset units along
	/// that rotated direction before drawing the area outline.
	/// </summary>
	protected void DrawDamageAction(Vector3 start, Vector3 forward, SkillDemageTargetsAction demageAction )
	{
		if (demageAction.offsetAngle != 0)
		{
			forward = Quaternion.Euler(0.0f, demageAction.offsetAngle, 0.0f) * forward;
		}

		if (demageAction.offset != 0)
		{
			start += forward * demageAction.offset;
		}

		float rangle = SkillUtils.GetRealRangle (attacker.scale);

		float radius = 0;
		// With scaleByAttack, radius 3 at scale 2 gives 6. Without it, the radius grows by the
		// value from GetRealRangle, for example 3 + 0.5.
		if (demageAction.scaleByAttack) {
			radius = demageAction.radius * attacker.scale;
		} else {
			//半径增加受击者的半径
			radius = demageAction.radius + rangle;
		}

        if (demageAction.rangeType == SkillRangeType.CIRCLE)
        {   
            SkillUtils.DrawPoints(SkillUtils.DrawCircle(start, 128, radius));
        }
        else if (demageAction.rangeType == SkillRangeType.SECTOR)
        {
            // The sector always uses radius plus rangle, whatever scaleByAttack says.
            SkillUtils.DrawPoints(SkillUtils.DrawSector(start, forward, demageAction.angle, demageAction.radius + rangle));
        }
        else if (demageAction.rangeType == SkillRangeType.RECT)
        {
			// With length 4, rangle 0.5 and storeageCapacityPercent 0.5, the drawn length is (4 +
			// 0.5) * 0.5 = 2.25.
			SkillUtils.DrawPoints(SkillUtils.DrawRect(start, forward, demageAction.width + rangle, (demageAction.length + rangle)* storeageCapacityPercent));
        }
	}

	/// <summary>
	/// Stores the bullet's end position as the skill target and starts every ON_BULLET_HIT_OR_END
	/// action. If the first scan finds none, the flag becomes 0 and later calls do nothing.
	/// </summary>
	public void TriggerBulletMoveEnd(Vector3 position)
	{
		if (mCheckHasOnBulletEndActionFlag == -1 || mCheckHasOnBulletEndActionFlag == 1)
		{
			int length = skillActions.Length;
			target = position;
			for (int i = 0; i < length; i++)
			{
				SkillAction skillAction = skillActions[i];
				if (skillAction.exeuteTiming == SkillActionBeginTiming.ON_BULLET_HIT_OR_END)
				{
					mCheckHasOnBulletEndActionFlag = 1;
					skillAction.Begin(SkillActionBeginTiming.ON_BULLET_HIT_OR_END);
				}		
			}
			if (mCheckHasOnBulletEndActionFlag == -1)
			{
				mCheckHasOnBulletEndActionFlag = 0;
			}
		}
	}

	/// <summary>
	/// The id parameter is the damage action's event id, not the skill id. Only the first
	/// DEMAGE_TARGETS action with an EVENT trigger and that id gets the position and is started.
	/// </summary>
	public void TriggerEventDemages(int id, Vector3 position)
	{
		for (int i = 0, count = skillActions.Length; i < count; i++)
        {
			SkillAction skillAction = skillActions[i];
			if (skillAction.actionType == SkillActionType.DEMAGE_TARGETS) {
				SkillDemageTargetsAction demageTargetAction = skillAction as SkillDemageTargetsAction;
				if (demageTargetAction.triggerType == SkillDemageTriggerType.EVENT && demageTargetAction.id == id) {
					demageTargetAction.checkPosition = position;
					skillAction.Begin (SkillActionBeginTiming.ON_EVENT);
					break;
				}
			}
        }
	}

	/// <summary>
	/// Same match as TriggerEventDemages without starting anything; returns null when no action
	/// matches.
	/// </summary>
	public SkillDemageTargetsAction GetEventDemageAction(int id)
	{
		SkillDemageTargetsAction demageTargetsAction = null;
		for (int i = 0, count = skillActions.Length; i < count; i++) {
			SkillAction skillAction = skillActions [i];
			if (skillAction.actionType == SkillActionType.DEMAGE_TARGETS) {
				demageTargetsAction = skillAction as SkillDemageTargetsAction;
				if (demageTargetsAction.triggerType == SkillDemageTriggerType.EVENT && demageTargetsAction.id == id) {
					return demageTargetsAction;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// 伤害目标
	/// </summary>
	public virtual void DemageTargets(List<BaseUnit> demageTargets, int demageTypeID, bool sendServerData = true)
    {
        // Filters the list in place, stepping i back after each removal. With hitTargetConflict
        // on, an empty history and targets [A, B, A], A and B are recorded and the second A is
        // removed, leaving [A, B].
        for (int i = 0; i < demageTargets.Count; i++)
        {
			if (hitTargetConflict && mDemagedTargetIDList.Contains(demageTargets[i].key))
            {
                demageTargets.RemoveAt(i);
                i--;
				continue;
            }

            if (demageTargets[i].IsDeActiveState())
            {
                demageTargets.RemoveAt(i);
                i--;
                continue;
            }

            mDemagedTargetIDList.Add(demageTargets[i].key);
        }

        // Effects run only if some target survives: a server damage request unless sendServerData
        // is false, then the local actions, then the attacker's callback.
        if (demageTargets.Count > 0)
        {
            if (sendServerData)
            {
				FightController.Instance.RequestSkillDemage(attacker, id, demageTypeID, demageTargets, serverMatchID);
            }

			OnDemageTargets(demageTargets, demageTypeID);

			if (attacker != null)
				attacker.OnDemageTargets(demageTargets);
        }
        // The list goes back to ListPool on every path, so callers must pass a pooled list and
        // must not use it after this call.
        ListPool<BaseUnit>.Release(demageTargets);
    }

	/// <summary>
	/// Wraps one target in a pooled list; a null or inactive target gives an empty list, which is
	/// released without effects.
	/// </summary>
	public virtual void DemageTargets(BaseUnit demageTarget, int demageTypeID)
	{
		List<BaseUnit> list = ListPool<BaseUnit>.Claim();
		if (demageTarget != null && !demageTarget.IsDeActiveState()) {
			list.Add (demageTarget);
		}
		DemageTargets (list, demageTypeID);
	}

	/// <summary>
	/// Marks the skill as having hit before the attacker is removed from the list, so the flag is
	/// set even if the attacker was the only target.
	/// </summary>
	protected virtual void OnDemageTargets(List<BaseUnit> attackTargets, int demageTypeID)
	{
		mIsDemagedTarget = true;
		if (skillActions != null)
		{
			if (attackTargets != null)
			{
				// Removes only the first entry equal to the attacker; if nothing remains, no
				// action is started.
				for (int i = 0; i < attackTargets.Count; i++)
				{
					//攻击者
					if (attackTargets[i] == attacker)
					{
						attackTargets.RemoveAt(i);

						break;
					}
				}

				if (attackTargets.Count == 0)
				{
					return;
				}

				target = attackTargets[0];
			}

			for (int j = 0, count = skillActions.Length; j < count; j++)
            {
                SkillAction skillAction = skillActions[j];
				if (skillAction.state == SkillActionState.EXECUTING)
					skillAction.OnDemageTarget();
				// A nonzero demageTypeID limits DEMAGE_EFFECT actions to those with the same type:
				// with type 2, an effect action of type 3 is skipped and one of type 2 runs. Type
				// 0 runs them all, and other action kinds always run.
				if (demageTypeID == 0 || skillAction.actionType != SkillActionType.DEMAGE_EFFECT || (skillAction as SkillDemageEffectAction).demageTypeID == demageTypeID) {
					skillAction.SetAttackTargets(attackTargets);

					skillAction.Begin(SkillActionBeginTiming.ON_DEMAGE_TARGETS);
				}
            }
		}
	}

	/// <summary>
	/// Releases first, then cancels every action. Unlike ReallyEndSkill, it never calls
	/// attacker.OnSkillEnd.
	/// </summary>
	public virtual void CancelSkill()
	{
		Release();
		if (skillActions != null)
        {
			for (int i = 0, count = skillActions.Length; i < count; i++)
            {
                SkillAction skillAction = skillActions[i];
                skillAction.CancelAction();
            }
        }
    }

	/// <summary>
	/// READY actions timed ON_SKILL_END are started and every other action is ended. If any
	/// end-timed action started, the final release waits until Update sees all actions done and
	/// calls ReallyEndSkill.
	/// </summary>
	public virtual void EndSkill()
    {
		if (!mHasCallTheSkillEnd) {
			mHasCallTheSkillEnd = true;
			bool hasEndTimingAction=false;
			if (skillActions != null) {
				for (int i = 0, count = skillActions.Length; i < count; i++) {
					SkillAction skillAction = skillActions [i];
					if (skillAction.state == SkillActionState.READY && skillAction.exeuteTiming == SkillActionBeginTiming.ON_SKILL_END) {
						hasEndTimingAction = true;
						skillAction.Begin (SkillActionBeginTiming.ON_SKILL_END);
					} else {
						skillAction.End ();
					}
				}
			}
			if (!hasEndTimingAction) {
				ReallyEndSkill ();
			}
		}
    }

	/// <summary>
	/// OnSkillEnd is called only when the state was not WAITING_RELEASE, and Release runs in both
	/// cases. For Immediately skills, Release raises END_CONTINUS_SKILL as well, with
	/// continuousTime.
	/// </summary>
	protected virtual void ReallyEndSkill(){
		if ((object)attacker == GameScene.Instance.mainRole)
			GameDispatcher.Dispatch(GameEvent.END_CONTINUS_SKILL,id);

		if (state != SkillState.WAITING_RELEASE)
		{
			Release();
			if (attacker != null)
				attacker.OnSkillEnd(this);
		}
		else
		{
			Release();
		}
	}

	/// <summary>
	/// Collects each distinct skin-aware effect path of the ATTACK_EFFECT and BULLET_EFFECT
	/// actions; returns an empty list when there are no actions.
	/// </summary>
	public List<string> GetPreLoadEffects(ConfigRoleSkin mRoleSkin){
		List<string> list = new List<string>();
		if (skillActions == null)
			return list;
		for (int i = 0, count = skillActions.Length; i < count; i++) {
			SkillAction action = skillActions [i];
			if (action.actionType == SkillActionType.ATTACK_EFFECT) {
				SkillAttackEffectAction attackEffect = action as SkillAttackEffectAction;
				string atteckPath = GetSkinSkillEffect (mRoleSkin, attackEffect.resID);
				if (!list.Contains (atteckPath))
					list.Add (atteckPath);
			} else if (action.actionType == SkillActionType.BULLET_EFFECT) {
				SkillBulletEffectAction bullectEffect = action as SkillBulletEffectAction;
				string bullectPath = GetSkinSkillEffect (mRoleSkin, bullectEffect.resID);
				if (!list.Contains (bullectPath))
					list.Add (bullectPath);
			}
		}
		return list;	
	}

	/// <summary>
	/// A skin with effect_skill set gets its id appended: url "fx" with skin id 7 becomes
	/// GetEffect("fx@7").
	/// </summary>
	public string GetSkinSkillEffect(ConfigRoleSkin mRoleSkin, string url)
	{
		if (mRoleSkin != null && mRoleSkin.effect_skill)
		{
			return AssetBundleURL.GetEffect(url + "@" + mRoleSkin.id);
		}
		else
		{
			return AssetBundleURL.GetEffect(url);
		}
	}

	/// <summary>
	/// Each call works on time scaled by attack speed: dt 0.02 at speed 1.25 advances actions by
	/// 0.025.
	/// </summary>
	public virtual void Update(float dt)
    {
		if (mState == SkillState.RELEASE) {
			return;
		}
		DrawDemageRange ();
        if (skillActions != null)
        {
            bool finished = true;
            int count = skillActions.Length;
			float currentDt = dt * mAttackSpeed;
			SkillAction currentAction = null;
            for (int i = 0; i < count; i++)
            {
				try {
					currentAction = skillActions [i];
					// Finished actions are not updated again. An action still BEGINING or
					// EXECUTING after its update keeps the skill running.
					if (currentAction.state != SkillActionState.FINISHED) {
						currentAction.Update (currentDt);
					}
					if (finished) {
						if (currentAction.state == SkillActionState.EXECUTING || currentAction.state == SkillActionState.BEGINING) {
							finished = false;
						}
					}
				} catch (Exception e) {
					GLogger.LogException (e);
					if (currentAction != null) {
						currentAction.End ();
					}
				}
            }

            // The first time all actions are done, EndSkill runs; if EndSkill started end-timed
            // actions, the next time all are done ReallyEndSkill runs.
            if (finished)
            {
				if (!mHasCallTheSkillEnd) {
					EndSkill ();
				} else {
					ReallyEndSkill ();
				}
            }
        }
    }

	/// <summary>
	/// Restores the movement and usage flags and sets RELEASE; SkillManager.Update then moves the
	/// skill back into its cache.
	/// </summary>
	public virtual void Release()
	{
		isMotionMove = false;
		isCanMove = true;
		isRotation = true;
		isCanUseSkill = false;
        isCanCancelSkill = false;
        actionConditionMatch = true;

		if ((object)attacker == GameScene.Instance.mainRole && skillType == SkillType.Immediately)
			GameDispatcher.Dispatch (GameEvent.END_CONTINUS_SKILL, id, continuousTime);

		mState = SkillState.RELEASE;
	}
}

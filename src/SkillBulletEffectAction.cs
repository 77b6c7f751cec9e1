/*
 * Fires a projectile when the skill begins. OnRealBegin takes a trajectory of the configured type
 * from IzTrajectoryManager and hooks three callbacks into it. It then applies the shared and
 * type-specific settings, loads the effect and increments skill.trajectoryCount. From then on the
 * trajectory drives the action: OnHitJudger decides what counts as a hit, OnTrajectoryHit deals
 * damage and plays the impact effect, and OnTrajectoryEnd finishes the action and increments
 * skill.trajectoryEndCount. The trajectory stays in kAT until End or CancelAction finds it already
 * deactivated and releases it.
 */
using UnityEngine;
using System.Collections.Generic;


public class SkillBulletEffectAction : SkillAction
{
	[XMLPropertyAttribute("trajectoryType")]
	public TrajectoryType trajectoryType;
	[XMLPropertyAttribute("resid")]
	public string resID;
	[XMLPropertyAttribute("shotPointName")]
	public string shotPointName;
	[XMLPropertyAttribute("hitPointName")]
	public string hitPointName;
	[XMLPropertyAttribute("moveSpeed")]
	public float moveSpeed;
	[XMLPropertyAttribute("penetrateObstruct")]
	public bool penetrateObstruct;
	[XMLPropertyAttribute("targetCollideDetect")]
	public bool targetCollideDetect;
	[XMLPropertyAttribute("adjustFace")]
	public bool adjustFace;
	[XMLPropertyAttribute("lockTarget")]
	public bool lockTarget;
	[XMLPropertyAttribute("targetOffset")]
	public Vector3 targetOffset;
	[XMLPropertyAttribute("totalMoveTime")]
	public float totalMoveTime;
	[XMLPropertyAttribute("curveAngle")]
	public float curveAngle;
	[XMLPropertyAttribute("turnFactor")]
	public float turnFactor;
	[XMLPropertyAttribute("sinFreq")]
	public float sinFreq;
	[XMLPropertyAttribute("sinAmp")]
	public float sinAmp;
	[XMLPropertyAttribute("randomAngle")]
	public float randomAngle;
	[XMLPropertyAttribute("preMoveTime")]
	public float preMoveTime;
	[XMLPropertyAttribute("isCrossHit")]
	public bool isCrossHit;

	[XMLPropertyAttribute("offsetAngle")]
	public float offsetAngle;
	[XMLPropertyAttribute("maxMoveDest")]
	public float maxMoveDest;
	[XMLPropertyAttribute("hitTargetsActionId")]
	public int hitTargetsActionId;
	[XMLPropertyAttribute("hitTargetEffectID")]
	public string hitTargetEffectID;
    [XMLPropertyAttribute("hitTargetSound")]
    public bool hitTargetSound;

	[XMLPropertyAttribute("hitTargetEffectPlayTime")]
	public float hitTargetEffectPlayTime;

	[XMLPropertyAttribute("fadeOutTime")]
	public float fadeOutTime;
	/// <summary>
	/// Trajectory taken in OnRealBegin. It is set to null after ClearRelease only when its state is
	/// DEACTIVE at End or CancelAction; a trajectory still active at that point keeps this
	/// reference.
	/// </summary>
	protected IzBaseTrajectory kAT;

	/// <summary>
	/// Copies every XML-configured field into a new instance and passes it to base.Clone(action);
	/// kAT is not copied, so each clone takes its own trajectory when it begins. A newly added XML
	/// field must also be copied here.
	/// </summary>
	public override SkillAction Clone()
	{
		SkillBulletEffectAction action = new SkillBulletEffectAction();
		action.trajectoryType = this.trajectoryType;
		action.resID = this.resID;
		action.shotPointName = this.shotPointName;
		action.hitPointName = this.hitPointName;
		action.moveSpeed = this.moveSpeed;
		action.penetrateObstruct = this.penetrateObstruct;
		action.targetCollideDetect = this.targetCollideDetect;
		action.adjustFace = this.adjustFace;
		action.lockTarget = this.lockTarget;
		action.targetOffset = this.targetOffset;
		action.totalMoveTime = this.totalMoveTime;
		action.curveAngle = this.curveAngle;
		action.turnFactor = this.turnFactor;
		action.sinFreq = this.sinFreq;
		action.sinAmp = this.sinAmp;
		action.randomAngle = this.randomAngle;
		action.preMoveTime = this.preMoveTime;
		action.isCrossHit = this.isCrossHit;
		action.maxMoveDest = this.maxMoveDest;
		action.offsetAngle = this.offsetAngle;
		action.hitTargetsActionId = this.hitTargetsActionId;
		action.hitTargetEffectID = this.hitTargetEffectID;
		action.hitTargetEffectPlayTime = this.hitTargetEffectPlayTime;
		action.fadeOutTime = this.fadeOutTime;
        action.hitTargetSound = this.hitTargetSound;
		return base.Clone(action);
	}

	/// <summary>
	/// Starts only at ON_SKILL_BEGIN; every other timing is ignored.
	/// </summary>
	public override void Begin(SkillActionBeginTiming timing)
	{
		if(timing == SkillActionBeginTiming.ON_SKILL_BEGIN)
		{
			base.Begin(timing);
		}
	}

	public override void CancelAction()
	{
		base.CancelAction();
		// Releases only a trajectory that has already gone inactive.
		if (kAT != null && kAT.state == IzBaseTrajectory.STATE.DEACTIVE)
		{
			kAT.ClearRelease();
			kAT = null;
		}
	}

	public override void End()
	{
		base.End();
		if (kAT != null && kAT.state == IzBaseTrajectory.STATE.DEACTIVE)
		{
			kAT.ClearRelease();
			kAT = null;
		}
	}

	protected override void OnRealBegin()
    {
		base.OnRealBegin();
		// The manager returns a base trajectory, and the casts below expect it to be the concrete
		// type that matches trajectoryType; a mismatch throws InvalidCastException.
		kAT = IzTrajectoryManager.ms_kSig.GetTrajectory(trajectoryType);
		// The end, hit-judge and hit callbacks are registered before LoadEffect runs at the end of
		// this method.
		kAT.SetEndCallback(OnTrajectoryEnd);
		kAT.SetHitJudger(OnHitJudger);
		kAT.SetHitCallback(OnTrajectoryHit);
		kAT.SetScale(skill.attacker.scale);
		kAT.SetPosition(skill.attacker.GetShotPoint(this.shotPointName));
		kAT.SetFadeOutTime(fadeOutTime);

		kAT.SetMoveSpeed(moveSpeed);
		kAT.SetAdjustFace(adjustFace);
		kAT.penetrateObstruct = this.penetrateObstruct;
		kAT.SetAttackerCamp(skill.attacker.camp);
		// ARROW and MISSILE resolve the target the same way. For a unit target, the projectile
		// follows the GameObject of the unit's transform when lockTarget is set and that transform
		// exists; otherwise it aims at the hurt point named by hitPointName. A Vector3 target is a
		// fixed point, and any other target leaves the target unset.
		if (trajectoryType == TrajectoryType.ARROW)
		{
			IzArrowTrajectory kSetAT = (IzArrowTrajectory)kAT;
			kSetAT.SetTargetOffset(this.targetOffset);
			System.Object target = skill.target;
            if (target is BaseUnit)
			{
                CombatUnit tagUnit = target as CombatUnit;
				if(lockTarget && tagUnit.GetTransformWithOutDefault() != null)
				{
                    kSetAT.SetTarget(tagUnit.GetTransformWithOutDefault().gameObject);
				}
				else
				{
                    kSetAT.SetTarget(tagUnit.GetHurtPoint(hitPointName));
				}
			}
			else if (target is Vector3)
			{
				kSetAT.SetTarget((Vector3)target);
			}
			// curveAngle becomes the arrow's curve factor.
			kSetAT.SetCurveFactor(curveAngle);
			kSetAT.SetTurnFactor(turnFactor);
			kSetAT.targetCollideDetect = this.targetCollideDetect;
			kSetAT.totalMoveTime = this.totalMoveTime;
		}
		else if (trajectoryType == TrajectoryType.MISSILE)
		{
			IzMissileTrajectory kSetAT = (IzMissileTrajectory)kAT;
			kSetAT.SetTargetOffset(this.targetOffset);
			System.Object target = skill.target;
			if (target is BaseUnit)
			{
                CombatUnit tagUnit = target as CombatUnit;
				if(lockTarget && tagUnit.GetTransformWithOutDefault() != null)
				{
                    kSetAT.SetTarget(tagUnit.GetTransformWithOutDefault().gameObject);
				}
				else
				{
                    kSetAT.SetTarget(tagUnit.GetHurtPoint(hitPointName));
				}

			}
			else if (target is Vector3)
			{
				kSetAT.SetTarget((Vector3)target);
			}
			kSetAT.targetCollideDetect = this.targetCollideDetect;
			kSetAT.totalMoveTime = this.totalMoveTime;
			kSetAT.sinAmp = this.sinAmp;
			kSetAT.sinFreq = this.sinFreq;
			kSetAT.preMoveTime = this.preMoveTime;
			// With randomAngle 0 the missile leaves straight along the attacker's forward.
			// Otherwise forward is turned by random Y and Z rotations, each in [-randomAngle,
			// randomAngle]; for example, randomAngle 15 allows up to 15 degrees either way on both
			// axes.
			if (randomAngle == 0)
			{
				kSetAT.moveDir = skill.attacker.forward;
			}
			else
			{
				Quaternion qrect = Quaternion.Euler(0, UnityEngine.Random.Range(-randomAngle, randomAngle), UnityEngine.Random.Range(-randomAngle, randomAngle));
				kSetAT.moveDir = qrect * skill.attacker.forward;
			}
		}
		else if (trajectoryType == TrajectoryType.STRIGHT_LINE)
		{
			IzStrightLineTrajectory kSetAT = (IzStrightLineTrajectory)kAT;
			// isCrossHit selects RIFT; otherwise the line stops at the first hit.
			kSetAT.SetHitType(isCrossHit ? (IzStrightLineTrajectory.HIT_TYPE.RIFT) : (IzStrightLineTrajectory.HIT_TYPE.FIRST_HIT));
			// Range is maxMoveDest plus the scale-derived range, multiplied by
			// storeageCapacityPercent. For example, maxMoveDest 10, an extra range of 0.5 and a
			// percent of 0.8 give (10 + 0.5) × 0.8 = 8.4.
			kSetAT.SetMoveDest((maxMoveDest + SkillUtils.GetRealRangle(skill.attacker.scale)) * skill.storeageCapacityPercent);
			// offsetAngle turns the shot around the vertical axis, away from the attacker's
			// facing.
			Vector3 shotDir = Quaternion.Euler(0, offsetAngle, 0) * skill.attacker.forward;
			kSetAT.SetShotDir(shotDir);
		}
		else if (trajectoryType == TrajectoryType.CHAIN)
		{
			IzChainTrajectory kSetAT = (IzChainTrajectory)kAT;
			kSetAT.shotDist = (maxMoveDest + SkillUtils.GetRealRangle(skill.attacker.scale)) * skill.storeageCapacityPercent;
			Vector3 shotDir = Quaternion.Euler(0, offsetAngle, 0) * skill.attacker.forward;
			kSetAT.SetShotDir(shotDir);
			// The chain starts from the named bone when one exists; otherwise it starts from the
			// attacker's position as captured at this moment.
			var shotPoint = skill.attacker.GetBoneNode(this.shotPointName);
			if (shotPoint != null)
			{
				kSetAT.startTS = shotPoint;
			}
			else
			{
				kSetAT.startPos = skill.attacker.position;
			}
		}
		kAT.LoadEffect(WrapperEffectURL(resID));
		// Paired with trajectoryEndCount, which OnTrajectoryEnd increments when this trajectory
		// ends.
		skill.trajectoryCount++;
		
	}

	
    /// <summary>
    /// Called by the trajectory when it ends, and the action finishes first. If kBT recorded no
    /// hit, the impact effect plays where the projectile stopped, and damage sounds play when
    /// hitTargetSound is set. trajectoryEndCount is incremented on every end, whether or not
    /// something was hit.
    /// </summary>
    protected void OnTrajectoryEnd(IzBaseTrajectory kBT, System.Object kArg)
	{
		ActionFinished();
		if(!kBT.hitSomeThing)
		{
			PlayHitTargetEffect(kBT.mPosition);

			if (hitTargetSound)
			{
				PlayHitTargetSound();
			}
		}
		skill.trajectoryEndCount++;
	}

    /// <summary>
    /// Scans all of the skill's actions for DEMAGE_SOUND ones and starts each with the attacker as
    /// its only target. It uses ON_DEMAGE_TARGETS timing so that SkillDemageSoundAction.Begin
    /// accepts the call, and builds a fresh one-element list for each match.
    /// </summary>
    protected void PlayHitTargetSound()
    {
		int count = skill.skillActions.Length;
		for (int i = 0; i < count; ++i)
		{
			SkillAction action = skill.skillActions[i];
			if (action.actionType == SkillActionType.DEMAGE_SOUND)
			{
				SkillDemageSoundAction demageSoundAction = action as SkillDemageSoundAction;
				List<BaseUnit> demagedUnit = new List<BaseUnit>();
				demagedUnit.Add(skill.attacker);
				demageSoundAction.SetAttackTargets(demagedUnit);
				demageSoundAction.Begin(SkillActionBeginTiming.ON_DEMAGE_TARGETS);
			}
		}
    }

	/// <summary>
	/// Plays hitTargetEffectID at pos when one is configured. When the attacker is self-controlled
	/// or server-proxied and hitTargetsActionId is nonzero, it also fires that damage event at pos.
	/// Separately from the effect, TriggerBulletMoveEnd runs at pos while the skill has not
	/// recorded a hit target.
	/// </summary>
	protected void PlayHitTargetEffect(Vector3 pos)
	{
		if (!string.IsNullOrEmpty(hitTargetEffectID))
		{
			Effect effect = Singleton<EffectManager>.Instance.CreateEffect();
			effect.removeParentOnExitScene = true;
			effect.position = pos;
			effect.Play(WrapperEffectURL(hitTargetEffectID), hitTargetEffectPlayTime);
			
			if (skill.attacker.controlBySelf || skill.attacker.isProxySeverControl)
			{
				if(hitTargetsActionId != 0)
				{
					skill.TriggerEventDemages(hitTargetsActionId, pos);
				}
			}
		}
		if(!skill.hasHitTarget)
		{
			skill.TriggerBulletMoveEnd(pos);
		}
	}
	
	
    /// <summary>
    /// Sets hitSomeThing on the trajectory, which stops OnTrajectoryEnd from playing a second
    /// impact effect. Direct damage needs all of: a controlling attacker, no event damage action
    /// (hitTargetsActionId 0), no obstruction hit, and a hit GameObject that carries SceneUnitInfo.
    /// The impact effect plays at the hit point in every case, so with an event action set, the
    /// damage comes through PlayHitTargetEffect instead.
    /// </summary>
    protected void OnTrajectoryHit(IzBaseTrajectory kBT, GameObject kHitGO, bool bHitObstruct, Vector3 vec3HitPoint, System.Object kArg,bool bSpurting)
	{
		kBT.hitSomeThing = true;
		if (skill.attacker.controlBySelf || skill.attacker.isProxySeverControl)
		{
			if (hitTargetsActionId == 0 && !bHitObstruct && kHitGO != null)
			{
				SceneUnitInfo unitInfo = kHitGO.GetComponent<SceneUnitInfo>();
				if(unitInfo != null)
				{
					skill.DemageTargets(unitInfo.unit, 0);
					skill.TriggerBulletMoveEnd(vec3HitPoint);
				}
			}
		}
		PlayHitTargetEffect(vec3HitPoint);
	}

    /// <summary>
    /// Accepts a hit only on a GameObject that meets all of these: it has SceneUnitInfo, its unit
    /// is not the attacker, its camp differs from the attacker's or is 0, and its unit is not
    /// deactivated. For example, a camp-0 unit can be hit even by a camp-0 attacker.
    /// </summary>
    protected bool OnHitJudger(int iAttackerCamp, GameObject kGO2)
	{
		if (kGO2 != null)
		{
			SceneUnitInfo unitInfo = kGO2.GetComponent<SceneUnitInfo>();
            if (unitInfo != null && unitInfo.unit != skill.attacker)
			{
                if (unitInfo.camp != iAttackerCamp ||  unitInfo.camp == 0)
				{
					if( unitInfo.unit.IsDeActiveState() )
					{
						return false;
					}
					return true;
				}
			}
		}
		return false;
	}
}

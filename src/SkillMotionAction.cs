/*
 * Configured skill action that moves either the caster or each struck target toward a computed
 * point. Begin filters which timing it runs at, and OnRealBegin picks the units that move.
 * ExecuteMotion turns direction type, distances and move time into a destination and speeds, then
 * calls BeginMotion with OnMotionEnd as its completion. When the motion ends, a teleport request
 * is sent for self- or proxy-controlled attackers, an optional damage event fires, and the action
 * finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillMotionAction : SkillAction
{
    [XMLProperty("dirType")]
	public SkillMotionDirType dirType;
    [XMLProperty("executorType")]
    public SkillExecutorType executorType;
    [XMLProperty("startSpeed")]
    public float startSpeed = 0f;
    [XMLProperty("endSpeed")]
    public float endSpeed = 0f;
    [XMLProperty("moveTime")]
    public float moveTime = 0f;
    [XMLProperty("distType")]
    public SkillMotionDistType distType;
    [XMLProperty("offsetDist")]
    public float offsetDist = 0f;
    [XMLProperty("moveDist")]
    public float moveDist = 0f;
    [XMLProperty("crossNotWalkable")]
    public bool crossNotWalkable = false;

    [XMLProperty("bindTargetMotion")]
    public bool bindTargetMotion = false;

    [XMLProperty("demageTargetStop")]
    public bool demageTargetStop = false;

    [XMLProperty("demageTargetsEventID")]
    public int demageTargetsEventID = 0;

    /// <summary>
    /// Copies every configured field into a new instance and passes it to the base Clone.
    /// </summary>
    public override SkillAction Clone()
    {
        SkillMotionAction action = new SkillMotionAction();
        action.dirType = dirType;
        action.executorType = executorType;
        action.startSpeed = startSpeed;
        action.endSpeed = endSpeed;
        action.moveTime = moveTime;
        action.moveDist = moveDist;
        action.offsetDist = offsetDist;
        action.distType = distType;
        action.crossNotWalkable = crossNotWalkable;
        action.bindTargetMotion = bindTargetMotion;
        action.demageTargetStop = demageTargetStop;
        action.demageTargetsEventID = demageTargetsEventID;
        return base.Clone(action);
    }



    /// <summary>
    /// Runs at ON_BULLET_HIT_OR_END or ON_DEMAGE_TARGETS only when configured for that timing. It
    /// runs at ON_SKILL_BEGIN whenever the caster is the executor, whatever exeuteTiming says. Any
    /// other call is ignored.
    /// </summary>
    public override void Begin(SkillActionBeginTiming timing)
    {
        if (exeuteTiming == SkillActionBeginTiming.ON_BULLET_HIT_OR_END && timing == SkillActionBeginTiming.ON_BULLET_HIT_OR_END)
        {
            base.Begin(exeuteTiming);
        }
        else if (timing == SkillActionBeginTiming.ON_SKILL_BEGIN && executorType == SkillExecutorType.CASTER)
        {
            base.Begin(timing);

        }
        else if (exeuteTiming == SkillActionBeginTiming.ON_DEMAGE_TARGETS && timing == SkillActionBeginTiming.ON_DEMAGE_TARGETS)
        {
            base.Begin(timing);
        }

    }

    public override void CancelAction()
    {
        base.CancelAction();

        // Only a moving caster is stopped here; moving targets are left to their own motion.
        if (executorType == SkillExecutorType.CASTER)
        {
            skill.attacker.EndMotion();
        }
    }

    public override void End()
    {
        base.End();

        if (executorType == SkillExecutorType.CASTER)
        {
            skill.attacker.EndMotion();
        }
    }

    protected override void OnRealBegin() {
		base.OnRealBegin();
        // Bound-motion mode moves nothing itself: the targets are attached to the attacker's
        // motion and the action finishes at once.
        if (bindTargetMotion)
        {
            for (int i = 0; i < mAttackTargets.Count; i++)
            {
                skill.attacker.AddBindMotion(mAttackTargets[i]);
            }
            ActionFinished();
            return;
        }



        if (executorType == SkillExecutorType.CASTER)
        {
            ExecuteMotion(skill.attacker, skill.target);
        }
        else if (executorType == SkillExecutorType.TARGET)
        {
            // Each live target is moved. FIXED_POS aims at the skill's target, while the other
            // direction types work relative to the attacker.
            for (int i = 0; i < mAttackTargets.Count; i++)
            {
                CombatUnit targetUnit = mAttackTargets[i] as CombatUnit;
                if (targetUnit != null && !targetUnit.IsDeActiveState())
                {
                    if (dirType == SkillMotionDirType.FIXED_POS)
                    {
                        ExecuteMotion(targetUnit, skill.target);
                    }
                    else
                    {
                        ExecuteMotion(targetUnit, skill.attacker);
                    }
                    
                }
            }
        }
        

	}

    protected void ExecuteMotion(CombatUnit executor, object target)
    {
        // Executors with these two type values are never moved, and the action is not finished
        // here.
        if (executor.type == 5u || executor.type == 6u)
        {
            return;
        }



        float startSpeed = this.startSpeed;
        float endSpeed = this.endSpeed;
       
        // Base distance is moveDist plus offsetDist, floored at zero. For a moving target the
        // attacker's scaled range is added. With SRC_TO_TARGET, the target's distance to the
        // attacker is then subtracted and the result clamped to 0..moveDist. Example: moveDist 4,
        // offsetDist 1 and an added range of 0.5 give 5.5; a target 3 away ends with 2.5.
        float realMoveDist = Mathf.Max(moveDist + offsetDist, 0);

        if (executorType == SkillExecutorType.TARGET)
        {
            realMoveDist += SkillUtils.GetRealRangle( skill.attacker.scale);
            if (distType == SkillMotionDistType.SRC_TO_TARGET)
            {
                float srcToTargetDist = SkillUtils.Dist(executor.position, skill.attacker.position);
                realMoveDist -= srcToTargetDist;
                realMoveDist = Mathf.Clamp(realMoveDist, 0, moveDist);
            }
        }



        // With a move time and a positive distance, both speeds become the same constant: 2.5 over
        // 0.5 s gives 5 per second. Otherwise the configured start and end speeds are used.
        if (moveTime > 0 && realMoveDist > 0)
        {
            startSpeed = endSpeed = (float)(realMoveDist / moveTime);
            
        }

        Vector3 actTargetPos = Vector3.zero;


        // FACE moves realMoveDist along the executor's facing.
        if (dirType == SkillMotionDirType.FACE)
        {
            actTargetPos = executor.position + (executor.forward * realMoveDist);           
        }
        else if (dirType == SkillMotionDirType.FIXED_POS || dirType == SkillMotionDirType.TARGET)
        {
            // The target can be a position or a unit. A positive offsetDist pushes the point
            // further along the flat direction from executor to target. A negative one pulls it
            // back toward the executor only when the target is farther away than the offset. For
            // example, a target 10 away with offset -2 gives a point 8 away; otherwise the point
            // is left as is.
            if (target != null && target is Vector3)
            {
                actTargetPos = (Vector3)target;
            }
            else if (target != null && target is BaseUnit)
            {
                actTargetPos = ((BaseUnit)target).position;
            }

            float dist = SkillUtils.Dist(actTargetPos, executor.position);

            if (offsetDist > 0)
            {
                Vector3 forward = actTargetPos - executor.position;
                forward.y = 0;
                forward.Normalize();

                actTargetPos = actTargetPos + (forward * offsetDist);
            }
            else if (offsetDist < 0)
            {
                if (dist > Mathf.Abs(offsetDist))
                {
                    Vector3 forward = actTargetPos - executor.position;
                    forward.y = 0;
                    forward.Normalize();

                    actTargetPos = executor.position + (forward * (dist + offsetDist));
                } 
            }
        }
        else if (dirType == SkillMotionDirType.BACK_TARGET)
        {
            // BACK_TARGET moves realMoveDist straight away from the target unit on the horizontal
            // plane.
            if (target != null && target is BaseUnit)
            {
                Vector3 forward = executor.position - ((BaseUnit)target).position;
                forward.y = 0;
                forward.Normalize();
                actTargetPos = executor.position + (forward * realMoveDist);
            }
        }
        else if (dirType == SkillMotionDirType.TARGET_FACE)
        {
            // TARGET_FACE moves along the target unit's flattened facing; with no unit target, the
            // action is finished.
            if (target != null && target is BaseUnit)
            {
                Vector3 forward = ((BaseUnit)target).forward;
                forward.y = 0;
                forward.Normalize();
                actTargetPos = executor.position + (forward * realMoveDist);
            }
            else
            {
                ActionFinished();
            }
        }

        // Vector3.zero doubles as "no destination", so a computed point exactly at the world
        // origin also ends the action without moving.
        if (actTargetPos == Vector3.zero)
        {
            ActionFinished();
            return;
        }

            executor.BeginMotion(startSpeed, endSpeed, moveTime, crossNotWalkable, actTargetPos, OnMotionEnd, OnMotionMove);

    }

    /// <summary>
    /// With demageTargetStop set, damaging targets halts the attacker's motion early.
    /// </summary>
    public override void OnDemageTarget()
    {
        if (demageTargetStop)
        {
            skill.attacker.EndMotion();
        }
    }

    private void OnMotionMove(MotionControl motionControl)
    {
       
    }

    /// <summary>
    /// For a self- or proxy-controlled attacker, the final positions are reported. Bound targets
    /// are sent when any exist; otherwise the executor alone is sent in a pooled list that is
    /// released right after the request.
    /// </summary>
    private void OnMotionEnd(MotionControl motionControl)
    {
        if (skill.attacker.controlBySelf || skill.attacker.isProxySeverControl)
        {
            if (motionControl.bindMotionTargets != null && motionControl.bindMotionTargets.Count > 0)
            {
                FightController.Instance.RequestSkillTeleport(skill.attacker, motionControl.bindMotionTargets, (ushort)skill.id);
            }
            else
            {
                List<BaseUnit> self = ListPool<BaseUnit>.Claim();
                self.Add(motionControl.executor);
                FightController.Instance.RequestSkillTeleport(skill.attacker, self, (ushort)skill.id);
                ListPool<BaseUnit>.Release(self);
            }
        }
        // A positive event id triggers that damage event at the attacker's current position.
        if (demageTargetsEventID > 0)
        {
            skill.TriggerEventDemages(demageTargetsEventID, skill.attacker.position);
        }


        ActionFinished();
    }
}

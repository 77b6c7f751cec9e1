/*
 * Tests one skill condition: whether a hit target has been recorded, whether the attacker's ap is
 * below a threshold, or whether the ground just ahead is not walkable. The result is either stored
 * in skill.actionConditionMatch or used to end the skill. With time 0 the condition is checked
 * once at begin; with a positive time it is rechecked on every Update until it holds or the window
 * runs out. Only a self-controlled or server-proxy attacker evaluates it; on other clients the
 * action only finishes or waits out the time.
 */
using UnityEngine;

public class SkillConditionAction : SkillAction
{
	[XMLPropertyAttribute("conditionType")]
	public SkillActionConditionType conditionType;
	[XMLPropertyAttribute("time")]
	public float time;
	[XMLPropertyAttribute("ap")]
	public float ap;
	[XMLPropertyAttribute("effectType")]
	public SkillConditionEffectType effectType;

	/// <summary>
	/// Time left in the check window.
	/// </summary>
	protected float timeTick;

	public override SkillAction Clone()
	{
		SkillConditionAction action = new SkillConditionAction();
		action.conditionType = this.conditionType;
		action.time = this.time;
		action.ap = this.ap;
		action.effectType = this.effectType;
		return base.Clone(action);
	}

	public override void Begin(SkillActionBeginTiming timing)
	{
		if(timing == SkillActionBeginTiming.ON_SKILL_BEGIN)
		{
			base.Begin(timing);
		}
	}

	protected override void OnRealBegin()
	{
		base.OnRealBegin();
		if(time == 0)
		{
			if (skill.attacker.controlBySelf || skill.attacker.isProxySeverControl)
			{
				if (effectType == SkillConditionEffectType.ACTION)
				{
                    // Cleared first, so a failed check leaves false rather than a stale true.
                    skill.actionConditionMatch = false;
					if (CheckCondition())
					{
                        skill.actionConditionMatch = true;
					}
				}
				else if (effectType == SkillConditionEffectType.END_SKILL)
				{
					if (CheckCondition())
					{
						skill.attacker.EndSkill(true);
					}
				}
			}
			ActionFinished();
		}
		else
		{
			timeTick = time;
		}
	}

	public override void Update(float dt)
	{
		base.Update(dt);
		if (state == SkillActionState.EXECUTING && time > 0)
		{
			if (timeTick > 0)
			{
				timeTick -= dt;
				if (skill.attacker.controlBySelf || skill.attacker.isProxySeverControl)
				{
					if (effectType == SkillConditionEffectType.ACTION)
					{
                        skill.actionConditionMatch = false;
						if (CheckCondition())
						{
                            skill.actionConditionMatch = true;
							ActionFinished();
						}
					}
					else if (effectType == SkillConditionEffectType.END_SKILL)
					{
						if (CheckCondition())
						{
							skill.attacker.EndSkill(true);
							ActionFinished();
						}
					}
				}
				
			}
			// Finishes once the window is used up, whether or not the condition was met; a match
			// above has already finished the action.
			if (timeTick <= 0)
			{
				ActionFinished();
			}
		}
	}

	protected bool CheckCondition()
	{
		if (conditionType == SkillActionConditionType.HAS_TARGET)
		{
			if (skill.hasHitTarget)
			{
				return true;
			}
		}
		else if(conditionType == SkillActionConditionType.CHECK_AP)
		{
			// Matches when the attacker's ap is below the threshold; for example, ap 20 against a
			// threshold of 30 matches.
			return skill.attacker.ap < ap;
		}
		else if(conditionType == SkillActionConditionType.CHECK_NOTWALKABLE)
		{
			// Probes 0.25 units ahead of the attacker along its facing.
			if(!XPathUtil.IsWalkable(skill.attacker.position + skill.attacker.forward * 0.25f))
			{
				return true;
			}
		}
		return false;
	}
}

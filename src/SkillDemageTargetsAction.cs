/*
 * Finds and damages units in an area around the attacker, or around checkPosition for EVENT
 * triggers. OnRealBegin resets the counters and hits once straight away. Update then hits again
 * every repeatTime seconds until repeatCount more hits have landed or repeatCount × repeatTime has
 * elapsed. Each pass builds its area from the attacker's facing, the offsets and a scale-derived
 * range. It can keep only the first unit found, and with hurtTargetOnce it skips units already hit
 * during this run.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillDemageTargetsAction : SkillAction
{
	[XMLPropertyAttribute("id")]
	public int id;
	[XMLPropertyAttribute("demageTypeID")]
	public int demageTypeID;
	[XMLPropertyAttribute("triggerType")]
	public SkillDemageTriggerType triggerType;
	[XMLPropertyAttribute("rangeType")]
	public SkillRangeType rangeType;
	[XMLPropertyAttribute("findTargetType")]
	public int findTargetType;
	[XMLPropertyAttribute("findTargetCountType")]
	public SkillDemageType findTargetCountType;
	[XMLPropertyAttribute("radius")]
	public float radius;
	[XMLPropertyAttribute("scaleByAttack")]
	public bool scaleByAttack;
	[XMLPropertyAttribute("width")]
	public float width;
	[XMLPropertyAttribute("length")]
	public float length;
	[XMLPropertyAttribute("angle")]
	public float angle;
	[XMLPropertyAttribute("repeatTime")]
	public float repeatTime;
	[XMLPropertyAttribute("repeatCount")]
	public float repeatCount;
	[XMLPropertyAttribute("demageTargetStop")]
	public bool demageTargetStop;
	[XMLPropertyAttribute("hurtTargetOnce")]
	public bool hurtTargetOnce;
	[XMLPropertyAttribute("offsetAngle")]
	public float offsetAngle;
	[XMLPropertyAttribute("offset")]
	public float offset;

	/// <summary>
	/// Repeat hits made after the initial hit.
	/// </summary>
	protected float countTick;
	/// <summary>
	/// Time gathered toward the next repeat hit.
	/// </summary>
	protected float timeTick;
	/// <summary>
	/// Time left for the whole repeat run.
	/// </summary>
	protected float totalTimeTick;

	/// <summary>
	/// Keys of units hit during this run. It is used only with hurtTargetOnce and cleared on each
	/// begin.
	/// </summary>
	protected List<long> hurtTargetList;

	/// <summary>
	/// Not set in this class; it is the damage centre only for EVENT triggers.
	/// </summary>
	public Vector3 checkPosition; 

	public override SkillAction Clone()
	{
		SkillDemageTargetsAction action = new SkillDemageTargetsAction();
		action.id = this.id;
		action.demageTypeID = this.demageTypeID;
		action.triggerType = this.triggerType;
		action.rangeType = this.rangeType;
		action.findTargetType = this.findTargetType;
		action.findTargetCountType = this.findTargetCountType;
		action.radius = this.radius;
		action.scaleByAttack = this.scaleByAttack;
		action.width = this.width;
		action.length = this.length;
		action.angle = this.angle;
		action.repeatCount = this.repeatCount;
		action.repeatTime = this.repeatTime;
		action.demageTargetStop = this.demageTargetStop;
		action.hurtTargetOnce = this.hurtTargetOnce;
		action.offset = this.offset;
		action.offsetAngle = this.offsetAngle;
		return base.Clone(action);
	}

	/// <summary>
	/// hurtTargetList and totalTimeTick are left as they are here; OnRealBegin resets them.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		countTick = 0;
		timeTick = 0;
	}

    /// <summary>
    /// The action is done when FINISHED or, with repeats configured, once every repeat hit has been
    /// counted. With repeatCount 0, only the FINISHED state counts.
    /// </summary>
    public bool IsDemageFinish(){
        return state == SkillActionState.FINISHED || (repeatCount > 0 && countTick == repeatCount);
    }

	/// <summary>
	/// EVENT actions start only on ON_EVENT; all others start at skill begin or at their configured
	/// exeuteTiming.
	/// </summary>
	public override void Begin(SkillActionBeginTiming timing)
    {
		if(triggerType == SkillDemageTriggerType.EVENT && timing == SkillActionBeginTiming.ON_EVENT)
		{
			base.Begin(timing);
		}
		else if(triggerType != SkillDemageTriggerType.EVENT && timing == SkillActionBeginTiming.ON_SKILL_BEGIN)
		{
			base.Begin(timing);
		}
		else if(triggerType != SkillDemageTriggerType.EVENT && timing == this.exeuteTiming)
		{
			base.Begin(timing);
		}
	}

	protected override void OnRealBegin()
	{
		base.OnRealBegin();
		countTick = 0;
		timeTick = 0;
		if(hurtTargetOnce)
		{
			if(hurtTargetList == null)
			{
				hurtTargetList = new List<long>();
			}
			else
			{
				hurtTargetList.Clear();
			}
		}
		// repeatCount 0 means a single hit: the action is marked finished, and HurtTargets below
		// still runs once. For example, repeatCount 3 with repeatTime 0.5 gives totalTimeTick 1.5.
		if(repeatCount == 0)
		{
			ActionFinished();
		}
		else
		{
			totalTimeTick = repeatCount * repeatTime;
		}
		HurtTargets();
	}

	protected void HurtTargets()
	{
		//只有自身控制和服务器代理者才做伤害
		if (skill.attacker.controlBySelf || skill.attacker.isProxySeverControl)
		{
			if(skill.attacker.state != UNIT_STATE.RELEASE)
			{
				Vector3 demagePos = triggerType == SkillDemageTriggerType.EVENT ? checkPosition : skill.attacker.position;
				Vector3 forward = skill.attacker.forward;
				float realRangle = SkillUtils.GetRealRangle(skill.attacker.scale);
				// offset is applied along the rotated forward. For example, offsetAngle 90 with
				// offset 2 moves the centre 2 units to the attacker's right.
				if(offsetAngle != 0)
				{
					forward = Quaternion.Euler(0, offsetAngle, 0) * forward;
				}
				if(offset != 0)
				{
					demagePos += forward * offset;
				}
				float real_radius = 0;
				// scaleByAttack multiplies radius by the attacker's scale, so 3 × 1.5 = 4.5.
				// Otherwise the scale-derived range is added to radius. Width and length always
				// get that range added, and length is also scaled by storeageCapacityPercent.
				if(scaleByAttack)
				{
					real_radius = radius * skill.attacker.scale;
				}
				else
				{
					real_radius = radius + realRangle;
				}
                List<BaseUnit> units = UnitManager.ms_kSig.FindUnits(skill.attacker, demagePos, forward, this.rangeType,this.findTargetType, real_radius, width + realRangle, (length + realRangle) * skill.storeageCapacityPercent, this.angle);
				
				// Keeps only the first unit; which unit that is depends on the order FindUnits
				// returns.
				if(findTargetCountType == SkillDemageType.SINGLE && units.Count > 1)
				{
					units.RemoveRange(1, units.Count - 1);
				}
				// Any target found finishes the action and stops further repeats, but this pass
				// still deals its damage.
				if(units.Count > 0 && demageTargetStop)
				{
					ActionFinished();
				}
				if(hurtTargetOnce)
				{
					for (int i = 0; i < units.Count; ++i)
					{
						// Removing an element shifts the list, so i steps back to check the
						// element that moved into its place.
						if (hurtTargetList.IndexOf(units[i].key) >= 0)
						{
							units.RemoveAt(i);
							i--;
						}
						else
						{
							hurtTargetList.Add(units[i].key);
						}
					}
				}
				skill.DemageTargets(units, demageTypeID, true);
			}
		}
	}

	public override void Update(float dt)
	{
		base.Update(dt);
		// For example, repeatCount 3 with repeatTime 0.5 gives repeat hits about 0.5, 1.0 and 1.5
		// seconds after the first. Leftover time stays in timeTick, and each Update makes at most
		// one hit even when dt spans several intervals.
		if (state == SkillActionState.EXECUTING && countTick < repeatCount)
		{
			timeTick += dt;
			totalTimeTick -= dt;
			if (timeTick >= repeatTime)
			{
				HurtTargets();
				timeTick -= repeatTime;
				countTick++;
			}
			if(countTick == repeatCount || totalTimeTick <= 0)
			{
				ActionFinished();
			}
		}
	}

}

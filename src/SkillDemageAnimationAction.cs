/*
 * At damage time, plays a hurt animation trigger and/or a flicker on each damage target, then
 * finishes at once.
 */
using UnityEngine;
using System.Collections.Generic;


public class SkillDemageAnimationAction : SkillAction
{
	/// <summary>
	/// -1 means no hurt animation is played.
	/// </summary>
	[XMLPropertyAttribute("hurtanimation")]
	public int hurtAnimation = -1;
	[XMLPropertyAttribute("flicker")]
	public bool flicker;

	public override SkillAction Clone()
	{
		SkillDemageAnimationAction action = new SkillDemageAnimationAction();
		action.hurtAnimation = this.hurtAnimation;
		action.flicker = this.flicker;
		return base.Clone(action);
	}

	public override void Begin(SkillActionBeginTiming timing)
	{
		if(timing == SkillActionBeginTiming.ON_DEMAGE_TARGETS)
		{
			base.Begin(timing);
		}
	}
	protected override void OnRealBegin()
	{
		base.OnRealBegin();
		if (mAttackTargets != null)
		{
			for (int i = 0; i < mAttackTargets.Count; ++i)
			{
				CombatUnit unit = mAttackTargets[i] as CombatUnit;
				// Released units are skipped entirely. Dead units still flicker but get no hurt
				// animation.
				if(unit.state != UNIT_STATE.RELEASE)
				{
					
					if(hurtAnimation != -1 && unit.state != UNIT_STATE.DEAD)
					{
						
						// A one-entry queue, claimed from ListPool and handed to the unit.
						List<AnimationStateQueueInfo> animQueue = ListPool<AnimationStateQueueInfo>.Claim();
						animQueue.Add(CreateAnimationStateQueueInfo(hurtAnimation,-1f, 1f, AnimatorParamter.Trigger));
						unit.SetAnimatorStateQueued(animQueue);

					}
					if(flicker)
					{
						unit.BeginFlicker();
					}
				}
			}
		}
		ActionFinished();
	}
}

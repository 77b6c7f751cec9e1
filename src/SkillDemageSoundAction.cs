/*
 * At damage time, plays one randomly chosen sound on every live damage target, subject to a
 * percentage roll against rate, then finishes.
 */
using UnityEngine;



public class SkillDemageSoundAction : SkillSoundAction
{

	public override SkillAction Clone()
	{
		SkillDemageSoundAction action = new SkillDemageSoundAction();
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
		if (mAttackTargets != null && sounds != null && sounds.Length > 0)
		{
			// The integer Random.Range excludes its upper bound, so the roll is 1 to 99. For
			// example, rate 50 passes on rolls 1 to 50, and any rate of 99 or more always passes.
			int assert_rate = UnityEngine.Random.Range(1, 100);
			if (rate >= assert_rate)
			{
				// One sound is chosen per trigger and shared by all targets.
				int index = UnityEngine.Random.Range(0, sounds.Length);
				string sound = sounds[index];
				for (int i = 0; i < mAttackTargets.Count; ++i)
				{
					CombatUnit unit = mAttackTargets[i] as CombatUnit;
					if (!unit.IsDeActiveState())
					{
						unit.PlaySound(sound, loop);
					}
				}
			}
		}
		ActionFinished();
	}
}

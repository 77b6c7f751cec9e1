/*
 * Spawns a visual effect on each live damage target at damage time, then finishes at once.
 * Placement comes from inherited settings: locationType, attachName, offset, rotation and
 * rotationRelative. LOCAL attaches the effect to a bone when one is found; WORLD places it in
 * world space relative to the unit or the bone.
 */
using UnityEngine;

public class SkillDemageEffectAction : SkillEffectAction
{
	[XMLPropertyAttribute("demageTypeID")]
	public int demageTypeID;

	public override SkillAction Clone()
	{
		SkillDemageEffectAction action = new SkillDemageEffectAction();
		action.demageTypeID = this.demageTypeID;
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
		if (mAttackTargets != null)
		{
			for (int i = 0; i < mAttackTargets.Count; ++i)
			{
				CombatUnit unit = mAttackTargets[i] as CombatUnit;
				if (unit != null && !unit.IsDeActiveState())
				{
					
					Effect effect = Singleton<EffectManager>.Instance.CreateEffect();
                    effect.removeParentOnExitScene = true;
                    // Targets with the glass effect get the effect on the "Invisible" layer.
                    if (unit.IsGlassEffect())
                    {
                        effect.layer = "Invisible";
                    }
                    effect.rootScale = this.scale;
					Transform parent;
					if (locationType == SkillLocationType.LOCAL)
					{
						parent = unit.GetBoneNode(attachName);
						// With no bone found, the effect has no parent and is placed at the unit,
						// using the unit's scale and the unit's rotation plus this.rotation.
						if (parent == null)
						{
							effect.position = unit.position;
							effect.scale = unit.scale;
							Vector3 euler = unit.rotation.eulerAngles;
							effect.rotation = euler + this.rotation;
						}
						else
						{
							// Parented to the bone, so offset and rotation are local to it, and
							// the unit's scale goes to particleScale instead.
							effect.parent = parent;
							effect.position = this.offset;
							effect.rotation = this.rotation;
							effect.particleScale = unit.scale;
						}
					}
					else if (locationType == SkillLocationType.WORLD)
					{
						parent = null;
						// An empty attachName skips the bone lookup in WORLD mode.
						if (!string.IsNullOrEmpty(attachName))
						{
							parent = unit.GetBoneNode(attachName);
						}
						if (parent == null)
						{
							effect.position = unit.position + this.offset;
							if (rotationRelative == SkillEffectRoationRelative.SELF)
							{
								effect.rotation = unit.rotation.eulerAngles + this.rotation;
							}
							else
							{
								effect.rotation = skill.attacker.rotation.eulerAngles + this.rotation;
							}
						}
						else
						{
							// TransformPoint makes offset follow the bone's rotation and scale;
							// without a bone, offset is added unrotated to the unit's position.
							effect.position = parent.TransformPoint(this.offset);
							if (rotationRelative == SkillEffectRoationRelative.SELF)
							{
								effect.rotation = parent.eulerAngles + this.rotation;
							}
							else
							{
								effect.rotation = skill.attacker.rotation.eulerAngles + this.rotation;
							}
						}
						effect.scale = unit.scale;
					}
					effect.playTrigger = playTrigger;
					effect.Play(WrapperEffectURL(resID), time,0);
				}
			}
		}
		ActionFinished();
	}

}

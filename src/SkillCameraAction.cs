/*
 * Applies camera feedback for skills cast by GameScene's mainRole. The feedback is a vertical or
 * horizontal shake or an offset motion, and it can be followed by slow motion set through
 * Time.timeScale. Begin ignores skill-begin timing for damage shakes and damage timing for all
 * other shakes, and it drops every attacker except the main role. Update counts the slow-motion
 * time down and restores timeScale to 1; End and CancelAction also restore it if the countdown has
 * not run out.
 */
using UnityEngine;

public class SkillCameraAction : SkillAction
{
	[XMLPropertyAttribute("shakeType")]
	public SkillShakeType shakeType;
	[XMLPropertyAttribute("shakePower")]
	public float shakePower;
	[XMLPropertyAttribute("shakeTime")]
	public float shakeTime;
	[XMLPropertyAttribute("shakeFreq")]
	public float shakeFreq;
	[XMLPropertyAttribute("shakeDir")]
	public Vector3 shakeDir;
	[XMLPropertyAttribute("bulletTimeScale")]
	public float bulletTimeScale;
	[XMLPropertyAttribute("bulletTime")]
	public float bulletTime;
	[XMLPropertyAttribute("isDemageShake")]
	public bool isDemageShake;

	/// <summary>
	/// Slow-motion time still remaining. A positive value means this action has changed
	/// Time.timeScale and must restore it.
	/// </summary>
	protected float bulletTimeTick;

	public override SkillAction Clone()
	{
		SkillCameraAction action = new SkillCameraAction();
		action.shakeType = this.shakeType;
		action.shakePower = this.shakePower;
		action.shakeTime = this.shakeTime;
		action.shakeFreq = this.shakeFreq;
		action.shakeDir = this.shakeDir;
		action.bulletTimeScale = this.bulletTimeScale;
		action.bulletTime = this.bulletTime;
		action.isDemageShake = this.isDemageShake;
		return base.Clone(action);
	}

	public override void Begin(SkillActionBeginTiming timing)
	{
		if(isDemageShake && timing == SkillActionBeginTiming.ON_SKILL_BEGIN)
		{
			return;
		}
		if(!isDemageShake && timing == SkillActionBeginTiming.ON_DEMAGE_TARGETS)
		{
			return;
		}
		if(skill.attacker == Singleton<GameScene>.Instance.mainRole)
		{
			base.Begin(timing);
		}
	}

	protected override void OnRealBegin()
	{
		base.OnRealBegin();
		if(skill.attacker == Singleton<GameScene>.Instance.mainRole)
		{
			if (shakeType == SkillShakeType.SHAKE_V)
			{
				Singleton<CameraControl>.Instance.ShakeV(shakePower, shakeTime, shakeFreq);
			}
			if (shakeType == SkillShakeType.SHAKE_H)
			{
				Singleton<CameraControl>.Instance.ShakeH(shakePower, shakeTime, shakeFreq);
			}
			else if(shakeType == SkillShakeType.OFFSET_MOTION)
			{
				// Only the length of shakeDir is used. For example, a shakeDir of length 2 with
				// shakePower 0.5 gives an offset of one unit opposite the attacker's facing.
				Vector3 forward = skill.attacker.forward * shakeDir.magnitude;
				Singleton<CameraControl>.Instance.SetOffsetMotion(-forward * shakePower, shakeTime, shakeFreq);
			}

	        // Slow motion needs both values to be positive; otherwise the action finishes right
	        // after starting the shake.
	        if (bulletTimeScale > 0.0f && bulletTime > 0.0f)
	        {
	            bulletTimeTick = bulletTime;
	            Time.timeScale = bulletTimeScale;
	        }
	        else
	        {
	            ActionFinished();
	        }
		}
		else
		{
			ActionFinished();
		}
	}

	public override void Update(float dt)
	{
		base.Update(dt);
		if (state == SkillActionState.EXECUTING && bulletTimeTick > 0)
		{
			// If dt is scaled by Time.timeScale, dividing by it gives real time back. For example,
			// dt 0.02 at timeScale 0.2 removes 0.1, so a bulletTime of 1 lasts about one real
			// second.
			bulletTimeTick -= dt / Time.timeScale;
			if (bulletTimeTick <= 0)
			{
				Time.timeScale = 1;
				ActionFinished();
			}
		}
	}

	public override void End()
	{
	    base.End();
        // Restores normal speed if the action stops before the countdown reaches zero.
        if (bulletTimeTick > 0)
	    {
            Time.timeScale = 1;
	    }
	}

    public override void CancelAction()
    {
        base.CancelAction();
        if (bulletTimeTick > 0)
        {
            Time.timeScale = 1;
        }
    }
}

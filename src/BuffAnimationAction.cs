/*
 * Switches the attacher's animator to a configured state when the buff starts or when its
 * attachment changes, depending on triggerType. The lockAnimator setting is copied onto the buff
 * at that point. On removal the animator is unlocked and the state is restored. The execute flag
 * limits the switch to once per use until Reset clears it.
 */
using UnityEngine;

public class BuffAnimationAction : BuffAction
{
	[XMLPropertyAttribute("animation")]
	public int animation = -1;

	[XMLPropertyAttribute("triggerType")]
	public BuffAnimationTriggerType triggerType;

	[XMLPropertyAttribute("lockAnimator")]
	public bool lockAnimator = false;
	protected bool execute = false;

	public override BuffAction Clone ()
	{
		BuffAnimationAction cloned = new BuffAnimationAction();
		cloned.animation = animation;
		cloned.lockAnimator = lockAnimator;
		cloned.triggerType = triggerType;
		return base.Clone(cloned);
	}
	public override void Reset ()
	{
		base.Reset ();
		execute = false;
	}

	
	protected override void OnRealBegin ()
	{
		base.OnRealBegin ();
		if(triggerType == 0 && !execute)
		{
			execute = true;
			buff.isLockAnimator = lockAnimator;
			// Skips the switch when animation is -1 or the animator is already in that state, so a
			// running state is not restarted.
			if(animation != -1 && !buff.attacher.animatorControl.IsInState(animation))
			{
				buff.attacher.SetAnimatorState(animation);
			}
		}
	}


	
	public override void OnBuffAttachChange ()
	{
		base.OnBuffAttachChange ();
		if(triggerType == BuffAnimationTriggerType.ON_ATTACH_CHANGE && !execute)
		{
			execute = true;
			buff.isLockAnimator = lockAnimator;
			if(animation != -1 && !buff.attacher.animatorControl.IsInState(animation))
			{
				buff.attacher.SetAnimatorState(animation);
			}
		}
	}

	public override void OnBuffRemoved (bool forceRemoveBuff)
	{
		base.OnBuffRemoved (forceRemoveBuff);
		buff.isLockAnimator = false;
		if(animation != -1 && !buff.attacher.IsDeActiveState())
		{
			// Acts only if the attacher is still in the state this action set. For state 37 the
			// animator moves to 372; for any other matching state it returns to 1.
			if(buff.attacher.animatorControl.IsInState(37) && animation == 37)
			{
				buff.attacher.SetAnimatorState(372);
			}
			else if(buff.attacher.animatorControl.state == animation)
			{
				buff.attacher.SetAnimatorState(1);
			}
		}
	}

}

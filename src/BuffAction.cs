/*
 * Base class for buff actions. A buff calls Begin at each execute timing, and the action runs its
 * OnRealBegin hook either at once or after Update has counted down delay. Subclasses override
 * Clone, Reset and the On* hooks, and reach the owning buff and its attacher through the buff
 * field that Begin sets.
 */
using UnityEngine;

public class BuffAction
{
	[XMLPropertyAttribute("actionType")]
	public BuffActionType actionType;

	[XMLPropertyAttribute("delay")]
	public float delay;

	[XMLPropertyAttribute("executeTiming")]
	public BuffActionExecuteTiming executeTiming;
	protected float mDelayTick = 0;
	public Buff buff;
	public bool enabled = true;

	/// <summary>
	/// Copies only the configured base fields onto an instance made by the subclass. buff and
	/// mDelayTick keep their defaults until Begin runs.
	/// </summary>
	public virtual BuffAction Clone(BuffAction cloned){
		cloned.actionType = actionType;
		cloned.delay = delay;
		cloned.executeTiming = executeTiming;
		cloned.enabled = enabled;
		return cloned;
	}

	public virtual BuffAction Clone(){
		return null;
	}

	public virtual void Reset(){
		
	}

	public virtual void Begin(Buff _buff,BuffActionExecuteTiming timing){
		if(_buff.state != BuffState.RELEASE){
			this.buff = _buff;
			if(timing == executeTiming)
			{
				if(delay == 0){
					if(buff.attacher.IsDeActiveState()){
						return;
					}
					OnRealBegin();
				}
				else
				{
					// The countdown is handled in Update, which calls OnRealBegin once the tick
					// reaches zero.
					mDelayTick = delay;
				}
			}
		}
	}

	public virtual void OnInvisibleChange()
	{
		
	}

	public virtual void OnBuffDataChange()
	{
		
	}

	protected virtual void OnRealBegin()
	{
		
	}
	public virtual void OnAnimBegin(int animState)
	{
		
	}
	public virtual void OnAddOtherBuff(int buffID)
	{
		
	}
	public virtual void OnRemoveOtherBuff(int buffID)
	{
		
	}

	public virtual void OnBuffRemoved(bool forceRemoveBuff)
	{
		
	}

	public virtual void OnBuffAttachChange()
	{

	}

	public virtual void Update(float dt)
	{
		// Fires only once: after the tick reaches zero or below, this test fails on later frames.
		// If the attacher is deactivated at that moment, the begin is skipped and not retried.
		if(delay > 0 && mDelayTick > 0)
		{
			mDelayTick -= dt;
			if(mDelayTick <= 0){
				if(buff.attacher.IsDeActiveState()){
					return;
				}
				OnRealBegin();
			}
		}
	}
}

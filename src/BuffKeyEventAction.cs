/*
 * Dispatches a string event when the action begins, or at buff end for the ON_END timing. Any
 * "#roleid#" in the parameter is replaced by the attacher's type and id.
 */
using UnityEngine;

public class BuffKeyEventAction : BuffAction
{
	[XMLPropertyAttribute("eventType")]
	public string eventType;

	[XMLPropertyAttribute("eventParam")]
	public string eventParam;

	[XMLPropertyAttribute("dispatch")]
	public bool dispatch;

	[XMLPropertyAttribute("onlySelf")]
	public bool onlySelf = true;

	public override BuffAction Clone ()
	{
		BuffKeyEventAction buffAction = new BuffKeyEventAction();
		buffAction.eventType = eventType;
		buffAction.eventParam = eventParam;
		buffAction.dispatch = dispatch;
		buffAction.onlySelf = onlySelf;
		return base.Clone(buffAction);
	}
	
	protected override void OnRealBegin ()
	{
		base.OnRealBegin ();
		if(dispatch)
		{
			if(onlySelf)
			{
				// With onlySelf set, only attachers whose controlBySelf is true dispatch the
				// event.
				if(buff.attacher.controlBySelf)
					GameDispatcher.Dispatch<string>(eventType,ReplaceParams());
			}else{
				GameDispatcher.Dispatch<string>(eventType,ReplaceParams());
			}
		}
	}
	
	public override void OnBuffRemoved (bool forceRemoveBuff)
	{
		// Base OnBuffRemoved is not called here. A forced removal skips the end dispatch.
		if(executeTiming == BuffActionExecuteTiming.ON_END && !forceRemoveBuff)
		{
			OnRealBegin ();
		}
	}
	
	protected string ReplaceParams()
	{
		if(string.IsNullOrEmpty(eventParam))
		{
			return string.Empty;
		}
		// Example: an attacher with type 2 and id 15 turns "#roleid#" into "2,15".
		string reParam = eventParam.Replace("#roleid#",buff.attacher.type + "," + buff.attacher.id);
		return reParam;
	}
}

/*
 * Shakes or offsets the camera for the main role only. This happens either directly when the
 * action begins, or each time a named event carrying the attacher's id is dispatched. Listeners
 * are added in OnRealBegin and removed in OnBuffRemoved, so both must use the same eventName.
 */
using UnityEngine;

public class BuffCameraAction : BuffAction
{
	[XMLPropertyAttribute("triggerType")]
	public BuffEffectTriggerType triggerType;
	[XMLPropertyAttribute("shakeType")]
	public BuffShakeType shakeType;
	[XMLPropertyAttribute("shakePower")]
	public float shakePower;
	[XMLPropertyAttribute("shakeTime")]
	public float shakeTime;
	[XMLPropertyAttribute("shakeFreq")]
	public float shakeFreq;
	[XMLPropertyAttribute("shakeDir")]
	public Vector3 shakeDir;

	[XMLPropertyAttribute("eventType")]
	public string eventType;

	protected string eventName;
	protected string eventParam;
	public override BuffAction Clone ()
	{
		BuffCameraAction buffAction = new BuffCameraAction();
		buffAction.triggerType = triggerType;
		buffAction.shakeType = shakeType;
		buffAction.shakePower = shakePower;
		buffAction.shakeTime = shakeTime;
		buffAction.shakeFreq = shakeFreq;
		buffAction.shakeDir = shakeDir;
		buffAction.eventType = eventType;
		return base.Clone(buffAction);
	}

	protected override void OnRealBegin ()
	{
		base.OnRealBegin ();
		if(buff.attacher == Singleton<GameScene>.Instance.mainRole)
		{
			if(triggerType == 0)
			{
				CameraShake();
			}
			else
			{
				// An eventType with two comma parts becomes a name and a parameter: "hit,3" gives
				// eventName "hit" and eventParam "3". Any other form uses the whole string as the
				// name. Both listener kinds are added either way.
				string[] eventTypes = eventType.Split(',');
				if(eventTypes != null && eventTypes.Length == 2)
				{
					eventName = eventTypes[0];
					eventParam = eventTypes[1];
				}else{
					eventName = eventType;
				}
				GameDispatcher.AddEventListener<string>(eventName,OnEventTrigger);
				GameDispatcher.AddEventListener<string,string>(eventName,OnParamEventTrigger);
			}
		}
	}

	protected void OnEventTrigger(string strAgr)
	{
		// The first event argument is parsed as the target's numeric id; uint.Parse throws if it
		// is not a number.
		if(uint.Parse(strAgr) == buff.attacher.id)
		{
			CameraShake();
		}
	}

	protected void OnParamEventTrigger(string strAgr,string param)
	{
		// The two-argument listener also requires the dispatched parameter to equal the one taken
		// from eventType.
		if(uint.Parse(strAgr) == buff.attacher.id && eventParam == param)
		{
			CameraShake();
		}
	}

	protected void CameraShake()
	{
		if(shakeType == 0)
		{
			Singleton<CameraControl>.Instance.ShakeV(shakePower, shakeTime, shakeFreq);
		}
		if(shakeType == BuffShakeType.SHAKE_H)
		{
			Singleton<CameraControl>.Instance.ShakeH(shakePower, shakeTime, shakeFreq);
		}
		else if(shakeType == BuffShakeType.OFFSET_MOTION)
		{
			// Pushes the camera against the attacher's facing. With shakeDir (0,0,2) and
			// shakePower 0.5, the offset passed is forward times -1.
			Vector3 offset = buff.attacher.forward * shakeDir.magnitude;
			Singleton<CameraControl>.Instance.SetOffsetMotion(-offset * shakePower, shakeTime, shakeFreq);
		}
	}
	
	public override void OnBuffRemoved (bool forceRemoveBuff)
	{
		base.OnBuffRemoved (forceRemoveBuff);
		// Listeners are removed only for the EVENT trigger type.
		if(triggerType == BuffEffectTriggerType.EVENT)
		{
			GameDispatcher.RemoveEventListener<string>(eventName,OnEventTrigger);
			GameDispatcher.RemoveEventListener<string,string>(eventName,OnParamEventTrigger);
		}
	}

}

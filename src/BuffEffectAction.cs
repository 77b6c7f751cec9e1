/*
 * Spawns a particle or UI effect for a buff through EffectManager and places it on a bone, in the
 * world, or above the attacher. It then keeps the effect in step with the attacher's visibility,
 * the buff data and the attachment. The effect plays at begin or on each matching event, and each
 * play replaces the previous instance. On removal it either plays an end trigger or fades out. The
 * effect field holds the one live instance that all hooks act on.
 */
using UnityEngine;
using System;

public class BuffEffectAction : BuffAction
{
	[XMLPropertyAttribute("resid")]
	public string resID;

	[XMLPropertyAttribute("skinIDList")]
	public string skinIDList = "";

	[XMLPropertyAttribute("time")]
	public float time;

	[XMLPropertyAttribute("attachName")]
	public string attachName = string.Empty;
	
	[XMLPropertyAttribute("effectType")]
	public BuffEffectType effectType;

	[XMLPropertyAttribute("locationType")]
	public BuffEffectLocationType locationType;

	[XMLPropertyAttribute("withOutScale")]
	public bool withOutScale;
	
	[XMLPropertyAttribute("offset")]
	public Vector3 offset = Vector3.zero;

	[XMLPropertyAttribute("rotation")]
	public Vector3 rotation = Vector3.zero;

	[XMLPropertyAttribute("triggerType")]
	public BuffEffectTriggerType triggerType;

	[XMLPropertyAttribute("eventType")]
	public string eventType;

	[XMLPropertyAttribute("delayRemove")]
	public float delayRemove;

	[XMLPropertyAttribute("removeFromParent")]
	public bool removeFromParent = false;

	[XMLPropertyAttribute("scale")]
	public Vector3 scale = Vector3.one;

	[XMLPropertyAttribute("playTrigger")]
	public int playTrigger = 0;

	[XMLPropertyAttribute("endPlayTrigger")]
	public int endPlayTrigger = 0;

	[XMLPropertyAttribute("forceRemoveEndTrigger")]
	public int forceRemoveEndTrigger = 0;

	[XMLPropertyAttribute("endPlayTime")]
	public float endPlayTime = 0;

	protected string eventName;
	protected string eventParam;
	protected Effect effect;
	public override BuffAction Clone ()
	{
		BuffEffectAction baEffect = new BuffEffectAction();
		baEffect.resID = resID;

		baEffect.skinIDList = skinIDList;		
		baEffect.time = time;
		baEffect.attachName = attachName;
		baEffect.effectType = effectType;
		baEffect.locationType = locationType;
		baEffect.withOutScale = withOutScale;
		baEffect.offset = offset;
		baEffect.rotation = rotation;
		baEffect.triggerType = triggerType;
		baEffect.eventType = eventType;
		baEffect.scale = scale;
		baEffect.delayRemove = delayRemove;
		baEffect.removeFromParent = removeFromParent;
		baEffect.playTrigger = playTrigger;
		baEffect.endPlayTrigger = endPlayTrigger;
		baEffect.forceRemoveEndTrigger = forceRemoveEndTrigger;
		baEffect.endPlayTime = endPlayTime;

		return base.Clone(baEffect);
	}

	public override void Reset ()
	{
		base.Reset ();
		// Clearing eventParam matters because OnBuffRemoved uses it to choose which listener kind
		// to remove.
		effect = null;
		eventParam = null;
	}
	
	protected override void OnRealBegin ()
	{
		base.OnRealBegin ();
		if(triggerType == 0)
		{
			PlayEffect();
		}
		else
		{
			// A two-part eventType such as "hit,3" registers only the parameter listener, with
			// name "hit" and param "3". Otherwise the whole string is the name and only the
			// one-argument listener is added.
			string[] eventTypes = eventType.Split(',');
			if(eventTypes != null && eventTypes.Length == 2)
			{
				eventName = eventTypes[0];
				eventParam = eventTypes[1];
				GameDispatcher.AddEventListener<string,string>(eventName,OnParamEventTrigger);
			}else{
				eventName = eventType;
				GameDispatcher.AddEventListener<string>(eventName,OnEventTrigger);
			}
		}
	}
	
	protected void OnEventTrigger(string strAgr)
	{
		if(uint.Parse(strAgr) == buff.attacher.id)
		{
			PlayEffect();
		}
	}
	
	protected void OnParamEventTrigger(string strAgr,string param)
	{
		if(uint.Parse(strAgr) == buff.attacher.id && eventParam == param)
		{
			PlayEffect();
		}
	}

	protected void PlayEffect()
	{
		// UI effects show only when the attacher is the main role or has type 50. Others return
		// before any effect is created.
		if(effectType == BuffEffectType.UI && buff.attacher != Singleton<GameScene>.Instance.mainRole && buff.attacher.type != 50)
		{
			return;
		}
		// A previous effect that is still live is faded out, so repeated events do not leave two
		// copies under this action.
		if(effect != null && !effect.IsReleaseState())
		{
			effect.FadeOutRelease();
		}
		effect = Singleton<EffectManager>.Instance.CreateEffect();
		effect.removeParentOnExitScene = true;
		effect.rootScale = scale;
		effect.playTrigger = playTrigger;

		// The Invisible layer takes precedence over the type-based layer while the attacher uses
		// its glass effect.
		if(buff.attacher.IsGlassEffect())
		{
			effect.layer = "Invisible";
		}else if(effectType == 0){
            effect.layer = "Effect";
        }else if(effectType == BuffEffectType.UI){
            effect.layer = "UI";
        }


        if (effectType == 0){
			if(locationType == BuffEffectLocationType.LOCAL)
			{
				// If the named bone is missing, the effect is placed at the attacher position plus
				// offset scaled by the attacher. For example, offset (0,1,0) on a scale-2 attacher
				// lands 2 units up.
				Transform parent = buff.attacher.GetBoneNode(attachName);
				
				if(parent == null)
				{
					effect.position = buff.attacher.position + offset * buff.attacher.scale;
					effect.scale = GetScale(false);
				}
				else
				{
					effect.parent = parent;
					effect.particleScale = buff.attacher.scale;
					effect.position = offset;
				}
				effect.rotation = rotation;
				
			}
			else if(locationType == BuffEffectLocationType.WORLD)
			{
				Transform parent = null;
				if(!string.IsNullOrEmpty(attachName)){
					parent = buff.attacher.GetBoneNode(attachName);
				}
				
				if(parent != null)
				{
					// The bone converts offset into world space and its euler angles are added to
					// rotation; the effect is not parented to the bone.
					effect.position = parent.TransformPoint(offset);
					Vector3 euler = parent.eulerAngles;
					effect.rotation = euler + rotation;
				}
				else
				{
					effect.position = buff.attacher.position + offset * buff.attacher.scale;
					effect.rotation = rotation;
				}
				effect.scale = GetScale(false);
			}
			else if(locationType == BuffEffectLocationType.SELF_TOP)
			{
				Transform parent = buff.attacher.GetTransformWithOutDefault();
				if(parent != null)
				{
					effect.parent = parent;
					// Divided by the attacher scale so the height survives a parent of that scale.
					// size.y 3, scale 1.5 and a zero offset give a local height of 2.
					effect.position = (offset + buff.attacher.size.y * Vector3.up)/buff.attacher.scale;
					effect.rotation = rotation;
					effect.scale = GetScale(true,buff.attacher.scale);
				}
				else
				{
					effect.position = buff.attacher.GetHeightOffset() + offset * buff.attacher.scale;
					effect.rotation = rotation;
					effect.scale = GetScale(false);
				}
			}
		} else {
			// Non-particle effects go under the UI effect layer, with offset and rotation used
			// as-is.
			effect.parent = GameUI.uiEffectLayer;
			effect.position = offset;
			effect.rotation = rotation;
		}

		effect.fadeOutRemoveParent = removeFromParent;
		effect.fadeOutTime = delayRemove;
		effect.Play(GetEffectURL(),time);
	}

	/// <summary>
	/// withOutScale cancels the parent's scale: parentScale 2 gives 0.5, and the default of 1 keeps
	/// unit scale. Otherwise a parented effect uses 1 and a free effect takes the attacher's scale.
	/// </summary>
	public float GetScale(bool hasParent,float parentScale = 1f)
	{
		if(withOutScale)
		{
			return 1f/parentScale;
		}else if(hasParent)
		{
			return 1;
		}
			return buff.attacher.scale;
	}

	public string GetEffectURL()
	{
		// Only type 2 attachers, cast to Role, can get a skin variant. Skin 0 keeps resID. Skin 5
		// with skinIDList "3, 5" matches after trimming and yields "resID@5". An unlisted skin
		// falls back to resID.
		if(buff.attacher.type == 2)
		{
			int defaultSkinID = (buff.attacher as Role).GetCurrentSkinID();
			if(defaultSkinID == 0)
			{
				return resID;
			}else{
				if(!string.IsNullOrEmpty(skinIDList) && Array.Exists(skinIDList.Split(','), s => s.Trim() == defaultSkinID.ToString()))
				{
					return resID + "@" + defaultSkinID;
				}
			}
		}
		return resID;
	}

	public override void OnInvisibleChange ()
	{
		base.OnInvisibleChange ();
		if(effect != null && !effect.IsReleaseState())
		{
			if(buff.attacher.IsGlassEffect())
			{
				effect.layer = "Invisible";
			}else{
				effect.layer = "Effect";
			}
		}
	}

	public override void OnBuffDataChange ()
	{
		base.OnBuffDataChange ();
		// A positive buff layer count becomes the live effect's play trigger, and the effect is
		// played again with the same URL and time.
		if(effect != null && !effect.IsReleaseState() && buff.buffData != null && buff.buffData.layer > 0)
		{
			effect.playTrigger = buff.buffData.layer;
			effect.Play(GetEffectURL(),time);
		}
	}
	
	public override void OnBuffAttachChange ()
	{
		base.OnBuffAttachChange ();
		// Only particle effects with LOCAL or SELF_TOP placement are re-anchored to the new
		// attachment; WORLD and UI effects keep their position.
		if(effect != null && !effect.IsReleaseState() && effectType == 0)
		{
			if(effect != null && locationType == BuffEffectLocationType.LOCAL)
			{
				Transform parent = buff.attacher.GetBoneNode(attachName);
				
				if(parent == null)
				{
					effect.position = buff.attacher.position + offset * buff.attacher.scale;
					effect.scale = GetScale(false);
				}
				else
				{
					effect.parent = parent;
					effect.position = offset;
					effect.particleScale = buff.attacher.scale;
				}
				effect.rotation = rotation;
				
			}
			else if(effect != null && locationType == BuffEffectLocationType.SELF_TOP)
			{
				Transform parent = buff.attacher.GetTransformWithOutDefault();
				if(parent != null)
				{
					effect.parent = parent;
					effect.position = (offset + buff.attacher.size.y * Vector3.up)/buff.attacher.scale;
					effect.rotation = rotation;
					effect.scale = GetScale(true,buff.attacher.scale);
				}
				else
				{
					effect.position = buff.attacher.GetHeightOffset() + offset * buff.attacher.scale;
					effect.rotation = rotation;
					effect.scale = GetScale(false);
				}
			}
		}
	}
	
	public override void OnBuffRemoved (bool forceRemoveBuff)
	{
		base.OnBuffRemoved (forceRemoveBuff);
		if(effect != null)
		{
			if(!effect.IsReleaseState())
			{
				// Natural removal plays endPlayTrigger and forced removal plays
				// forceRemoveEndTrigger, each for endPlayTime. With no matching trigger the effect
				// fades out.
				if(endPlayTrigger != 0 && !forceRemoveBuff)
				{
					effect.playTrigger = endPlayTrigger;
					effect.Play(GetEffectURL(), endPlayTime) ;
				} else if (forceRemoveEndTrigger != 0 && forceRemoveBuff == true) {
					effect.playTrigger = forceRemoveEndTrigger;
					effect.Play (GetEffectURL (), endPlayTime);
				}else{
					effect.FadeOutRelease();
				}
			}
			// The reference is dropped in every case, so later hooks no longer touch this effect.
			effect = null;
		}
		
		if(triggerType == BuffEffectTriggerType.EVENT)
		{
			// A non-null eventParam means OnRealBegin registered the two-argument listener, so
			// that same kind is removed.
			if(eventParam != null)
			{
				GameDispatcher.RemoveEventListener<string,string>(eventName,OnParamEventTrigger);
			}else{
				GameDispatcher.RemoveEventListener<string>(eventName,OnEventTrigger);
			}
		}
	}
}

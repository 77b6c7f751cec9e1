/*
 * Starts evolution-material fades on an attacher that implements IEvolutionUnit, either at begin
 * or on attachment change depending on triggerType. The material is removed when the buff ends.
 * The execute flag limits the start to once per use until Reset clears it.
 */
using UnityEngine;

public class BuffEVOMaterialUpdateAction : BuffAction
{
	[XMLPropertyAttribute("evoMaterials")]
	public BuffEVOMaterialUpdate[] evoMaterials;

	[XMLPropertyAttribute("triggerType")]
	public BuffAnimationTriggerType triggerType;

	protected bool execute = false;

	public override void Reset ()
	{
		base.Reset ();
		execute = false;
	}
	public override BuffAction Clone ()
	{
		BuffEVOMaterialUpdateAction buffAction = new BuffEVOMaterialUpdateAction();
		// The array is assigned by reference, so every clone reads the same material entries.
		buffAction.evoMaterials = evoMaterials;
		buffAction.triggerType = triggerType;
		return base.Clone(buffAction);
	}
	
	protected override void OnRealBegin ()
	{
		base.OnRealBegin ();
		if(triggerType == 0 && !execute)
		{
			execute = true;
			if(buff.attacher is IEvolutionUnit){
				IEvolutionUnit evoUnit = buff.attacher as IEvolutionUnit;
                // The evolution material is swapped in before any fade starts. Each entry then
                // fades one property from startValue to endValue over fadeTime, with its duration.
                evoUnit.ChangeEvolutionMaterial();
				for (int i = 0; i < evoMaterials.Length; i++)
				{
					evoUnit.BeginFadeInEvolutionMaterial(evoMaterials[i].propertyName,
						evoMaterials[i].startValue,
						evoMaterials[i].endValue ,
						evoMaterials[i].fadeTime ,
						evoMaterials[i].duration);
				}
			}
		}
	}

	
	public override void OnBuffAttachChange ()
	{
		base.OnBuffAttachChange ();
		if(triggerType == BuffAnimationTriggerType.ON_ATTACH_CHANGE && !execute)
		{
			execute = true;
			if(buff.attacher is IEvolutionUnit){
				IEvolutionUnit evoUnit = buff.attacher as IEvolutionUnit;
                evoUnit.ChangeEvolutionMaterial();
                for (int i = 0; i < evoMaterials.Length; i++)
				{
					evoUnit.BeginFadeInEvolutionMaterial(evoMaterials[i].propertyName,
						evoMaterials[i].startValue,
						evoMaterials[i].endValue ,
						evoMaterials[i].fadeTime ,
						evoMaterials[i].duration);
				}
			}
		}
	}
	
	public override void OnBuffRemoved (bool forceRemoveBuff)
	{
		base.OnBuffRemoved (forceRemoveBuff);
		if(buff.attacher is IEvolutionUnit){
			IEvolutionUnit evoUnit = buff.attacher as IEvolutionUnit;
			// Runs whenever the attacher is an IEvolutionUnit, whether or not the fade was ever
			// started.
			evoUnit.RemoveEvolutionMaterial();
		}
	}

}

/*
 * Trap unit, type 6, shown only through a looping effect named by its config instead of a loaded
 * model. The position, angle and forward setters mirror onto that effect. HUD text, blood text,
 * buffs, layers and model loading are turned off, and the effect fades out on release.
 */
using UnityEngine;
using Game;

public class Trap : CombatUnit
{
    protected ConfigTrapData trapConfig;
    protected Effect mainEffect;

    public Trap(uint mtype) : base(mtype)
    {
    }

    public override void Reset(uint uid)
    {
        base.Reset(uid);
		// Traps are not registered as dynamic obstacles with path control.
		mMovePathControl.isDynamicObstacle = false;
	}

    public static Trap Create()
    {
		return new Trap(6u);
	}

    public override void InitDataModel(p_vmap_object mModel)
    {
        // An effect left from an earlier init is released first, so reinitializing does not leave
        // a stale one playing.
        if (mainEffect != null)
        {
            mainEffect.Release();
            mainEffect = null;
        }
        // The position, angle and forward setters use mainEffect without a null check, so it
        // exists from here on, before base.InitDataModel.
        mainEffect = Singleton<EffectManager>.Instance.CreateEffect();
        mainEffect.fadeOutTime = 0.5f;

        p_vmap_trap aModel = mModel as p_vmap_trap;
        trapConfig = SceneConfigMgr.Instance.GetTrapConfig((int)aModel.typeid);
        base.InitDataModel(mModel);
        
        mainEffect.scale = (float)trapConfig.scale;
        mainEffect.Play(trapConfig.resource, -1);
    }

	public override Vector3 position
	{
		get
		{
			return base.position;
		}
		set
		{
			base.position = value;

			mainEffect.position = mPisition;
		}
	}

	public override float angle
	{
		get
		{
			return mAngle;
		}
		set
		{
			mAngle = value;
			mainEffect.rotation = new Vector3(0, mAngle, 0);
		}
	}

	public override Vector3 forward
	{
		get
		{
			// Reads the effect's facing when one exists; otherwise derives it from mAngle, so an
			// angle of 90 gives +X.
			if (mainEffect != null)
			{
				Vector3 forward = mainEffect.forward;
				return forward;
			}
			else
			{
				return Quaternion.Euler(0, mAngle, 0) * Vector3.forward;
			}
				
		}
		set
		{
			base.forward = value;

			mainEffect.forward = mforward;
		}
	}

    protected override void OnInvisibleChange()
    {
       
    }

    protected override void CreateHUDText()
    {
        //do nothing
    }
    protected override void SetHUDPosition()
    {
        //do nothing
    }

    public override BaseHUDText NewBloodText(string text, Vector3 startPos, Color color, int size, float speed, 
		                                     float yAcceleration, float yAccelerationScaleFactor, Guidance movement, int height, string font="HUD")
    {
        return null;
    }

	public override void CreateWeaponControl ()
	{
	}

    public override void LoadElement(string resID, bool async = true)
    {
       
    }

    public override bool AddBuff(int buffid, p_buff buffData, bool tempBuff = false)
    {
        return false;
    }

    public override void SetLayer(string layer)
    {
       //do nothing
    }

    protected override void Update(float dt)
    {
        base.Update(dt);
    }

	protected override void ReleaseModel ()
	{
		base.ReleaseModel();
	}
    protected override void OnRelease(bool cache = true)
    {
        base.OnRelease(cache);

        if (mainEffect != null)
        {
            mainEffect.FadeOutRelease();
        }
    }
}

/*
 * Pickup object, unit type 4, that loads an effect bundle named by its static config and sits 0.2
 * above the ground hit point. If ShowCreateEffect is called before loading finishes, it first hops
 * in from a source tile, marked DEAD until it lands. JumpToPicker makes Update slide it toward a
 * role, then it plays the pick effect and sound and releases itself. Reset and OnRelease keep a
 * global live count.
 */
using UnityEngine;
using DG.Tweening;

using Game;

public class StaticObject : BaseUnit
{

	protected ConfigStaticData staticConfig;
	private Role pickTarget = null;
	private float pickTimeTick = 0;
	private float pickTime = 0.5f;
	private bool isPicked = false;
	private string pickedEffect;

	private p_tile src;


	public StaticObject(uint mtype)
		: base(mtype)
	{
	}

	public static StaticObject Create()
	{
		return new StaticObject(4u);
	}

	public override void InitDataModel(p_vmap_object mModel)
	{
		p_vmap_static aModel = mModel as p_vmap_static;
		staticConfig = SceneConfigMgr.Instance.GetStaticConfig((int)aModel.typeid);
		base.InitDataModel(mModel);
		pickedEffect = staticConfig.pick_effect;
		LoadElement(staticConfig.resource);

		if(aModel.pos!=null)
		{ 
			Vector3 pos = new Vector3(aModel.pos.tx,0, aModel.pos.tz );
			// Height comes from a ground hit at x,z, lifted 0.2 so the object rests just above it.
			position = XPathUtil.GetHitGroundPoint(pos)+Vector3.up*0.2f;
			angle = aModel.pos.dir;
		}


	}

	public override void LoadElement(string resID, bool async = true)
	{
		string path;
		
		if (GameSettings.use_low_res)
		{
			// Low-resolution mode tries "{resID}_low" first and falls back to the normal bundle
			// when that one is absent.
			path = string.Format("assetbundles/effects/{0}_low", resID);
			
			if(!AssetBundleManager.HasAssetBundle(path))
			{
				path = string.Format("assetbundles/effects/{0}", resID);
			}
		}
		else
		{
			path = string.Format("assetbundles/effects/{0}", resID);
		}
		
		base.LoadElement(path, async);
	}

	protected override void OnLoadedElement()
	{
		base.OnLoadedElement ();

		if(src!=null)
		{
			// The hop arcs from the source tile to the model position with height 1.5 to 2, one
			// bounce, over 0.5 seconds; clearing src keeps a later load from replaying it.
			mState = UNIT_STATE.DEAD;

			var aModel = this.GetElementData<p_vmap_static>();
			Vector3 targetPos = new Vector3(aModel.pos.tx, 0, aModel.pos.tz);
			targetPos = XPathUtil.GetHitGroundPoint(targetPos) + Vector3.up * 0.2f;                    
			Vector3 sorcePos = new Vector3(src.tx, 0, src.tz);
			position = XPathUtil.GetHitGroundPoint(sorcePos) + Vector3.up * 0.2f;

			var tw = transform.DOJump(targetPos, UnityEngine.Random.Range(1.5f, 2), 1, 0.5f);
			tw.OnComplete(OnJumpComplete);
			tw.SetEase(Ease.InOutQuad);
			src = null;
		}
	}


	protected override void OnUpdateDataModel(p_vmap_object oldData,p_vmap_object newData)
	{
		base.OnUpdateDataModel(oldData, newData);
	}

	public void ShowCreateEffect(p_tile src)
	{
		this.src= src;
	}

	void OnJumpComplete()
	{
		mState = UNIT_STATE.NONE;
	}

	public virtual void JumpToPicker(uint targetID)
	{
		mState = UNIT_STATE.DEAD;
		// If no unit of type 2 with this id is a Role, pickTarget stays null and the next Update
		// finishes the pick at once.
		pickTarget = UnitManager.ms_kSig.GetUnit(2u, targetID) as Role;
		isPicked = true;
		pickTimeTick = 0;
	}

	void OnJumpToPickerComplete()
	{
		if(pickTarget!=null && pickTarget.state!=UNIT_STATE.RELEASE &&  pickTarget.state!=UNIT_STATE.DEAD)
		{
			var effect = Singleton<EffectManager>.Instance.CreateEffect();
			effect.removeParentOnExitScene = true;
			effect.Play (pickedEffect,1,0);
			effect.parent = pickTarget.GetBoneNode("mid");

			if(pickTarget.isMainRole)
			{
				if(staticConfig.pick_sound!=0)
				{
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySound(SceneConfigMgr.Instance.GetSoundName(staticConfig.pick_sound), false, 0f, 1f);
				}
			}
		}
		
		isPicked = false;
		Release(true);
	}

	public override void Reset(uint uid)
	{
		base.Reset(uid);
		pickTarget = null;
		isPicked = false;
		src = null;
		StatsManager.Instance.staticObjectCount++;
	}

	protected override void OnRelease(bool cache = true)
	{
		base.OnRelease(cache);
		src = null;
		StatsManager.Instance.staticObjectCount--;
	}

	protected override void Update(float dt)
	{
		base.Update(dt);

		if (isPicked)
		{
			if(pickTarget!=null && pickTarget.state!=UNIT_STATE.RELEASE && pickTarget.state != UNIT_STATE.DEAD)
			{
				pickTimeTick += dt;

				// Finishes 0.1 early: with pickTime 0.5 it completes once the tick reaches 0.4;
				// before that each frame covers a growing fraction, tick/0.5, of the remaining
				// distance to the target's half-height point.
				if (pickTimeTick >= pickTime- 0.1)
				{
					OnJumpToPickerComplete();
				}
				else
				{
					position = Vector3.Lerp (position, pickTarget.GetHeightOffset(0.5f),(float) ( pickTimeTick / pickTime)) ;
				}
			}else{
				// A missing, dead or released target still releases the object, but no effect or
				// sound plays.
				OnJumpToPickerComplete();
			}
			
		}
	}




}

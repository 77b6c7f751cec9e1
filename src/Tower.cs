/*
 * Tower unit, type 5, set up from its tower config: it loads an actor bundle, applies the config
 * scale and adds the config's default buffs. Config 6011 is a special case whose name plate is
 * hidden and pinned at a fixed offset above the tower. Towers get no weapon control and do not
 * flicker.
 */
using UnityEngine;

using Game;

public class Tower : CombatUnit
{
	protected ConfigTowerData towerConfig;

	public Tower(uint mtype) : base(mtype)
	{
	}

	public override void Reset(uint uid)
	{
		base.Reset(uid);
	}
	public static Tower Create()
	{
		return new Tower(5u);
	}

	public override void InitDataModel(p_vmap_object mModel)
	{
		p_vmap_tower aModel = mModel as p_vmap_tower;
		towerConfig = SceneConfigMgr.Instance.GetTowerConfig((int)aModel.typeid);
		base.InitDataModel(mModel);
		
		LoadElement(towerConfig.resource);
		AddDefaultBuff(towerConfig);

		RoleHUDText towerHudText = mHUDText as RoleHUDText;
		scale = (float)towerConfig.scale;
		// For config 6011 the plate is hidden and placed at GetHeightOffset(100) plus 0.6 up;
		// other towers show the config name.
		if (towerConfig.id == 6011)
		{
			towerHudText.Hide();
			towerHudText.Set3DPosition(GetHeightOffset( 100 )+Vector3.up*0.6f);
		}
		else
		{
			towerHudText.Reset();
			towerHudText.CheckLv(false);
			towerHudText.SetName(towerConfig.name);
		}
	}

    protected override void SetHUDPosition()
    {
		if (towerConfig.id == 6011)
		{
			mHUDText.Set3DPosition(GetHeightOffset( 100 )+Vector3.up*0.6f);
		}
		else
        {
			base.SetHUDPosition();
        }
	}

	void AddDefaultBuff(ConfigTowerData toeerConfig)
	{
		// A null parse adds nothing; ids already in mBuffs are skipped, so a repeated id in the
		// string is added once. Each is added as a temporary buff with only its id set, cast to
		// ushort.
		int[] buffs = ConditionUtil.StringToIntArray(toeerConfig.default_buff);

		if (buffs != null)
		{
			for (int i = 0; i < buffs.Length; ++i)
			{
				if (!mBuffs.ContainsKey(buffs[i]))
				{
					p_buff tempBuffData = new p_buff();
					tempBuffData.id = (ushort)buffs[i];
					AddBuff(tempBuffData.id, tempBuffData, true);
				}
			}
		}
	}


	public override BaseHUDText NewBloodText(string text, Vector3 startPos, Color color, int size, float speed,
	                                         float yAcceleration, float yAccelerationScaleFactor, Guidance movement, int height, string font = "HUD")
	{
		RoleHUDText ht = mHUDText as RoleHUDText;
		// Callers get null while the name plate is in the HIDE state.
		if(ht.state==BaseHUDText.HudTextState.HIDE)
		{
			return null;
		}
		return base.NewBloodText(text, startPos, color, size, speed , yAcceleration, yAccelerationScaleFactor, movement,height,font);
	}

	public override void CreateWeaponControl ()
	{
	}

	protected override void CreateHUDText()
	{
		base.CreateHUDText();
		// Replaces whatever the base created with a RoleHUDText name plate, which InitDataModel
		// and NewBloodText cast mHUDText to.
		mHUDText = SingletonMonoBehaviour<HUDTextManager>.Instance.NewNameText<RoleHUDText>(HUDTextType.NameText);
	}

	public override uint GetLoadPrority()
	{
		return base.GetLoadPrority();
	}


	public override void LoadElement(string resID, bool async = true)
	{
		string path = string.Format("assetbundles/actor/{0}", resID);
		base.LoadElement(path, async);
	}

	protected override void OnLoadedElement()
	{
		base.OnLoadedElement();
	}

	protected override void Update(float dt)
	{
		base.Update(dt);
	}

	protected override void OnRelease(bool cache = true)
	{
		base.OnRelease(cache);
	}

	public override void BeginFlicker()
	{
		
	}

	protected override void OnFlickEnd()
	{
	}
	

}

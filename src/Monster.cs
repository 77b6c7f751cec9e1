/// <summary>
/// A combat unit whose name label, blood text and buffs follow a monster config looked up from the
/// model's type id. InitDataModel must run before SetHUDPosition, NewBloodText or AddBuff, since
/// each of these reads monsterConfig. Configs with an id above 60000 get a hidden label, no blood
/// text, and reject buffs. Reset and OnRelease raise and lower a shared monster count in
/// StatsManager.
/// </summary>
public class Monster : CombatUnit
{
    public Monster(uint mtype)
        : base(mtype)
    {
    }

    /// <summary>
    /// Set by InitDataModel; it stays null until then, so the id checks that read it would throw a
    /// NullReferenceException.
    /// </summary>
    protected ConfigMonsterData monsterConfig;

    public override void Reset(uint uid)
    {
        base.Reset(uid);
        // Matched by the decrement in OnRelease, so each Reset needs one release to keep the count
        // accurate.
        Singleton<StatsManager>.Instance.monsterCount++;
    }

    public static Monster Create()
    {
        return new Monster(3u);
    }

    public override void InitDataModel(Game.p_vmap_object mModel)
    {
        Game.p_vmap_monster model = mModel as Game.p_vmap_monster;
        // Fetched before base initialisation because every later step in this method reads it.
        monsterConfig = Singleton<SceneConfigMgr>.Instance.GetMonsterConfig(model.typeid);
        base.InitDataModel(mModel);
        // The resource id becomes an asset bundle path through the LoadElement override below.
        LoadElement(monsterConfig.resource);
        // The cast holds because CreateHUDText creates the label as a RoleHUDText.
        RoleHUDText hudText = mHUDText as RoleHUDText;
        scale = (float)monsterConfig.scale;
        // For ids above 60000 the label is hidden. Otherwise it is reset, its level check is
        // turned off and the config name is shown.
        if (monsterConfig.id > 60000)
        {
            hudText.Hide();
        }
        else
        {
            hudText.Reset();
            hudText.CheckLv(false);
            hudText.SetName(monsterConfig.name);
        }
    }

    protected override void SetHUDPosition()
    {
        base.SetHUDPosition();
        // The label is hidden again after each base repositioning, so it stays off for ids above
        // 60000.
        if (monsterConfig.id > 60000)
        {
            RoleHUDText hudText = mHUDText as RoleHUDText;
            hudText.Hide();
        }
        
    }

    protected override void OnUpdateDataModel(Game.p_vmap_object oldData, Game.p_vmap_object newData)
    {
        base.OnUpdateDataModel(oldData, newData);
    }

    public override BaseHUDText NewBloodText(string text, UnityEngine.Vector3 startPos, UnityEngine.Color color, int size, float speed, float yAcceleration,
            float yAccelerationScaleFactor, Guidance movement, int height, string font = "HUD")
    {
        // Callers get null instead of a blood text for these ids.
        if(monsterConfig.id > 60000)
        {
            return null;
        }
        return base.NewBloodText(text, startPos, color, size, speed, yAcceleration, yAccelerationScaleFactor, movement, height, font);
    }
    

    /// <summary>
    /// Left empty, so monsters build no weapon control.
    /// </summary>
    public override void CreateWeaponControl()
    {
    }

    protected override void CreateHUDText()
    {
        base.CreateHUDText();
        // Replaces whatever base assigned with the RoleHUDText that the casts in this class
        // expect.
        mHUDText = SingletonMonoBehaviour<HUDTextManager>.Instance.NewNameText<RoleHUDText>(HUDTextType.NameText);
    }

    public override uint GetLoadPrority()
    {
        return base.GetLoadPrority();
    }

    public override void LoadElement(string resID, bool async = true)
    {
        // For example, "wolf" becomes "assetbundles/actor/wolf".
        string resURI = string.Format("assetbundles/actor/{0}", resID);
        base.LoadElement(resURI, async);
    }

    protected override void OnLoadedElement()
    {
        base.OnLoadedElement();
    }

    public override bool AddBuff(int buffid, Game.p_buff buffData, bool tempBuff = false)
    {
        // Reports failure without adding the buff.
        if(monsterConfig.id > 60000)
        {
            return false;
        }
        return base.AddBuff(buffid, buffData, tempBuff);
    }

    protected override void Update(float dt)
    {
        base.Update(dt);
    }

    protected override void ReleaseModel()
    {
        base.ReleaseModel();
    }

    protected override void OnRelease(bool cache = true)
    {
        base.OnRelease(cache);
        // Undoes the increment made in Reset.
        Singleton<StatsManager>.Instance.monsterCount--;
    }
}

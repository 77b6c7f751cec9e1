/// <summary>
/// 角色武器的装备信息
/// </summary>
public class WeaponInfo
{
    public uint weaponID = 0;
    /// <summary>
    /// Comma-separated lists; TakeOnWeapon pairs model and attach_parent entries by index.
    /// </summary>
    public string model = null;
    public string attach_parent = null;

    public WeaponInfo()
	{
	}
}

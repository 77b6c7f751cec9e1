/// <summary>
/// Guild level row keyed by lv, so GetLvConfigs looks levels up by number.
/// </summary>
public class ConfigGuildLv : Game.f_guild_lv, IConfig<int>
{
    public int GetKey()
    {
        return lv;
    }
}

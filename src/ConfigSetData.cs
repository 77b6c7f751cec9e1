/// <summary>
/// Exposes an f_set record's id as its int config key.
/// </summary>
public class ConfigSetData : Game.f_set, IConfig<int>
{
    public int GetKey()
    {
        return this.id;
    }
}

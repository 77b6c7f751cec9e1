/// <summary>
/// Makes each f_race row a config entry keyed by its id.
/// </summary>
[ConfigPath("f_race")]
public class ConfigRace : Game.f_race, IConfig<int>
{
    public int GetKey()
    {
        return id;
    }
}

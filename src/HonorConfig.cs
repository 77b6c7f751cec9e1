/*
 * Exposes the honor record's id as its config key, so loaders can index honors by id.
 */
#region 策划配置结构

public class HonorConfig : Game.f_honor, IConfig<int>
{
    public int GetKey()
    {
        return this.id;
    }
}
#endregion

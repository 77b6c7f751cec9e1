/// <summary>
/// 商店配置表
/// </summary>
public class ConfigShop : Game.f_shop, IConfig<int>
{
    public int GetKey()
    {
        return id;
    }
}

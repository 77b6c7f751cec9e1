using Game;
using GameEngine.Framework;

public class LivenessConfig : f_liveness, IConfig<int>
{
    public int GetKey()
    {
        return id;
    }
}

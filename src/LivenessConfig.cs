/*
 * Exposes a liveness row's id as its config key.
 */
using Game;

public class LivenessConfig : f_liveness, IConfig<int>
{
    public int GetKey()
    {
        return id;
    }
}

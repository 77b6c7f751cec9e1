/*
 * Feature config row keyed by its integer id, with optional server-side feature data attached.
 */
using System;
public class ConfigFeatureData : Game.f_feature, IConfig<Int32>
{
    public Game.p_feature serverData;

    public Int32 GetKey()
    {
        return id;
    }
}

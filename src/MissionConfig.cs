/*
 * Exposes a mission row's id as its config dictionary key.
 */
using Game;


public class MissionConfig : f_mission,IConfig<int>
{
    public int GetKey()
    {
        return id;
    }
}

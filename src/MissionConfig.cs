using Game;
using GameEngine.Framework;


public class MissionConfig : f_mission,IConfig<int>
{
    public int GetKey()
    {
        return id;
    }
}

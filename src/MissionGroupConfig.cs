/*
 * Exposes a mission group row's id as its config dictionary key.
 */
using Game;


	public class MissionGroupConfig: f_mission_group,IConfig<int>
	{
	    public int GetKey()
	    {
	        return id;
	    }
	}

/*
 * Medal group record exposed as a config keyed by its id.
 */
using Game;

public class HonorMedalGroupConfig : f_honor_medal_group, IConfig<int>
{
	public int GetKey()
	{
		return id;
	}
}

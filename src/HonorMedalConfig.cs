/*
 * Medal record keyed by id, with medal and time slots filled for display.
 */
using Game;

public class HonorMedalConfig : f_honor_medal, IConfig<int>
{
	public p_honor_medal medal;
	public uint time;
	public int GetKey()
	{
		return id;
	}
}

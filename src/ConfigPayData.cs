/*
 * Config record for f_pay, keyed by id for PayDataMgr's lookups.
 */
using Game;

public class ConfigPayData : f_pay, IConfig<int>
{
	public int GetKey()
	{
		return this.id;
	}
}

/*
 * Skill config records, keyed by their integer skill id for lookup.
 */
using Game;

public class ConfigSkillData : f_skill, IConfig<int>
{
	public int GetKey()
	{
		return this.id;
	}
};

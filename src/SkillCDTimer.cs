/// <summary>
/// Cooldown record for one skill: start time and duration, pooled by SkillManager.
/// </summary>
public class SkillCDTimer
{
	public int skillID;
	public float coolTimeStart;
	public float coolTime;


	public static SkillCDTimer Creator()
	{
		return new SkillCDTimer();
	}
}

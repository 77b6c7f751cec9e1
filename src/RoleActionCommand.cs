/*
 * Holds one pending role command, either a skill use or a speed-up, stamped with Time.time;
 * IsValid treats it as stale once more than 0.2 seconds pass.
 */
using UnityEngine;

public class RoleActionCommand
{
	public const float INVALID_TIME = 0.2f;

	public enum CommandType
	{	
		NONE = 0,
		USE_SKILL = 1,
		SPEED_UP = 2,
	}


	public int skillID;
	public CommandType commandType;
	public float time;

	public void Set(CommandType type, int skillID)
	{
		time = Time.time;
		commandType = type;
		this.skillID = skillID;
	}

	public bool IsValid()
	{
		return Time.time - time <= INVALID_TIME;
	}

	public void Clear()
	{
		commandType = CommandType.NONE;
		skillID = 0;
		time = 0;
	}

}

/*
 * One way a gear can be switched off, read from XML. Reset clears the per-run counters and copies
 * the target monster ids into a list; SceneGearModel then advances those counters and sets
 * conditionOk.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneGearDeactiveCondition
{

	[XMLPropertyAttribute("conditionType")]
	public GearDeactiveConditionType conditionType;

	[XMLPropertyAttribute("beAttackCount")]
	public int beAttackCount;

	[XMLPropertyAttribute("enterSceneTime")]
	public float enterSceneTime;

	[XMLPropertyAttribute("killMonsterCount")]
	public int killMonsterCount;

	[XMLPropertyAttribute("monsterUniqueIds")]
	public string m_monsterUniqueIds;
	private int[] _monsterUniqueIds;

	private int[] monsterUniqueIds
	{
		get
		{
			// Parsed on first read and cached; null text stays null, so the per-run list starts
			// empty.
			if (_monsterUniqueIds == null && m_monsterUniqueIds != null)
			{
				string[] ss = m_monsterUniqueIds.Split(',');
				_monsterUniqueIds = new int[ss.Length];
				for (int i = 0; i < ss.Length; i++)
				{
					_monsterUniqueIds[i] = int.Parse(ss[i]);
				}
			}
			return _monsterUniqueIds;
		}
	}


	/// <summary>
	/// Elapsed time in milliseconds, since SceneGearModel adds dt*1000; it is compared against
	/// enterSceneTime.
	/// </summary>
	public float condition_timeTick;
	public int condition_killMonsterCount;
	public List<int> condition_killMonsterList;

	public bool conditionOk;

	public void Reset()
	{
		conditionOk = false;
		condition_timeTick = 0;
		condition_killMonsterCount = 0;
		// A new list on each reset means removals during one run never alter the parsed ids.
		condition_killMonsterList = new List<int>();
		if (monsterUniqueIds != null)
		{
			for (int i = 0; i < monsterUniqueIds.Length; i++)
			{
				condition_killMonsterList.Add(monsterUniqueIds[i]);
			}
		}
	}




}

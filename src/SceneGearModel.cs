/*
 * Gear entry with a list of deactivation conditions. OnKillMonster advances kill-based conditions
 * and OnUpdate advances time-based ones. Both re-check every condition and set allConditionOk only
 * when all are met. Each condition must be Reset first, since that creates the lists and counters
 * these methods use.
 */
using System.Collections.Generic;
//机关模型
public class SceneGearModel : SceneBaseModel
{
    //这里只支持返回一个GameOject
    [XMLPropertyAttribute("ctrlGameObjectName")]
    public string ctrlGameObjectName;

    [XMLPropertyAttribute("ctrlClassType")]
    public int ctrlClassType;

	[XMLPropertyAttribute("isObstruct")]
	public bool isObstruct;

	[XMLPropertyAttribute("deactiveConditions")]
	public SceneGearDeactiveCondition[] deactiveConditions;

	public object ctrl;
	public bool allConditionOk;

	/// <summary>
	/// Resets only the base fields and the gear's own state; each condition needs its own Reset
	/// call.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		allConditionOk = false;
		ctrl = null;
	}

	public void OnKillMonster(int uniqueId)
	{
		if (deactiveConditions != null)
		{
			// With a null condition list, allConditionOk keeps whatever value it already had.
			allConditionOk = true;//所有条件都满足，机关才可解除
			for (int i = 0; i < deactiveConditions.Length; i++)
			{
				SceneGearDeactiveCondition c = deactiveConditions[i];

				//当前运行机关都设置了杀死怪物的条件，如果目标怪物被杀死则加入该列表并比较是否满足解除条件
				if (c.conditionType == GearDeactiveConditionType.KILL_MONSTER_BY_SPECAIL
					&& !c.conditionOk)
				{
					// Removing an id that is not in the list does nothing, so unrelated kills are
					// ignored. Example: for {5,7}, killing 5 leaves {7}, and then killing 7
					// empties the list and meets the condition.
					c.condition_killMonsterList.Remove(uniqueId);

					if (c.condition_killMonsterList.Count == 0)
					{
						c.conditionOk = true;
					}
				}

				if (c.conditionType == GearDeactiveConditionType.KILL_MONSTER_COUNT
					&& !c.conditionOk)
				{
					// Every kill counts, whatever the monster; with killMonsterCount 3, the third
					// kill meets the condition, and a count of zero or less is met by the first
					// kill.
					c.condition_killMonsterCount++;
					if (c.condition_killMonsterCount >= c.killMonsterCount)
					{
						c.conditionOk = true;
					}
				}

				if (!c.conditionOk)
				{
					allConditionOk = false;
				}
			}
		}
	}

	public void OnUpdate(float dt)
	{
		if (deactiveConditions != null)
		{
			allConditionOk = true;
			for (int i = 0; i < deactiveConditions.Length; i++)
			{
				SceneGearDeactiveCondition c = deactiveConditions[i];

				if (c.conditionType == GearDeactiveConditionType.ENTER_SCENE_TIME
					&& !c.conditionOk)
				{
					// Example: enterSceneTime 2000 at dt 0.016 (16 ms) is reached after 125
					// frames.
					c.condition_timeTick += (dt * 1000);
					if (c.condition_timeTick >= c.enterSceneTime)
					{
						c.conditionOk = true;
					}
				}

				if (!c.conditionOk)
				{
					allConditionOk = false;
				}
			}
		}
	}


}

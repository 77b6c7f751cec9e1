/*
 * Shared base for scene entries filled from XML attributes. After loading, ParseProps must turn
 * the text fields into position and the kill-id array and let the collider parse its own fields.
 * Reset then builds a fresh per-run copy of the kill ids from the parsed array.
 */
using UnityEngine;
using System.Collections.Generic;


public class SceneBaseModel
{
	[XMLPropertyAttribute("triggerType")]
	public TriggerType triggerType;

	[XMLPropertyAttribute("lazy")]
	public float lazy;

	[XMLPropertyAttribute("collider")]
	public SceneColliderModel collider;

	[XMLPropertyAttribute("monsterID")]
	public string monsterID;

	[XMLPropertyAttribute("position")]
	public string m_position;
	//怪物唯一ID，当该值为有效值时,即>0时，创建之后应该可以用该怪物来完成。——例如通过该怪物的死亡来完成触发
	[XMLPropertyAttribute("monsterUniqueId")]
	public uint monsterUniqueId = 0;
	//触发条件所需击杀的特定怪物ID列表
	[XMLPropertyAttribute("killSpecailMonsterIds")]
	public string m_killSpecailMonsterIds;
	[XMLPropertyAttribute("triggerParams")]
	public string triggerParams;
	/// <summary>
	/// Parsed form of the kill-id text; it stays null when the text is empty.
	/// </summary>
	public int[] killSpecailMonsterIds;

	public Vector3 position;


	/// <summary>
	/// Mutable copy that a running level can remove ids from while the parsed array stays intact.
	/// </summary>
	public List<int> triggerSpecailIds;

	/// <summary>
	/// Depends on ParseProps having run, because it reads the parsed array rather than the text.
	/// </summary>
	public virtual void Reset()
	{
		//这里重新copy一份列表，在关卡中不能直接引用原有的模型列表，
		//否则在关卡中对该模型所做的改变会影响到模型本身
		if (triggerType == TriggerType.KILL_SPECAIL_MONSTERS)
		{
			triggerSpecailIds = new List<int>();
			for (int i = 0; i < killSpecailMonsterIds.Length; i++)
			{
				triggerSpecailIds.Add(killSpecailMonsterIds[i]);
			}
		}
	}

	//把非XMLPropertyAttribute属性解析出来，因为xml解析时实际只支持自定义的类型转换，不支持原本的类型转换
	public virtual void ParseProps()
	{
		if (collider != null)
		{
			collider.ParseProps();
		}

		if (!string.IsNullOrEmpty(m_position))
		{
			string[] ss = m_position.Split(',');
			// Only the first three values are used; when the text is empty, position keeps its
			// previous value.
			position = new Vector3(float.Parse(ss[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(ss[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(ss[2], System.Globalization.CultureInfo.InvariantCulture));
		}

		if (!string.IsNullOrEmpty(m_killSpecailMonsterIds))
		{
			string[] ss = m_killSpecailMonsterIds.Split(',');
			killSpecailMonsterIds = new int[ss.Length];
			for (int i = 0; i < ss.Length; i++)
			{
				killSpecailMonsterIds[i] = int.Parse(ss[i]);
			}
		}

	}
}

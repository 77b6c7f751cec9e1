/*
 * Fires a named event at skill begin or skill end, then finishes at once. With dispatch set, a
 * self-controlled attacker sends eventType through GameDispatcher with eventParam, after #roleid#
 * is replaced by the attacker's id. Without dispatch, only the ASYNC_CAST_POS type does anything:
 * it requests a skill teleport for a controlling attacker.
 */
using UnityEngine;

public class SkillKeyEventAction : SkillAction
{
	public const string CHANGE_BODY = "changeBody";
    public const string ASYNC_CAST_POS = "ASYNC_CAST_POS";
	[XMLPropertyAttribute("eventType")]
	public string eventType;
	[XMLPropertyAttribute("eventParam")]
	public string eventParam;
	[XMLPropertyAttribute("dispatch")]
	public bool dispatch;
	
	public override SkillAction Clone()
	{
		SkillKeyEventAction action = new SkillKeyEventAction();
		action.eventType = this.eventType;
		action.eventParam = this.eventParam;
		action.dispatch = this.dispatch;
		return base.Clone(action);
	}

	public override void Begin(SkillActionBeginTiming timing)
	{
		if(timing == SkillActionBeginTiming.ON_SKILL_BEGIN)
		{
			base.Begin(timing);
        }
        else if (timing == SkillActionBeginTiming.ON_SKILL_END)
        {
            base.Begin(timing);
        }
	}

	protected override void OnRealBegin()
	{
		base.OnRealBegin();
		if(dispatch)
		{
			if (skill.attacker.controlBySelf)
			{
				GameDispatcher.Dispatch<string>(eventType, ReplaceParams());
			}
		}
        else
        {
            if(eventType == ASYNC_CAST_POS)
            {
                if (skill.attacker.controlBySelf || skill.attacker.isProxySeverControl)
                {
                    // The skill id is passed as a ushort, with 0 as the last argument.
                    BaseController<FightController>.Instance.RequestSkillTeleport(skill.attacker, (ushort)skill.id, 0);
                }
                
            }
        }
		ActionFinished();
	}
	
	protected string ReplaceParams()
	{
		// Every occurrence is replaced; for example, "x_#roleid#" with id 42 becomes "x_42".
		// eventParam must not be null.
		string format = eventParam.Replace("#roleid#", skill.attacker.id.ToString());
		return format;
	}
}

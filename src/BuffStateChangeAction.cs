/*
 * Copies its XML-configured movement, rotation, skill-use and skill-break flags, plus the
 * normal-skill replacement id and use count, onto the buff when the buff really begins.
 */
using UnityEngine;

public class BuffStateChangeAction : BuffAction
{
    [XMLProperty("canMove")]
    public bool canMove;

    [XMLProperty("isRotation")]
    public bool isRotation;

    [XMLProperty("isCanUseSkill")]
    public bool isCanUseSkill;

    [XMLProperty("isBreakSkill")]
    public bool isBreakSkill = false;

	[XMLProperty("changeNormalSkillID")]
	public int changeNormalSkillID = 0;

    [XMLProperty("changeNormalSkillUseCount")]
	public int changeNormalSkillUseCount = 0;
    public override BuffAction Clone()
    {
        BuffStateChangeAction action = new BuffStateChangeAction();
        action.canMove = this.canMove;
        action.isRotation = this.isRotation;
        action.isCanUseSkill = this.isCanUseSkill;
        action.isBreakSkill = this.isBreakSkill;
		action.changeNormalSkillID = this.changeNormalSkillID;
		action.changeNormalSkillUseCount =  this.changeNormalSkillUseCount;

        return base.Clone(action);
    }

    protected override void OnRealBegin()
    {
        base.OnRealBegin();

        // The buff holds these values from this point on; nothing in this class restores them on
        // removal.
        buff.isCanMove = canMove;
        buff.isRotation = isRotation;
        buff.isCanUseSkill = isCanUseSkill;
        buff.isBreakSkill = isBreakSkill;
		buff.changeNormalSkillID = changeNormalSkillID;
		buff.changeNormalSkillUseCount = changeNormalSkillUseCount;
    }
}

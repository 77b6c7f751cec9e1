/*
 * Applies configured movement, rotation, skill-use, cancel and combo settings to the owning skill
 * in one step, then finishes immediately.
 */
using UnityEngine;

public class SkillStateChangeAction : SkillAction
{

    //是否被动
    [XMLProperty("isMotionMove")]
    public bool isMotionMove = false;

    //是否可移动
    [XMLProperty("canMove")]
    public bool canMove = false;

    //是否可旋转
    [XMLProperty("isRotation")]
    public bool isRotation = false;

    //是否可使用技能
    [XMLProperty("isCanUseSkill")]
    public bool isCanUseSkill = false;

    //是否可以取消技能
    [XMLProperty("isCanCancelSkill")]
    public bool isCanCancelSkill = false;

    [XMLProperty("comboSkillID")]
    public int comboSkillID = 0;


    public override SkillAction Clone()
    {
        SkillStateChangeAction action = new SkillStateChangeAction();
        action.isMotionMove = isMotionMove;
        action.canMove = canMove;
        action.isRotation = isRotation;
        action.isCanUseSkill = isCanUseSkill;
        action.isCanCancelSkill = isCanCancelSkill;
        action.comboSkillID = comboSkillID;
        return base.Clone(action);
    }

    /// <summary>
    /// Runs at ON_SKILL_BEGIN for any configuration, and again at ON_SKILL_END when configured for
    /// that timing.
    /// </summary>
    public override void Begin(SkillActionBeginTiming timing)
    {
        if (timing == SkillActionBeginTiming.ON_SKILL_BEGIN)
        {
            base.Begin(timing);
        }



        if (timing == SkillActionBeginTiming.ON_SKILL_END && exeuteTiming == timing)
        {
            base.Begin(timing);
        }
    }

    /// <summary>
    /// Overwrites all six skill fields, so when two such actions run, the later one wins.
    /// </summary>
    protected override void OnRealBegin()
    {
        base.OnRealBegin();
        skill.isMotionMove = isMotionMove;
        skill.isCanMove = canMove;
        skill.isRotation = isRotation;
        skill.isCanUseSkill = isCanUseSkill;
        skill.isCanCancelSkill = isCanCancelSkill;
        skill.comboSkillID = comboSkillID;
        ActionFinished();
    }
}

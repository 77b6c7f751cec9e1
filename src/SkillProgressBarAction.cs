/*
 * Runs a timed casting bar. From skill begin, it raises the skill's storeageCapacityPercent from
 * minPercent toward 1 as time passes. For the main role, it dispatches events that show, update
 * and remove the on-screen bar. It finishes when time has elapsed, or at once when time is not
 * positive.
 */
using UnityEngine;

public class SkillProgressBarAction : SkillAction
{
    [XMLProperty("time")]
    public float time = 0;

    [XMLProperty("minPercent")]
    public float minPercent = 0.3f;

    [XMLProperty("fullfactor")]
    public float fullfactor = 1f;

    [XMLProperty("loadingName")]
    public string loadingName = "施法中";

    [XMLProperty("storeageCapacitySkillID")]
    public int storeageCapacitySkillID = 0;

    [XMLProperty("isNotEffectSkill")]
    public bool isNotEffectSkill = false;
    protected float startTime;

    public override SkillAction Clone()
    {
        SkillProgressBarAction action = new SkillProgressBarAction();
        action.time = time;
        action.minPercent = minPercent;
        action.loadingName = loadingName;
        action.storeageCapacitySkillID = storeageCapacitySkillID;
        action.fullfactor = fullfactor;
        action.isNotEffectSkill = isNotEffectSkill;

        return base.Clone(action);
    }

    /// <summary>
    /// Starts only at ON_SKILL_BEGIN, regardless of exeuteTiming.
    /// </summary>
    public override void Begin(SkillActionBeginTiming timing)
    {
        
        if (timing == SkillActionBeginTiming.ON_SKILL_BEGIN)
        {
            base.Begin(timing);
        }
        
    }

    protected override void OnRealBegin()
    {
        base.OnRealBegin();

        startTime = 0;
        // isNotEffectSkill leaves the skill's charge values untouched for the whole action.
        if (!isNotEffectSkill)
        {
            skill.storeageCapacityPercent = minPercent;
            skill.storeageCapacitySkillID = storeageCapacitySkillID;
        }

        if (skill.attacker.isMainRole)
        {
            GameDispatcher.Dispatch<string>("SHOW_SKILL_PROGRESS_BAR", loadingName);
        }

        if (time <= 0f) {
            ActionFinished();
        }
    }

    /// <summary>
    /// Called from both End and CancelAction, so the bar is removed however the action stops.
    /// </summary>
    protected void RemoveWarningEffect()
    {
        
        if (skill.attacker.isMainRole)
        {
            GameDispatcher.Dispatch("REMOVE_SKILL_PROGRESS_BAR");
        }
    }

    public override void End()
    {
        base.End();
        RemoveWarningEffect();
    }

    public override void CancelAction()
    {
        base.CancelAction();
        RemoveWarningEffect();
    }

    public override void Update(float dt)
    {
        base.Update(dt);
        if (state == SkillActionState.EXECUTING && time > 0f)
        {
            startTime += dt;
            if (startTime >= time)
            {
                if (!isNotEffectSkill && skill.attacker.controlBySelf)
                {
                    // At completion, the charge reaches exactly 1.
                    skill.storeageCapacityPercent = minPercent + (1 - minPercent);
                }

                if (skill.attacker.isMainRole)
                {
                    GameDispatcher.Dispatch<float>("UPDATE_SKILL_PROGRESS_BAR", 1f);
                }
                ActionFinished();
            }
            else
            {
                if (!isNotEffectSkill && skill.attacker.controlBySelf)
                {
                    // Progress is scaled by fullfactor and capped so the total never exceeds 1.
                    // With time 2, elapsed 1, fullfactor 1 and minPercent 0.3, p is 0.5 and the
                    // charge is 0.8; fullfactor 2 would cap p at 0.7.
                    float p = Mathf.Clamp(startTime / time * fullfactor, 0, 1 - minPercent);

                    skill.storeageCapacityPercent = minPercent + p; // 根据进度条比率进行赋值
                }

                if (skill.attacker.isMainRole)
                {
                    GameDispatcher.Dispatch<float>("UPDATE_SKILL_PROGRESS_BAR", startTime / time);

                }
            }
            
        }
    }
}

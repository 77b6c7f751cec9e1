/*
 * Keeps the attacker walking forward for a set time during a skill by feeding it one-point paths.
 * OnRealBegin copies move and turn speed to the skill and starts the countdown. Update re-paths
 * and finishes the action when moveTime runs out. End and CancelAction send a teleport request for
 * proxy-controlled attackers.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillMovePathAction : SkillAction
{
    [XMLProperty("moveSpeed")]
    public float moveSpeed = -1;

    [XMLProperty("turnSpeed")]
    public float turnSpeed = -1;

    [XMLProperty("moveTime")]
    public float moveTime = 0.0f;

    [XMLProperty("moveDist")]
    public float moveDist = 0.0f;

    protected float timeTick = 0.0f;

    protected float moveStartTime = 0;

    public override SkillAction Clone()
    {
        SkillMovePathAction action = new SkillMovePathAction();
        action.moveTime = moveTime;
        action.moveDist = moveDist;
        action.moveSpeed = moveSpeed;
        action.turnSpeed = turnSpeed;

        return base.Clone(action);
    }

    /// <summary>
    /// Taken together, the two branches run the action only when timing equals exeuteTiming.
    /// </summary>
    public override void Begin(SkillActionBeginTiming timing)
    {
        //如果在技能开始就立即执行

        if (timing == SkillActionBeginTiming.ON_SKILL_BEGIN && exeuteTiming == SkillActionBeginTiming.ON_SKILL_BEGIN)
        {
            base.Begin(timing);
        }

        else if (timing == exeuteTiming && exeuteTiming != SkillActionBeginTiming.ON_SKILL_BEGIN)
        {
            base.Begin(timing);
        }
    }

    protected override void OnRealBegin()
    {
        base.OnRealBegin();
        // Countdown in seconds; a moveTime of 0 finishes the action on the first executing Update.
        timeTick = moveTime;

        moveStartTime = 0;

        skill.moveSpeed = moveSpeed;
        skill.turnSpeed = turnSpeed;

        // A positive moveDist sets one path that far ahead, once. A moveDist of 0 leaves pathing
        // to Update, and a negative one sets no path at all.
        if (moveDist > 0)
        {
            MovePath(moveDist);
        }
        

    }

    public override void Update(float dt)
    {
        base.Update(dt);
        if (state == SkillActionState.EXECUTING)
        {
            timeTick -= dt;
            if (moveDist == 0)
            {
                // Re-paths one unit ahead at most every 0.1 s of Time.time, or at once when the
                // attacker has no path left.
                if (Time.time - moveStartTime >= 0.1f || !skill.attacker.HasPath())
                {
                    MovePath();
                    moveStartTime = Time.time;
                }
                
            }


            if (timeTick <= 0)
            {
                ActionFinished();
            }
            
        }
       

    }

    public override void CancelAction()
    {
        if (skill.attacker.isProxySeverControl)
        {
            FightController.Instance.RequestSkillTeleport(skill.attacker, (ushort)skill.id, (byte)2);
        }
        base.CancelAction();
        
    }

    public override void End()
    {
        if (skill.attacker.isProxySeverControl)
        {
            FightController.Instance.RequestSkillTeleport(skill.attacker, (ushort)skill.id, (byte)2);
        }
        base.End();
        
    }

    protected void MovePath(float dist = 1f)
    {
        // Nothing is pathed while the socket is disconnected, or when the attacker is neither
        // self- nor proxy-controlled.
        if (!NetSocketManager.Instance.socketConnected)
        {
            return;
        }

        if (skill.attacker.controlBySelf || skill.attacker.isProxySeverControl)
        {
            // The single path node is the point XPathUtil.GetLineWalkablePoint returns for the
            // spot dist ahead, not the raw target. The pooled list is handed to SetPathBySkill.
            Vector3 targetPos =  skill.attacker.forward  * dist + skill.attacker.position;
            Vector3 candidatePos = XPathUtil.GetLineWalkablePoint(-skill.attacker.forward, targetPos, 1f, 0.25f);
            List<Vector3> path = ListPool<Vector3>.Claim(); path.Add(candidatePos);
            skill.attacker.SetPathBySkill(path, skill.attacker.forward);
        }
    }
}

/*
 * Carries combat between this client and the server: the request methods build network messages
 * from local units and send them, and the handlers registered in InitListeners apply server
 * broadcasts to units looked up by type and id. A cast leaves through RequestBeginSkill,
 * RequestCancelSkill or RequestEndSkill, which share one message type told apart by its cancel
 * field. It comes back in OnBeginSkill, which releases the local caster's wait, starts cooldowns
 * for units this client controls, and replays the cast, cancel or end on other units. Damage makes
 * the same round trip through RequestSkillDemage and OnSkillDemage, and teleports through the two
 * RequestSkillTeleport overloads and OnSkillTeleport. HP, buff and counter broadcasts are applied
 * directly.
 */
using System.Collections.Generic;
using UnityEngine;


public class FightController : BaseController<FightController>
{
    /// <summary>
    /// Static, so every instance shares it; RequestBeginSkill checks it after each cast request it
    /// sends.
    /// </summary>
    public static bool isSkillEditor = false;
    /// <summary>
    /// Runs the base registration first, then maps seven broadcast names to handlers; each handler
    /// receives the generic m_hdr and casts it with as to its own toc type.
    /// </summary>
    protected override void InitListeners()
    {
        base.InitListeners();

        AddSocketListener("m_fight_cast_toc", this.OnBeginSkill); // 释放技能广播
        AddSocketListener("m_fight_damage_toc", this.OnSkillDemage); // 伤害
        AddSocketListener("m_fight_sync_hp_toc", this.OnSyncHP); // 血量改变广播操作
        AddSocketListener("m_fight_teleport_toc", this.OnSkillTeleport); // 瞬移
        AddSocketListener("m_vmap_add_buff_toc", this.OnAddBuff); // 添加buff广播
        AddSocketListener("m_vmap_del_buff_toc", this.OnDelBuff); // 删除buff广播
        AddSocketListener("m_fight_ack_cnt_toc", this.OnUpdateActiveSkillCnt); // 更新当前关卡可用复活次数
    }

    /// <summary>
    /// 技能释放结束,默认是客户端请求，服务端自动同步其他
    /// </summary>
    /// <param name="skillID"></param>
    /// <param name="attacker"></param>
    public void RequestEndSkill(int skillID, CombatUnit attacker)
    {
        // The message is pooled and goes back to the pool on the line after sending, so no
        // reference to it may be kept beyond this method; the other cast and damage requests
        // follow the same pattern.
        Game.m_fight_cast_tos message = ObjectPool.GetResetObject<Game.m_fight_cast_tos>();
        message.src.id = attacker.id;
        message.src.type = attacker.type;

        // The ushort cast keeps only the low 16 bits, so skill ids above 65535 wrap.
        message.skill_id = (ushort)skillID;
        message.pos.dir = GameUtility.WrapAngle(attacker.angle);     //主角的位置同步给服务器
        message.pos.tx = attacker.position.x;
        message.pos.tz = attacker.position.z;
        // cancel 2 marks an end; on receiving clients, OnBeginSkill turns 2 into EndSkill, 1 into
        // CancelSkill and any other value into a new cast.
        message.cancel = 2;
        SendSocketMessage(message);
        ObjectPool.DisposeObject(message);
    }

    /// <summary>
    /// 技能取消
    /// </summary>
    /// <param name="skillID"></param>
    /// <param name="attacker"></param>
    public void RequestCancelSkill(int skillID, CombatUnit attacker)
    {
        Game.m_fight_cast_tos message = ObjectPool.GetResetObject<Game.m_fight_cast_tos>();
        message.src.id = attacker.id;
        message.src.type = attacker.type;

        message.skill_id = (ushort)skillID;
        message.pos.dir = GameUtility.WrapAngle(attacker.angle);     //主角的位置同步给服务器
        message.pos.tx = attacker.position.x;
        message.pos.tz = attacker.position.z;
        // Identical to RequestEndSkill apart from cancel 1, which receivers apply as CancelSkill.
        message.cancel = 1;
        SendSocketMessage(message);
        ObjectPool.DisposeObject(message);
    }

    /// <summary>
    ///  使用技能请求
    /// </summary>
    /// <param name="skill"></param>
    public void RequestBeginSkill(Skill skill)
    {
        Game.m_fight_cast_tos message = ObjectPool.GetResetObject<Game.m_fight_cast_tos>();
        message.src.id = skill.attacker.id;
        message.src.type = skill.attacker.type;
        message.skill_id = (ushort)skill.id;
        message.pos.dir = GameUtility.WrapAngle(skill.attacker.angle);     //主角的位置同步给服务器
        message.pos.tx = skill.attacker.position.x;
        message.pos.tz = skill.attacker.position.z;
        message.cancel = 0;
        // The charge fraction travels as an integer scaled by 10000, and OnBeginSkill divides it
        // back out: 0.35 sends 3500, and 0.12345 truncates to 1234, which is read back as 0.1234.
        // Values of 6.5536 or more do not fit in a ushort.
        message.dint_intvl = (ushort)(skill.storeageCapacityPercent * 10000);

        SendSocketMessage(message);
        ObjectPool.DisposeObject(message);
        if (isSkillEditor)
        {
            // The skill editor has no server to answer the cast: the caster's wait for it ends next frame.
            int skillID = skill.id;
            // Only the int id is captured by the queued closure, not the Skill object.
            Loom.QueueOnMainThread(() => Singleton<SkillManager>.Instance.UnLockWaitServer(skillID));
        }
    }

    /// <summary>
    /// 技能开始
    /// </summary>
    /// <param name="hdr"></param>
    void OnBeginSkill(Game.m_hdr hdr)
    {
        Game.m_fight_cast_toc data = hdr as Game.m_fight_cast_toc;

        // This unlock comes before the error checks, so the local role's pending cast is released
        // even when the server rejects it.
        if (Singleton<Global>.Instance.role != null && data.src.id == Singleton<Global>.Instance.role.id)
        {
            Singleton<SkillManager>.Instance.UnLockWaitServer(data.skill_id);
        }

        //1.错误处理
        if (data.errno == 404)//技能服务器数据异常,必须客户端断开重连
        {

            GLogger.Log(Errors.GetError(data.errno, data.strerrno));
            return;
        }
        // Any other nonzero error also cancels the main role's current skill; 404 only logs.
        if (data.errno != 0)
        {
            if (GameScene.Instance.mainRole != null)
            {
                GameScene.Instance.mainRole.CancelSkill(true, true);
            }
            GLogger.Log(Errors.GetError(data.errno, data.strerrno));
            return;
        }

        // Broadcasts for units that are not present locally are ignored.
        CombatUnit attacker = UnitManager.ms_kSig.GetUnit(data.src.type, data.src.id) as CombatUnit;
        if (attacker == null)
        {
            return;
        }

        // For units this client controls, the handler does cooldown bookkeeping and nothing else,
        // then returns. Their position, angle and skill state are not touched by the broadcast.
        if (attacker.controlBySelf)
        {
            ConfigSkillData config = SceneConfigMgr.Instance.GetSkillConfig(data.skill_id);
            // A child skill whose parent differs from itself also puts the parent on cooldown, for
            // the child's cast_time rather than the parent's cd. For example, cast_time 800 gives
            // the parent 0.8.
            if (config != null && config.parent != 0 && config.parent != config.id)
            {
                SkillManager.Instance.BeginSkillCD(attacker.key, config.parent, config.cast_time * 0.001f);
            }
            if (config != null)
            {
                // Config times are scaled by 0.001 before BeginSkillCD, so a cd of 1500 becomes
                // 1.5.
                SkillManager.Instance.BeginSkillCD(attacker.key, data.skill_id, config.cd * 0.001f);
            }

            return;
        }
        // This is reassigned on every broadcast, so the flag drops as soon as the server names a
        // different proxy.
        attacker.isProxySeverControl = (data.proxy == Singleton<Global>.Instance.role.id);
        // The message carries only x and z; height comes from projecting that point with
        // XPathUtil.GetHitGroundPoint.
        Vector3 targetPos = XPathUtil.GetHitGroundPoint(new Vector3(data.pos.tx, 0, data.pos.tz));
        attacker.position = targetPos;
        attacker.angle = data.pos.dir;
        // Cancel and end are applied only while the unit is still running the same skill id, so a
        // late message for an earlier skill changes nothing.
        if (data.cancel == 1)
        {
            if (attacker.currentSkill != null && attacker.currentSkill.id == data.skill_id)
                attacker.CancelSkill(false, true);
        }
        else if (data.cancel == 2)
        {
            if (attacker.currentSkill != null && attacker.currentSkill.id == data.skill_id)
                attacker.EndSkill(false);
        }
        else
        {
            //info:服务器广播 设置普通攻击时，如果客户端已经完成了上一次攻击，则会在本次属于冲锋的开始点
            //info:先发送了技能与怪物的碰撞事件，再处理了一次技能已经完成，普通攻击该技能没有释放，造成卡顿

            RequestEndSkill(attacker, (int)data.skill_id, data.match_id);
            ConfigSkillData skillConfig = SceneConfigMgr.Instance.GetSkillConfig(data.skill_id);
            // Passive skills go through UsePassiveSkill. Any other type, or a skill with no
            // config, goes through UseSkill with the charge scaled back, so 3500 becomes 0.35.
            if (skillConfig != null && skillConfig.type == Game.k_fight.KSKILL_TYPE_PASSIVE)   //被动技能
            {
                attacker.UsePassiveSkill(data.skill_id, data.match_id);
            }
            else
            {
                attacker.UseSkill(data.skill_id, false, data.match_id, (data.dint_intvl / 10000f));
            }
        }
    }

    /// <summary>
    /// Protected virtual hook; the base version sends a timeid 0 damage request with no targets,
    /// and only for proxy-controlled units.
    /// </summary>
    protected virtual void RequestEndSkill(CombatUnit attacker, int skillid, ushort match_id)
    {
        if (attacker.isProxySeverControl)
        {
            RequestSkillDemage(attacker, skillid, 0, null, match_id);
        }
    }

    /// <summary>
    /// 请求技能伤害
    /// </summary>
    /// <param name="attacker"></param>
    /// <param name="skillId"></param>
    /// <param name="hitTargets"></param>
    /// <param name="demageTypeID">0:释放技能 1：Idle等级 2：Run等级  3.idle</param>
    public void RequestSkillDemage(CombatUnit attacker, int skillId, int demageTypeID, List<BaseUnit> hitTargets, ushort serverMatchID)
    {
        // demageTypeID is narrowed to a byte for timeid. A null hitTargets sends an empty dsts
        // list, which is how RequestEndSkill uses this method.
        Game.m_fight_damage_tos message = ObjectPool.GetResetObject<Game.m_fight_damage_tos>();
        message.skill_id = (ushort)skillId;
        message.src.type = attacker.type;
        message.src.id = attacker.id;
        message.timeid = (byte)demageTypeID;
        message.match_id = serverMatchID;
        if (hitTargets != null)
        {
            int nCount = hitTargets.Count;
            // Each hit becomes a new p_object that carries only type and id, in list order.
            for (int i = 0; i < nCount; i++)
            {
                Game.p_object p = new Game.p_object();
                p.type = hitTargets[i].type;
                p.id = hitTargets[i].id;
                message.dsts.Add(p);
            }
        }
        SendSocketMessage(message);
        ObjectPool.DisposeObject(message);
    }

    /// <summary>
    /// 技能伤害（广播）
    /// </summary>
    /// <param name="hdr"></param>
    void OnSkillDemage(Game.m_hdr hdr)
    {
        Game.m_fight_damage_toc data = hdr as Game.m_fight_damage_toc;
        if (data.errno == 0)
        {
            Game.p_fight_object attack = null;
            CombatUnit target;
            CombatUnit attacker;
            // Collects the targets actually hurt in this broadcast, for the skill replay below.
            List<BaseUnit> list = ListPool<BaseUnit>.Claim();
            for (int i = 0; i < data.dsts.Count; ++i)
            {
                attack = data.dsts[i];
                attacker = UnitManager.ms_kSig.GetUnit(data.src.type, data.src.id) as CombatUnit;
                target = UnitManager.ms_kSig.GetUnit(attack.type, attack.id) as CombatUnit;
                // Targets missing locally or in a deactivated state are neither hurt nor added to
                // the list.
                if (target != null && !target.IsDeActiveState())
                {
                    list.Add(target);
                    float forceMoveSpeed = 0;
                    if (attacker != null)
                    {
                        // Targets more than 0.5 apart on x are pushed away from the attacker. For
                        // example, attacker x 3 and target x 1 differ by 2, and the attacker is on
                        // the right, so the speed is -0.7. A gap of 0.5 or less, or a missing
                        // attacker, leaves it at 0.
                        if (Mathf.Abs(attacker.position.x - target.position.x) > 0.5f)
                        {
                            if (attacker.position.x > target.position.x)
                                forceMoveSpeed = -0.7f;
                            else
                                forceMoveSpeed = 0.7f;
                        }
                    }
                    target.Hurt(data.src.id, attack.hp, attack.ap, attack.cur_hp, attack.cur_ap, attack.state, forceMoveSpeed);
                }
            }

            // The replay applies only to damage whose source is not the local role.
            if (data.src.id != Singleton<Global>.Instance.role.id)
            {//客户端为了单机时统一驱动逻辑，需要自己维护受击列表，服务器返回时塞入
                attacker = UnitManager.ms_kSig.GetUnit(data.src.type, data.src.id) as CombatUnit;
                if (attacker != null)
                {
                    Skill skill = attacker.currentSkill;
                    // A new skill is registered when the attacker has none, when its current skill
                    // is released, or when the ids differ; the broadcast's timeid is then passed
                    // to DemageTargets.
                    if (skill == null || skill.state == SkillState.RELEASE || skill.id != data.skill_id)
                    {//如果技能没有录入，则预览时添加技能
                        skill = SkillManager.Instance.RegisterSkill(data.skill_id);
                        skill.attacker = attacker;
                    }
                    skill.DemageTargets(list, data.timeid, false);
                }
            }
        }
    }

    /// <summary>
    /// Single-unit teleport: dsts holds only the unit's own position. type defaults to 0, which
    /// selects the short-glide handling in OnSkillTeleport.
    /// </summary>
    public void RequestSkillTeleport(BaseUnit unit, ushort skillid, byte type = 0)
    {
        Game.m_fight_teleport_tos message = new Game.m_fight_teleport_tos();
        message.skill_id = skillid;
        message.src.id = unit.id;
        message.src.type = unit.type;
        message.type = type;

        Game.p_object_pos po = new Game.p_object_pos();
        po.type = unit.type;
        po.id = unit.id;
        po.pos.tx = unit.position.x;
        po.pos.tz = unit.position.z;
        po.pos.dir = GameUtility.WrapAngle(unit.angle);
        message.dsts.Add(po);
        SendSocketMessage(message);
    }

    /// <summary>
    ///  瞬移技能请求
    /// </summary>
    /// <param name="src"></param>
    /// <param name="targets"></param>
    /// <param name="skillid"></param>
    public void RequestSkillTeleport(BaseUnit src, List<BaseUnit> targets, ushort skillid)
    {
        // The source's own entry is always first in dsts, followed by one entry per target in list
        // order; targets must not be null.
        Game.m_fight_teleport_tos message = new Game.m_fight_teleport_tos();
        message.skill_id = skillid;
        message.src.id = src.id;
        message.src.type = src.type;


        Game.p_object_pos po = new Game.p_object_pos();
        po.type = src.type;
        po.id = src.id;
        po.pos.tx = src.position.x;
        po.pos.tz = src.position.z;
        po.pos.dir = GameUtility.WrapAngle(src.angle);

        message.dsts.Add(po);

        for (int i = 0; i < targets.Count; i++)
        {
            po = new Game.p_object_pos();
            po.type = targets[i].type;
            po.id = targets[i].id;
            po.pos.tx = targets[i].position.x;
            po.pos.tz = targets[i].position.z;
            po.pos.dir = GameUtility.WrapAngle(targets[i].angle);

            message.dsts.Add(po);
        }
        SendSocketMessage(message);
    }

    void OnSkillTeleport(Game.m_hdr hdr)
    {
        Game.m_fight_teleport_toc data = hdr as Game.m_fight_teleport_toc;
        if (data.errno == 0)
        {
            for (int i = 0; i < data.dsts.Count; i++)
            {
                Game.p_object_pos pp = data.dsts[i];
                if (data.src.type == pp.type && data.src.id == pp.id)//广播来自自己的  本地已作
                { }
                else
                {
                    CombatUnit target = UnitManager.ms_kSig.GetUnit(pp.type, pp.id) as CombatUnit;
                    if (target == null)
                        continue;
                    target.angle = pp.pos.dir;
                    Vector3 targetpos = XPathUtil.GetHitGroundPoint(new Vector3(pp.pos.tx, 0, pp.pos.tz));
                    // For type 0, a gap from 0.4 to 1 inclusive is covered by a motion lasting
                    // pathDis / 0.1, so 0.6 gives 6. Shorter or longer gaps, and every other type,
                    // set the position directly.
                    if (data.type == 0)
                    {
                        float pathDis = SkillUtils.Dist(targetpos, target.position);
                        if (pathDis >= 0.4f && pathDis <= 1f)
                        {
                            float moveTime = pathDis / 0.1f;
                            target.BeginMotion(moveTime, moveTime, 0.1f, false, targetpos, null, null);
                            return;
                        }
                        else
                        {
                            target.position = targetpos;
                        }
                    }
                    else
                        target.position = targetpos;
                }
            }


        }
    }

    /// <summary>
    /// 血量改变同步
    /// </summary>
    /// <param name="hdr"></param>
    void OnSyncHP(Game.m_hdr hdr)
    {
        Game.m_fight_sync_hp_toc data = hdr as Game.m_fight_sync_hp_toc;
        // ErrorTips returns true on an error, which ends the handler; the buff and counter
        // handlers open with the same guard.
        if (Errors.ErrorTips(data.errno, data.strerrno))
            return;
        CombatUnit target = UnitManager.ms_kSig.GetUnit(data.actor.type, data.actor.id) as CombatUnit;
        if (target != null)
        {
            target.UpdateHPMP(data.hp, data.ap);
            // Only a change to the local role raises ROLE_FIGHT_AP_CHANGE.
            if (Singleton<Global>.Instance.role.id == data.actor.id)
            {
                GameDispatcher.Dispatch("ROLE_FIGHT_AP_CHANGE");
            }
        }
    }

    /// <summary>
    /// 增加buff
    /// </summary>
    /// <param name="hdr"></param>
    void OnAddBuff(Game.m_hdr hdr)
    {
        Game.m_vmap_add_buff_toc data = hdr as Game.m_vmap_add_buff_toc;
        if (Errors.ErrorTips(data.errno, data.strerrno))
            return;
        CombatUnit target = UnitManager.ms_kSig.GetUnit(data.actor.type, data.actor.id) as CombatUnit;

        // Buffs are not added to deactivated units, while removal below has no such check.
        if (target != null && !target.IsDeActiveState())
        {
            target.AddBuff(data.buff);
        }
    }

    /// <summary>
    /// 删除buff
    /// </summary>
    /// <param name="hdr"></param>
    void OnDelBuff(Game.m_hdr hdr)
    {
        Game.m_vmap_del_buff_toc data = hdr as Game.m_vmap_del_buff_toc;
        if (Errors.ErrorTips(data.errno, data.strerrno))
            return;
        CombatUnit target = UnitManager.ms_kSig.GetUnit(data.actor.type, data.actor.id) as CombatUnit;

        if (target != null)
        {
            // The message's normal flag is inverted before it is passed to RemoveBuff.
            target.RemoveBuff(data.buff_id, !data.normal);
        }
    }

    /// <summary>
    /// 更新当前关卡可用复活次数
    /// </summary>
    /// <param name="hdr"></param>
    private void OnUpdateActiveSkillCnt(Game.m_hdr hdr)
    {
        Game.m_fight_ack_cnt_toc data = hdr as Game.m_fight_ack_cnt_toc;
        if (Errors.ErrorTips(data.errno, data.strerrno))
            return;

        // Expects GameScene.Instance.mainRole to exist when this broadcast arrives.
        GameScene.Instance.mainRole.UpdateActiveSkillCnt(data.ack_cnt);
    }

    Dictionary<int, float> dic = new Dictionary<int, float>();
}

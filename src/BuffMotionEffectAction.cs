/*
 * Drives a moving effect tied to a buff's attacher. When the buff really begins, PlayEffect takes
 * a motion effect of the configured type from MotionEffectManager, fills it from the XML-loaded
 * fields, registers hit judging and hit callbacks, and activates it. While it runs, adding or
 * removing one chosen other buff switches its move speed, play trigger and hit skill.
 * Invisibility, buff data and attachment changes update its layer, trigger and offset.
 * OnBuffRemoved fades it out and drops the reference, and the later callbacks check that reference
 * before touching it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class BuffMotionEffectAction : BuffAction
{
    [XMLProperty("resid")]
    public string resID;

    /// <summary>
    /// Skin ids for which a skin-specific resource exists; any run of non-digit characters
    /// separates them, as GetEffectURL splits them.
    /// </summary>
    [XMLProperty("skinIDList")]
    public string skinIDList = "";

    [XMLProperty("motionEffectType")]
    public MotionEffectType motionEffectType = MotionEffectType.CIRCLE;
   
    // 时间
    [XMLProperty("time")]
    public float time = 0f;

    [XMLProperty("attachName")]
    public string attachName = string.Empty;

    [XMLProperty("locationType")]
    public BuffEffectLocationType locationType;

    [XMLProperty("withOutScale")]
    public bool withOutScale = false;

    //偏移值
    [XMLProperty("offset")]
    public Vector3 offset = Vector3.zero;

    //旋转值
    [XMLProperty("rotation")]
    public Vector3 rotation = Vector3.zero;

    //缩放
    [XMLProperty("scale")]
    public Vector3 scale = Vector3.one;

    [XMLProperty("delayRemove")]
    public float delayRemove = 0f;//buff结束之后消失的延迟时间

    [XMLProperty("playTrigger")]
    public int playTrigger;

    [XMLProperty("endPlayTrigger")]
    public int endPlayTrigger;

    [XMLProperty("endPlayTime")]
    public float endPlayTime = 0f;//结束播放动画的时间

    [XMLProperty("startAngle")]
    public float startAngle = 0;

    [XMLProperty("degreeSpeed")]
    public float degreeSpeed = 0;

    [XMLProperty("circleRadius")]
    public float circleRadius = 0;

    [XMLProperty("crossObstacle")]
    public bool crossObstacle = false;

    [XMLProperty("autoJustFace")]
    public bool autoJustFace = false;

    [XMLProperty("hitDestroy")]
    public bool hitDestroy;

    /// <summary>
    /// Skill used to damage a unit the effect hits; 0 or less disables hit damage, and the override
    /// skill with it.
    /// </summary>
    [XMLProperty("hitDemageSkillID")]
    public int hitDemageSkillID = 0;

    /// <summary>
    /// Buff id that switches speed, play trigger and hit skill to the override values while the
    /// attacher has it; 0 skips the startup override check in PlayEffect.
    /// </summary>
    [XMLProperty("whenBuffIdAddedOvrride")]
    public int whenBuffIdAddedOvrride = 0;

    [XMLProperty("whenBuffIdAddedOvrrideHitDemageSkillID")]
    public int whenBuffIdAddedOvrrideHitDemageSkillID = 0;

    [XMLProperty("whenBuffIdAddedOvrrideEffectPlayTrigger")]
    public int whenBuffIdAddedOvrrideEffectPlayTrigger = 0;

    [XMLProperty("whenBuffIdAddedOvrrideMoveSpeed")]
    public int whenBuffIdAddedOvrrideMoveSpeed = 0;

    /// <summary>
    /// Runtime effect created in PlayEffect and cleared in OnBuffRemoved and Reset; null means
    /// nothing is playing.
    /// </summary>
    protected BaseMotionEffect motionEffect;
    /// <summary>
    /// True while the override buff is on the attacher; OnTrajectoryHit reads it to choose the
    /// damage skill.
    /// </summary>
    protected bool hasOverride = false;

    /// <summary>
    /// Copies only the XML-configured fields, so motionEffect and hasOverride start at their
    /// defaults in the copy; base.Clone receives the new instance for the rest.
    /// </summary>
    public override BuffAction Clone()
    {
        BuffMotionEffectAction action = new BuffMotionEffectAction();

        action.resID = this.resID;
        action.skinIDList = this.skinIDList;
        action.motionEffectType = this.motionEffectType;
        action.time = this.time;
        action.attachName = this.attachName;
        action.locationType = this.locationType;
        action.withOutScale = this.withOutScale;
        action.offset = this.offset;
        action.rotation = this.rotation;
        action.scale = this.scale;
        action.delayRemove = this.delayRemove;
        action.playTrigger = this.playTrigger;
        action.endPlayTrigger = this.endPlayTrigger;
        action.endPlayTime = this.endPlayTime;
        action.startAngle = this.startAngle;
        action.degreeSpeed = this.degreeSpeed;
        action.circleRadius = this.circleRadius;
        action.crossObstacle = this.crossObstacle;
        action.autoJustFace = this.autoJustFace;
        action.hitDestroy = this.hitDestroy;
        action.hitDemageSkillID = this.hitDemageSkillID;
        action.whenBuffIdAddedOvrride = this.whenBuffIdAddedOvrride;
        action.whenBuffIdAddedOvrrideHitDemageSkillID = this.whenBuffIdAddedOvrrideHitDemageSkillID;
        action.whenBuffIdAddedOvrrideEffectPlayTrigger = this.whenBuffIdAddedOvrrideEffectPlayTrigger;
        action.whenBuffIdAddedOvrrideMoveSpeed = this.whenBuffIdAddedOvrrideMoveSpeed;

        return base.Clone(action);
    }

    public override void Reset()
    {
        base.Reset();

        this.motionEffect = null;
        this.hasOverride = false;
    }

    public override void OnAddOtherBuff(int buffID)
    {
        base.OnAddOtherBuff(buffID);

        // Only the configured buff id matters; hasOverride is set even before the effect exists,
        // so hit damage already uses the override skill.
        if (buffID == whenBuffIdAddedOvrride)
        {
            hasOverride = true;

            if (motionEffect != null && motionEffect.main != null)
            {
                // Replays the effect with the override trigger, using the same resource and time
                // as at creation.
                motionEffect.SetMoveSpeed(whenBuffIdAddedOvrrideMoveSpeed);
                motionEffect.main.playTrigger = whenBuffIdAddedOvrrideEffectPlayTrigger;
                motionEffect.main.Play(GetEffectURL(), time);
            }
        }
    }

    public override void OnRemoveOtherBuff(int buffID)
    {
        base.OnRemoveOtherBuff(buffID);

        if (buffID == whenBuffIdAddedOvrride)
        {
            hasOverride = false;

            if (motionEffect != null && motionEffect.main != null)
            {
                // Restores the same speed and trigger that PlayEffect set at creation.
                motionEffect.SetMoveSpeed(degreeSpeed);
                motionEffect.main.playTrigger = playTrigger;
                motionEffect.main.Play(GetEffectURL(), time);
            }
        }
    }

    protected override void OnRealBegin()
    {
        base.OnRealBegin();

        PlayEffect();
    }

    protected void PlayEffect()
    {
        // 创建轨迹技能
        motionEffect = MotionEffectManager.Instance.GetMotionEffect(motionEffectType);

        // Collisions are checked only where the attacher is controlled by this client or by proxy
        // server control; elsewhere the effect ignores colliders, and OnTrajectoryHit applies the
        // same test before dealing damage.
        if (buff.attacher.controlBySelf || buff.attacher.isProxySeverControl)
        {
            motionEffect.ignoreCollider = false;
        }
        else
        {
            motionEffect.ignoreCollider = true;
        }
       
        // 设置攻击方
        motionEffect.SetAttackerCamp(buff.attacher.camp);
        motionEffect.crossObstruct = crossObstacle;
        motionEffect.hitDestroy = hitDestroy;
        motionEffect.SetAdjustFace(autoJustFace);
        motionEffect.SetMoveSpeed(degreeSpeed);
        // 特效
        motionEffect.SetResID(GetEffectURL());
        // 时间
        motionEffect.SetInitTime((float)buff.buffData.create_time);
        // 总结果
        motionEffect.SetEndCallback(OnTrajectoryEnd, null);
        // 逐帧碰撞判定
        motionEffect.SetHitJudger(OnHitJudger);
        // 碰撞结果
        motionEffect.SetHitCallback(OnTrajectoryHit, null); 

        // 圆环轨迹
        if (motionEffect.type == MotionEffectType.CIRCLE)
        {
            // A CIRCLE effect is used as a CircleMotionEffect, with the attacher as the centre it
            // circles.
            CircleMotionEffect circleMotionEffect = motionEffect as CircleMotionEffect;
            // 参照中心
            circleMotionEffect.centerUnit = buff.attacher;
            // 初始角度
            circleMotionEffect.startAngle = startAngle;
            // 半径
            circleMotionEffect.radius = circleRadius;                
            if (locationType == BuffEffectLocationType.LOCAL)//在战斗单位的本地坐标系下的偏移坐标
            {
                circleMotionEffect.offset = offset;
            }
            else if (locationType == BuffEffectLocationType.WORLD)//世界坐标系
            {
                circleMotionEffect.offset = offset;
            }
            else if (locationType == BuffEffectLocationType.SELF_TOP)//怪物头顶
            {
                // Lifts the offset by the attacher's height and divides by its scale: offset
                // (0,0.5,0), size.y 2 and scale 2 give (0,2.5,0)/2 = (0,1.25,0). LOCAL and WORLD
                // use the offset as is.
                circleMotionEffect.offset = (offset + buff.attacher.size.y * Vector3.up) / buff.attacher.scale;
            }
        }

        // 加载特效
        motionEffect.LoadEffect();
        // main is read only after LoadEffect, because the layer, trigger and override steps below
        // all go through it.
        motionEffect.main.rootScale = scale;
        motionEffect.main.playTrigger = playTrigger;

        //使技能特效的Layer随着隐身变化
        if(this.buff.attacher.IsGlassEffect()){
            motionEffect.main.layer = "Invisible";
        }
        else{
            motionEffect.main.layer = "Effect";
        }

        // Runs after loading, so OnAddOtherBuff finds main set and applies the override at once if
        // the attacher already carries the buff.
        if (whenBuffIdAddedOvrride != 0)
        {
            if (this.buff.attacher.HasBuff(whenBuffIdAddedOvrride))
            {
                OnAddOtherBuff(whenBuffIdAddedOvrride);
            }
        }

        // 隐藏延迟
        motionEffect.main.fadeOutTime = this.delayRemove;
        motionEffect.Active();
    }

    /// <summary>
    /// Hit callback: deals damage only on the controlling side, only for a non-obstacle hit on an
    /// object with SceneUnitInfo, and only when hitDemageSkillID is positive.
    /// </summary>
    protected void OnTrajectoryHit(BaseMotionEffect kBT, GameObject kHitGO, bool bHitObstruct, Vector3 vec3HitPoint, object kArg,
            bool bSpurting)
    {
        if (buff.attacher.controlBySelf || buff.attacher.isProxySeverControl)
        {
            if (!bHitObstruct && kHitGO != null)
            {
                SceneUnitInfo unitInfo = kHitGO.GetComponent<SceneUnitInfo>();
                if (unitInfo != null)
                {
                    if (hitDemageSkillID > 0)
                    {
                        List<BaseUnit> units = ListPool<BaseUnit>.Claim();
                        units.Add(unitInfo.unit);

                        // The override skill replaces the base one only while hasOverride is true,
                        // that is, while the override buff is present.
                        int skillid = hasOverride ? whenBuffIdAddedOvrrideHitDemageSkillID : hitDemageSkillID; 

                        // A skill is registered for each hit, its attacker is set to the buff's
                        // attacher, and it damages a one-unit list claimed from ListPool.
                        Skill skill = SkillManager.Instance.RegisterSkill(skillid);
                        skill.attacker = buff.attacher;
                        skill.DemageTargets(units, 0);
                    }
                }
            }
        }
    }

    protected void OnTrajectoryEnd(BaseMotionEffect kBT, object kArg)
    {
       
    }

    /// <summary>
    /// Per-frame judge: a hit counts only for a unit other than the attacher, whose camp differs
    /// from the attacker's or is 0, and which is not in a deactivated state.
    /// </summary>
    protected bool OnHitJudger(int iAttackerCamp, GameObject kGO2)
    {
        if (kGO2 != null)
        {
            SceneUnitInfo kUnitInfo = kGO2.GetComponent<SceneUnitInfo>();
            if (kUnitInfo != null)
            {
                if (kUnitInfo.unit != buff.attacher)   // 不能和自己碰撞
                {
                    // Camp 0 always passes this test: with attacker camp 1, a camp-1 unit is
                    // skipped, while camp 0 and camp 2 units pass.
                    if (kUnitInfo.camp != iAttackerCamp || kUnitInfo.camp == 0)
                    {
                        if (kUnitInfo.unit.IsDeActiveState())
                        {// 非激活状态不可碰撞
                            return false;
                        }
                        return true; // 满足条件
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Scale for the effect: withOutScale cancels the parent's scale (parentScale 2 gives 0.5);
    /// otherwise a parented effect keeps 1 and an unparented one takes the attacher's scale.
    /// </summary>
    public float GetScale(bool hasParent, float parentScale = 1)
    {
        if (withOutScale)
        {
            return 1 / parentScale;
        }
        else
        {
            if (hasParent)
            {
                return 1;
            }
            else
            {
                return buff.attacher.scale;
            }
        }
    }

    /// <summary>
    /// Picks the resource: for a role whose current skin id is non-zero and listed in skinIDList,
    /// resID plus "@" and the skin id; in every other case plain resID.
    /// </summary>
    public string GetEffectURL()
    {
        if (buff.attacher.type == (uint)UNIT_TYPE.ROLE)
        {
            int skinID = (buff.attacher as Role).GetCurrentSkinID();
            if (skinID == 0)
            {
                return resID;
            }
            else
            {
                // Splitting on runs of non-digits turns "101, 102;103" into 101, 102 and 103, so
                // skin 102 yields resID + "@102", while an unlisted skin falls through to plain
                // resID.
                if (!string.IsNullOrEmpty(skinIDList) && System.Array.IndexOf(Regex.Split(skinIDList, @"\D+"), skinID.ToString()) >= 0)
                {
                    return resID + "@" + skinID;
                }
            }
        }

        return resID;
    }

    /// <summary>
    /// Keeps the layer choice made in PlayEffect in step with the attacher's glass effect.
    /// </summary>
    public override void OnInvisibleChange()
    {
        base.OnInvisibleChange();
        if (motionEffect != null)
        {
            if (buff.attacher.IsGlassEffect())
            {
                motionEffect.main.layer = "Invisible";
            }
            else
            {
                motionEffect.main.layer = "Effect";
            }
        }
    }

    public override void OnBuffDataChange()
    {
        base.OnBuffDataChange();
        if (motionEffect != null)
        {
            if (buff.buffData != null)
            {
                // A positive layer in the buff data becomes the play trigger and the effect
                // replays, so layer 3 plays trigger 3; zero or less leaves the trigger unchanged.
                if (buff.buffData.layer > 0)
                {
                    motionEffect.main.playTrigger = buff.buffData.layer;
                    motionEffect.main.Play(GetEffectURL(), time);
                }
            }
        }
    }

    /// <summary>
    /// Recomputes the circle offset with the same rules as PlayEffect, because SELF_TOP depends on
    /// the attacher's current size and scale.
    /// </summary>
    public override void OnBuffAttachChange()
    {
        base.OnBuffAttachChange();
        if (motionEffect == null)
        {
            return;
        }

		//圆环轨迹
		if (motionEffect.type == MotionEffectType.CIRCLE) 
		{
			CircleMotionEffect circleMotionEffect = motionEffect as CircleMotionEffect;
            if (locationType == BuffEffectLocationType.LOCAL)//在战斗单位的本地坐标系下的偏移坐标
            {
                circleMotionEffect.offset = offset;
            }
            else if (locationType == BuffEffectLocationType.WORLD)//世界坐标系
            {
                circleMotionEffect.offset = offset;
            }
			else if (locationType == BuffEffectLocationType.SELF_TOP)//怪物头顶
			{
				circleMotionEffect.offset = (offset + buff.attacher.size.y * Vector3.up) / buff.attacher.scale;
			}		
		}
    }

    /// <summary>
    /// Fades out with the end trigger and time, then clears the reference so later callbacks skip
    /// the released effect.
    /// </summary>
    public override void OnBuffRemoved(bool forceRemoveBuff)
    {
        base.OnBuffRemoved(forceRemoveBuff);

		if (motionEffect != null)
		{
		    motionEffect.FadeOutRelease(endPlayTrigger, endPlayTime);
		}

        motionEffect = null;
    }
}

/*
 * Shows a ground warning shape for the main role while a skill runs. On begin, a warning effect is
 * created under the attacker's transform. Once it loads, a GeometryMeshRenderer on it is set to a
 * rectangle, to a square for full circles, or to a sector. Update can grow the radius up to
 * maxRadius and ends the action after duration. End and CancelAction release the effect.
 */
using UnityEngine;

public class SkillWarningAction : SkillAction
{
    //预警类型
    [XMLProperty("warningType")]
    public SkillWarningType warningType;

    //资源ID
    [XMLProperty("resID")]
    public string resID;

    //矩形长
    [XMLProperty("width")]
    public float width;

    //矩形宽
    [XMLProperty("height")]
    public float height;

    //扇形半径
    [XMLProperty("radius")]
    public float radius;

    //最大半径
    [XMLProperty("maxRadius")]
    public float maxRadius;

    //每秒变化半径速度 
    [XMLProperty("changeRadiusSpeed")]
    public float changeRadiusSpeed = 0f;

    //扇形角度
    [XMLProperty("angle")]
    public float angle;


    //持续时间
    [XMLProperty("duration")]
    public float duration;

    /// <summary>
    /// Counts down from duration; if duration is not positive, the action only ends through End or
    /// CancelAction.
    /// </summary>
    protected float durationTimeTick;

    protected Effect warningEffect;

    protected GeometryMeshRenderer sectorRenderer;



    /// <summary>
    /// Starts at radius plus the attacker's scaled range and can grow in Update.
    /// </summary>
    protected float currentRadius;

    public override SkillAction Clone()
    {
        SkillWarningAction action = new SkillWarningAction();
        action.warningType = warningType;
        action.resID = resID;
        action.width = width;
        action.height = height;
        action.radius = radius;
        action.maxRadius = maxRadius;
        action.angle = angle;
        action.duration = duration;
        action.changeRadiusSpeed = changeRadiusSpeed;
        return base.Clone(action);
    }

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
        // Only the main role's casts show a warning; any other attacker finishes straight away.
        if (skill.attacker == Singleton<GameScene>.Instance.mainRole)
        {
            warningEffect = EffectManager.Instance.CreateEffect();
            warningEffect.removeParentOnExitScene = true;
            warningEffect.LoadEffectByID(resID);
            warningEffect.scale = 1;
            warningEffect.parent = skill.attacker.transform;
            warningEffect.SetLoadedCallBack(OnEffectLoaded);
            durationTimeTick = duration;
            this.currentRadius = radius + SkillUtils.GetRealRangle(skill.attacker.scale);
        }
        else
        {
            ActionFinished();
        }
    }

    /// <summary>
    /// Adds the scaled range to a size and divides by the attacker's scale, treating a scale of 0
    /// as 1. Example: size 4 and scale 2, with a range term of 1, give 2.5.
    /// </summary>
    public float GetRealSize(float size)
    {
        float scale = skill.attacker.scale;
        if (scale == 0)
        {
            scale = 1f;
        }
        return (size + SkillUtils.GetRealRangle(scale)) / scale;
    }

    protected void OnEffectLoaded(Effect effect,bool bSucceed)
    {
        // Configured only when the effect has a transform; the renderer component is added if the
        // effect lacks one.
        if (effect.transform != null)
        {
            sectorRenderer = effect.transform.GetComponent<GeometryMeshRenderer>();
            if (sectorRenderer == null)
            {
                sectorRenderer = effect.transform.gameObject.AddComponent<GeometryMeshRenderer>();

            }
            if (warningType == SkillWarningType.RECT)
            {
                sectorRenderer.geometryType = GeometryMeshRenderer.GeometryType.RECT;
                sectorRenderer.width = GetRealSize(width);
                sectorRenderer.height = GetRealSize(height);
            }
            else
            {
                // A 360 degree angle is drawn as a square as wide as the diameter, shifted back
                // along local z by half its side. Other angles become a sector of angle degrees
                // with an angle/2 begin offset, built in 10 degree steps.
                if (angle == 360)
                {
                    sectorRenderer.geometryType = GeometryMeshRenderer.GeometryType.RECT;
                    float size = GetRealSize(currentRadius * 2);
                    sectorRenderer.width = size;
                    sectorRenderer.height = size;
                    sectorRenderer.transform.localPosition = new Vector3(0, 0, -size / 2);
                }
                else
                {
                    sectorRenderer.geometryType = GeometryMeshRenderer.GeometryType.CIRCLE;
                    sectorRenderer.beginOffsetDegree = this.angle / 2;
                    sectorRenderer.degree = this.angle;
                    sectorRenderer.radius = GetRealSize(currentRadius);
                    sectorRenderer.intervalDegree = 10f;
                }
            }
        }
    }

    public override void Update(float dt)
    {
        base.Update(dt);
        if (state == SkillActionState.EXECUTING)
        {
            // Growth needs a positive speed and a non-zero maxRadius. The radius rises by speed
            // times dt, e.g. 2 per second over 0.5 s adds 1, up to maxRadius plus the scaled
            // range. Before the effect loads only the value changes, and OnEffectLoaded then uses
            // the current radius.
            if (changeRadiusSpeed > 0f && maxRadius != 0f)
            {
                this.currentRadius = Mathf.Min(currentRadius + changeRadiusSpeed * dt, maxRadius + SkillUtils.GetRealRangle(skill.attacker.scale));
                if (sectorRenderer != null)
                {
                    if (sectorRenderer.geometryType == GeometryMeshRenderer.GeometryType.CIRCLE)
                    {
                        sectorRenderer.radius = GetRealSize(currentRadius);
                    }
                    else
                    {
                        float size = GetRealSize(currentRadius * 2);
                        sectorRenderer.width = sectorRenderer.height = size;
                        sectorRenderer.transform.localPosition = new Vector3(0, 0, -size / 2);
                    }
                }
            }


            if (durationTimeTick > 0f)
            {
                durationTimeTick -= dt;
                if (durationTimeTick <= 0f)
                {
                    RemoveWarningEffect();
                    ActionFinished();
                }
            }
        }

    }

    /// <summary>
    /// The field is nulled after release, so repeat calls from duration expiry, End and
    /// CancelAction do nothing.
    /// </summary>
    protected void RemoveWarningEffect()
    {
        if (warningEffect != null)
        {
            warningEffect.Release();
            warningEffect = null;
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
}

/*
 * Provides ground-plane geometry helpers for skill areas and a family of skill actions that share
 * one lifecycle. The SkillUtils Draw methods build outlines on the XZ plane, and the IsIn and Dist
 * methods test targets against those shapes. Each SkillAction subclass copies its XML-marked
 * settings in Clone, and a caller then drives it with Begin(timing) and Update(dt). The base class
 * gates Begin, counts down any delay, checks the skill's condition and then calls the subclass's
 * OnRealBegin. ActionFinished, End and CancelAction set the state to FINISHED, and the subclasses
 * release their effects, sounds, colliders or animator triggers in End and CancelAction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class SkillUtils
{
	/// <summary>
	/// Every Draw method clears this one static list, fills it and returns it, so a caller that
	/// keeps a result must copy it before calling another Draw method.
	/// </summary>
	private static List<Vector3> _posList = new List<Vector3>();
	/// <summary>
	/// Draws a closed outline for half a second by joining each point to the next and wrapping the
	/// last point back to index 0. Four rect corners give four segments, the last one running from
	/// corner 3 to corner 0.
	/// </summary>
	public static void DrawPoints(List<Vector3> posList)
	{
		for (int i = 0; i < posList.Count; i++)
		{
			int num = i + 1;
			if (num == posList.Count)
			{
				num = 0;
			}
			Debug.DrawLine(posList[i], posList[num], Color.red, 0.5f);
		}
	}
	/// <summary>
	/// Returns scale minus one, so scale 1.5 gives 0.5 and scale 1 gives 0. GetScaleByScaleMode
	/// uses this as the growth beyond normal size.
	/// </summary>
	public static float GetRealRangle(float scale)
	{
		return scale - 1f;
	}
	/// <summary>
	/// Builds four corners in drawing order: near-left, far-left, far-right, near-right. The near
	/// edge is centred on start and is width wide, and the far edge lies height along dir. dir is
	/// normalised but not flattened, so a tilted dir tilts the rectangle.
	/// </summary>
	public static List<Vector3> DrawRect(Vector3 start, Vector3 dir, float width, float height)
	{
		SkillUtils._posList.Clear();
		dir.Normalize();
		// Rotating 90 degrees about Y gives the side axis that the half widths are measured along.
		Vector3 vector = Quaternion.AngleAxis(90f, Vector3.up) * dir;
		vector.Normalize();
		Vector3 item = start + vector * width * 0.5f;
		Vector3 item2 = start - vector * width * 0.5f;
		Vector3 item3 = start + vector * width * 0.5f + dir * height;
		Vector3 item4 = start - vector * width * 0.5f + dir * height;
		SkillUtils._posList.Add(item);
		SkillUtils._posList.Add(item3);
		SkillUtils._posList.Add(item4);
		SkillUtils._posList.Add(item2);
		return SkillUtils._posList;
	}
	/// <summary>
	/// Places numSegments + 1 points around start at start.y, stepping 2π / numSegments radians
	/// from the +X axis. With 4 segments the step is π/2 and the fifth point repeats the first,
	/// which closes the ring. numSegments of 0 makes the step infinite.
	/// </summary>
	public static List<Vector3> DrawCircle(Vector3 start, int numSegments, float radius)
	{
		SkillUtils._posList.Clear();
		float num = 6.28318548f / (float)numSegments;
		float num2 = 0f;
		for (int i = 0; i < numSegments + 1; i++)
		{
			float x = start.x + radius * Mathf.Cos(num2);
			float z = start.z + radius * Mathf.Sin(num2);
			Vector3 item = new Vector3(x, start.y, z);
			SkillUtils._posList.Add(item);
			num2 += num;
		}
		return SkillUtils._posList;
	}
	/// <summary>
	/// Builds a fan starting at +X and sweeping toward +Z, whatever way the unit faces, with start
	/// added at both ends. For example, angle 90 and numSegments 3 give a step of 30 degrees in
	/// radians: start, then points at 0, 30, 60 and 90 degrees, then start, which is six points.
	/// </summary>
	public static List<Vector3> DrawSector(Vector3 start, int numSegments, float angle, float radius)
	{
		SkillUtils._posList.Clear();
		SkillUtils._posList.Add(start);
		float num = 3.14159274f * angle / 180f / (float)numSegments;
		float num2 = 0f;
		for (int i = 0; i < numSegments + 1; i++)
		{
			float x = start.x + radius * Mathf.Cos(num2);
			float z = start.z + radius * Mathf.Sin(num2);
			Vector3 item = new Vector3(x, start.y, z);
			SkillUtils._posList.Add(item);
			num2 += num;
		}
		SkillUtils._posList.Add(start);
		return SkillUtils._posList;
	}
	/// <summary>
	/// Builds a fan centred on dir, with one rim point every 10 degrees of Unity yaw and start at
	/// both ends. Angles above 360 are clamped to 360.
	/// </summary>
	public static List<Vector3> DrawSector(Vector3 start, Vector3 dir, float angle, float radius)
	{
		if (angle > 360f)
		{
			angle = 360f;
		}
		SkillUtils._posList.Clear();
		SkillUtils._posList.Add(start);
		Quaternion quaternion = default(Quaternion);
		// Vector3.Angle is unsigned. The cross product's Y equals -dir.z, so a dir pointing toward
		// +Z gets a negative yaw, because a positive Y rotation turns +X toward -Z. For dir
		// (0,0,1) the yaw is -90, and rotating (radius,0,0) by -90 lands on +Z.
		float num = Vector3.Angle(Vector3.right, dir);
		if (Vector3.Cross(Vector3.right, dir).y < 0f)
		{
			num *= -1f;
		}
		float num2 = num - angle * 0.5f;
		float num3 = num + angle * 0.5f;
		Vector3 vector = new Vector3(radius, 0f, 0f);
		// For a forward dir and angle 60, the loop runs from -120 to -60 and yields 7 rim points,
		// so 9 points in all. The loop adds 10 each time, so the end angle is only included when
		// the sum reaches it without overshooting.
		for (float num4 = num2; num4 <= num3; num4 += 10f)
		{
			quaternion.eulerAngles = new Vector3(0f, num4, 0f);
			Vector3 item = quaternion * vector + start;
			SkillUtils._posList.Add(item);
		}
		SkillUtils._posList.Add(start);
		return SkillUtils._posList;
	}
	/// <summary>
	/// Tests the target's horizontal offset against a rectangle that starts at startPos and extends
	/// height along the flattened startDir. Its forward projection must be 0 to height, and its
	/// sideways projection no more than width / 2. With width 2 and height 5, a target 3 ahead and
	/// 0.8 to the side is inside, while one 1.2 to the side is outside.
	/// </summary>
	public static bool IsInRect(Vector3 startPos, Vector3 startDir, Vector3 targetPos, float width, float height)
	{
		startDir.y = 0f;
		startDir.Normalize();
		Vector3 vector = Quaternion.AngleAxis(90f, Vector3.up) * startDir;
		vector.Normalize();
		Vector3 b = new Vector3(targetPos.x - startPos.x, 0f, targetPos.z - startPos.z);
		float num = Vector3.Dot(b, startDir);
		if (num < 0f)
		{
			return false;
		}
		vector.Normalize();
		float num2 = Vector3.Dot(b, vector);
		if (num < 0f)
		{
			num *= -1f;
		}
		if (num2 < 0f)
		{
			num2 *= -1f;
		}
		return num <= height && num2 <= width * 0.5f;
	}
	/// <summary>
	/// Works in 2D on the target's X and Z. A target within rIn is accepted at any angle when rIn
	/// is 0 or more. When rIn is negative, rIn squared acts as an excluded inner radius. Anything
	/// beyond rOut is rejected. Otherwise a RangeAngle of 360 or more accepts, and a smaller one
	/// accepts when the angle from startDir is at most half of it. For example, with 90 a target at
	/// 40 degrees passes and one at 50 degrees does not.
	/// </summary>
	public static bool IsInSector(Vector2 startPos, Vector2 startDir, Vector3 targetPos, float RangeAngle, float rIn, float rOut)
	{
		Vector2 vector = new Vector2(targetPos.x, targetPos.z);
		float num = rIn * rIn;
		float num2 = rOut * rOut;
		// Squared distances are compared with squared radii, so no square root is needed.
		float num3 = Vector2.SqrMagnitude(startPos - vector);
		if (rIn >= 0f && num3 <= num)
		{
			return true;
		}
		if (num3 > num2 || (rIn < 0f && num3 < num))
		{
			return false;
		}
		if (RangeAngle >= 360f)
		{
			return true;
		}
		Vector2 b = vector - startPos;
		float num4 = Vector2.Angle(b, startDir);
		if (num4 < 0f)
		{
			num4 *= -1f;
		}
		return num4 <= RangeAngle * 0.5f;
	}
	/// <summary>
	/// Horizontal distance: both Y values are zeroed first, so height differences are ignored.
	/// </summary>
	public static float Dist(Vector3 start, Vector3 end)
	{
		start.y = 0f;
		end.y = 0f;
		return Vector3.Distance(start, end);
	}
	public static float Dist(float x1, float z1, float x2, float z2)
	{
		Vector2 vector = new Vector2(x1, z1);
		Vector2 vector2 = new Vector2(x2, z2);
		return Vector2.Distance(vector, vector2);
	}
}
/// <summary>
/// Base for configurable skill steps. The XMLProperty fields are settings shared through Clone, and
/// mState, mDelayTick and mAttackTargets are per-instance runtime state. The state moves from READY
/// to BEGINING, then EXECUTING, then FINISHED.
/// </summary>
public class SkillAction
{
	[XMLProperty("actionType")]
	public SkillActionType actionType;
	public bool enabled = true;
	public bool openState = true;
	[XMLProperty("exeuteTiming")]
	public SkillActionBeginTiming exeuteTiming;
	[XMLProperty("delay")]
	public float delay;
	protected SkillActionState mState;
	protected float mDelayTick;
	protected List<BaseUnit> mAttackTargets;
	public Skill skill;
	public SkillActionState state
	{
		get
		{
			return this.mState;
		}
	}
	/// <summary>
	/// The base returns null. Each concrete action overrides this to create its own type and passes
	/// it through the protected Clone chain.
	/// </summary>
	public virtual SkillAction Clone()
	{
		return null;
	}
	/// <summary>
	/// Copies only the base settings: actionType, delay, exeuteTiming and enabled. The skill
	/// reference, openState and runtime state are not copied.
	/// </summary>
	protected virtual SkillAction Clone(SkillAction cloned)
	{
		cloned.actionType = this.actionType;
		cloned.delay = this.delay;
		cloned.exeuteTiming = this.exeuteTiming;
		cloned.enabled = this.enabled;
		return cloned;
	}
	public virtual void Reset()
	{
		this.mState = SkillActionState.READY;
	}
	/// <summary>
	/// Reuses one list and replaces its contents each call, so the caller's list is copied rather
	/// than kept.
	/// </summary>
	public void SetAttackTargets(List<BaseUnit> targets)
	{
		if (this.mAttackTargets == null)
		{
			this.mAttackTargets = new List<BaseUnit>();
		}
		this.mAttackTargets.Clear();
		this.mAttackTargets.AddRange(targets);
	}
	/// <summary>
	/// Ignores the call while the skill is releasing, while this action is already BEGINING or
	/// EXECUTING, or while the attacker is deactivated. An action whose timing is ON_SKILL_BEGIN
	/// passes the timing check for any timing passed in, so subclasses narrow this further.
	/// </summary>
	public virtual void Begin(SkillActionBeginTiming timing)
	{
		if (this.skill.state == SkillState.RELEASE)
		{
			return;
		}
		if (this.exeuteTiming != SkillActionBeginTiming.ON_SKILL_BEGIN && this.exeuteTiming != timing)
		{
			return;
		}
		if (this.state == SkillActionState.EXECUTING || this.state == SkillActionState.BEGINING)
		{
			return;
		}
		if (this.skill.attacker.IsDeActiveState())
		{
			return;
		}
		this.mState = SkillActionState.BEGINING;
		// A zero delay starts the action at once. Otherwise Update counts mDelayTick down and then
		// calls OnBegin.
		if (this.delay == 0f)
		{
			this.OnBegin();
		}
		else
		{
			this.mDelayTick = this.delay;
		}
	}
	protected virtual bool CheckActionConditionMatch()
	{
		return this.skill.actionConditionMatch;
	}
	/// <summary>
	/// When the skill's condition does not match, the action goes straight to FINISHED without
	/// running its subclass work.
	/// </summary>
	protected void OnBegin()
	{
		if (this.CheckActionConditionMatch())
		{
			this.OnRealBegin();
		}
		else
		{
			this.ActionFinished();
		}
	}
	protected virtual void OnRealBegin()
	{
		this.mState = SkillActionState.EXECUTING;
	}
	public virtual void OnDemageTarget()
	{
	}
	public virtual void OnInvisibleChange()
	{
	}
	public virtual void ActionFinished()
	{
		this.mState = SkillActionState.FINISHED;
	}
	/// <summary>
	/// Sets FINISHED and clears the delay, so a pending delayed start will not fire in a later
	/// Update.
	/// </summary>
	public virtual void CancelAction()
	{
		this.mDelayTick = 0f;
		this.mState = SkillActionState.FINISHED;
		if (this.mAttackTargets != null)
		{
			this.mAttackTargets.Clear();
		}
	}
	public virtual void End()
	{
		this.mDelayTick = 0f;
		this.mState = SkillActionState.FINISHED;
		if (this.mAttackTargets != null)
		{
			this.mAttackTargets.Clear();
		}
	}
	/// <summary>
	/// Counts only while a positive delay is pending. With delay 0.25 and dt 0.1 the tick goes
	/// 0.15, then 0.05, then -0.05, so OnBegin runs on the third update. After that the tick stays
	/// at 0 or below, so it does not fire again.
	/// </summary>
	public virtual void Update(float dt)
	{
		if (this.delay > 0f && this.mDelayTick > 0f)
		{
			this.mDelayTick -= dt;
			if (this.mDelayTick <= 0f)
			{
				this.OnBegin();
			}
		}
	}
	/// <summary>
	/// Only for an attacker whose type value is 2, which is then cast to Role, the resource ID is
	/// swapped through GetSkinSkillEffect. Other attackers use resID unchanged.
	/// </summary>
	protected string WrapperEffectURL(string resID)
	{
		string text = resID;
		if (this.skill.attacker.type == 2u)
		{
			text = (this.skill.attacker as Role).GetSkinSkillEffect(text);
		}
		return text;
	}
	protected AnimationStateQueueInfo CreateAnimationStateQueueInfo(SkillAnimation animation)
	{
		// The configured animation speed is multiplied by the skill's attack speed, so speed 1 at
		// attackSpeed 1.5 plays at 1.5.
		return this.CreateAnimationStateQueueInfo(animation.animName, animation.time, animation.speed * this.skill.attackSpeed, animation.paramter);
	}
	protected AnimationStateQueueInfo CreateAnimationStateQueueInfo(int animName, float playTime, float speed, AnimatorParamter paramter)
	{
		// The info object comes from ObjectPool rather than new, and every field is overwritten so
		// pooled leftovers do not carry over.
		AnimationStateQueueInfo @object = ObjectPool.GetObject<AnimationStateQueueInfo>(new object[0]);
		@object._animStateName = animName;
		@object._playTime = playTime;
		@object._speed = speed;
		@object.paramter = paramter;
		return @object;
	}
}
/// <summary>
/// Queues the configured attack animations on the attacker. If the skill has hit something once
/// freezeFrameDelay has run out, it pauses the animator for freezeFrameTime as a hit-stop.
/// </summary>
public class SkillAttackAnimationAction : SkillAction
{
	[XMLProperty("animations")]
	public SkillAnimation[] skillAnimations;
	[XMLProperty("freezeFrameDelay")]
	public float freezeFrameDelay;
	[XMLProperty("freezeFrameTime")]
	public float freezeFrameTime;
	protected float freezeFrameDelayTick;
	protected float freezeFrameTimeTick;
	protected float speed;
	protected bool hasSkillTriggerParamater;
	public override SkillAction Clone()
	{
		return base.Clone(new SkillAttackAnimationAction
		{
			skillAnimations = this.skillAnimations,
			freezeFrameTime = this.freezeFrameTime,
			freezeFrameDelay = this.freezeFrameDelay
		});
	}
	/// <summary>
	/// Combined, both branches start the action only when timing equals exeuteTiming. This narrows
	/// the base check, which would also accept an ON_SKILL_BEGIN action at other timings.
	/// </summary>
	public override void Begin(SkillActionBeginTiming timing)
	{
		if (timing == SkillActionBeginTiming.ON_SKILL_BEGIN && this.exeuteTiming == SkillActionBeginTiming.ON_SKILL_BEGIN)
		{
			base.Begin(timing);
			return;
		}
		if (timing == this.exeuteTiming && this.exeuteTiming != SkillActionBeginTiming.ON_SKILL_BEGIN)
		{
			base.Begin(timing);
		}
	}
	protected override void OnRealBegin()
	{
		base.OnRealBegin();
		this.freezeFrameTimeTick = 0f;
		this.hasSkillTriggerParamater = false;
		// The flag records whether any queued animation uses Skill_Trigger, so End and
		// CancelAction know to clear that animator state.
		if (this.skillAnimations != null && this.skillAnimations.Length > 0)
		{
			List<AnimationStateQueueInfo> list = ListPool<AnimationStateQueueInfo>.Claim();
			for (int i = 0; i < this.skillAnimations.Length; i++)
			{
				list.Add(base.CreateAnimationStateQueueInfo(this.skillAnimations[i]));
				if (this.skillAnimations[i].paramter == AnimatorParamter.Skill_Trigger)
				{
					this.hasSkillTriggerParamater = true;
				}
			}
			this.skill.attacker.SetAnimatorStateQueued(list);
		}
		// A freezeFrameTime of 0 means no hit-stop, so the action finishes right after queuing its
		// animations.
		if (this.freezeFrameTime == 0f)
		{
			this.ActionFinished();
		}
		else
		{
			this.freezeFrameDelayTick = this.freezeFrameDelay;
		}
	}
	public override void CancelAction()
	{
		base.CancelAction();
		if (this.hasSkillTriggerParamater)
		{
			this.skill.attacker.animatorControl.SetNullState(AnimatorParamter.Skill_Trigger);
		}
	}
	public override void End()
	{
		base.End();
		if (this.hasSkillTriggerParamater)
		{
			this.skill.attacker.animatorControl.SetNullState(AnimatorParamter.Skill_Trigger);
		}
	}
	/// <summary>
	/// Runs in two phases. With freezeFrameDelay 0.5, freezeFrameTime 0.25 and dt 0.25: the first
	/// update leaves 0.25 of delay. The second reaches 0, and on a hit it saves the speed, sets it
	/// to 0 and loads 0.25. The third counts that to 0, restores the speed and finishes. Without a
	/// hit, the delay's end finishes the action with no pause.
	/// </summary>
	public override void Update(float dt)
	{
		// base.Update may start a delayed action here, so the freeze countdown can begin in the
		// same frame using the same dt.
		base.Update(dt);
		if (this.state != SkillActionState.EXECUTING)
		{
			return;
		}
		if (this.freezeFrameDelayTick > 0f || this.freezeFrameTimeTick <= 0f)
		{
			this.freezeFrameDelayTick -= dt;
			if (this.freezeFrameDelayTick <= 0f)
			{
				if (this.skill.hasHitTarget)
				{
					// The current speed is saved before pausing, so the exact playback speed,
					// which may already include attack speed, is restored afterwards.
					this.speed = this.skill.attacker.animatorControl.GetAnimatorSpeed();
					this.skill.attacker.animatorControl.ChangePlaySpeed(0f);
					this.freezeFrameTimeTick = this.freezeFrameTime;
				}
				else
				{
					this.ActionFinished();
				}
			}
		}
		else if (this.freezeFrameTimeTick > 0f)
		{
			this.freezeFrameTimeTick -= dt;
			if (this.freezeFrameTimeTick <= 0f)
			{
				this.skill.attacker.animatorControl.ChangePlaySpeed(this.speed);
				this.ActionFinished();
			}
		}
	}
}
/// <summary>
/// Holds the shared settings for effect actions. Its Clone copies every effect field and then
/// continues to the base copy, so subclasses only need to create the instance and set their own
/// extra fields.
/// </summary>
public class SkillEffectAction : SkillAction
{
	[XMLProperty("resid")]
	public string resID;
	[XMLProperty("time")]
	public float time = 1f;
	[XMLProperty("attachName")]
	public string attachName = string.Empty;
	[XMLProperty("locationType")]
	public SkillLocationType locationType;
	[XMLProperty("rotationRelative")]
	public SkillEffectRoationRelative rotationRelative = SkillEffectRoationRelative.SELF;
	[XMLProperty("offset")]
	public Vector3 offset = Vector3.zero;
	[XMLProperty("playTrigger")]
	public int playTrigger;
	[XMLProperty("rotation")]
	public Vector3 rotation = Vector3.zero;
	[XMLProperty("scale")]
	public Vector3 scale = Vector3.one;
	[XMLProperty("endPlayTrigger")]
	public int endPlayTrigger;
	[XMLProperty("endPlayTime")]
	public float endPlayTime;
	[XMLProperty("onEndHide")]
	public bool onEndHide;
	protected override SkillAction Clone(SkillAction cloned)
	{
		SkillEffectAction skillEffectAction = cloned as SkillEffectAction;
		skillEffectAction.resID = this.resID;
		skillEffectAction.time = this.time;
		skillEffectAction.attachName = this.attachName;
		skillEffectAction.locationType = this.locationType;
		skillEffectAction.rotationRelative = this.rotationRelative;
		skillEffectAction.offset = this.offset;
		skillEffectAction.playTrigger = this.playTrigger;
		skillEffectAction.rotation = this.rotation;
		skillEffectAction.scale = this.scale;
		skillEffectAction.endPlayTrigger = this.endPlayTrigger;
		skillEffectAction.endPlayTime = this.endPlayTime;
		skillEffectAction.onEndHide = this.onEndHide;
		return base.Clone(cloned);
	}
}
/// <summary>
/// Spawns a visual effect when the action starts. mEffect stays set only when the effect must be
/// handled at End, which is when time is -1 or onEndHide is set, while mStoreEffect always keeps
/// the created effect so CancelAction can release it.
/// </summary>
public class SkillAttackEffectAction : SkillEffectAction
{
	[XMLProperty("scaleMode")]
	public SkillEffectScaleMode scaleMode;
	[XMLProperty("scaleBaseSize")]
	public float scaleBaseSize = 1f;
	[XMLProperty("matchStoreageCapacity")]
	public bool matchStoreageCapacity;
	protected Effect mEffect;
	protected Effect mStoreEffect;
	/// <summary>
	/// base.Clone runs SkillEffectAction's copy of the effect fields, which then runs SkillAction's
	/// copy.
	/// </summary>
	public override SkillAction Clone()
	{
		SkillAttackEffectAction skillAttackEffectAction = new SkillAttackEffectAction();
		skillAttackEffectAction.matchStoreageCapacity = this.matchStoreageCapacity;
		skillAttackEffectAction.scaleMode = this.scaleMode;
		skillAttackEffectAction.scaleBaseSize = this.scaleBaseSize;
		return base.Clone(skillAttackEffectAction);
	}
	public override void Reset()
	{
		base.Reset();
		this.mEffect = null;
	}
	public override void Begin(SkillActionBeginTiming timing)
	{
		if (timing == SkillActionBeginTiming.ON_SKILL_BEGIN && this.exeuteTiming == SkillActionBeginTiming.ON_SKILL_BEGIN)
		{
			base.Begin(timing);
			return;
		}
		if (timing == this.exeuteTiming && this.exeuteTiming != SkillActionBeginTiming.ON_SKILL_BEGIN)
		{
			base.Begin(timing);
		}
	}
	protected override void OnRealBegin()
	{
		base.OnRealBegin();
		this.mEffect = Singleton<EffectManager>.Instance.CreateEffect();
		this.mEffect.removeParentOnExitScene = true;
		this.mStoreEffect = this.mEffect;
		this.mEffect.playTrigger = this.playTrigger;
		this.mEffect.playSpeed = this.skill.attackSpeed;
		Vector3 rootScale = this.scale;
		// With matchStoreageCapacity the Z scale follows the stored charge: scale.z 2 at 0.5
		// becomes 1. The glass layer is set only when this option is off.
		if (this.matchStoreageCapacity)
		{
			rootScale.z *= this.skill.storeageCapacityPercent;
		}
		else if (this.skill.attacker.IsGlassEffect())
		{
			this.mEffect.layer = "Invisible";
		}
		this.mEffect.rootScale = rootScale;
		// In LOCAL mode, a found bone becomes the parent, and offset and rotation are then local
		// to it. If no bone is found, the effect sits at the attacker's position without the
		// offset.
		if (this.locationType == SkillLocationType.LOCAL)
		{
			Transform boneNode = this.skill.attacker.GetBoneNode(this.attachName);
			if (boneNode == null)
			{
				this.mEffect.position = this.skill.attacker.position;
				this.mEffect.scale = this.GetScaleByScaleMode(false);
				this.mEffect.rotation = this.skill.attacker.rotation.eulerAngles + this.rotation;
			}
			else
			{
				this.mEffect.parent = boneNode;
				this.mEffect.position = this.offset;
				this.mEffect.rotation = this.rotation;
				this.mEffect.scale = this.GetScaleByScaleMode(true);
				this.mEffect.particleScale = this.GetScaleByScaleMode(false);
			}
		}
		else if (this.locationType == SkillLocationType.WORLD)
		{
			Transform boneNode = null;
			if (!string.IsNullOrEmpty(this.attachName))
			{
				boneNode = this.skill.attacker.GetBoneNode(this.attachName);
			}
			if (boneNode == null)
			{
				this.mEffect.position = this.skill.attacker.position + this.offset;
				this.mEffect.rotation = this.skill.attacker.rotation.eulerAngles + this.rotation;
			}
			else
			{
				this.mEffect.position = boneNode.TransformPoint(this.offset);
				this.mEffect.rotation = boneNode.eulerAngles + this.rotation;
			}
			this.mEffect.scale = this.GetScaleByScaleMode(false);
		}
		// A fade-out time is set only when no end trigger is configured, because with an end
		// trigger End replays the effect for endPlayTime instead.
		if (this.endPlayTrigger == 0 && this.endPlayTime > 0f)
		{
			this.mEffect.fadeOutTime = this.endPlayTime;
		}
		this.mEffect.Play(this.WrapperEffectURL(this.resID), this.time, 0f);
		// Effects with a finite time and no hide-on-end are left to run alone and are forgotten
		// here. The action finishes right after Play in every case.
		if (this.time != -1f && !this.onEndHide)
		{
			this.mEffect = null;
		}
		this.ActionFinished();
	}
	/// <summary>
	/// MATCH_PARENT, or a base size of 0 (which also avoids dividing by zero), returns 1 when
	/// parented so the bone's scale carries through, and the attacker's scale otherwise. Otherwise
	/// it returns 1, or 1/scale when parented, plus (scale - 1) / scaleBaseSize. With scale 2 and
	/// base size 4 that is 1.25 unparented and 0.75 parented.
	/// </summary>
	public float GetScaleByScaleMode(bool setParent)
	{
		if (this.scaleMode == SkillEffectScaleMode.MATCH_PARENT || this.scaleBaseSize == 0f)
		{
			if (setParent)
			{
				return 1f;
			}
			return this.skill.attacker.scale;
		}
		else
		{
			float num = 1f;
			if (setParent)
			{
				num /= this.skill.attacker.scale;
			}
			return num + SkillUtils.GetRealRangle(this.skill.attacker.scale) / this.scaleBaseSize;
		}
	}
	/// <summary>
	/// Keeps the layer of a kept effect in step with the attacker's glass state. Charge-scaled
	/// effects are left alone, matching OnRealBegin.
	/// </summary>
	public override void OnInvisibleChange()
	{
		base.OnInvisibleChange();
		if (this.mEffect != null && !this.matchStoreageCapacity)
		{
			if (this.skill.attacker.IsGlassEffect())
			{
				this.mEffect.layer = "Invisible";
			}
			else
			{
				this.mEffect.layer = "Effect";
			}
		}
	}
	public override void CancelAction()
	{
		// Uses mStoreEffect rather than mEffect, so an effect that was forgotten after Play is
		// still released on cancel.
		base.CancelAction();
		if (this.mStoreEffect != null)
		{
			this.mStoreEffect.Release();
			this.mStoreEffect = null;
		}
		this.mEffect = null;
	}
	/// <summary>
	/// Acts only on a kept effect that is not already released. A non-zero endPlayTrigger replays
	/// the same resource with the end trigger for endPlayTime; otherwise the effect is released.
	/// </summary>
	public override void End()
	{
		base.End();
		if (this.mEffect != null && this.mEffect.state != Effect.EFFECT_STATE.RELEASE)
		{
			if (this.endPlayTrigger != 0)
			{
				this.mEffect.playTrigger = this.endPlayTrigger;
				this.mEffect.Play(this.WrapperEffectURL(this.resID), this.endPlayTime, 0f);
			}
			else
			{
				this.mEffect.Release();
				this.mEffect = null;
				this.mStoreEffect = null;
			}
		}
	}
}
/// <summary>
/// Moves the attacker along a straight line at rushSpeed for up to rushDist. A trigger collider in
/// front of the attacker damages the units it touches.
/// </summary>
public class SkillAttackRushAction : SkillAction, IzCollider
{
	[XMLProperty("rushSpeed")]
	public float rushSpeed;
	[XMLProperty("rushDist")]
	public float rushDist;
	[XMLProperty("rushOffset")]
	public float rushOffset = 0.5f;
	[XMLProperty("breakdownObstable")]
	public bool breakdownObstable;
	protected float rushedDist;
	protected bool checkWalkable = true;
	protected Vector3 rushDir;
	protected GameObject rushColliderGo;
	protected IzOnCollideListener collideListener;
	protected bool rushMoved;
	private bool delayFrameEnd;
	public override SkillAction Clone()
	{
		return base.Clone(new SkillAttackRushAction
		{
			rushSpeed = this.rushSpeed,
			rushDist = this.rushDist,
			rushOffset = this.rushOffset,
			breakdownObstable = this.breakdownObstable
		});
	}
	public override void Reset()
	{
		base.Reset();
		this.rushedDist = 0f;
	}
	/// <summary>
	/// Only the ON_SKILL_BEGIN timing is forwarded. The base then still applies its own timing,
	/// state and attacker checks.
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
		this.rushedDist = 0f;
		this.rushMoved = false;
		this.delayFrameEnd = false;
		if (this.skill.target != null)
		{
			BaseUnit baseUnit = this.skill.target as BaseUnit;
			// The target is either a unit or a boxed Vector3. The direction to it is flattened and
			// normalised, and with no target the attacker's forward is used.
			Vector3 position = (baseUnit != null) ? baseUnit.position : (Vector3)this.skill.target;
			this.rushDir = position - this.skill.attacker.position;
			this.rushDir.y = 0f;
			this.rushDir.Normalize();
		}
		else
		{
			this.rushDir = this.skill.attacker.forward;
		}
		// When breakdownObstable is set and the full rush endpoint is walkable, the per-step
		// walkability checks in Update are turned off for this rush.
		if (this.breakdownObstable)
		{
			Vector3 targetPos = this.skill.attacker.position + this.rushDist * this.rushDir;
			if (XPathUtil.IsWalkable(targetPos, true))
			{
				this.checkWalkable = false;
			}
			else
			{
				this.checkWalkable = true;
			}
		}
		else
		{
			this.checkWalkable = true;
		}
		this.CreateRushCollider(this.skill.attacker);
	}
	/// <summary>
	/// Reuses a child with the pool's collider name, or spawns one from the pool and creates the
	/// pool first if needed. A spawned collider copies the attacker's box centre with its X size
	/// multiplied by 1.35, so X 1 becomes 1.35. If the attacker has no BoxCollider, the spawned
	/// object is returned to the pool and no listener is attached.
	/// </summary>
	private void CreateRushCollider(CombatUnit kAttacker)
	{
		Collider collider;
		Transform transform = kAttacker.transform.FindChild(PrefabPoolMgr.COLLIDE_NAME);
		if (transform == null)
		{
			if (!PrefabPoolMgr.HasSpawnPool(PrefabPoolMgr.COLLIDE_NAME))
			{
				PrefabPoolMgr.InitBoxColliderPool();
			}
			this.rushColliderGo = PrefabPoolMgr.Spawn(PrefabPoolMgr.COLLIDE_NAME, kAttacker.transform).gameObject;
			transform = this.rushColliderGo.transform;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
			BoxCollider boxCollider = kAttacker.collider as BoxCollider;
			if (boxCollider != null)
			{
				BoxCollider component = this.rushColliderGo.GetComponent<BoxCollider>();
				component.center = boxCollider.center;
				Vector3 size = boxCollider.size;
				size.x *= 1.35f;
				component.size = size;
				collider = component;
			}
			else
			{
				GLogger.LogError("Can not find collider on: " + kAttacker.loadResUrl);
				PrefabPoolMgr.Despawn(this.rushColliderGo.transform, "");
				this.rushColliderGo = null;
				return;
			}
			collider.isTrigger = true;
		}
		else
		{
			this.rushColliderGo = transform.gameObject;
			this.rushColliderGo.SetActive(true);
			collider = this.rushColliderGo.GetComponent<Collider>();
		}
		this.collideListener = this.rushColliderGo.GetComponent<IzOnCollideListener>();
		if (this.collideListener == null)
		{
			this.collideListener = this.rushColliderGo.AddComponent<IzOnCollideListener>();
		}
		// Only an attacker controlled here or by the server proxy routes trigger events to this
		// action. Otherwise the responder is cleared.
		if (this.skill.attacker.controlBySelf || this.skill.attacker.isProxySeverControl)
		{
			this.collideListener.SetHitResponder(this);
		}
		else
		{
			this.collideListener.SetHitResponder(null);
		}
		if (collider != null)
		{
			Vector3 vector = Vector3.forward;
			BoxCollider boxCollider2 = collider as BoxCollider;
			if (boxCollider2 != null)
			{
				// Pushes the collider forward along local Z by half of (size.x + size.z) times
				// rushOffset. Sizes 1.35 and 1 with offset 0.5 give 0.5875.
				transform.localPosition = vector * ((boxCollider2.size.x + boxCollider2.size.z) * 0.5f * this.rushOffset);
			}
		}
	}
	public void OnTriggerEnter(Collider kOther)
	{
		if (kOther != null)
		{
			SceneUnitInfo component = kOther.GetComponent<SceneUnitInfo>();
			// Units of the attacker's own camp are skipped unless the camp is 0, and the attacker
			// itself is always skipped.
			if (component != null && component.unit != this.skill.attacker && (component.camp != this.skill.attacker.camp || component.camp == 0))
			{
				this.OnRushTarget(component.unit);
			}
			int num = LayerMask.NameToLayer("NotWalkable");
			if (kOther.gameObject.layer == num)
			{
				this.OnRushEnd();
			}
		}
	}
	public void OnTriggerExit(Collider kOther)
	{
	}
	public void OnCollisionEnter(Collision kCol)
	{
	}
	public void OnTriggerStay(Collider kOther)
	{
	}
	/// <summary>
	/// Damage is applied only where the attacker is controlled here or by the proxy. Without
	/// breakdownObstable, hitting a unit calls OnRushEnd.
	/// </summary>
	public void OnRushTarget(BaseUnit unit)
	{
		if (this.skill.attacker.controlBySelf || this.skill.attacker.isProxySeverControl)
		{
			this.skill.DemageTargets(unit, 0);
		}
		if (!this.breakdownObstable)
		{
			this.OnRushEnd();
		}
	}
	/// <summary>
	/// Clears the responder before despawning, so a pooled collider that is reused later does not
	/// call back into this action.
	/// </summary>
	public override void End()
	{
		base.End();
		if (this.rushColliderGo != null)
		{
			this.collideListener.SetHitResponder(null);
			PrefabPoolMgr.Despawn(this.rushColliderGo.transform, "");
			this.rushColliderGo = null;
		}
	}
	protected void OnRushEnd()
	{
	}
	public override void Update(float dt)
	{
		base.Update(dt);
		if (this.state != SkillActionState.EXECUTING)
		{
			return;
		}
		if (this.delayFrameEnd)
		{
			this.OnRushEnd();
			return;
		}
		// The step is clamped to the distance left. With rushDist 5, 4.5 already covered, speed 10
		// and dt 0.1, the step of 1 becomes 0.5.
		float num = dt * this.rushSpeed;
		if (this.rushedDist + num > this.rushDist)
		{
			num = this.rushDist - this.rushedDist;
		}
		Vector3 vector = this.skill.attacker.position + num * this.rushDir;
		// When the next point is blocked, the attacker moves to a walkable point found back along
		// the line, if the result's X is not float.MaxValue. rushedDist is not increased on this
		// path.
		if (!XPathUtil.IsWalkable(vector, true) && this.checkWalkable)
		{
			vector = XPathUtil.GetLineWalkablePoint(-this.rushDir, vector, num, 0.1f, true);
			if (vector.x != 3.40282347E+38f)
			{
				this.skill.attacker.position = vector;
				this.rushMoved = true;
			}
			// If nothing has moved yet during this rush and a nearby unit is found, the rush stays
			// active this frame. Otherwise delayFrameEnd makes the next update call OnRushEnd.
			if (!this.rushMoved && this.CheckFindNearUnit())
			{
				return;
			}
			this.delayFrameEnd = true;
		}
		else
		{
			// The new point is snapped to the ground height before being applied. Reaching
			// rushDist is likewise handled on the following update through delayFrameEnd.
			this.skill.attacker.position = XPathUtil.GetHitGroundPoint(vector);
			this.rushMoved = true;
			this.rushedDist += num;
			if (this.rushedDist >= this.rushDist)
			{
				this.delayFrameEnd = true;
			}
		}
	}
	/// <summary>
	/// Only for an attacker controlled here or by the proxy, this asks the unit manager for a unit
	/// in a SECTOR range at the attacker's position and facing, with rushOffset among the
	/// arguments. A unit it returns is handled as a rush contact.
	/// </summary>
	private bool CheckFindNearUnit()
	{
		if (this.skill.attacker.controlBySelf || this.skill.attacker.isProxySeverControl)
		{
			BaseUnit baseUnit = UnitManager.ms_kSig.FindUnit(this.skill.attacker, this.skill.attacker.position, this.skill.attacker.forward, SkillRangeType.SECTOR, 4, this.rushOffset, 0f, 0f, 180f, null);
			if (baseUnit != null)
			{
				this.OnRushTarget(baseUnit);
				return true;
			}
		}
		return false;
	}
}
/// <summary>
/// Holds the shared sound settings. Its Clone copies them and then continues to the base copy, so
/// the sound array is shared with the clone rather than duplicated.
/// </summary>
public class SkillSoundAction : SkillAction
{
	[XMLProperty("soundType")]
	public SkillSoundType soundType;
	[XMLProperty("sounds")]
	public string[] sounds;
	[XMLProperty("rate")]
	public float rate;
	[XMLProperty("loop")]
	public bool loop;
	[XMLProperty("time")]
	public float time;
	protected override SkillAction Clone(SkillAction cloned)
	{
		SkillSoundAction skillSoundAction = cloned as SkillSoundAction;
		skillSoundAction.soundType = this.soundType;
		skillSoundAction.sounds = this.sounds;
		skillSoundAction.rate = this.rate;
		skillSoundAction.time = this.time;
		skillSoundAction.loop = this.loop;
		return base.Clone(cloned);
	}
}
public class SkillAttackSoundAction : SkillSoundAction
{
	protected SoundAudio audio;
	public override SkillAction Clone()
	{
		return base.Clone(new SkillAttackSoundAction());
	}
	/// <summary>
	/// ON_SKILL_BEGIN is always forwarded, and the base then matches it against exeuteTiming.
	/// ON_SKILL_END is forwarded only for actions set to that timing, and every other timing is
	/// ignored.
	/// </summary>
	public override void Begin(SkillActionBeginTiming timing)
	{
		if (timing == SkillActionBeginTiming.ON_SKILL_BEGIN)
		{
			base.Begin(timing);
		}
		else if (this.exeuteTiming == SkillActionBeginTiming.ON_SKILL_END && timing == SkillActionBeginTiming.ON_SKILL_END)
		{
			base.Begin(timing);
		}
	}
	/// <summary>
	/// The action finishes as soon as the sound starts. The audio handle is kept so that End or
	/// CancelAction can stop a looping sound.
	/// </summary>
	protected override void OnRealBegin()
	{
		base.OnRealBegin();
		this.PlaySound();
		this.ActionFinished();
	}
	protected void PlaySound()
	{
		if (this.sounds != null && this.sounds.Length > 0)
		{
			// The integer form of Random.Range excludes its maximum, so the roll is 1 to 99. With
			// rate 30, rolls 1 to 30 play, which is 30 of 99. A rate of 0 never plays and 99 or
			// more always plays.
			int num = UnityEngine.Random.Range(1, 100);
			if (this.rate >= (float)num)
			{
				// Picks any index from 0 to Length - 1 with equal chance.
				int num2 = UnityEngine.Random.Range(0, this.sounds.Length);
				string soundName = this.sounds[num2];
				this.audio = this.skill.attacker.PlaySound(soundName, this.loop, 0f, this.skill.attackSpeed);
			}
		}
	}
	public override void End()
	{
		base.End();
		if (this.audio != null)
		{
			this.audio.Release();
			this.audio = null;
		}
	}
	public override void CancelAction()
	{
		base.CancelAction();
		if (this.audio != null)
		{
			this.audio.Release();
			this.audio = null;
		}
	}
}
public class SkillBuffAction : SkillAction
{
	[XMLProperty("buffID")]
	public int buffID;
	[XMLProperty("attachType")]
	public SkillExecutorType attachType;
	[XMLProperty("isTest")]
	public bool isTest = true;
	public override SkillAction Clone()
	{
		return base.Clone(new SkillBuffAction
		{
			buffID = this.buffID,
			attachType = this.attachType,
			isTest = this.isTest
		});
	}
	/// <summary>
	/// While isTest is set, which is the default, the action never starts. Otherwise CASTER buffs
	/// start at ON_SKILL_BEGIN and TARGET buffs at ON_DEMAGE_TARGETS.
	/// </summary>
	public override void Begin(SkillActionBeginTiming timing)
	{
		if (this.isTest)
		{
			return;
		}
		if (timing == SkillActionBeginTiming.ON_SKILL_BEGIN && this.attachType == SkillExecutorType.CASTER)
		{
			base.Begin(timing);
		}
		else if (timing == SkillActionBeginTiming.ON_DEMAGE_TARGETS && this.attachType == SkillExecutorType.TARGET)
		{
			base.Begin(timing);
		}
	}
	protected override void OnRealBegin()
	{
		base.OnRealBegin();
		// Only the CASTER type adds a buff in this method, and the action finishes right after in
		// both cases.
		if (this.attachType == SkillExecutorType.CASTER)
		{
			this.skill.attacker.AddBuff(this.buffID, this.CreateBuffData(this.buffID), true);
		}
		this.ActionFinished();
	}
	/// <summary>
	/// buffID is cast to ushort, so values above 65535 wrap. The cast to uint applies to systemTime
	/// before the uint multiply by 1000, so 5.7 gives 5000. The nested caster initializer assigns
	/// id and type on the existing caster member rather than creating a new one.
	/// </summary>
	protected Game.p_buff CreateBuffData(int buffID)
	{
		return new Game.p_buff
		{
			id = (ushort)buffID,
			val = 0.0,
			create_time = (uint)Singleton<Global>.Instance.systemTime * 1000u,
			caster = 
			{
				id = this.skill.attacker.id,
				type = this.skill.attacker.type
			}
		};
	}
}

/*
 * Drives a Unity Animator through integer state codes. SetAnimatorState writes a requested code to
 * an integer parameter: the base-layer trigger, or the skill trigger. Each Update maps the
 * animator's current state name back to a code, clears the trigger once the animator has arrived,
 * and starts the next queued state. OnAnimatorReady must run before requests reach the animator:
 * it caches clips, clip lengths and parameter names, and routes AnimationListener events through
 * this object to the owner unit. Two BlendTreeMixData instances ease the float parameters speed
 * and turn over time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimatorStateControl : IAnimationEventHandler
{
    /// <summary>
    /// Integer parameter that receives base-layer state codes while not in transform state;
    /// GetBaseLayerTriggerName switches to the transform variant otherwise.
    /// </summary>
    public static string Paramter_Trigger = "trigger";
    public static string Paramter_Trigger_Transform = "triggerTransform";
    /// <summary>
    /// Integer parameter that receives codes sent with AnimatorParamter.Skill_Trigger; CheckState
    /// resets it to -1 once layer 1 reaches the matching skill1 state.
    /// </summary>
    public static string Paramter_Skill_Trigger = "skill_trigger";
    public const string ready = "Base Layer.ready";
    public const string attack1 = "Base Layer.attack1";
    public const string attack2 = "Base Layer.attack2";
    public const string attack3 = "Base Layer.attack3";
    public const string die = "Base Layer.die";
    public const string hit = "Base Layer.hit";
    public const string skill1 = "Base Layer.skill1";
    public const string skill2 = "Base Layer.skill2";
    public const string skill2_2 = "Base Layer.skill2_2";
    public const string dizzy = "Base Layer.dizzy";
    public const string skill2_3 = "Base Layer.skill2_3";
    public const string moveSprintStart = "Base Layer.moveSprintStart";
    public const string idle = "Base Layer.idle";
    public const string moveStop = "Base Layer.moveStop";
    public const string evoMove = "Base Layer.evoMove";
    public const string evoStand = "Base Layer.evoStand";
    public const string skill1_2 = "Base Layer.skill1_2";
    public const string skill1_3 = "Base Layer.skill1_3";
    public const string show1 = "Base Layer.show1";
    public const string loading = "Base Layer.loading";
    public const string hitDown_1 = "Base Layer.hitDown_1";
    public const string hitDown_2 = "Base Layer.hitDown_2";
    public const string hitDown_3 = "Base Layer.hitDown_3";
    public const string SKILL_3 = "Base Layer.skill3";
    public const string SKILL_3_1 = "Base Layer.skill3_1";
    public const string SKILL_3_2 = "Base Layer.skill3_2";
    public const string skill1_skill1 = "skill1.skill1";
    public const string skill1_skill1_2 = "skill1.skill1_2";
    public const string skill1_skill1_3 = "skill1.skill1_3";
    private Animator mAnimator;
    /// <summary>
    /// Receives every animation event this object gets; all four forwarders drop the event when it
    /// is null.
    /// </summary>
    private IAnimationEventHandler mOwnerUnit;
    private float mAnimSpeed;
    private bool mLockAnimator;
    /// <summary>
    /// Last state code accepted by the public SetAnimatorState, before 9990/9991/9992 are remapped
    /// to 1, so IsRun can still tell those requests apart.
    /// </summary>
    private int mCurrentSetState;
    private Dictionary<string, float> mAnimClipLengthInfos;
    private Dictionary<string, AnimationClip> mAnimClips;
    /// <summary>
    /// Used as a set of parameter names; the stored value is always 1 and only key presence is
    /// checked.
    /// </summary>
    private Dictionary<string, int> mAnimatorParams;
    private List<string> mAnimClipNames;
    protected AnimatorStateInfo _stateInfo;
    /// <summary>
    /// State code decoded from the animator's current base-layer state by GetCurrentState, or -1
    /// when the state name is not in its list.
    /// </summary>
    public int state;
    public float moveSpeedFactor;
    private bool stateSettle;
    /// <summary>
    /// Not read or written in this class.
    /// </summary>
    private float _checkTimer;
    /// <summary>
    /// Blend duration in seconds used by SetSpeedMix.
    /// </summary>
    public static float runMixSpeed = 0.4f;
    /// <summary>
    /// Blend duration in seconds used by SetTurnMix.
    /// </summary>
    public static float runMixTurn = 0.2f;
    private AnimatorStateControl.BlendTreeMixData speedMixData;
    private AnimatorStateControl.BlendTreeMixData turnMixData;
    /// <summary>
    /// When true, base-layer codes go to triggerTransform and state names are matched with an "@"
    /// suffix.
    /// </summary>
    private bool mIsTransformState;
    private string mResURL;
    protected bool mIsAnimtionEnd;
    /// <summary>
    /// Code most recently written to a trigger; reset to -1 when CheckState sees the animator reach
    /// it, so InEnterState is true only after arrival.
    /// </summary>
    protected int mPlayState;
    private List<AnimationStateQueueInfo> queueList;
    /// <summary>
    /// Pending state requests owned by this object; the head is the one currently playing, and
    /// CheckState pops it and starts the next.
    /// </summary>
    private List<AnimationStateQueueInfo> _animStateQueuedInfoList;
    private bool mIsAnimatorReady;
    /// <summary>
    /// Eases one float animator parameter from its current value to a target over a fixed time;
    /// endMixValue of -1 marks that no blend is running.
    /// </summary>
    protected class BlendTreeMixData
    {
        protected Animator mAnimator;
        public float startMixValue;
        public float endMixValue = -1f;
        public float mixTimeTick;
        public float mixTime;
        public float currentMixValue;
        public bool hasParam;
        public string paramName;
        public AnimationCurve curve;

        public BlendTreeMixData(string _param)
        {
            paramName = _param;
        }

        public void SetAnimator(Animator _animator)
        {
            mAnimator = _animator;
        }

        /// <summary>
        /// Counts mixTimeTick down, sets the parameter to the interpolated value each frame, and
        /// snaps exactly to the target when time runs out. Example: start 0, end 1, mixTime 0.4,
        /// first dt 0.1 gives tick 0.3, fraction 1 - 0.3/0.4 = 0.25, value 0.25. The optional curve
        /// reshapes that fraction before the Lerp.
        /// </summary>
        public void Update(float dt)
        {
            if (endMixValue != -1f)
            {
                mixTimeTick -= dt;
                if (mixTimeTick <= 0f)
                {
                    // Assigning the target exactly, not a Lerp result, is what lets IsRunFull and
                    // IsRunPart compare with == 1 and == 0.75.
                    currentMixValue = endMixValue;
                    mAnimator.SetFloat(paramName, currentMixValue);
                    endMixValue = -1f;
                }
                else if (curve != null)
                {
                    float t = curve.Evaluate(1f - mixTimeTick / mixTime);
                    currentMixValue = Mathf.Lerp(startMixValue, endMixValue, t);
                    mAnimator.SetFloat(paramName, currentMixValue);
                }
                else
                {
                    currentMixValue = Mathf.Lerp(startMixValue, endMixValue, 1f - mixTimeTick / mixTime);
                    mAnimator.SetFloat(paramName, currentMixValue);
                }
            }
        }

        public void SetMixValue(float value, float _mixTime)
        {
            // Ignored when there is no animator, its object is inactive, or the controller lacks
            // this parameter; hasParam is filled in by OnAnimatorReady.
            if (!(mAnimator == null) && mAnimator.gameObject.activeInHierarchy && hasParam)
            {
                // The blend starts from the animator's live value, so a new request issued
                // mid-blend continues smoothly from where the last one was.
                startMixValue = mAnimator.GetFloat(paramName);
                // Zero or negative time applies the value at once and cancels any blend in
                // progress.
                if (_mixTime <= 0f)
                {
                    currentMixValue = value;
                    mAnimator.SetFloat(paramName, value);
                    startMixValue = value;
                    endMixValue = -1f;
                }
                else
                {
                    mixTimeTick = (mixTime = _mixTime);
                    endMixValue = value;
                }
            }
        }
    }

    public AnimatorStateControl()
    {
        this.mAnimClips = new Dictionary<string, AnimationClip>();
        this.mAnimatorParams = new Dictionary<string, int>();
        this.mAnimClipLengthInfos = new Dictionary<string, float>();
        this.queueList = new List<AnimationStateQueueInfo>();
        this.speedMixData = new AnimatorStateControl.BlendTreeMixData("speed");
        this.turnMixData = new AnimatorStateControl.BlendTreeMixData("turn");
    }

    /// <summary>
    /// Returns the object to its state before OnAnimatorReady so it can be reused; codes are set to
    /// -1 and speed factors to 1. The mix data keep their old Animator until OnAnimatorReady sets a
    /// new one.
    /// </summary>
    public void OnInit()
    {
        mAnimator = null;
        this.mAnimClipNames = null;
        this.mLockAnimator = false;
        this.mIsTransformState = false;
        this.queueList.Clear();
        this.mAnimatorParams.Clear();
        this.mAnimSpeed = 1f;
        this.mAnimClips.Clear();
        this.mAnimClipLengthInfos.Clear();
        this.mIsAnimatorReady = false;
        this.mIsAnimtionEnd = true;
        this.mCurrentSetState = -1;
        this.moveSpeedFactor = 1f;
        this.mPlayState = -1;
        this.state = -1;
    }

    public string resURL
    {
        get
        {
            return this.mResURL;
        }
        set
        {
            this.mResURL = value;
        }
    }

    public Animator animator
    {
        get
        {
            return this.mAnimator;
        }
    }

    public int currentSetState
    {
        get
        {
            return this.mCurrentSetState;
        }
    }

    public float currentSpeed
    {
        get
        {
            return this.speedMixData.currentMixValue;
        }
    }

    /// <summary>
    /// Locking also disables the Animator component, freezing it; while locked, ChangePlaySpeed and
    /// both SetAnimatorState and SetStateQueued requests are ignored.
    /// </summary>
    public bool lockAnimator
    {
        get
        {
            return this.mLockAnimator;
        }
        set
        {
            this.mLockAnimator = value;
            if (this.mAnimator != null)
            {
                this.mAnimator.enabled = !this.mLockAnimator;
            }
        }
    }

    public bool isTransformState
    {
        get
        {
            return this.mIsTransformState;
        }
        set
        {
            // Only a real change resets the trigger that is about to become inactive, so a stale
            // code left there cannot fire later.
            if (this.mIsTransformState != value)
            {
                this.mIsTransformState = value;
                if (this.mAnimator != null)
                {
                    this.mPlayState = -1;
                    if (this.mIsTransformState)
                    {
                        this.mAnimator.SetInteger(Paramter_Trigger, -1);
                    }
                    else if (this.HasParamater(Paramter_Trigger_Transform))
                    {
                        this.mAnimator.SetInteger(Paramter_Trigger_Transform, -1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the queue list to ListPool; the AnimationStateQueueInfo entries it still holds are
    /// not disposed here.
    /// </summary>
    public void CleanAnimStateQueue()
    {
        if (this._animStateQueuedInfoList != null)
        {
            ListPool<AnimationStateQueueInfo>.Release(this._animStateQueuedInfoList);
        }
        this._animStateQueuedInfoList = null;
    }

    /// <summary>
    /// Looks up by clip name; returns 0 for a name with no cached clip.
    /// </summary>
    public float GetClipLength(string _animStateName)
    {
        if (this.mAnimClipLengthInfos.ContainsKey(_animStateName))
        {
            return this.mAnimClipLengthInfos[_animStateName];
        }
        if (this.HasAnimationClip(_animStateName))
        {
            return this.mAnimClips[_animStateName].length;
        }
        return 0f;
    }

    /// <summary>
    /// Order matters: CheckState decodes the state and clears reached triggers before the blends
    /// advance this frame.
    /// </summary>
    public void Update(float deltaTime)
    {
        if (this.mAnimator == null || !this.mAnimator.gameObject.activeInHierarchy)
        {
            return;
        }
        this.CheckState(deltaTime);
        this.speedMixData.Update(deltaTime);
        this.turnMixData.Update(deltaTime);
    }

    /// <summary>
    /// A null animator is ignored and leaves mIsAnimatorReady false.
    /// </summary>
    public void OnAnimatorReady(Animator animator, IAnimationEventHandler ownerUnit)
    {
        if (animator != null)
        {
            this.speedMixData.SetAnimator(animator);
            this.turnMixData.SetAnimator(animator);
            // Root motion starts off; ApplyRootMotion can turn it on later.
            animator.applyRootMotion = false;
            this.mAnimator = animator;
            this.mOwnerUnit = ownerUnit;
            AnimationListener animationListener = animator.gameObject.GetComponent<AnimationListener>();
            if (animationListener == null)
            {
                animationListener = animator.gameObject.AddComponent<AnimationListener>();
            }
            animationListener.SetEventHandler(this);
            // Reapplies any speed requested before the animator existed, since ChangePlaySpeed
            // only stores it while mAnimator is null.
            this.ChangePlaySpeed(this.mAnimSpeed);
            // A temporary override controller built on the current controller is used only to
            // enumerate its clip pairs; duplicate clip names keep the last clip seen.
            AnimatorOverrideController animatorOverrideController = new AnimatorOverrideController();
            animatorOverrideController.runtimeAnimatorController = this.mAnimator.runtimeAnimatorController;
            foreach (AnimationClipPair animationClipPair in animatorOverrideController.clips)
            {
                AnimationClip originalClip = animationClipPair.originalClip;
                if (!this.mAnimClips.ContainsKey(originalClip.name))
                {
                    this.mAnimClips.Add(originalClip.name, originalClip);
                }
                else
                {
                    this.mAnimClips[originalClip.name] = originalClip;
                }
                this.mAnimClipLengthInfos[originalClip.name] = originalClip.length;
            }
            for (int i = 0; i < this.mAnimator.parameters.Length; i++)
            {
                this.mAnimatorParams[this.mAnimator.parameters[i].name] = 1;
            }
            this.turnMixData.hasParam = this.HasParamater(this.turnMixData.paramName);
            this.speedMixData.hasParam = this.HasParamater(this.speedMixData.paramName);
            // Reapplies a lock set before the animator arrived, which disables the component now
            // that one exists.
            if (this.mLockAnimator)
            {
                this.lockAnimator = this.mLockAnimator;
            }
            // Clears whichever trigger is inactive for the current transform setting, as the
            // isTransformState setter does.
            if (this.mIsTransformState)
            {
                this.mAnimator.SetInteger(Paramter_Trigger, -1);
            }
            else if (this.HasParamater(Paramter_Trigger_Transform))
            {
                this.mAnimator.SetInteger(Paramter_Trigger_Transform, -1);
            }
            this.mIsAnimatorReady = true;
        }
    }

    /// <summary>
    /// Negative speeds are clamped to 0; while locked the request is dropped entirely, not stored.
    /// </summary>
    public void ChangePlaySpeed(float spd)
    {
        if (!this.mLockAnimator)
        {
            this.mAnimSpeed = Mathf.Max(0f, spd);
            if (this.mAnimator != null && this.mAnimator.speed != spd)
            {
                this.mAnimator.speed = this.mAnimSpeed;
            }
        }
    }

    /// <summary>
    /// Reports the live animator speed once one exists, otherwise the stored requested speed.
    /// </summary>
    public float GetAnimatorSpeed()
    {
        if (this.mAnimator != null)
        {
            return this.animator.speed;
        }
        return this.mAnimSpeed;
    }

    public void OnAnimationKeyEvent(string args)
    {
        if (this.mOwnerUnit != null)
        {
            this.mOwnerUnit.OnAnimationKeyEvent(args);
        }
    }

    public void OnAnimBegin()
    {
        if (this.mOwnerUnit != null)
        {
            this.mOwnerUnit.OnAnimBegin();
        }
    }

    public void OnAnimStateChange(int newState, int oldState)
    {
        if (this.mOwnerUnit != null)
        {
            this.mOwnerUnit.OnAnimStateChange(newState, oldState);
        }
    }

    public void OnAnimEnd(int animState)
    {
        if (this.mOwnerUnit != null)
        {
            this.mOwnerUnit.OnAnimEnd(animState);
        }
    }

    /// <summary>
    /// Runs once per Update. stateSettle is true only when a request was written since the last
    /// check, which skips trigger clearing for that pass so the animator gets a frame to leave its
    /// current state. Example: trigger 11 written, the next check is skipped; once the animator is
    /// in attack1 and not in transition, state is 11, the trigger is reset to -1 and the queue
    /// advances.
    /// </summary>
    protected void CheckState(float dt)
    {
        this._stateInfo = this.mAnimator.GetCurrentAnimatorStateInfo(0);
        int num = this.mAnimator.GetInteger(this.GetBaseLayerTriggerName());
        this.GetCurrentState();
        // State 0 is excluded, so a trigger holding 0 is never cleared here.
        if (!this.mAnimator.IsInTransition(0) && num == this.state && this.state != 0 && !this.stateSettle)
        {
            this.mAnimator.SetInteger(this.GetBaseLayerTriggerName(), -1);
            this.mPlayState = -1;
            if (this._animStateQueuedInfoList != null && this._animStateQueuedInfoList.Count != 0)
            {
                // The finished head entry is returned to the object pool and removed; the new head
                // is started with its own speed and parameter kind.
                AnimationStateQueueInfo animationStateQueueInfo = this._animStateQueuedInfoList[0];
                ObjectPool.DisposeObject(this._animStateQueuedInfoList[0]);
                this._animStateQueuedInfoList.RemoveAt(0);
                if (this._animStateQueuedInfoList.Count != 0)
                {
                    animationStateQueueInfo = this._animStateQueuedInfoList[0];
                    this.SetAnimatorState(animationStateQueueInfo._animStateName, animationStateQueueInfo._speed, animationStateQueueInfo.paramter);
                }
            }
        }
        // Layer 1 is checked only on controllers with more than one layer; its skill1 states use
        // the same codes that GetCurrentState gives the base-layer skill1 states.
        if (this.mAnimator.layerCount > 1)
        {
            int num2 = -1;
            AnimatorStateInfo currentAnimatorStateInfo = this.mAnimator.GetCurrentAnimatorStateInfo(1);
            if (this.IsName("skill1.skill1", currentAnimatorStateInfo))
            {
                num2 = 21;
            }
            else if (this.IsName("skill1.skill1_2", currentAnimatorStateInfo))
            {
                num2 = 212;
            }
            else if (this.IsName("skill1.skill1_3", currentAnimatorStateInfo))
            {
                num2 = 213;
            }
            int integer = this.mAnimator.GetInteger(AnimatorStateControl.Paramter_Skill_Trigger);
            if (!this.mAnimator.IsInTransition(1) && integer == num2 && num2 != 0 && !this.stateSettle)
            {
                this.mAnimator.SetInteger(AnimatorStateControl.Paramter_Skill_Trigger, -1);
            }
        }
        this.CheckAnimationEnd();
        // Cleared unconditionally, so a state started from the queue inside this call is not
        // protected from clearing on the next check.
        this.stateSettle = false;
    }

    public bool IsInTransition()
    {
        return !(this.mAnimator == null) && this.mAnimator.gameObject.activeInHierarchy && this.mAnimator.IsInTransition(0);
    }

    public bool IsInState(int _state)
    {
        // True either when the animator is already in the state or when that state has been
        // requested but not yet reached.
        return this.state == _state || this.mPlayState == _state;
    }

    public bool InEnterState(int _state)
    {
        return this.state == _state && this.mPlayState == -1;
    }

    public void SetTurnMix(float value)
    {
        this.turnMixData.SetMixValue(value, AnimatorStateControl.runMixTurn);
    }

    public void SetSpeedMix(float value)
    {
        this.speedMixData.SetMixValue(value, AnimatorStateControl.runMixSpeed);
    }

    /// <summary>
    /// States 1 and 33 zero both blends; every other code goes through SetSpeedBlendMixValue, which
    /// may remap it to 1 and set a speed blend.
    /// </summary>
    protected void SetAnimatorState(int _state, AnimatorParamter paramter)
    {
        if (_state == 1 || _state == 33)
        {
            this.ToReady();
        }
        else
        {
            _state = this.SetSpeedBlendMixValue(_state);
        }
        if (this.mAnimator != null && this.mAnimator.gameObject.activeInHierarchy)
        {
            // Repeating a request for 1 while state and mPlayState are already 1 is ignored, so
            // the trigger and OnAnimBegin do not fire again.
            if (this.state == 1 && this.state == _state && _state == this.mPlayState)
            {
                return;
            }
            this.OnAnimBegin();
            // Arms CheckAnimationEnd so OnAnimEnd fires once when this non-looping animation
            // completes.
            this.mIsAnimtionEnd = false;
            this.mPlayState = _state;
            if (paramter == AnimatorParamter.Trigger)
            {
                this.mAnimator.SetInteger(this.GetBaseLayerTriggerName(), _state);
            }
            else
            {
                this.mAnimator.SetInteger(AnimatorStateControl.Paramter_Skill_Trigger, _state);
            }
            this.stateSettle = true;
        }
    }

    public string GetBaseLayerTriggerName()
    {
        if (this.isTransformState)
        {
            return AnimatorStateControl.Paramter_Trigger_Transform;
        }
        return AnimatorStateControl.Paramter_Trigger;
    }

    /// <summary>
    /// In transform state the animator's states are expected to carry an "@" suffix, so "Base
    /// Layer.ready" is matched as "Base Layer.ready@".
    /// </summary>
    public bool IsName(string stateName, AnimatorStateInfo stateInfo)
    {
        if (this.isTransformState)
        {
            return stateInfo.IsName(stateName + "@");
        }
        return stateInfo.IsName(stateName);
    }

    /// <summary>
    /// Codes 9990, 9991 and 9992 become base code 1 with speed mix 0.5, 0.75 and 1; code 34 keeps
    /// its value and gets speed mix 1. Any other code is returned unchanged.
    /// </summary>
    public int SetSpeedBlendMixValue(int _state)
    {
        if (_state == 9990)
        {
            _state = 1;
            this.SetSpeedMix(0.5f);
        }
        else if (_state == 9991)
        {
            _state = 1;
            this.SetSpeedMix(0.75f);
        }
        else if (_state == 9992)
        {
            _state = 1;
            this.SetSpeedMix(1f);
        }
        else if (_state == 34)
        {
            this.SetSpeedMix(1f);
        }
        return _state;
    }

    public void ToReady()
    {
        this.SetSpeedMix(0f);
        this.SetTurnMix(0f);
    }

    /// <summary>
    /// Only the skill trigger is reset here, and to 0 rather than -1; calls with other parameter
    /// kinds do nothing.
    /// </summary>
    public void SetNullState(AnimatorParamter paramter)
    {
        if (paramter == AnimatorParamter.Skill_Trigger && this.HasParamater(AnimatorStateControl.Paramter_Skill_Trigger))
        {
            this.mAnimator.SetInteger(AnimatorStateControl.Paramter_Skill_Trigger, 0);
        }
    }

    /// <summary>
    /// Decides whether a requested code may interrupt the current decoded state. From 33, code 1 is
    /// refused; from 36, 1, 33 and 9990–9992 are refused. Otherwise 31 is refused unless the
    /// current state is 1 with the speed mix exactly 0, or both state and last request are 31.
    /// Example: state 1 with the speed mix at 0.75 refuses 31. While 37 is active or pending, 32
    /// and 37 are refused.
    /// </summary>
    public bool CheckChangeState(int changeState)
    {
        if (this.state == 33)
        {
            if (changeState == 1)
            {
                return false;
            }
        }
        else if (this.state == 36)
        {
            if (changeState == 1)
            {
                return false;
            }
            if (changeState == 33)
            {
                return false;
            }
            if (changeState == 9990 || changeState == 9991 || changeState == 9992)
            {
                return false;
            }
        }
        else
        {
            if (changeState == 31)
            {
                if ((this.state != 1 || this.speedMixData.currentMixValue != 0f) && (this.state != 31 || this.currentSetState != 31))
                {
                    return false;
                }
                return true;
            }
            else if (changeState == 32 && this.IsInState(37))
            {
                return false;
            }
            else if (this.IsInState(37) && changeState == 37)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Uses the last accepted request, not the decoded state, plus a speed mix above 0, so it turns
    /// true as soon as the blend starts rising.
    /// </summary>
    public bool IsRun()
    {
        return (this.mCurrentSetState == 9992 || this.mCurrentSetState == 9990 || this.mCurrentSetState == 9991) && this.speedMixData.currentMixValue > 0f;
    }

    public bool IsRunFull()
    {
        return this.state == 1 && this.speedMixData.currentMixValue == 1f;
    }

    public bool IsRunPart()
    {
        return this.state == 1 && this.speedMixData.currentMixValue == 0.75f;
    }

    public bool IsRunStop()
    {
        return this.mCurrentSetState == 33;
    }

    /// <summary>
    /// Base-layer state names map to codes; ready and idle both give 1, and hitDown_1 and hitDown_2
    /// both give 37. OnAnimStateChange fires with the old code before state is overwritten, so
    /// listeners can still read the previous value.
    /// </summary>
    protected void GetCurrentState()
    {
	    int num = -1;
        if (IsName("Base Layer.ready", this._stateInfo))
        {
            num = 1;
        }
        else if (IsName("Base Layer.attack1", this._stateInfo))
        {
            num = 11;
        }
        else if (IsName("Base Layer.attack2", this._stateInfo))
        {
            num = 12;
        }
        else if (IsName("Base Layer.attack3", this._stateInfo))
        {
            num = 13;
        }
        else if (IsName("Base Layer.die", this._stateInfo))
        {
            num = 30;
        }
        else if (IsName("Base Layer.skill1", this._stateInfo))
        {
            num = 21;
        }
        else if (IsName("Base Layer.skill2", this._stateInfo))
        {
            num = 22;
        }
        else if (IsName("Base Layer.hit", this._stateInfo))
        {
            num = 31;
        }
        else if (IsName("Base Layer.skill2_2", this._stateInfo))
        {
            num = 222;
        }
        else if (IsName("Base Layer.dizzy", this._stateInfo))
        {
            num = 32;
        }
        else if (IsName("Base Layer.moveStop", this._stateInfo))
        {
            num = 33;
        }
        else if (IsName("Base Layer.skill2_3", this._stateInfo))
        {
            num = 223;
        }
        else if (IsName("Base Layer.moveSprintStart", this._stateInfo))
        {
            num = 34;
        }
        else if (IsName("Base Layer.idle", this._stateInfo))
        {
            num = 1;
        }
        else if (IsName("Base Layer.evoMove", this._stateInfo))
        {
            num = 36;
        }
        else if (IsName("Base Layer.evoStand", this._stateInfo))
        {
            num = 35;
        }
        else if (IsName("Base Layer.skill1_2", this._stateInfo))
        {
            num = 212;
        }
        else if (IsName("Base Layer.skill1_3", this._stateInfo))
        {
            num = 213;
        }
        else if (IsName("Base Layer.show1", this._stateInfo))
        {
            num = 41;
        }
        else if (IsName("Base Layer.loading", this._stateInfo))
        {
            num = 38;
        }
        else if (IsName("Base Layer.hitDown_1", this._stateInfo) || IsName("Base Layer.hitDown_2", this._stateInfo))
        {
            num = 37;
        }
        else if (IsName("Base Layer.hitDown_3", this._stateInfo))
        {
            num = 372;
        }
        else if (IsName("Base Layer.skill3", this._stateInfo))
        {
            num = 23;
        }
        else if (IsName("Base Layer.skill3_1", this._stateInfo))
        {
            num = 231;
        }
        else if (IsName("Base Layer.skill3_2", this._stateInfo))
        {
            num = 232;
        }
        if (num != this.state)
        {
            this.OnAnimStateChange(num, this.state);
        }
        this.state = num;
    }

    /// <summary>
    /// A looping state never reports an end; normalizedTime reaching 1 means one full pass of a
    /// non-looping clip.
    /// </summary>
    protected void CheckAnimationEnd()
    {
        if (!this.mIsAnimtionEnd)
        {
            AnimatorStateInfo currentAnimatorStateInfo = this.mAnimator.GetCurrentAnimatorStateInfo(0);
            if (!currentAnimatorStateInfo.loop && currentAnimatorStateInfo.normalizedTime >= 1f)
            {
                this.mIsAnimtionEnd = true;
                this.OnAnimEnd(this.state);
            }
        }
    }

    public bool HasAnimationClip(string stateName)
    {
        return this.mAnimClips.ContainsKey(stateName);
    }

    public bool HasParamater(string paramName)
    {
        return this.mAnimatorParams.ContainsKey(paramName);
    }

    /// <summary>
    /// A refused request for 1 still zeroes both blends. Accepted requests for 9990–9992 replace
    /// the caller's speed with Global runAnimSpeed times moveSpeedFactor. Without an animator only
    /// the speed is stored and the state is dropped.
    /// </summary>
    public void SetAnimatorState(int mstate, float speed, AnimatorParamter paramter = AnimatorParamter.Trigger)
    {
        if (!this.mLockAnimator)
        {
            if (!this.CheckChangeState(mstate))
            {
                if (mstate == 1)
                {
                    this.ToReady();
                }
            }
            else
            {
                this.mCurrentSetState = mstate;
                if (null != this.mAnimator)
                {
                    if (mstate == 9990 || mstate == 9992 || mstate == 9991)
                    {
                        speed = Singleton<Global>.Instance.runAnimSpeed * this.moveSpeedFactor;
                    }
                    this.ChangePlaySpeed(speed);
                    this.SetAnimatorState(mstate, paramter);
                }
                else
                {
                    this.ChangePlaySpeed(speed);
                }
            }
        }
    }

    /// <summary>
    /// Built lazily from the cached clip names and kept until OnInit or ResetAnimator clears it; it
    /// is null while there is no animator.
    /// </summary>
    public List<string> clipNameList
    {
        get
        {
            if (this.mAnimClipNames == null && this.mAnimator != null)
            {
                this.mAnimClipNames = new List<string>();
                Dictionary<string, AnimationClip>.KeyCollection.Enumerator enumerator = this.mAnimClips.Keys.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    this.mAnimClipNames.Add(enumerator.Current);
                }
            }
            return this.mAnimClipNames;
        }
    }

    /// <summary>
    /// Takes ownership of the given list and releases any previous one to ListPool. Only the head
    /// entry starts now; CheckState starts each later entry after the previous one is reached. A
    /// null or empty list, a missing animator or a lock leaves the current queue untouched.
    /// </summary>
    public void SetStateQueued(List<AnimationStateQueueInfo> animStateQueuedInfoList)
    {
        if (!this.mLockAnimator)
        {
            if (this.mAnimator != null && animStateQueuedInfoList != null && animStateQueuedInfoList.Count != 0)
            {
                if (this._animStateQueuedInfoList != null)
                {
                    ListPool<AnimationStateQueueInfo>.Release(this._animStateQueuedInfoList);
                }
                this._animStateQueuedInfoList = animStateQueuedInfoList;
                if (0 < animStateQueuedInfoList.Count)
                {
                    this.SetAnimatorState(animStateQueuedInfoList[0]._animStateName, animStateQueuedInfoList[0]._speed, animStateQueuedInfoList[0].paramter);
                }
            }
        }
    }

    /// <summary>
    /// Wraps each code in a pooled AnimationStateQueueInfo with speed 1 and play time -1. It hands
    /// over a fresh copy of the list, so queueList can be cleared on the next call without touching
    /// the queue.
    /// </summary>
    public void SetStateQueued(List<int> animStateNameQueueList)
    {
        this.queueList.Clear();
        int animStateName = 0;
        int count = animStateNameQueueList.Count;
        for (int i = 0; i < count; i++)
        {
            animStateName = animStateNameQueueList[i];
            AnimationStateQueueInfo item = ObjectPool.GetObject<AnimationStateQueueInfo>();
            item._animStateName = animStateName;
            item._playTime = -1f;
            item._speed = 1f;
            this.queueList.Add(item);
        }
        this.SetStateQueued(new List<AnimationStateQueueInfo>(this.queueList));
    }

    /// <summary>
    /// Jumps straight to the "ready" state and clears both trigger parameters, so no pending
    /// request fires afterwards.
    /// </summary>
    public void Reset()
    {
        this.mAnimator.Play("ready");
        this.mAnimator.SetInteger(AnimatorStateControl.Paramter_Trigger, -1);
        if (this.HasParamater(AnimatorStateControl.Paramter_Trigger_Transform))
        {
            this.mAnimator.SetInteger(AnimatorStateControl.Paramter_Trigger_Transform, -1);
        }
    }

    public void ApplyRootMotion(bool value)
    {
        if (this.mAnimator != null)
        {
            this.mAnimator.applyRootMotion = value;
        }
    }

    /// <summary>
    /// Re-enables a locked animator so it is not left disabled, then drops every cache and the
    /// queue; mLockAnimator itself keeps its value.
    /// </summary>
    public void ResetAnimator()
    {
        if (this.mLockAnimator && this.mAnimator != null)
        {
            this.mAnimator.enabled = true;
        }
        this.mAnimClips.Clear();
        this.mAnimatorParams.Clear();
        this.mAnimClipLengthInfos.Clear();
        this.mAnimClipNames = null;
        this.CleanAnimStateQueue();
    }

    /// <summary>
    /// Drops the animator reference after clearing, so Update and the request methods stop reaching
    /// it until OnAnimatorReady runs again.
    /// </summary>
    public void Destroy()
    {
        this.ResetAnimator();
        this.mAnimator = null;
    }
}

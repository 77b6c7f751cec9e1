/*
 * Wraps a Unity Animator so that a unit can play, cross-fade and time named animation states, and
 * forwards animation events to an owner handler. OnAnimatorReady must run first: it stores the
 * Animator, hooks an AnimationListener and fills the clip tables that HasAnimState and
 * GetClipLength read. Until then, Play and CrossFade do nothing. Update must be called each frame.
 * It advances the queued states, tracks when a non-looping state ends, and blends the Animator's
 * "speed" float parameter toward the target set by setMixValue.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimatorControl : IAnimationEventHandler
{
	/// <summary>
	/// Transition time passed to Animator.CrossFade by default and for each queued state.
	/// </summary>
	const float QUEUE_TRANSITION_DRAUTION = 0.1f;

	IAnimationEventHandler mOwnerUnit;
	string mResURL;
	Animator mAnimator;
	/// <summary>
	/// Lengths keyed by clip name, filled in OnAnimatorReady; GetClipLength checks this table
	/// first.
	/// </summary>
	Dictionary<string, float> mAnimClipLengthInfos;
	Dictionary<string, AnimationClip> mAnimClips;
	List<string> mAnimClipNames;
	float mAnimSpeed;
	string mCurrentAnimName;
	/// <summary>
	/// While true, Play, CrossFade and ChangePlaySpeed are ignored and queue and end timing freeze.
	/// </summary>
	bool mLockAnimator;

    protected bool mIsAnimtionEnd;
    protected float mPlayAnimTimeTick;

    /// <summary>
    /// A value of -1 means no blend of the "speed" parameter is in progress.
    /// </summary>
    float _mixValue = -1;
    float _currentMixValue;
    float _mixTime;
    float _mixingTimer;

    public AnimatorControl()
    {
        mCurrentAnimName = ANIM_NAME.ready;
        mAnimClips = new Dictionary<string, AnimationClip>();
        mAnimClipLengthInfos = new Dictionary<string, float>();
        mAnimSpeed = 1.0f;
        queueList = new List<AnimationStateQueueInfo>();
    }

	public Animator animator {
		get { return mAnimator; }
	}

	public string resURL {
		get { return mResURL; }
		set { mResURL = value; }
	}

	public bool lockAnimator {
		get { return mLockAnimator; }

		// Disables the Animator while locked; if no Animator exists yet, OnAnimatorReady applies
		// the lock later.
		set {
            mLockAnimator = value;

		    if (mAnimator != null)
            {
                mAnimator.enabled = !mLockAnimator;
            }
		}
	}

	public void CleanAnimStateQueue ()
	{
		if (_animStateQueuedInfoList != null) {
			_animStateQueuedInfoList.Clear ();
		}

		_animStateQueuedInfoList = null;
	}

	/// <summary>
	/// Clamps to zero or more, so a call with -1 stores 0.
	/// </summary>
	public void ChangePlaySpeed (float spd)
	{
		if (!mLockAnimator) {
			mAnimSpeed = Mathf.Max (0.0f, spd);

			if (mAnimator != null) {
				if(mAnimator.speed != spd)
					mAnimator.speed = mAnimSpeed;
			}
		}
	}

	/// <summary>
	/// Unlike CrossFade, Play is skipped when the name matches the current one. The name is stored
	/// even if no such clip exists, so a repeat call with that missing name is also skipped.
	/// </summary>
	public void Play (string stateName, float speed = 1.0f)
	{
		if (!mLockAnimator && mAnimator != null && mCurrentAnimName != stateName) {
			mCurrentAnimName = stateName;

			if (HasAnimState (stateName)) {
				ChangePlaySpeed (speed);
				OnAnimBegin ();
				mAnimator.Play (stateName);
			} else {
				GLogger.LogError ("anim state not exist: " + stateName + "  url:" + resURL);
			}
		}
	}

	#region CrossFade Method

	/// <summary>
	/// Going back to ready also blends the "speed" parameter to 0 over 0.3 seconds; these overloads
	/// always force a restart.
	/// </summary>
	public void CrossFade (string stateName, float speed=1.0f)
    {
        if (stateName == ANIM_NAME.ready)
        {
            setMixValue(0, 0.3f);
        }

		CrossFade (stateName, QUEUE_TRANSITION_DRAUTION, true,speed);
	}

    public void setMixValue(float value, float mixTime)
    {
        if(animator==null || !animator.gameObject.activeInHierarchy)
            return;

        // The blend always starts from the parameter's present value.
        _currentMixValue = animator.GetFloat("speed");

        if (mixTime <= 0.0f)
        {
            animator.SetFloat("speed", value);
            _currentMixValue = value;
            _mixValue = -1;
        }
        else
        {
            // Update counts _mixingTimer down from _mixTime to 0.
            _mixTime =  _mixingTimer = mixTime;
            _mixValue = value;
        }
    }

	public void CrossFade (string stateName, bool force, float speed = 1.0f)
	{
		CrossFade (stateName, QUEUE_TRANSITION_DRAUTION, force, speed);
	}

	public void CrossFade (string stateName, float transitionDraution,float speed)
	{
		CrossFade (stateName, transitionDraution, true, speed);
	}

	/// <summary>
	/// Resets end tracking so UpdateQueueAnimation starts timing the new state from zero.
	/// </summary>
	public void CrossFade (string stateName, float transitionDraution, bool force,float speed = 1.0f)
	{
		if (!mLockAnimator && null != mAnimator) {
			if (force || mCurrentAnimName != stateName) {
				mCurrentAnimName = stateName;

				if (HasAnimState (stateName)) {
					ChangePlaySpeed (speed);
					OnAnimBegin ();
                    mIsAnimtionEnd = false;
				    mPlayAnimTimeTick = 0;
                    mAnimator.CrossFade (stateName, transitionDraution, 0, 0);
				} else {
					GLogger.LogError ("anim state not exist: " + stateName + "  url:" + resURL);
				}
			}
		}
	}

	public void CrossFadeQueued (List<AnimationStateQueueInfo> animStateQueuedInfoList)
	{
	}

	public void CrossFadeQueued (List<string> animStateNameQueueList)
	{
	}

	#endregion

	/// <summary>
	/// Returns 0 for unknown names.
	/// </summary>
	public float GetClipLength (string _animStateName)
	{
		if (mAnimClipLengthInfos.ContainsKey (_animStateName)) {
			return mAnimClipLengthInfos [_animStateName];
		} else if (HasAnimState (_animStateName)) {
			return mAnimClips [_animStateName].length;
		}

		return 0.0f;
	}

	public bool HasAnimState (string stateName)
	{
		return mAnimClips.ContainsKey (stateName);
	}

	#region IAnimationEventHandler

	public void OnAnimBegin ()
	{
		if (mOwnerUnit != null) {
			mOwnerUnit.OnAnimBegin ();
		}
	}

	public void OnAnimStateChange (int newState, int oldState)
	{
		if (mOwnerUnit != null) {
			mOwnerUnit.OnAnimStateChange (newState, oldState);
		}
	}

	public void OnAnimationKeyEvent (string args)
	{
		if (mOwnerUnit != null) {
			mOwnerUnit.OnAnimationKeyEvent (args);
		}
	}

	public void OnAnimEnd (int animState)
	{
		if (mOwnerUnit != null) {
			mOwnerUnit.OnAnimEnd (animState);
		}
	}

	#endregion

	/// <summary>
	/// Keys the clip tables by clip name, so state names passed to Play and CrossFade are checked
	/// against clip names.
	/// </summary>
	public void OnAnimatorReady (Animator animator, IAnimationEventHandler ownerUnit)
	{
		mAnimator = animator;
		mOwnerUnit = ownerUnit;

		AnimationListener animationListener = animator.gameObject.GetComponent<AnimationListener> ();

		if (null == animationListener) {
			animationListener = animator.gameObject.AddComponent<AnimationListener> ();
		}

		animationListener.SetEventHandler (this);
		ChangePlaySpeed (mAnimSpeed);

        // An override controller built on the current controller is used only to list every
        // original clip.
        AnimatorOverrideController overrideController = new AnimatorOverrideController();
        overrideController.runtimeAnimatorController = mAnimator.runtimeAnimatorController;

        foreach (var pair in overrideController.clips)
        {
            var clip = pair.originalClip;

            var key = clip.name;
            // A later clip with the same name replaces the earlier one.
            if (!mAnimClips.ContainsKey(key))
            {
                mAnimClips.Add(clip.name, clip);
            }
            else
            {
                mAnimClips[clip.name] = clip;
            }
            mAnimClipLengthInfos[clip.name] = clip.length;
        }

        // Reapplies a lock that was set before the Animator existed.
        if(mLockAnimator)
        {
            lockAnimator = mLockAnimator;
        }
    }

	public void Update (float dt)
	{
		UpdateQueueAnimation (dt);

	    // Example: blending from 1 to 0 over 0.3 s, after 0.1 s the timer is 0.2, so the value is
	    // 1 + (0-1)*(1-0.2/0.3) ≈ 0.667. The timer runs on Time.deltaTime, not on dt.
	    if (_mixValue != -1)
	    {
	        _mixingTimer -= Time.deltaTime;
	        if (_mixingTimer <= 0)
	        {
                animator.SetFloat("speed", _mixValue);
                _mixValue = -1;
            }
            else
	        {
                animator.SetFloat("speed", _currentMixValue+(_mixValue-_currentMixValue)*(1.0f-_mixingTimer/_mixTime));
            }
	    }
	}

	private List<AnimationStateQueueInfo> queueList;

	private List<AnimationStateQueueInfo> _animStateQueuedInfoList;

	/// <summary>
	/// Only the head entry counts down. When its time runs out, it goes back to the pool and the
	/// next entry's speed is applied.
	/// </summary>
	private void UpdateQueueAnimation (float dt)
	{
		if (mLockAnimator) {
			dt = 0.0f;
		}

		if (_animStateQueuedInfoList != null && _animStateQueuedInfoList.Count > 0) {
			var animStateInfo = _animStateQueuedInfoList [0];
			animStateInfo._playTime -= dt;

			if (animStateInfo._playTime <= 0.0f) {
				ObjectPool.DisposeObject (_animStateQueuedInfoList [0]);
				_animStateQueuedInfoList.RemoveAt (0);

				if (_animStateQueuedInfoList.Count > 0) {
					animStateInfo = _animStateQueuedInfoList [0];

					ChangePlaySpeed (animStateInfo._speed);
					OnAnimBegin ();
					// Cross-fades to the stored current name, restarting that state from time 0.
					mAnimator.CrossFade (mCurrentAnimName, QUEUE_TRANSITION_DRAUTION, 0, 0);
				}
			}
		}
		else if(mAnimator!=null && !mIsAnimtionEnd)
        {
            // Ticks only when the queue is empty, so queued playback does not count toward end
            // detection.
            mPlayAnimTimeTick += dt;
            var animatorStateInfo = mAnimator.GetCurrentAnimatorStateInfo(0);
            // A looping state never sets the end flag.
            if (!animatorStateInfo.loop && mPlayAnimTimeTick >= animatorStateInfo.length)
            {
                // 处理isAnimtionEnd
                mIsAnimtionEnd = true;
            }
        }

	}

	/// <summary>
	/// Built once, on first access after the Animator is set; later clip changes do not update this
	/// list, and before that it returns null.
	/// </summary>
	public List<string> clipNameList {
		get {
			if (mAnimClipNames == null) {
				if (null != mAnimator) {
					mAnimClipNames = new List<string> ();

					Dictionary<string, AnimationClip>.KeyCollection clipKeys = mAnimClips.Keys;

					using (var enumerator = clipKeys.GetEnumerator ()) {
						while (enumerator.MoveNext ()) {
							mAnimClipNames.Add (enumerator.Current);
						}
					}
				}
			}

			return mAnimClipNames;
		}
	}

	public string currentStateName {
		get { return mCurrentAnimName; }
	}

	public void Dispose ()
	{
        // Re-enables an Animator that the lock had disabled, before the reference is released.
        if (mLockAnimator)
        {
            if(mAnimator != null)
            {
                mAnimator.enabled = true;
            }
        }
		mAnimator = null;
		mAnimClips.Clear ();
		mAnimClipLengthInfos.Clear ();
		CleanAnimStateQueue ();
	}
}

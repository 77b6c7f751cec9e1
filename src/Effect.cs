/*
 * Wraps one pooled visual effect whose model is fetched asynchronously from IzModelCache. Callers
 * set parent, transform values, scale, speed and callbacks, then call Play, and the stored values
 * are applied whenever the model arrives in OnEffectLoadFinish. OnUpdate, driven each frame by its
 * owner, counts an optional delay and a play time in effect time (real time times playSpeed). It
 * starts the particles and animators when the delay runs out, and calls OnEnd when the play time
 * is reached. OnEnd either releases at once or enters FADE_OUT, where emission stops until the
 * fade time elapses. Release hands the model back to the cache and leaves the object in RELEASE,
 * ready for OnInit to reuse it.
 */
using UnityEngine;
public class Effect
{
    /// <summary>
    /// PLAYING covers both the delay countdown and the play countdown. READY and STOP get no
    /// per-frame work in OnUpdate, while FADE_OUT and RELEASE both count as released for
    /// IsReleaseState.
    /// </summary>
    public enum EFFECT_STATE
    {
        READY,
        PLAYING,
        RELEASE,
        STOP,
        FADE_OUT,
    };

    public delegate void ON_END(Effect kEffect);
    public delegate void ON_DELAY_PLAY(Effect kEffect);
    public delegate void ON_LOAD_RES_FINISH(Effect kEffect,bool bSucceed);

    /// <summary>
    /// Shared zero-length burst array that FadeOutRelease installs to silence burst emission during
    /// a fade.
    /// </summary>
    public static ParticleSystem.Burst[] emptyBurst = new ParticleSystem.Burst[0];

    /// <summary>
    /// Full model URL as produced by AssetBundleURL.GetEffect. Play compares against it to decide
    /// whether the loaded model can be reused, and Release sets it to null.
    /// </summary>
    public string url;
    public Transform transform;
    public ParticleSystem[] particles;
    public Animation[] animations;
    public Animator[] animators;
    public MeshRenderer[] meshRenderers;

    protected Transform mParent;
    protected Collider mCollider;

    protected Vector3 mPosition;
    protected Vector3 mForward;
    protected Vector3 mRotation;
    protected Vector3 mRootScale;


    protected float mScale;
    protected float mParticleScale;
    protected float mPlaySpeed;



    /// <summary>
    /// When non-zero, StartPlay writes it to each animator's integer parameter named trigger; zero
    /// leaves that parameter untouched.
    /// </summary>
    protected int mPlayTrigger;
    /// <summary>
    /// Durations in effect seconds. A negative mPlayTime, such as the default -1 from Play, means
    /// the effect never ends by itself.
    /// </summary>
    protected float mPlayTime;
    protected float mDelayTime;
    protected float mFadeOutTime;
    protected bool mFadeOutRemoveParent;
    protected string mLayer;
    protected bool mRemoveParentOnExitScene;
    /// <summary>
    /// The delay counter counts down from mDelayTime, the play counter counts up from zero and
    /// wraps by mPlayTime, and the fade counter counts down from mFadeOutTime.
    /// </summary>
    float mDelayTimeTick;
    float mPlayTimeTick;
    float mFadeOutTimeTick;


    protected EFFECT_STATE mState = EFFECT_STATE.READY;

    /// <summary>
    /// Key of the pending IzModelCache request. uint.MaxValue means no request is outstanding, and
    /// Release checks for it before cancelling.
    /// </summary>
    protected uint mLoadingKey;
    /// <summary>
    /// Component on the loaded model that supplies the component arrays, per-particle base data and
    /// the optional move-scale and billboard helpers; null until a model has loaded.
    /// </summary>
    EffectBehaviour mEffectTimer;
    UIEffectSorting mEffectSorting;

    protected ON_END mPlayEndCallBack;
    protected ON_DELAY_PLAY mDelayPlayEndCallBack;
    protected ON_LOAD_RES_FINISH mLoadedCallBack;

    /// <summary>
    /// Resets the object to a fresh READY state for first use or reuse from EffectManager's cache,
    /// dropping references and callbacks left from a previous run. The layer defaults to Effect.
    /// </summary>
    public virtual void OnInit()
    {
        mState = EFFECT_STATE.READY;
        mScale = mParticleScale = 1.0f;
        mPlaySpeed = 1.0f;
        mPlayTrigger = 0;
        mDelayTime = 0f;
        mFadeOutTime = 0;
        mLoadingKey = uint.MaxValue;
        mEffectTimer = null;
        mParent = null;
        mPosition = Vector3.zero;
        mForward = Vector3.zero;
        mRotation = Vector3.zero;
        mRootScale = Vector3.one;
        mEffectTimer = null;
        mLayer = "Effect";
        particles = null;
        animations = null;
        animators = null;
        meshRenderers = null;
        mCollider = null;
        transform = null;
        mPlayEndCallBack = null;
        mLoadedCallBack = null;
        mDelayPlayEndCallBack = null;
        mRemoveParentOnExitScene = false;
    }

    /// <summary>
    /// Detaches the model only when removeParentOnExitScene was set. It goes through the parent
    /// setter, so a loaded transform is unparented too.
    /// </summary>
    public void OnExitScene()
    {
        if (mRemoveParentOnExitScene)
        {
            parent = null;
        }
    }

    /// <summary>
    /// The value is stored even before the model is loaded, and OnEffectLoadFinish attaches the
    /// model under it later. Null moves a loaded model to the scene root.
    /// </summary>
    public Transform parent
    {
        get { return mParent; }
        set
        {
            mParent = value;
            if (transform != null)
            {
                if (mParent == null)
                {
                    transform.parent = null;
                }
                else
                {
                    GameUtility.AddChild(mParent.gameObject, transform.gameObject, false);
                }
            }
        }
    }

    public bool removeParentOnExitScene
    {
        set { mRemoveParentOnExitScene = value; }
    }

    /// <summary>
    /// Setting it calls SetLayer, which does nothing until a model is loaded. OnEffectLoadFinish
    /// calls SetLayer again, so the stored name is applied then.
    /// </summary>
    public string layer
    {
        get { return mLayer; }
        set
        {
            mLayer = value;
            SetLayer();
        }
    }

    public Collider collider
    {
        get { return mCollider; }
    }

    /// <summary>
    /// Stored and applied as local position, so it is relative to the parent when one is set.
    /// OnEffectLoadFinish replays it on load.
    /// </summary>
    public Vector3 position
    {
        set
        {
            mPosition = value;
            if (transform != null)
            {
                transform.localPosition = mPosition;
            }
        }
    }


    /// <summary>
    /// Before load, the getter derives the direction from the stored Euler rotation; for example,
    /// rotation (0,90,0) gives about (1,0,0). After load it reads the live transform. A stored
    /// non-zero forward overrides rotation when the model loads.
    /// </summary>
    public Vector3 forward
    {
        get
        {
            if (transform != null)
            {
                return transform.forward;
            }
            return Quaternion.Euler(mRotation) * Vector3.forward;
        }
        set
        {
            mForward = value;
            if (transform != null)
            {
                transform.forward = mForward;
            }
        }
    }


    /// <summary>
    /// Changing it does not rescale a loaded model by itself. It takes effect on the next
    /// UpdateEffectScale, which scale, particleScale or a load triggers.
    /// </summary>
    public Vector3 rootScale
    {
        get { return mRootScale; }
        set { mRootScale = value; }
    }

    public Vector3 rotation
    {
        set
        {
            mRotation = value;
            if (transform != null)
            {
                transform.localEulerAngles = mRotation;
            }
        }
    }

    public float fadeOutTime
    {
        set { mFadeOutTime = value; }
    }

    public bool fadeOutRemoveParent
    {
        set { mFadeOutRemoveParent = value; }
    }

    /// <summary>
    /// Dereferences transform, so it is only usable while a model is loaded.
    /// </summary>
    public GameObject gameObject
    {
        get { return transform.gameObject; }
    }


    public EFFECT_STATE state
    {
        get { return mState; }
    }

    /// <summary>
    /// Pushes the new speed to every particle system's simulation speed, every animator and each
    /// legacy Animation's default-clip state. It also scales the delta in OnUpdate, so a playTime
    /// of 3 at speed 2 ends after 1.5 real seconds.
    /// </summary>
    public float playSpeed
    {
        get { return mPlaySpeed; }
        set
        {
            if (value == mPlaySpeed)
                return;
            mPlaySpeed = value;

            if (particles != null)
            {
                for (int i = 0; i < particles.Length; ++i)
                {
                    ParticleSystem.MainModule main = particles[i].main;
                    main.simulationSpeed = mPlaySpeed;
                }
            }

            if (animators != null)
            {
                for (int i = 0; i < animators.Length; ++i)
                {
                    animators[i].speed = mPlaySpeed;
                }
            }

            if (animations != null)
            {
                for (int i = 0; i < animations.Length; ++i)
                {
                    if (animations[i].clip != null)
                    {
                        // Only the state of the default clip is retimed; other clips on the same
                        // Animation keep their speed.
                        AnimationState stata = animations[i][animations[i].clip.name];
                        stata.speed = mPlaySpeed;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Sets both the whole-model scale and the particle scale to the same value. Set particleScale
    /// afterwards to scale particles differently.
    /// </summary>
    public float scale
    {
        get { return mScale; }
        set
        {
            if (value == mScale)
                return;
            mScale = value;
            mParticleScale = value;
            UpdateEffectScale();
        }
    }

    public float particleScale
    {
        get { return mParticleScale; }
        set
        {
            if (value == mParticleScale)
                return;
            mParticleScale = value;
            UpdateEffectScale();
        }
    }


    public int playTrigger
    {
        get { return mPlayTrigger; }
        set { mPlayTrigger = value; }
    }

    /// <summary>
    /// Without an EffectMoveScale helper, the root gets rootScale*scale. Each Local-mode particle
    /// system gets its authored local scale from EffectBehaviour.Awake, multiplied per axis by
    /// rootScale*particleScale. For example, base (1,2,1), rootScale (2,2,2) and particleScale 0.5
    /// give (1,2,1). Starting from the captured base keeps repeated calls from compounding. Other
    /// scaling modes are left alone. With the helper present, only its baseFactor receives scale.
    /// mEffectTimer must be set whenever transform is.
    /// </summary>
    protected void UpdateEffectScale()
    {
        //not use move scale
        if (transform != null&& mEffectTimer.effectMoveScale == null)
        {
            Vector3 kRootScale = mRootScale;
            Vector3 newScale = kRootScale * mScale;
            transform.localScale = newScale;
            if (particles != null)
            {
                newScale = kRootScale * mParticleScale;
                int iParticlesCount = particles.Length;
                Vector3 baseScale;

                for (int k = 0; k < iParticlesCount; k++)
                {
                    if (particles[k] == null)
                        continue;
                    ParticleSystem.MainModule main = particles[k].main;
                    if (main.scalingMode == ParticleSystemScalingMode.Local)
                    {
                        var val = mEffectTimer.GetParticleInfo(particles[k]);
                        baseScale = val.baseScale;
                        baseScale.x *= newScale.x;
                        baseScale.y *= newScale.y;
                        baseScale.z *= newScale.z;
                        particles[k].transform.localScale = baseScale;
                    }
                }
            }
        }
        else if (transform != null && mEffectTimer.effectMoveScale != null)
        {
            mEffectTimer.effectMoveScale.baseFactor = mScale;
        }
    }

    public void SetPlayEndCallBack( ON_END fnEnd)
    {
        mPlayEndCallBack = fnEnd;
    }

    public void SetDelayPlayCallBack(ON_DELAY_PLAY fnEnd)
    {
        mDelayPlayEndCallBack = fnEnd;
    }

    public void SetLoadedCallBack(ON_LOAD_RES_FINISH fnEnd)
    {
        mLoadedCallBack = fnEnd;
    }

    /// <summary>
    /// Replays the already loaded model: StartTimer resets the counters, and with no delay the
    /// particles and animators start immediately. Otherwise OnUpdate starts them when the delay
    /// runs out. With no model loaded, it only stores the times.
    /// </summary>
    public virtual void Play(float playTime=-1f,float delayTime=0f)
    {
        mPlayTime = playTime;
        mDelayTime = delayTime;
        if (transform != null)
        {
            StartTimer();
            if (delayTime == 0)
            {
                StartPlay();
            }
        }
    }

    /// <summary>
    /// Reuses the loaded model only if it came from the same URL. Otherwise the current model and
    /// its UI sorting component go back to the cache and a new load starts. StartTimer runs before
    /// loading, so the delay counts down during the load. The play-time count still waits, because
    /// OnUpdate advances it only once transform is set.
    /// </summary>
    public virtual void Play(string resID, float playTime = -1f, float delayTime = 0f)
    {
        mPlayTime = playTime;
        mDelayTime = delayTime;
        string url = AssetBundleURL.GetEffect(resID);
        if (this.url == url && transform != null)
        {
            StartTimer();
            if (delayTime == 0)
            {
                StartPlay();
            }
        }
        else
        {
            if (transform != null)
            {
                if (mEffectSorting != null)
                {
                    GameObject.Destroy(mEffectSorting);
                    mEffectSorting = null;
                }
                // Must use the old url, before LoadEffect overwrites it.
                IzModelCache.ms_kSig.ReleaseModel(transform, this.url);
                transform = null;
            }
            StartTimer();
            LoadEffect(url);
        }
    }

    /// <summary>
    /// Loads without touching the timer or state. The model is only started on arrival if an
    /// earlier Play already put the effect in PLAYING.
    /// </summary>
    public virtual void LoadEffectByID(string resID)
    {
        string url = AssetBundleURL.GetEffect(resID);
        LoadEffect(url);
    }

    /// <summary>
    /// Records the url first, then asks the cache to drop the callback of any earlier request
    /// before registering the new one and storing its key.
    /// </summary>
    protected virtual void LoadEffect(string url)
    {
        this.url = url;
        // Clears the loading key first, so a Release made from the loaded callback does not try to
        // cancel a finished request. On success the model is set up before the callback runs with
        // true; a null model only reports false.
        IzModelCache.ON_MODEL_LOADED loadFinishedHandler = delegate(GameObject kGO, uint uiSerKey, object kArg2)
        {
            mLoadingKey = uint.MaxValue;
            if (kGO != null)
            {
                OnEffectLoadFinish(kGO);
                if (mLoadedCallBack != null)
                {
                    mLoadedCallBack(this,true);
                }
            }
            else if (mLoadedCallBack != null)
            {
                mLoadedCallBack(this, false);
            }
        };

        IzModelCache.ms_kSig.RemoveCallbackItem(mLoadingKey);
        mLoadingKey = IzModelCache.ms_kSig.GetModel(this.url, loadFinishedHandler, this.url, IzModelCache.PRORITY_OTHER, true);
    }

    /// <summary>
    /// Takes or adds the model's EffectBehaviour and copies its component arrays. It then applies
    /// everything stored while loading: parent, layer, billboard camera, position, forward or
    /// rotation, and scale.
    /// </summary>
    protected virtual void OnEffectLoadFinish(GameObject effectModel)
    {
        transform = effectModel.transform;
        mEffectTimer = effectModel.GetComponent<EffectBehaviour>();
        if (mEffectTimer == null)
        {
            mEffectTimer = effectModel.AddComponent<EffectBehaviour>();
        }
        mCollider = mEffectTimer.effectCollider;
        if (mParent != null)
        {
            GameUtility.AddChild(mParent.gameObject,transform.gameObject, false);
        }
        SetLayer();
        if (mEffectTimer.billboard != null)
        {
            mEffectTimer.billboard.mainCamera = Singleton<GameScene>.Instance.mainCamera;
        }
        animations = mEffectTimer.animations;
        animators = mEffectTimer.animators;
        particles = mEffectTimer.particles;
        meshRenderers = mEffectTimer.meshRederers;

        position = mPosition;
        if (!GameUtility.IsZero(mForward))
        {
            forward = mForward;
        }
        else
        {
            rotation = mRotation;
        }

        if (mEffectTimer.effectMoveScale != null)
        {
            mEffectTimer.effectMoveScale.baseFactor = mScale;
        }
        else
        {
            UpdateEffectScale();
        }

        //now playing, just wait delay effect loaded, so hide effect, otherwise, effect will play a while
        if (mState == EFFECT_STATE.PLAYING)
        {
            // A delay counter at or below zero means there was no delay or it ran out during
            // loading, so play starts now. Otherwise the model stays inactive until OnDelayPlay
            // calls StartPlay, which reactivates it.
            if (mDelayTimeTick <= 0f)
            {
                StartPlay();
            }
            else
            {
                GameUtility.SetActiveSelf(effectModel,false);
            }
        }
    }

    /// <summary>
    /// Applies the layer named by layer to the model through GameUtility.SetLayer. A UI-layer
    /// effect with a parent gets one UIEffectSorting component. It is kept in mEffectSorting so it
    /// is added once and destroyed on release or on a model swap.
    /// </summary>
    protected virtual void SetLayer()
    {
        if (transform != null)
        {
            GameUtility.SetLayer(transform.gameObject, LayerMask.NameToLayer(layer), true, null);

            //parent is canvas
            if (layer == "UI" && mParent != null && mEffectSorting==null)
            {
                mEffectSorting = transform.gameObject.AddComponent<UIEffectSorting>();
            }
        }
    }


    /// <summary>
    /// Requires a loaded transform. It reactivates a model hidden during the delay, turns off root
    /// motion and re-enables animators that Stop disabled. It reapplies playSpeed before each
    /// particle system plays along with its children. Legacy Animation components are not started
    /// here.
    /// </summary>
    void StartPlay()
    {
        if (!transform.gameObject.activeSelf)
        {
            GameUtility.SetActiveSelf(transform.gameObject,true);
        }

        if (animators != null)
        {
            for (int i = 0; i < animators.Length; i++)
            {
                animators[i].applyRootMotion = false;
                if (!animators[i].enabled)
                {
                    animators[i].enabled = true;
                }
                animators[i].speed = mPlaySpeed;
                if (mPlayTrigger != 0)
                {
                    animators[i].SetInteger("trigger", mPlayTrigger);
                }
            }
        }
        if (particles != null)
        {
            for (int i = 0; i < particles.Length; i++)
            {
               ParticleSystem.MainModule main= particles[i].main;
                main.simulationSpeed = mPlaySpeed;
                particles[i].Play(true);
            }
        }
    }

    /// <summary>
    /// Enters PLAYING and resets the counters. The delay counter copies mDelayTime, so callers
    /// store the times before calling it.
    /// </summary>
    protected void StartTimer()
    {
        mState = EFFECT_STATE.PLAYING;
        mDelayTimeTick = mDelayTime;
        mPlayTimeTick = 0f;
    }

    /// <summary>
    /// STOP gets no per-frame work, and because it is not RELEASE the manager keeps the effect in
    /// its active list until Release is called.
    /// </summary>
    protected void StopTimer()
    {
        mState = EFFECT_STATE.STOP;
    }


    /// <summary>
    /// FADE_OUT counts as released here, although OnUpdate still runs for it until the fade ends.
    /// </summary>
    public bool IsReleaseState()
    {
        return mState == EFFECT_STATE.RELEASE || mState == EFFECT_STATE.FADE_OUT;
    }

    /// <summary>
    /// Every counter advances by dt*playSpeed. In PLAYING the delay is counted first and returns
    /// early while it lasts; play-time counting begins in the same frame the delay ends. With a
    /// non-negative mPlayTime the effect ends when that time is reached. For example, with playTime
    /// 2 and dt1 1.0, OnEnd fires on the second frame and the counter drops back to 0.
    /// </summary>
    public void OnUpdate(float dt)
    {
        float dt1 = dt * mPlaySpeed;

        if (mState == EFFECT_STATE.PLAYING)
        {
            // Once the delay counter reaches zero this block is skipped on later frames, so
            // OnDelayPlay fires only once per StartTimer.
            if (mDelayTime > 0 && mDelayTimeTick>0)
            {
                mDelayTimeTick -= dt1;
                if (mDelayTimeTick > 0f)
                {
                    return;
                }
                else
                {
                    OnDelayPlay();
                  
                }
            }

            if (transform != null)
            {
                if (mPlayTimeTick < 0f)
                {
                    return;
                }

                mPlayTimeTick += dt1;
                if (mPlayTimeTick >= mPlayTime && mPlayTime >= 0f)
                {
                    OnEnd();
                    // Subtracting rather than zeroing keeps the overshoot past mPlayTime.
                    mPlayTimeTick -= mPlayTime;
                }
            }
        }
        else if (mState == EFFECT_STATE.FADE_OUT)
        {
            // When the fade runs out, each particle system gets its snapshot rate and bursts back
            // and the mesh renderers are re-enabled before Release. This way the model returns to
            // the cache with the emission that FadeOutRelease switched off restored.
            mFadeOutTimeTick -= dt1;
            if (mFadeOutTimeTick <= 0f)
            {
                if (particles != null)
                {
                    for (int i = 0,length= particles.Length; i < length; ++i)
                    {
                        if (particles[i] == null)
                        {
                            continue;
                        }
                        var val = mEffectTimer.GetParticleInfo(particles[i]);
                        ParticleSystem.EmissionModule emission = particles[i].emission;
                        if (emission.enabled)
                        {
                            emission.rateOverTime = val.rateOverTime;
                            if (val.bursts != null)
                                emission.SetBursts(val.bursts);
                        }

                    }
                }

                if (meshRenderers != null)
                {
                    for (int i = 0; i < meshRenderers.Length; i++)
                    {
                        meshRenderers[i].enabled = true;
                    }
                }
                Release();
            }
        }
    }

    /// <summary>
    /// Halts playback but keeps the model and callbacks; stopping with children also stops child
    /// particle systems. The effect then stays in STOP until Play or Release.
    /// </summary>
    public void Stop()
    {
        if (animations != null)
        {
            for (int i = 0; i < animations.Length; i++)
            {
                if (animations[i] != null)
                {
                    animations[i].Stop();
                }
            }
        }
        if (animators != null)
        {
            for (int i = 0; i < animators.Length; i++)
            {
                if (animators[i] != null)
                {
                    animators[i].enabled = false;
                }
            }
        }
        if (particles != null)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                if (particles[i] != null)
                {
                    particles[i].Stop(true);
                }
            }
        }
        StopTimer();
    }


    /// <summary>
    /// Runs when the delay ends. Without a loaded model it does nothing, and OnEffectLoadFinish
    /// starts playback later without raising the delay-play callback.
    /// </summary>
    public virtual void OnDelayPlay()
    {
        if (transform != null)
        {
            if (mDelayPlayEndCallBack != null)
            {
                mDelayPlayEndCallBack(this);
            }
            StartPlay();
        }
    }

    /// <summary>
    /// A fade time of zero releases at once. Otherwise the model may be detached to the scene root,
    /// and the state moves to FADE_OUT. Each enabled emission gets rate zero and no bursts, and
    /// mesh renderers are hidden. Live particles keep simulating until OnUpdate ends the fade.
    /// </summary>
    public virtual void FadeOutRelease()
    {
        if (mFadeOutTime == 0f)
        {
            Release();
            return;
        }

        if (mFadeOutRemoveParent)
        {
            if (transform != null)
            {
                mParent = null;
                transform.parent = null;
            }
        }

        mState = EFFECT_STATE.FADE_OUT;
        mFadeOutTimeTick = mFadeOutTime;

        if (particles != null)
        {
            for (int i = 0, length = particles.Length; i < length; ++i)
            {
                if (particles[i] == null)
                {
                    continue;
                }
                ParticleSystem.EmissionModule emission = particles[i].emission;
                if (emission.enabled)
                {
                    emission.rateOverTime = 0.0f;
                    emission.SetBursts(emptyBurst);
                }
            }
        }

        if (meshRenderers != null)
        {
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                if (meshRenderers[i] != null)
                {
                    meshRenderers[i].enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// The end callback runs before Release clears it, and any positive fade time fades first
    /// instead of releasing at once.
    /// </summary>
    protected virtual void OnEnd()
    {
        if (mPlayEndCallBack != null)
        {
            mPlayEndCallBack(this);
        }

        if (mFadeOutTime > 0)
        {
            FadeOutRelease();
        }
        else
        {
            Release();
        }
    }

    /// <summary>
    /// Returns at once if already released. It cancels an outstanding load and resets position and
    /// scale to 1, so the model returns to the cache unscaled. It drops the sorting component and
    /// all references, then sets RELEASE, which EffectManager uses to move this object to its
    /// cache.
    /// </summary>
    public virtual void Release()
    {
        if (mState == EFFECT_STATE.RELEASE)
        {
            return;
        }

        if (mLoadingKey != uint.MaxValue)
        {
            IzModelCache.ms_kSig.RemoveCallbackItem(mLoadingKey);
            mLoadingKey = uint.MaxValue;
        }

        if (transform != null)
        {
            transform.position = Vector3.zero;
            mRootScale = Vector3.one;
            mScale = mParticleScale = 1f;
            UpdateEffectScale();
            IzModelCache.ms_kSig.ReleaseModel(transform, url);
        }
        if (mEffectSorting != null)
        {
            GameObject.Destroy(mEffectSorting);
            mEffectSorting = null;
        }

        url = null;
        mParent = null;
        transform = null;
        animations = null;
        animators = null;
        particles = null;
        meshRenderers = null;
        mEffectTimer = null;
        mCollider = null;
        mPlayEndCallBack = null;
        mDelayPlayEndCallBack = null;
        mLoadedCallBack = null;
        mState = EFFECT_STATE.RELEASE;
    }
}

/*
 * Base class for scene units. It keeps the unit's identity (a type, an id and a key built from
 * both) and its state. It also caches position, facing, angle, scale and bounds, which stand in
 * for the model's transform until a model is loaded. LoadElement asks IzModelCache for a model by
 * resource URL, and the callback swaps that model in for any default placeholder, copies the
 * cached pose onto it and tags it with a SceneUnitInfo that points back here. Subclasses hook in
 * through Update and the empty virtual On* methods. Reset must run before a unit is used; Release
 * returns the model to the cache and the unit to UnitManager, after which OnUpdate and LoadElement
 * do nothing.
 */
using UnityEngine;
using System;
using Game;

/// <summary>
/// 场景单位基类
/// </summary>
public class BaseUnit : IUpdate
{
    protected uint mID;
    /// <summary>
    /// Built from mType and mID at the end of Reset through UnitManager.GenerateKey.
    /// </summary>
    protected long mKey;
    protected uint mType;

    protected UNIT_STATE mState;//状态

    /// <summary>
    /// These cached pose values are what the getters return only while no model transform exists;
    /// with a model they read mMainTS instead. A newly loaded model copies them as its starting
    /// pose.
    /// </summary>
    protected Vector3 mPisition;//位置
    protected Vector3 mforward;//朝向
    protected float mAngle;//角度
    protected float mScale;//缩放
    /// <summary>
    /// Box size and horizontal radius, recomputed by CaculateBounds from the collider and the
    /// scale.
    /// </summary>
    protected Vector3 mSize;//包围盒
    protected float mRaidus;//半径

	protected int mCamp = 0; // 0: 凡间, 1: 幻境

    /// <summary>
    /// Handle of the pending IzModelCache request; 0 means no request is pending.
    /// </summary>
    protected uint mLoadKey;

    /// <summary>
    /// Placeholder object, which is despawned to PrefabPoolMgr once the real model arrives; the
    /// transform property prefers it while it exists.
    /// </summary>
    protected GameObject mDefaultGo;
    protected GameObject mMainGo;
    protected Transform mMainTS;

    protected BoxCollider mBoxCollider;
    
    /// <summary>
    /// mloadResUrl is the URL last requested and mcurrentResUrl the one whose model is attached;
    /// the two differ while a load is pending.
    /// </summary>
    protected string mloadResUrl;
    protected string mcurrentResUrl;

    protected SceneUnitInfo mSceneUnitInfo;

    protected p_vmap_object mModelData;
    // 是否马上释放（无渐出消息）
    protected bool mImmediatelyRelease;

    protected string mLayer;
	
    /// <summary>
    /// The type is set only here and Reset does not clear it, so a reused unit keeps its type.
    /// </summary>
    public BaseUnit(uint mtype)
    {
        mType = mtype;
    }

    /// <summary>
    /// Prepares a unit for a new id. The key is generated last because it depends on mID. Size and
    /// radius are given defaults here, and CaculateBounds replaces them later.
    /// </summary>
    public virtual void Reset(uint uid)
    {
        mState = UNIT_STATE.IDLE;
        mforward = Vector3.forward;
        mLayer ="Default";
        mImmediatelyRelease = false;

        mLoadKey = 0;
        mKey = 0;

        mScale = 1.0f;

        mCamp = 0;
        mRaidus = 0;
        mSize.Set(1.0f, 1.0f, 1.0f);
        mRaidus = 0.4f;

        mModelData = null;
        mloadResUrl = string.Empty;
        mcurrentResUrl = string.Empty;
        mSceneUnitInfo = null;

        mID = uid;

        mKey = UnitManager.GenerateKey(mType, mID);
    }

    /// <summary>
    /// The data is stored before CreateDefaultModel runs, so the subclass can already read
    /// modelData when it builds its placeholder.
    /// </summary>
    public virtual void InitDataModel(p_vmap_object mModel)
    {
        mModelData = mModel;
        CreateDefaultModel();
    }

    /// <summary>
    /// 刷新数据模型
    /// </summary>
    /// <param name="mModel"></param>
    protected virtual void OnUpdateDataModel(p_vmap_object oldData, p_vmap_object newData)
    {
    }

    /// <summary>
    /// The data is swapped first and both old and new are then passed to the hook, so the hook sees
    /// modelData already updated.
    /// </summary>
    public virtual void UpdateDataModel(p_vmap_object mModel)
    {
        p_vmap_object oldData = mModelData;
        mModelData = mModel;
        OnUpdateDataModel(oldData, mModel);
    }

    protected virtual void CreateDefaultModel()
    {

    }

    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="deltaTime"></param>
    public void OnUpdate(float dt)
    {
        // Units that are already released are skipped, so the subclass Update never runs on them.
        if(state == UNIT_STATE.RELEASE)
            return;
        
        Update(dt);
    }

    protected virtual void Update(float dt)
    {
      
    }

    /// <summary>
    /// 请求被删除
    /// </summary>
    public virtual void OnDelete()
    {
        Release(true);
    }

    /// <summary>
    /// 请求死亡
    /// </summary>
    public virtual void OnDead()
    {
        // This call is not forced, so a second death request on a unit that is already dead does
        // not fire OnStateChange again.
        ChangeState(UNIT_STATE.DEAD, false, true);
    }

	public p_vmap_object modelData
	{
		get {
			return mModelData;
		}
	}

    public uint id
    {
        get
        {
            return mID;
        }
    }

    public long key
    {
        get
        {
            return mKey;
        }
    }

    public uint type
    {
        get
        {
            return mType;
        }
    }

    public UNIT_STATE state
    {
        get
        {
            return mState;
        }
    }

    /// <summary>
    /// 当使用默认模型时，返回默认模型的transform.
    /// </summary>
    public Transform transform
    {
        // Returns the placeholder while it exists, otherwise the loaded model's transform. That is
        // null until a load has completed.
        get
        {
            if (mDefaultGo != null)
            {
                return mDefaultGo.transform;
            }
            return mMainTS;
        }
    }

    /// <summary>
    /// 当使用默认模型时，返回默认模型的transform NULL.
    /// </summary>
    public Transform GetTransformWithOutDefault()
    {
        // Returns null whenever only the placeholder is present, or nothing at all.
        if (mMainGo != null)
        {
            return mMainTS;
        }
        return null;
    }

    public string loadResUrl
    {
        get
        {
            return mloadResUrl;
        }
    }

    public T GetElementData<T>() where T : p_vmap_object
    {
        // Uses an as cast, so it returns null when the data is not of type T.
        return mModelData as T;
    }

    /// <summary>
    /// 改变状态
    /// </summary>
    /// <param name="_currentState"></param>
    public void ChangeState(UNIT_STATE _currentState, bool force = false, bool playAnim = true)
    {
        // Only a real change fires OnStateChange unless force is set; for example, setting DEAD
        // again with force true runs the hook a second time.
        if ((mState != _currentState) || force)
        {
            mState = _currentState;
            OnStateChange(mState, playAnim);
        }
    }

    protected virtual void OnStateChange(UNIT_STATE _currentState, bool playAnim)
    {

    }
    
    public virtual void LoadElement(string _resURL, bool @async = true)
    {
		IzModelCache.ON_MODEL_LOADED onLoadedCallBack = null;

        // Requesting the URL already asked for, or loading on a released unit, does nothing.
        if ((mloadResUrl != _resURL) && state != UNIT_STATE.RELEASE)
        {
			if (onLoadedCallBack == null)
			{
				onLoadedCallBack = delegate(GameObject kGO, uint loadKey, object kargs) {
                    // A callback that arrives after release is logged and its model is ignored.
                    if (state == UNIT_STATE.RELEASE)
                    {
                        GLogger.LogError(this + "已经被释放，资源依旧回调");
                        return;
                    }
					// The pose is captured before the old model is released, so the new model
					// takes over the same position, rotation and scale. Without a model the cached
					// values are used.
					Vector3 pos,rote,scale2;
					if (mMainTS != null)
					{
						pos = mMainTS.position;
						rote = mMainTS.eulerAngles;
						scale2 = mMainTS.localScale;
					}
					else
					{
						pos = position;
						rote = new Vector3(0, angle, 0);
						scale2 = scale * Vector3.one;
					}
                    // On a failed load the requested URL rolls back to the attached one, so a
                    // later LoadElement with the same URL is not skipped by the check above.
                    if (kGO == null)
                    {
                        mLoadKey = 0;
                        mloadResUrl = mcurrentResUrl;
                        return;
                    }

					// The previous model goes back to the cache before the new one is adopted.
					if (mMainGo != null)
					{
						ReleaseModel();
					}

					mLoadKey = 0;
          
                    // This is the resource argument handed to GetModel, recorded as the attached
                    // URL that ReleaseModel later passes back.
                    mcurrentResUrl = kargs.ToString();
					mMainGo = kGO;
					mMainTS = kGO.transform;
					mMainTS.position = pos;
					mMainTS.eulerAngles = rote;
					mMainTS.localScale = scale2;

					// Bounds come from the first BoxCollider in the model's hierarchy; when there
					// is none, a unit cube times the scale is used.
					mBoxCollider = mMainTS.GetComponentInChildren<BoxCollider>();
                    CaculateBounds();

					if (mDefaultGo != null)
					{
						PrefabPoolMgr.Despawn(mDefaultGo.transform, "");
						mDefaultGo = null;
					}

                    // The SceneUnitInfo links the GameObject back to this unit and to its id, type
                    // and camp. It is added when the prefab lacks one.
                    mSceneUnitInfo = mMainGo.GetComponent<SceneUnitInfo>();
                    if (mSceneUnitInfo == null)
                    {
                        mSceneUnitInfo = mMainGo.AddComponent<SceneUnitInfo>();
                    }
                    mSceneUnitInfo.unit = this;
                    mSceneUnitInfo.id = id;
                    mSceneUnitInfo.type = type;
                    mSceneUnitInfo.camp = camp;
					
					OnLoadedElement();
				};
			}
            // An older pending request is cancelled, so its callback cannot attach a stale model
            // after this one.
            if (mLoadKey != 0)
            {
                IzModelCache.ms_kSig.RemoveCallbackItem(mLoadKey);
                mLoadKey = 0;
            }
            mloadResUrl = _resURL;
			// The returned handle is kept so that a later load or OnRelease can cancel the
			// request.
			mLoadKey = IzModelCache.ms_kSig.GetModel(mloadResUrl, onLoadedCallBack, mloadResUrl, GetLoadPrority(), @async);
        }
    }

    public virtual uint GetLoadPrority()
    {
        return IzModelCache.PRORITY_OTHER;
    }

    protected virtual void OnLoadedElement()
    {
    }

    /// <summary>
    /// 设置位置
    /// </summary>
    public virtual Vector3 position
    {
        // Writes through to the model when one is present and always updates the cache, so the
        // position survives a model swap.
        set
        {
            mPisition = value;
            if(mMainTS)
                mMainTS.position = mPisition;
            OnPositionChange();
        }
        get
        {
            if (mMainTS != null)
            {
                return mMainTS.position;
            }
            return mPisition;
        }
    }

    public Collider collider
    {
        get
        {
            return mBoxCollider;
        }
    }

    /// <summary>
    /// 设置缩放
    /// </summary>
    public virtual float scale
    {
        // Scale feeds the bounds and the radius, so CaculateBounds runs on every change.
        set
        {
            mScale = value;
            if(mMainTS)
                mMainTS.localScale = mScale * Vector3.one;
            
            CaculateBounds();

            OnScaleChange();
        }
        get
        {
            return mScale;
        }
    }

    protected virtual void OnPositionChange()
    {

    }

    protected virtual void OnScaleChange()
    {

    }

    /// <summary>
    /// The radius is half the XZ diagonal of the scaled box. For example, a collider 2 wide and 2
    /// deep at scale 1 gives half-extents of 1 and 1, so the radius is √2 ≈ 1.41. Height plays no
    /// part.
    /// </summary>
    public virtual void CaculateBounds()
    {
        if(mBoxCollider != null)
            mSize = mBoxCollider.size * mScale;
        else
            mSize = Vector3.one * mScale;
        float x = mSize.x * 0.5f;
        float z = mSize.z * 0.5f;
        mRaidus = Mathf.Sqrt(x * x + z * z);
    }

    /// <summary>
    /// 获取对象高度偏移位置
    /// </summary>
    /// <param name="offset">默认中心位置</param>
    /// <returns></returns>
    public Vector3 GetHeightOffset(float offset = 0.5f)
    {
        // Returns a point above the position at a fraction of the box height; size.y 2 with the
        // default 0.5 gives a point 1 unit up.
        return position + size.y * offset * Vector3.up;
    }

    /// <summary>
    /// 获取包围盒
    /// </summary>
    public virtual Vector3 size
    {
        get
        {
            return mSize;
        }
    }


    /// <summary>
    /// 设置朝向
    /// </summary>
    public virtual void SetFaceTarget(Vector3 target, bool smooth, bool isDir = false)
    {
        // The direction is flattened to the XZ plane. When the target equals the position, the
        // vector normalizes to zero.
        if (!smooth)
        {
            Vector3 dir2D = target;
            if (!isDir)
            {
                dir2D = target - position;
            }
            dir2D.y = 0;
            dir2D.Normalize();
            forward = dir2D;
        }
        else
        {
            // Smooth turning has no implementation here; the request is only logged and the facing
            // stays unchanged.
            GLogger.LogError("can not support smooth facetarget.");
        }
    }

    public virtual Quaternion rotation
    {
        set
        {
            // Without a model the rotation is neither applied nor cached, and the getter then
            // reports identity.
            if (mMainTS != null)
            {
                mMainTS.rotation = value;
            }
        }
        get
        {
            if (mMainTS != null)
            {
                return mMainTS.rotation;
            }
            return Quaternion.identity;
        }
    }

    public virtual Vector3 forward
    {
        set
        {
            mforward = value;
            if(mMainTS != null)
                mMainTS.forward = mforward;
        }
        get
        {
            if (mMainTS != null)
            {
                return mMainTS.forward;
            }
            return mforward;
        }
    }

    public virtual float angle
    {
        set
        {
            // With a model, only the yaw is replaced and pitch and roll are kept. Without one, the
            // yaw is turned into the cached forward; for example, 90 degrees gives (1,0,0).
            mAngle = value;
            if (mMainTS != null)
            {
                mMainTS.eulerAngles = new Vector3(mMainTS.eulerAngles.x, mAngle, mMainTS.eulerAngles.z);
            }
            else
            {
                mforward = Quaternion.Euler(0, mAngle, 0) * Vector3.forward;
            }
        }
        get
        {
            if (mMainTS != null)
            {
                return mMainTS.eulerAngles.y;
            }
            return mAngle;
        }
    }

    public bool IsTeamAlliance(BaseUnit target)
    {
        // Only two type 2 units compare alliance values, read from their p_vmap_role data. An
        // alliance of 0 never counts as allied, even with another 0.
        if (type == 2)
        {
            if (target.type == 2)
            {
                uint myAlliance = GetElementData<p_vmap_role>().alliance;
                if (myAlliance != 0)
                {
                    uint targetAlliance = target.GetElementData<p_vmap_role>().alliance;
                    return myAlliance == targetAlliance;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 设置打击阵营
    /// </summary>
    public int camp
    {
        get
        {
            return mCamp;
        }
        set
        {
            // Kept in sync with SceneUnitInfo, so anything that reads camp from the GameObject
            // sees the new value.
            mCamp = value;
            if (mSceneUnitInfo != null)
            {
                mSceneUnitInfo.camp = camp;
            }
        }
    }

    /// <summary>
    /// 半径
    /// </summary>
    public float radius
    {
        get
        {
            return mRaidus;
        }
    }

    public virtual void SetLayer(string layer)
    {
        mLayer = layer;
        if (mMainGo != null)
        {
            // The layer name is stored either way, but it is applied only to a model that is
            // already present.
            GameUtility.SetLayer(mMainGo, LayerMask.NameToLayer(mLayer),true, OnCheckSetLayer);
        }
    }

    protected virtual bool OnCheckSetLayer(Transform transform,int layer )
    {
        // Per-transform check passed to GameUtility.SetLayer. It returns false for the reflection
        // plane, for Effect-layer objects and for names containing /effects/, and true for all
        // others.
        if(transform.name == AssetBundleURL.REFLECT_PLANE)
        {
            return false;
        }
        if(transform.gameObject.layer == LayerMask.NameToLayer("Effect"))
        {
            return false;
        }
        if(transform.name.IndexOf("/effects/")>=0)
        {
            return false;
        }
        return true;
    }
	
	public virtual bool IsDeActiveState()
    {
        return mState == UNIT_STATE.DEAD || mState == UNIT_STATE.RELEASE;
    }

    /// <summary>
    /// 模型释放，延迟释放
    /// </summary>
    protected virtual void ReleaseModel()
    {
        // Local scale is reset to one before the transform goes back to IzModelCache, so the
        // cached instance does not carry this unit's scale. The attached URL is passed along with
        // it.
        if (mMainGo)
        {
            mMainTS.localScale = Vector3.one;
            mSceneUnitInfo = null;

            IzModelCache.ms_kSig.ReleaseModel(mMainTS, mcurrentResUrl);
            mcurrentResUrl = string.Empty;
            mMainGo = null;
            mMainTS = null;
        }
    }

    /// <summary>
    /// 释放
    /// </summary>
    /// <param name="cache">是否缓存</param>
    public void Release(bool cache = true)
    {
        // Once the unit is released, further Release calls are ignored.
        if (mState == UNIT_STATE.RELEASE)
        {
            return;
        }
        OnRelease(cache);
    }

    public bool ImmediatelyRelease
    {
        get
        {
            return mImmediatelyRelease;
        }
        set
        {
            mImmediatelyRelease = value;
        }
    }

    protected virtual void OnRelease(bool cache = true)
    {
        // The pending request is cancelled first, so no model can be attached after the unit is
        // gone.
        if (mLoadKey != 0)
        {
            IzModelCache.ms_kSig.RemoveCallbackItem(mLoadKey);
            mLoadKey = 0;
        }
        ReleaseModel();
        if (mDefaultGo != null)
        {
            PrefabPoolMgr.Despawn(mDefaultGo.transform, "");
            mDefaultGo = null;
        }

        mBoxCollider = null;
        mDefaultGo = null;
        mMainTS = null;

        // The state becomes RELEASE before the unit goes to UnitManager. OnUpdate, LoadElement and
        // Release all check this value.
        mState = UNIT_STATE.RELEASE;
        UnitManager.ms_kSig.ReclaimUnit(this);
    }
}

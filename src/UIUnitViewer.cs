/*
 * Shows a character as a UI preview. The unit is parked far from the scene and its model goes on
 * the UnitViewer layer. A dedicated camera that sees only that layer and Effect frames it,
 * optionally into a RenderTexture. InitDataModel reads the career config, places the unit,
 * requests the model and builds the camera. OnLoadedElement then sets the layer, camera pose and
 * reflection plane, plays the show animation and fires OnLoaded. Combat features are stubbed out
 * or throw. Evolution runs as a countdown in Update, swaps buffs, then loads the evolved model and
 * scales it, either directly or on a matching StartEvolution event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面角色预览对象
/// </summary>
public class UIUnitViewer : CombatUnit, IEvolutionUnit
{
    public static uint VIEW_PLAYER_ID = 0;

    /// <summary>
    /// CENTER puts the camera straight in front at half the model height. FORWARD_45 adds an equal
    /// offset to the model's right and raises the camera to full height. CUSTOM leaves the camera
    /// wherever the caller placed it through ViewCamera.
    /// </summary>
    public enum CAMERA_VIEW_TYPE
    {
        VIEW_FORWARD_CENTER,
        VIEW_FORWARD_45,
        VIEW_FORWARD_CUSTOM
    }

    //角色加载回调.
    public delegate void VIEW_PLAYER_LOADED();

    /// <summary>
    /// Invoked from OnLoadedElement only after a model exists and the camera is posed. A failed
    /// load never calls it, and Reset clears it.
    /// </summary>
    public VIEW_PLAYER_LOADED OnLoaded;

    private UnityEngine.Camera viewCamera;
    /// <summary>
    /// Distance in world units along the model's forward axis, and also along its right axis in the
    /// 45 view. Changing it has no effect until UpdateCameraViewPosition or a reload repositions
    /// the camera.
    /// </summary>
    public float cameraDistPlayer = 2.0f;
    /// <summary>
    /// Fraction of the model height the camera aims at. With size.y = 2 the default 0.5 aims 1 unit
    /// above the unit's position.
    /// </summary>
    public float cameraLookAtOffsetFactor = 0.5f;
    private RenderTexture viewTexture;
    
    private bool _cameraEnabled = true;
    private CAMERA_VIEW_TYPE _cameraViewType = CAMERA_VIEW_TYPE.VIEW_FORWARD_45;

    private Transform _parent;		// 所在预览的窗口;

    public int showAnimation = -1;//显示动作ID，-1为 默认ID1
    public bool openReflection = false;
    protected Transform mReflectionPlane;
    public UIUnitViewer(uint uiType) :
        base(uiType)
	{
	}

    public static UIUnitViewer Create()
    {
        return new UIUnitViewer(50);
    }

    /// <summary>
    /// Restores every viewer setting to its default so a reused instance starts clean. The camera,
    /// texture and reflection plane are not touched here; OnRelease frees them.
    /// </summary>
    public override void Reset(uint uiID)
    {
        base.Reset(uiID);
        mEvolutionTimeTick = 0;
        isChangeEvolutionMat = false;
        OnLoaded = null;
        cameraDistPlayer = 2.0f;
        showAnimation = -1;
        cameraLookAtOffsetFactor = 0.5f;
        _cameraEnabled = true;
        _parent = null;
        openReflection = false;
        mCarrerConfig = null;
        _cameraViewType = CAMERA_VIEW_TYPE.VIEW_FORWARD_45;
    }

    /// <summary>
    /// The model must be a UIViewerDataModel. Any other type leaves viewData null, and the next
    /// line then throws. Only career value 70 switches the animator into transform state, and this
    /// is set before the base initialisation runs.
    /// </summary>
    public override void InitDataModel(Game.p_vmap_object mModel)
    {
        viewData = mModel as UIViewerDataModel;
        if (viewData.carrer == 70)
        {
            animatorControl.isTransformState = true;
        }
        else
        {
            animatorControl.isTransformState = false;
        }
        base.InitDataModel(mModel);
        if (viewData.carrer > 0)
        {
            //设置职业配置.
            mCarrerConfig = SceneConfigMgr.Instance.GetCarrerConfig(viewData.carrer);
        }
        else
        {
            mCarrerConfig = null;
        }
        // Each viewer is offset by its id. For example, id 3 gives (1300, 1000, 1000). With the
        // camera's far clip at 16, one viewer's camera cannot reach a neighbour 100 units away.
        this.position = new Vector3(1000 + mModel.id * 100, 1000, 1000);	// 放在远处;
        LoadElement(viewData.resource.ToString());

        angle = viewData.pos.dir;

        controlBySelf = true;

        // The load is usually asynchronous, so the model transform may not exist yet and
        // positioning here can do nothing. OnLoadedElement poses the camera again once the model
        // is in.
        CreateViewCamera();
    }

    public override void LoadElement(string resID, bool async = true)
    {
        base.LoadElement(resID, async);
    }

    /// <summary>
    /// Unlike InitDataModel, the base update runs first. The unit is not repositioned and no camera
    /// is created; the existing camera is reused.
    /// </summary>
    public override void UpdateDataModel(Game.p_vmap_object dataModel)
    {
        base.UpdateDataModel(dataModel);

        viewData = dataModel as UIViewerDataModel;
        if (viewData.carrer > 0)
        {
            //设置职业配置.
            mCarrerConfig = SceneConfigMgr.Instance.GetCarrerConfig(viewData.carrer);
        }
        else
        {
            mCarrerConfig = null;
        }
        controlBySelf = true;
        if (viewData.carrer == 70)
        {
            animatorControl.isTransformState = true;
        }
        else
        {
            animatorControl.isTransformState = false;
        }
        LoadElement(viewData.resource, true);

        angle = viewData.pos.dir;
    }

    public override bool isMainRole
    {
        get
        {
            return false;
        }
    }

    public override void OnDead()
    {
    }

    public override void CreateWeaponControl()
    {
        //不需要武器控制器
    }


    public override bool CanBeAttack()
    {
        return false;
    }

    //不用提示隐身changge提示
    protected override void OnInvisibleChange()
    {

    }

    public override void CancelSkill(bool cast, bool force)
    {
    }

    public override void UsePassiveSkill(int skillID, ushort matchID = 0)
    {
        throw new Exception("not supoort UsePassiveSkill method");
    }

    /// <summary>
    /// Viewers never cast skills, so any caller that routes a skill here gets an exception.
    /// </summary>
    public override void UseSkill(int skillID, bool internalCall = false, ushort matchID = 0, float storeageCapacityPercent = 1f)
    {
        throw new Exception("not supoort useskill method");
    }

    public override void EndSkill(bool cast)
    {
    }

    public override void StopWalk()
    {
    }

    protected override void CreateHUDText()
    {
    }

    protected override void CreateShadow()
    {
    }

    /// <summary>
    /// 创建倒影平面
    /// </summary>
    protected virtual void CreateReflectionPlane()
    {
        // Runs only when openReflection is set. The plane is spawned from the pool once and
        // afterwards only re-parented to the current model root. OnRelease despawns it.
        if (openReflection)
        {
            if (mReflectionPlane == null)
            {
                mReflectionPlane = PrefabPoolMgr.Spawn(AssetBundleURL.REFLECT_PLANE, mMainTS);
                Shaders.RefreshShader(mReflectionPlane.gameObject);
                mReflectionPlane.name = AssetBundleURL.REFLECT_PLANE;
                MirrorReflection mirror = mReflectionPlane.gameObject.GetComponent<MirrorReflection>();
                if (mirror == null)
                {
                    mirror = mReflectionPlane.gameObject.AddComponent<MirrorReflection>();
                }
                mirror.m_TextureSize = 512;
                mirror.m_ClipPlaneOffset = 0.01f;
                // Each layer becomes one bit, and OR combines them, so the mirror reflects the
                // same two layers the view camera renders.
                mirror.m_ReflectLayers = (1 << LayerMask.NameToLayer("UnitViewer"))
                    | (1 << LayerMask.NameToLayer("Effect"));
            }
            else
            {
                mReflectionPlane.parent = mMainTS;
            }
            mReflectionPlane.localPosition = new Vector3(0, 0, 0);
            mReflectionPlane.localScale = Vector3.one;
            // World rotation, not local, is reset, so the plane stays level whatever way the model
            // faces.
            mReflectionPlane.rotation = Quaternion.identity;
        }
    }

    protected override void OnLoadedElement()
    {
        base.OnLoadedElement();
        // The order matters. The layer is set first so the camera's culling mask sees the model.
        // Camera placement then needs the model transform and size, and the plane attaches under
        // the same transform.
        if (mMainGo != null)
        {
            SetLayer("UnitViewer");
            SetCameraViewPosition();
            CreateReflectionPlane();
            // The show animation plays only when the loaded resource is the configured one. A
            // different resource, such as the evolved model loaded by OnStartEvolution, plays
            // nothing here.
            if (mcurrentResUrl == viewData.resource)
            {
                if (showAnimation != -1)
                {
                    mAnimatorControl.SetAnimatorState(showAnimation, 1f, AnimatorParamter.Trigger);
                }
                else
                {
                    mAnimatorControl.SetAnimatorState(1, 1f, AnimatorParamter.Trigger);
                }
            }
            if (OnLoaded != null)
            {
                OnLoaded();
            }
        }
    }

    public void UpdateCameraViewPosition()
    {
        SetCameraViewPosition();
    }

    /// <summary>
    /// Does nothing without both a camera and a model transform. In the 45 view with position
    /// (1300,1000,1000), forward (0,0,1), right (1,0,0), distance 2 and size.y 2, the camera sits
    /// at (1302,1002,1002) and looks at (1300,1001,1000). The equal forward and right offsets give
    /// a 45 degree angle.
    /// </summary>
    protected void SetCameraViewPosition()
    {

        if (viewCamera != null && mMainTS != null)
        {
            if (_cameraViewType == CAMERA_VIEW_TYPE.VIEW_FORWARD_CENTER)
            {
                // Same example in the centre view: the camera goes to (1300,1001,1002), level with
                // the look-at point (1300,1001,1000), so it looks straight back at the model.
                Vector3 setPos = mMainTS.forward * cameraDistPlayer;
                viewCamera.transform.position = position + setPos + new Vector3(0, size.y / 2.0f, 0);
                Vector3 lookatPos = position + new Vector3(0, size.y * cameraLookAtOffsetFactor, 0);
                viewCamera.transform.LookAt(lookatPos);
            }
            else if (_cameraViewType == CAMERA_VIEW_TYPE.VIEW_FORWARD_45)
            {
                Vector3 setPos = mMainTS.forward * cameraDistPlayer;
                viewCamera.transform.position = position + setPos + mMainTS.right * cameraDistPlayer + new Vector3(0, size.y, 0);
                Vector3 lookatPos = position + new Vector3(0, size.y * cameraLookAtOffsetFactor, 0);
                viewCamera.transform.LookAt(lookatPos);
            }
            else if (_cameraViewType == CAMERA_VIEW_TYPE.VIEW_FORWARD_CUSTOM)
            {
            }
        }
    }

    /// <summary>
    /// The texture is built once. Later calls return the same texture and ignore new sizes. If no
    /// camera exists yet, CreateViewCamera binds this texture when it runs. The aspect follows the
    /// size, so 512 by 256 gives 2.
    /// </summary>
    public Texture GetViewRenderTexture(int iWidth = 512, int iHeight = 512)
    {
        if (viewTexture == null)
        {

            // 16-bit depth buffer, ARGB32 so the cleared background keeps its alpha.
            viewTexture = new RenderTexture(iWidth, iHeight, 16, RenderTextureFormat.ARGB32);

            viewTexture.isPowerOfTwo = true;// 强制纹理为2的n次方，因为平台问题.

            viewTexture.useMipMap = false;
            viewTexture.antiAliasing = 1;
            viewTexture.filterMode = FilterMode.Bilinear;
            viewTexture.autoGenerateMips = false;

            if (viewCamera != null)
            {
                viewCamera.targetTexture = viewTexture;
                viewCamera.aspect = (float)iWidth / (float)iHeight;
            }
        }

        return viewTexture;
    }

    public CAMERA_VIEW_TYPE cameraViewType
    {
        get
        {
            return _cameraViewType;
        }

        set
        {
            // The camera is repositioned only when the type actually changes.
            if (_cameraViewType != value)
            {
                _cameraViewType = value;
                SetCameraViewPosition();
            }
        }
    }

    protected void CreateViewCamera()
    {
        // When cameras are disabled no camera is made, and the following SetCameraViewPosition
        // returns without effect.
        if (_cameraEnabled)
        {
            GameObject viewCameraGO = new GameObject("UIUnitViewer");
            viewCamera = viewCameraGO.AddComponent<UnityEngine.Camera>();
            // Renders only the UnitViewer and Effect layers, which keeps the rest of the scene out
            // of the preview.
            viewCamera.cullingMask = (1 << LayerMask.NameToLayer("UnitViewer"))
                | (1 << LayerMask.NameToLayer("Effect"));
            if(viewTexture != null)
            {
                viewCamera.targetTexture = viewTexture;
                viewCamera.aspect = (float)viewTexture.width / viewTexture.height;
            }
            else
            {
                viewCamera.aspect = 1;
            }            
            viewCamera.clearFlags = CameraClearFlags.Color;
            // Alpha 0 clears the render texture to transparent around the model.
            viewCamera.backgroundColor = new Color(0.3f, 0.3f, 0.3f, 0.0f);
            viewCamera.fieldOfView = 40;
            viewCamera.farClipPlane = 16;

            // The camera outlives scene loads, so it has to be destroyed explicitly, either in
            // OnRelease or by setting cameraEnabled to false.
            GameObject.DontDestroyOnLoad(viewCameraGO);
        }
        SetCameraViewPosition();
    }

    public Transform parent
    {
        get
        {
            return _parent;
        }

        // If the model is not loaded yet, the value is only stored. Otherwise the model is moved
        // under the new parent immediately.
        set
        {
            _parent = value;
            if (mMainGo != null)
            {
                GameUtility.AddChild(_parent.gameObject, mMainGo, true);
            }
        }
    }

    public UnityEngine.Camera ViewCamera
    {
        get
        {
            return viewCamera;
        }
    }

    public bool cameraEnabled
    {
        get
        {
            return _cameraEnabled;
        }

        // Enabling creates a camera only if none exists. Disabling unbinds the render texture
        // before destroying the camera. The texture itself is kept and rebinds when a new camera
        // is created.
        set
        {
            _cameraEnabled = value;
            if (_cameraEnabled)
            {
                if (viewCamera == null)
                {
                    CreateViewCamera();
                }
            }
            else
            {
                if (viewCamera != null)
                {
                    viewCamera.targetTexture = null;
                    GameObject.Destroy(viewCamera.gameObject);
                    viewCamera = null;
                }
            }

        }
    }

    /// <summary>
    /// Only hides or shows the camera object; nothing is destroyed.
    /// </summary>
    public void SetCameraActive(bool active)
    {
        if (viewCamera != null)
        {
            GameUtility.SetActiveSelf(viewCamera.gameObject, active);
        }
    }

    protected override void Update(float dt)
    {
        base.Update(dt);

        // The evolution countdown advances after the base update each frame.
        CheckEvoluation(dt);
    }

    /// <summary>
    /// 角色状态改变的时候
    /// </summary>
    /// <param name="_currentState"></param>
    /// <param name="playAnim"></param>
    protected override void OnStateChange(UNIT_STATE _currentState, bool playAnim = true)
    {
        base.OnStateChange(_currentState, playAnim);

        // Entering idle with animation allowed replays animator state 1, the same default that
        // OnLoadedElement uses.
        if (playAnim && mState == UNIT_STATE.IDLE)// 播放idle动作.
        {
            SetAnimatorState(1);
        }
    }

    #region 武道会突破
    /// <summary>
    /// 准备突变
    /// </summary>
    /// <param name="time"></param>
    public void ReadyEvoluation(float time = 3.0f)
    {
        // A new sequence starts only when no countdown is running. It registers the StartEvolution
        // listener, preloads the evolved model, and applies the ready buff of the current
        // evolution level. It needs mCarrerConfig, which means a career above 0. The listener is
        // removed in OnRelease.
        if (mEvolutionTimeTick <= 0)
        {
            GameDispatcher.AddEventListener<string>("StartEvolution", OnStartEvolution);
            IzModelCache.ms_kSig.PreLoadAsset(AssetBundleURL.GetActor(viewData.evoResource));
            mEvolutionTimeTick = time;
            AddBuff(mCarrerConfig.skills[viewData.evoLv].ready_buff, null);
        }
    }

    /// <summary>
    /// 检测突变倒计时
    /// </summary>
    /// <param name="dt"></param>
    protected void CheckEvoluation(float dt)
    {
        // For example, time 3 with dt 0.5 per frame reaches zero on the sixth frame, and that
        // frame adds the evolution buff.
        if (mEvolutionTimeTick > 0)
        {
            mEvolutionTimeTick -= dt;
            if (mEvolutionTimeTick <= 0)
            {
                AddEvoluationBuff();
            }
        }
    }

    /// <summary>
    /// 增加突变Buff
    /// </summary>
    protected void AddEvoluationBuff()
    {
        // Skipped while the unit is in a deactivated state. Swaps the ready buff for the stand
        // buff and zeroes the tick so a later ReadyEvoluation can start again. If adding the stand
        // buff reports false, evolution is started directly with this viewer's own "type,id".
        // Otherwise it waits for a StartEvolution event carrying that pair.
        if(!IsDeActiveState())
        {
            bool effectPlayed = false;

            RemoveBuff(mCarrerConfig.skills[viewData.evoLv].ready_buff, false);
            effectPlayed = AddBuff(mCarrerConfig.skills[viewData.evoLv].stand_buff, null);
            mEvolutionTimeTick = 0;
            if (!effectPlayed)
            {
                OnStartEvolution(type + "," + id);//触发突变
            }
        }
    }

    /// <summary>
    /// 开始突变
    /// </summary>
    /// <param name="param"></param>
    protected void OnStartEvolution(string param)
    {
        // The event is shared by all listeners, so each viewer acts only when the string parses to
        // exactly two numbers matching its own type and id. For example, "7,3" triggers only the
        // viewer of type 7 with id 3. It then loads the evolved model synchronously and starts
        // scaling to the evolution scale.
        int[] numParams = ConditionUtil.StringToIntArray(param);
        if (numParams != null && numParams.Length == 2)
        {
            UIViewerDataModel data = GetElementData<UIViewerDataModel>();
            if (numParams[0] == type && numParams[1] == id && !string.IsNullOrEmpty(data.evoResource))
            {
                LoadElement(AssetBundleURL.GetActor(viewData.evoResource), false);
                BeginScale(viewData.evoScale);
            }
        }
    }

    public void ChangeEvolutionMaterial()
    {
        // Appends the model's evolution materials to every renderer. For example, a renderer with
        // [A, B] and evolution materials [E] ends with [A, B, E]. One pooled list is cleared and
        // refilled per renderer. The flag is set whenever renderers exist, even if no materials
        // were appended.
        if (mMainGo != null && mSceneUnitInfo != null && mSceneUnitInfo.renderers != null && mSceneUnitInfo.renderers.Count > 0)
        {
            EVOMaterialsInfo materialsInfo = mMainGo.GetComponent<EVOMaterialsInfo>();
            if (materialsInfo != null && materialsInfo.materials != null && materialsInfo.materials.Length > 0)
            {
                for (int i = 0; i < materialsInfo.materials.Length; i++)
                {
                    Shaders.RefreshShader(materialsInfo.materials[i]);
                }
                List<UnityEngine.Material> newMaterials = ListPool<UnityEngine.Material>.Claim();
                for (int i = 0; i < mSceneUnitInfo.renderers.Count; i++)
                {
                    newMaterials.Clear();
                    newMaterials.AddRange(mSceneUnitInfo.renderers[i].materials);
                    newMaterials.AddRange(materialsInfo.materials);
                    mSceneUnitInfo.renderers[i].materials = newMaterials.ToArray();
                }
                ListPool<UnityEngine.Material>.Release(newMaterials);
            }
            isChangeEvolutionMat = true;
        }
    }

    public void BeginFadeInEvolutionMaterial(string propName, float startValue, float endValue, float fadeTime, float duration)
    {
        // Passes the evolution materials, property name, start and end values, fadeTime and
        // duration on to the material update manager. Nothing happens until a model with renderers
        // and evolution materials exists.
        if (mMainGo != null && mSceneUnitInfo != null && mSceneUnitInfo.renderers != null && mSceneUnitInfo.renderers.Count > 0)
        {
            EVOMaterialsInfo materialsInfo = mMainGo.GetComponent<EVOMaterialsInfo>();
            if (materialsInfo != null)
            {
                materialUpdateMgr.BeginUpdateProperty(materialsInfo.materials, propName, startValue, endValue, fadeTime, duration);
            }
        }
    }

    public void RemoveEvolutionMaterial()
    {
        // Undoes ChangeEvolutionMaterial by keeping only materials the evolution info does not
        // own, and null entries are dropped too. For example, [A, B, E] becomes [A, B]. Renderers
        // with a null array are left alone. The flag is cleared only when the evolution info
        // component is found.
        if (mMainGo != null && isChangeEvolutionMat && mSceneUnitInfo != null && mSceneUnitInfo.renderers != null && mSceneUnitInfo.renderers.Count > 0)
        {
            EVOMaterialsInfo materialsInfo = mMainGo.GetComponent<EVOMaterialsInfo>();
            if (materialsInfo != null)
            {
                List<UnityEngine.Material> currentMaterials = ListPool<UnityEngine.Material>.Claim();
                for (int i = 0; i < mSceneUnitInfo.renderers.Count; i++)
                {
                    currentMaterials.Clear();
                    UnityEngine.Material[] mList = mSceneUnitInfo.renderers[i].materials;
                    if (mList != null)
                    {
                        for (int j = 0; j < mList.Length; j++)
                        {
                            if (mList[j] != null && !materialsInfo.HasMaterial(mList[j]))
                            {
                                currentMaterials.Add(mList[j]);
                            }
                        }
                        mSceneUnitInfo.renderers[i].materials = currentMaterials.ToArray();
                    }
                }
                ListPool<UnityEngine.Material>.Release(currentMaterials);
                isChangeEvolutionMat = false;
            }
        }
    }
    #endregion

    protected override void ReleaseModel()
    {
        SetLayer("Actor");//解缓冲时还原Actor层级，解决特效问题
        // Appended materials are stripped before the base release, so the model handed back no
        // longer carries them.
        RemoveEvolutionMaterial();
        base.ReleaseModel();
    }

    protected override void OnRelease(bool bCache = true)
    {
        // Teardown comes after the base release: event listener, then camera, whose target is
        // cleared before destruction, then the pooled reflection plane, then the render texture,
        // which is released before it is destroyed.
        base.OnRelease(bCache);

        GameDispatcher.RemoveEventListener<string>("StartEvolution", OnStartEvolution);

        if (viewCamera != null)
        {
            viewCamera.targetTexture = null;
            GameObject.Destroy(viewCamera.gameObject);
            viewCamera = null;
        }
        if (mReflectionPlane != null)
        {
            PrefabPoolMgr.Despawn(mReflectionPlane, AssetBundleURL.REFLECT_PLANE);
            mReflectionPlane = null;
        }
        if (viewTexture != null)
        {
            viewTexture.Release();
            GameObject.Destroy(viewTexture);
            viewTexture = null;
        }
    }
    #region 外部变量
    protected bool isChangeEvolutionMat = false;
    /// <summary>
    /// Positive while an evolution countdown runs; zero or below means idle.
    /// </summary>
    protected float mEvolutionTimeTick;
    /// <summary>
    /// Null when the career is 0 or less. The evolution methods index it without a check, so they
    /// need a career above 0.
    /// </summary>
    protected ConfigCarrerData mCarrerConfig;
    protected UIViewerDataModel viewData;
    #endregion
}

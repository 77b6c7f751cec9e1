/*
 * Runs the play scene. LoadScene pulls skill effects, the Unity scene and the map prefab through
 * the asset loader, instantiates the map with its pathfinding data, builds the main camera, and
 * then calls the caller's callback. Setting active to true shows the map and applies the shadow
 * and camp camera settings. From then on, OnUpdate drives the unit, buff, skill, effect and camera
 * managers each frame. Joystick and key callbacks steer the main role relative to the camera, with
 * a short delayed stop and a timed sprint slowdown when input ends. Clear tears all of this down
 * when the scene is left.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;
using Game;

public class GameScene : Singleton<GameScene>,IUpdate {
    protected uint mSceneId;
    protected string mCurrentSceneName;
    protected uint mEndTime;
    protected uint mStartTime;
    protected ConfigMapData mSceneData;
    protected GameObject mSceneGo;
    public float defaultCameraViewDist = 8.0f;
    public Vector3 defaultCameraOffset = new Vector3(0,0.5f,0);
    protected bool mIsLoadingScene = false;
    protected AssetLoader mLoadingAssetLoader = null;
    public delegate void OnAssetSceneLoaded();
    protected OnAssetSceneLoaded mAssetSceneLoaded;
    protected CameraControl mCameraControl;
    protected Camera mCamera;
    protected Transform mCameraTS;
    protected Vector3 mDefaultCameraDir;

    protected Role mMainRole;
    protected byte mCarrer;
    protected uint mCamp;

    protected bool mWaitMainRoleLoaded;

    protected bool mActive = false;

    protected bool mJoyStickBegin = false;
    protected bool mFirstKeyDownBegin = false;
    public Vector3 mJoyMoveDir = Vector3.zero;

    protected float mMoveTimeTick = 0;

    protected float delayStopWalkTimeTick;
    /// <summary>
    /// Grace period in seconds between releasing the stick and actually stopping. At 60 fps, 0.2 s
    /// is about 12 frames of OnUpdate countdown.
    /// </summary>
    protected float delayStopWalkTime = 0.2f;
    protected bool delayStopWalk = false;
    public bool initCameraLookAt = false;

    private bool isSpeedUp;
    private float speedUpTime;

    protected bool mIsFirstEnterGame = true;

    /// <summary>
    /// Registers for per-frame updates and game events. The joystick callbacks are assigned with =,
    /// so they replace any handlers already set on UIJoyStick.
    /// </summary>
    public GameScene()
    {
        Singleton<UpdateManager>.Instance.AddUpdate(this);
        GameDispatcher.AddEventListener("ON_MAIN_ROLE_LOADED", OnMainCarLoaded);
        GameDispatcher.AddEventListener<string>("USE_SKILL", OnUseSkill);
        GameDispatcher.AddEventListener<string>("USE_BUFF_SKILL", OnUseBuffSkill);
        GameDispatcher.AddEventListener<string>("USE_BUFF_CAST_SKILL", OnUseBuffCastSkill);
        mCameraControl = global::Singleton<CameraControl>.Instance;
        UIJoyStick.evtStart = OnJoyStickBegin;
        UIJoyStick.evtEnd = OnJoyStickEnd;
        UIJoyStick.doubleStart = OnJoyStickDouble;
    }

    /// <summary>
    /// Needs mSceneGo, which the item callback in LoadScene sets. Without it, this logs an error
    /// and leaves mCamera unset, and OnSceneReady will then fail on mCamera.gameObject.
    /// </summary>
    protected void InitializeCameraSettings()
    {
        if (null == mSceneGo)
        {
            GLogger.LogError("scene gameobject is null!");
            return;
        }
        GameObject cameraGo = null;
        var camera = mSceneGo.GetComponentInChildren<Camera>();
        if(camera != null)
            cameraGo = camera.gameObject;

        if (null == cameraGo)
        {
            GLogger.LogError(mSceneId + " Can not find scene camera, creat default");
            cameraGo = new GameObject();
            mCamera = cameraGo.AddComponent<Camera>();
            mCamera.fieldOfView = 45;
            mCamera.orthographic = false;
            mCamera.aspect = (float)Screen.width / (float)Screen.height;
        }
        else
        {
            mCamera = cameraGo.GetComponent<Camera>();
            mCamera.fieldOfView = 45;
        }

        mCameraTS = mCamera.transform;
        mCamera.tag = "MainCamera";
        mCamera.name = "Main Camera";
        mCamera.depth = 0;
        mCamera.clearFlags = CameraClearFlags.SolidColor;
        mCamera.nearClipPlane = 0.1f;
        mCamera.farClipPlane = 50;
        // Builds a mask of every layer except UI, UnitViewer and Invisible. For example, if UI
        // were layer 5, bit 1<<5 would be cleared and all other bits kept.
        int cullMask = ~((1 << LayerMask.NameToLayer("UI")) | (1 << LayerMask.NameToLayer("UnitViewer")) | (1 << LayerMask.NameToLayer("Invisible")));
        mCamera.cullingMask = cullMask;
        mCamera.renderingPath = RenderingPath.Forward;
        mCamera.depthTextureMode = DepthTextureMode.None;
        mCamera.useOcclusionCulling = false;
        mCamera.hdr = false;

        mCameraControl.SetCamera(mCamera);
        mCameraControl.angle = 55.0f;
        mCameraControl.moveFactor = 4.0f;
        // Captured after setup so that ProcessSceneEffect can restore or mirror the starting view
        // direction on each activation.
        mDefaultCameraDir = mCameraTS.forward;
    }
    /// <summary>
    /// Called from the active setter, so InitializeCameraSettings must have produced mCamera first.
    /// </summary>
    public void OnSceneReady()
    {
        SoundManager.Instance.AttachAudioListener(mCamera.gameObject);
        HUDTextManager.Instance.sceneCamera = mCamera;
        FPSCounter.caculateAvgFPS = true;

        ProcessSceneEffect();
    }
    protected void ProcessSceneEffect()
    {
        if (GameSettings.real_role_realtime_shadow)
        {
            Shader.EnableKeyword("_GLOBAL_REVSHADOW_ON");
            // The shadow renderer below is attached only if ms_kSig is non-null after this branch.
            if (RTShadowManager.ms_kSig == null)
            {
                RTShadowManager rtShadowManager = new RTShadowManager();
                rtShadowManager.Create(512, 512);
            }
        }
        else
        {
            Shader.DisableKeyword("_GLOBAL_REVSHADOW_ON");
            if (RTShadowManager.ms_kSig != null)
            {
                RTShadowManager.ms_kSig.Release();
            }
        }

        if (RTShadowManager.ms_kSig != null)
        {
            RTShadowRenderer rtShadowRenderer = mCamera.GetComponent<RTShadowRenderer>();
            if (rtShadowRenderer == null)
            {
                rtShadowRenderer = mCamera.gameObject.AddComponent<RTShadowRenderer>();
            }
        }

        if (Global.Instance.IsTeamFightMap())
        {
            // Camp 2 gets the default direction mirrored around the vertical axis by negating x
            // and z. For example, forward (0, -0.6, 0.8) becomes (0, -0.6, -0.8). Pitch is kept
            // and the view turns 180 degrees. SetCamera is called again so CameraControl picks up
            // the new orientation.
            if (camp==2)
            {
                Vector3 newForward = new Vector3(-mDefaultCameraDir.x, mDefaultCameraDir.y, -mDefaultCameraDir.z);
                mCamera.transform.forward = newForward;
                mCameraControl.SetCamera(mCamera);
            }
            else
            {
                mCamera.transform.forward = mDefaultCameraDir;
                mCameraControl.SetCamera(mCamera);
            }
        }
    }
    /// <summary>
    /// Compares scene names, not ids, so two ids that share a sceneName count as the same loaded
    /// scene.
    /// </summary>
    public bool IsLoadedScene(uint _sceneID)
    {
        string name = Singleton<SceneDataManager>.Instance.GetSceneData(_sceneID).sceneName;
        return name == mCurrentSceneName && null != mSceneGo;
    }
    public void LoadScene(uint _sceneID , OnAssetSceneLoaded _OnSceneLoaded)
    {
        initCameraLookAt = false;

        // sceneID and mSceneData are updated even when the early return below reuses the existing
        // map.
        sceneID = _sceneID;
        string name = Singleton<SceneDataManager>.Instance.GetSceneData(_sceneID).sceneName;
        mSceneData = Singleton<SceneConfigMgr>.Instance.GetMapConfig(_sceneID);

        // Same map is already instantiated: the callback runs immediately and synchronously, and
        // mAssetSceneLoaded keeps its previous value.
        if (name == mCurrentSceneName && mSceneGo != null)
        {
            _OnSceneLoaded();
            return;
        }
        DestroyScene();
        mCurrentSceneName = name;
        mAssetSceneLoaded = _OnSceneLoaded;

        // Runs when the whole bundle batch finishes. Only on success does it build the camera,
        // notify the caller and end the progress reporting that OnUpdate performs while
        // mIsLoadingScene is set.
        AssetLoaderMgr.OnAssetBundleLoadComplete onAssetBundleLoadComplete = delegate(bool succ, System.Object args, AssetBundleLoadOperation operation)
        {
            if (succ)
            {
                GLogger.Log(Time.realtimeSinceStartup + " 加载地图完成");
                InitializeCameraSettings();

                mAssetSceneLoaded();

                mIsLoadingScene = false;
                mLoadingAssetLoader = null;
            }
        };

        
        // Runs per loaded bundle. The scene prefab bundle becomes mSceneGo; bundles under
        // /effects/ are cached as models. Any other bundle is left as is. The lambda captures the
        // local name, so it keeps matching this request's scene.
        AssetLoaderMgr.OnAssetBundleLoadItemComplete onAssetBundleLoadItemComplete = delegate(bool succ , System.Object args , AssetBundleLoadOperation operation)
        {
            AssetBundleLoadAssetOperationFull assetOp = (operation as AssetBundleLoadAssetOperationFull);
            if (assetOp != null && assetOp.assetBundleName == AssetBundleURL.GetSceneAB(name))
            {
                GameObject go = assetOp.GetAsset<GameObject>();
                mSceneGo = GameObject.Instantiate<GameObject>(go);
                Shaders.RefreshShader(mSceneGo);
                mSceneGo.name = "scene_" + mSceneId;
                // Static batching happens after shader refresh and before the object is marked to
                // survive Unity scene loads.
                StaticBatchingUtility.Combine(mSceneGo);
                UnityEngine.Object.DontDestroyOnLoad(mSceneGo);

                XPathfinder pathfinder = mSceneGo.GetComponent<XPathfinder>();
                // A prefab that already carries an XPathfinder keeps its own data. Otherwise the
                // grid is read from the config bytes keyed "astar_" plus the scene id.
                if (pathfinder == null)
                {
                    pathfinder = mSceneGo.AddComponent<XPathfinder>();
                    var bytes = ConfigManager.Instance.GetBytes("astar_" + sceneID);
                    var byteArr = ObjectPool.GetResetObject<ByteArray>();
                    byteArr.InitBytesArray(bytes);
                    XAstarData data = new XAstarData();
                    data.read(byteArr);
                    pathfinder.ImportAstarData(data);
                    ObjectPool.DisposeObject(byteArr);
                }
            }
            else if (assetOp != null && assetOp.assetBundleName.Contains("/effects/"))
            {
                IzModelCache.ms_kSig.CacheMainAsset(assetOp.assetBundleName, assetOp.GetAsset<GameObject>(), false);
            }
        };

        // Order of the list: skill effect bundles first, then the Unity scene bundle, then the map
        // prefab bundle.
        var loadedAssets = new List<string>();
        PushPreLoadReources(loadedAssets);
        loadedAssets.Add(AssetBundleURL.GetUnitySceneAB(name));
        loadedAssets.Add(AssetBundleURL.GetSceneAB(name));
        mLoadingAssetLoader = SingletonMonoBehaviour<AssetLoaderMgr>.Instance.LoadAssetBundles(loadedAssets, onAssetBundleLoadComplete, onAssetBundleLoadItemComplete, null);
        mLoadingAssetLoader.sceneName = AssetBundleURL.GetUnitySceneAB(name);

        mIsLoadingScene = true;
    }

    /// <summary>
    /// Appends preload effect bundle names for every skill in avatar 0's skill list of the current
    /// role's career, using the current skin. Skills that SkillManager does not know are skipped.
    /// </summary>
    protected void PushPreLoadReources( List<string> sceneURLS )
    {
        //load role  base skill effect
        ConfigRoleSkin skins = Singleton<RoleDataMgr>.Instance.GetCurrentCarrerSkin();
        ConfigCarrerData carrerConfig = Singleton<SceneConfigMgr>.Instance.GetCarrerConfig(Singleton<Global>.Instance.role.carrer);   //  主角职业skill
        int[] skills = carrerConfig.GetSkillListByAvater( 0 );
        if(skills != null)
        {
            foreach (var item in skills)
            {
                Skill skillData = Singleton<SkillManager>.Instance.GetRawSkill(item);
                if (skillData != null)
                    sceneURLS.AddRange(skillData.GetPreLoadEffects(skins));
            }
        }
        // Career 70 also preloads the skill effects of career config 75, with the same skin.
        if (Singleton<Global>.Instance.role.carrer == 70)
        {
            ConfigCarrerData swaptarCarrerConfig = Singleton<SceneConfigMgr>.Instance.GetCarrerConfig(75);
            skills = swaptarCarrerConfig.GetSkillListByAvater(0);
            if (skills != null)
            {
                foreach (var item in skills)
                {
                    Skill skillData = Singleton<SkillManager>.Instance.GetRawSkill(item);
                    if (skillData != null)
                        sceneURLS.AddRange(skillData.GetPreLoadEffects(skins));
                }
            }
        }
    }

    private void DestroyScene()
    {
        if (mSceneGo != null)
        {
            GameUtility.DestroyImmediate(mSceneGo);
            mSceneGo = null;
        }
    }
    void OnLevelSceneLoaded(object sceneAsset)
    {
    }
    public ConfigMapData mapData {
        get { return mSceneData; }
    }
    public uint sceneID
    {
        get{return mSceneId;}
        set{mSceneId = value;}
    }
    
    public uint endTime
    {
        get { return mEndTime; }
        set { mEndTime = value; }
    }

    public uint startTime
    {
        get { return mStartTime; }
        set { mStartTime = value; }
    }
    

    /// <summary>
    /// Setting true shows the map and reruns OnSceneReady on every activation. Setting false only
    /// flips the flag; hiding and teardown happen in Clear.
    /// </summary>
    public bool active
    {
        get
        {
            return mActive;
        }
        set
        {
            mActive = value;
            if (null != mSceneGo && mActive)
            {
                GameUtility.SetActiveSelf(mSceneGo, true);
            }
            if (mActive)
                OnSceneReady();
        }
    }
    public GameObject SceneGo
    {
        get { return mSceneGo; }
    }
    public bool IsGameing()
    {
        return mActive;
    }
    public uint camp
    {
        get { return mCamp; }
        set { mCamp = value; }
    }
    public byte fightCarrer
    {
        get { return mCarrer; }
        set { mCarrer = value; }
    }


    /// <summary>
    /// Clearing the role pins the camera to the role's last position so it does not jump. Assigning
    /// a role re-centres the camera using that role's camera_dist and arms the one-time
    /// loading-screen hide in OnMainCarLoaded.
    /// </summary>
    public Role mainRole
    {
        get { return mMainRole; }
        set
        {
            if (value == null && mMainRole != null)
            {
                mCameraControl.lookAtTarget = mMainRole.position;
            }
            mMainRole = value;
            if (mMainRole != null)
            {
                mWaitMainRoleLoaded = true;
                mCameraControl.lookAtOffset = defaultCameraOffset;
                mCameraControl.InitCameraLookAt(mMainRole.position,false,(float)mMainRole.scoreConfig.camera_dist);
            }
        }
    }

    #region skill test

    public void OnUseSkill(string param)
    {
        // int.Parse throws FormatException on non-numeric text; a missing role is simply ignored.
        int id = int.Parse(param);
        if (null != mainRole)
        {
            mainRole.UseSkill(id, false, 0, 1);
        }
    }

    public void OnUseBuffSkill(string param)
    {
        // Expects exactly three integers. The first two are the GetUnit keys and the third is the
        // skill id. Any other count, or a unit that is not a CombatUnit, does nothing.
        int[] arr = ConditionUtil.StringToIntArray(param);
        if (arr != null && arr.Length == 3)
        {
            CombatUnit unit = UnitManager.ms_kSig.GetUnit((uint)arr[0], (uint)arr[1]) as CombatUnit;
            
            if (unit != null)
            {
                unit.UsePassiveSkill(arr[2]);
            }
        }
    }
    public void OnUseBuffCastSkill(string param)
    {
        int[] arr = ConditionUtil.StringToIntArray(param);
        if (arr != null && arr.Length == 3)
        {
            CombatUnit unit = UnitManager.ms_kSig.GetUnit((uint)arr[0], (uint)arr[1]) as CombatUnit;

            if (unit != null)
            {
                // Same lookup as OnUseBuffSkill, but the skill is cast through UseSkill with the
                // true flag instead of UsePassiveSkill.
                unit.UseSkill(arr[2], true, 0, 1);
            }
        }
    }
    #endregion
    public void OnMainCarLoaded()
    {
        if (null != mMainRole)
        {
            // Switches the look-at from a fixed position to the role's GameObject so the camera
            // follows it. The loading screen is hidden only on the first load after the role was
            // assigned.
            mCameraControl.lookAtTarget = mainRole.transform.gameObject;
            initCameraLookAt = true;
            if (mWaitMainRoleLoaded)
            {
                GameUI.HideGameLoading(1.5f);
                mWaitMainRoleLoaded = false;
            }
        }
    }

    public Camera mainCamera
    {
        get { return mCamera; }
    }

    public Transform mainCameraTS
    {
        get { return mCameraTS; }
    }

    public bool joyStickBegin {
        get { return mJoyStickBegin; }
    }
    public void OnSceneLoaded(GameObject scene)
    {
        mSceneGo = scene;
    }

    public void OnUpdate(float dt)
    {
        // Units and buffs tick even while the scene is inactive; the systems inside the mActive
        // block tick only while it is active.
        if (mIsLoadingScene && null != mLoadingAssetLoader)
        {
            GameUI.SetLoadingProgress(mLoadingAssetLoader.Progress());
        }
        UnitManager.ms_kSig.OnUpdate(dt);
        BuffManager.Instance.Update(dt);
        if (true == mActive)
        {
            GameSettings.DynamicUpdateSettings();
            IzTrajectoryManager.ms_kSig.Update(dt);
            MotionEffectManager.Instance.Update(dt);
            SkillManager.Instance.Update(dt);
            mCameraControl.OnUpdate(dt);
            Singleton<InputManager>.Instance.Update();

            if (mJoyStickBegin)
            {
                OnJoyStickUpdate(SingletonMonoBehaviour<UIJoyStick>.Instance.moveDir.x, SingletonMonoBehaviour<UIJoyStick>.Instance.moveDir.y);
            }
			// Countdown armed by DelayStopWalk. It is dropped if input resumes before it expires,
			// because OnJoyStickBegin, OnKeyJoyStickUpdate or CancelDelayStopWalk clears the flag.
			if(delayStopWalk)
			{
                delayStopWalkTimeTick -= dt;
				if(delayStopWalkTimeTick <= 0 )
				{
				    RealStopWalk();
					delayStopWalk = false;
				}
			}
            // Sprint slowdown scheduled by SpeedDown fires here once its deadline passes; SpeedUp
            // cancels it by clearing readySpeedDown.
            if (readySpeedDown == true && Time.time >= readySpeedDownTime)
            {
                InternalSpeedDown();
            }
        }
    }

    public void OnLateUpdate(float dt)
    {
    }

    protected void OnJoyStickUpdate(float x, float y)
    {
        if (mActive && mMainRole != null && !mMainRole.IsDeActiveState())
        {
            MoveByDirection(x , y, true);
        }
    }

    public void OnKeyJoyStickUpdate(float x, float y)
    {
        // Key input arriving each frame cancels any pending delayed stop, so holding a key never
        // stops the role.
        delayStopWalk = false;
        if (mActive && mMainRole != null && !mMainRole.IsDeActiveState())
        {
            MoveByDirection(x, y, true);
        }
    }

    protected void MoveByDirection(float x, float y, bool isManual = true , bool force = false)
    {
        // Zero input, or a disconnected socket, sends no move at all.
        if ((x == 0 && y == 0) || !NetSocketManager.Instance.socketConnected)
        {
            return;
        }
        
        // Any change of direction gives an angle above zero and bypasses the time throttle. The
        // first comparison is against the zero vector, for which Vector3.Angle yields 0.
        float angle = Mathf.Abs(Vector3.Angle(mJoyMoveDir, new Vector3(x,0.0f, y)));
        
        if (force 
            ||  Time.time - mMoveTimeTick >= MovePathControl.timeGap 
            || angle > 0 || mainRole.movePathControl.IsRunDirChange() )
        {
            mMoveTimeTick = Time.time;
            mJoyMoveDir.Set(x, 0.0f, y);
            // Stick input is turned into world space by the camera rotation, then flattened and
            // normalized. For example, with the camera pitched down, stick (0,1) rotates to a
            // forward vector that dips below the horizon. Zeroing y and normalizing makes it a
            // unit vector along the ground.
            Quaternion cameraQuat = mCameraTS.rotation;
            Vector3 moveDir = cameraQuat * mJoyMoveDir;
            moveDir.y = 0;
            moveDir.Normalize();
            mainRole.MoveTarget(moveDir, isManual, force);
        }
    }

    protected bool readySpeedDown = false;
    protected float readySpeedDownTime = 0;

    /// <summary>
    /// When sprinting is allowed, a sprint request is sent and any pending slowdown is cancelled.
    /// Otherwise the SPEED_UP command is stored on the role.
    /// </summary>
    public void SpeedUp() 
    {
        if (mainRole != null && mainRole.CanSpeedUp())
        {
            SceneController.Instance.RequestSpeedUp(true);
            readySpeedDown = false;
        }
        else
        {
            if(null != mainRole)
                mainRole.command.Set(RoleActionCommand.CommandType.SPEED_UP, 0);
        }
    }


    public void SpeedDown()
    {
        readySpeedDown = true;
        // rush_break is read as seconds of delay. For example, a value of 0.5 at Time.time 10
        // slows down at 10.5 or later. Single.Parse throws if the setting is not numeric.
        readySpeedDownTime = Time.time + Single.Parse(Global.Instance.GetETC("rush_break"), System.Globalization.CultureInfo.InvariantCulture);
    }

    protected void InternalSpeedDown()
    {
        readySpeedDown = false;
        if (Singleton<GameScene>.Instance.mainRole != null && !Singleton<GameScene>.Instance.mainRole.IsDeActiveState())
        {
            var role = Singleton<GameScene>.Instance.mainRole.GetElementData<p_vmap_role>();
            if (role != null)
            {
                // The slowdown request is sent only if the role is currently sped up or a speed-up
                // request is still pending.
                if (role.speedup != 0 || SceneController.Instance.IsRequestSpeedUp())
                {
                    SceneController.Instance.RequestSpeedUp(false);
                }
            }
        }
    }
    private void SpeedUpdate()
    {
        if (isSpeedUp)
        {
            if (Time.time - speedUpTime > 2f)
            {
                    var role = mainRole.GetElementData<p_vmap_role>();

                    if (role.move != SkillDataMgrForEditor.fullSpeed)
                    {
                        role.move = SkillDataMgrForEditor.fullSpeed;
                        role.speedup = 2;
                        mainRole.UpdateDataModel(role);
                        ConfigCarrerData carrerData = Singleton<SceneConfigMgr>.Instance.GetCarrerConfig(role.carrer);
                        ushort zeroSpeedBuff = (ushort)carrerData.skills[Singleton<RoleDataMgr>.Instance.GetLvModel(role.lv)].part_buff;
                        ushort fullSpeedBuff = (ushort)carrerData.skills[Singleton<RoleDataMgr>.Instance.GetLvModel(role.lv)].full_buff;

                        mainRole.RemoveBuff(zeroSpeedBuff);

                        p_buff buffData = new p_buff();
                        buffData.id = fullSpeedBuff;
                        buffData.caster.id = mainRole.id;
                        mainRole.AddBuff(buffData);
                    }
            }

        }
    }
    /// <summary>
    /// The start position is ignored; OnUpdate reads moveDir from UIJoyStick every frame while
    /// mJoyStickBegin is set.
    /// </summary>
    protected void OnJoyStickBegin(float x, float y)
    {
        mJoyStickBegin = true;
        delayStopWalk = false;
    }

    protected void OnJoyStickDouble()
    {
            SpeedUp();
    }

    /// <summary>
    /// Same stop logic as OnJoyStickEnd, for key input, but without a begin-flag guard. A moving
    /// role gets the delayed stop, an attacking role stops its skill walk, and any other role with
    /// a path stops at once.
    /// </summary>
    public void OnKeyJoyStickEnd()
    {
        mFirstKeyDownBegin = false;
        if (mainRole != null)
        {
            if (mainRole.state == UNIT_STATE.MOVE)
            {
                DelayStopWalk(delayStopWalkTime);
            }
            else if (mainRole.state == UNIT_STATE.ATTACK)
            {
                mainRole.StopSkillWalk();
            }
            else if (mainRole.HasPath())
            {
                mainRole.StopWalk();
            }
        }
    }

    protected void OnJoyStickEnd()
    {

        // Guarded so that a second end event without a new begin does nothing.
        if (mJoyStickBegin)
        {
            mJoyStickBegin = false;
            if (mainRole != null)
            {
                if (mainRole.state == UNIT_STATE.MOVE)
                {
                    DelayStopWalk(delayStopWalkTime);
                }
                else if (mainRole.state == UNIT_STATE.ATTACK)
                {
                    mainRole.StopSkillWalk();
                }
                else if (mainRole.HasPath())
                {
                    mainRole.StopWalk();
                }
            }
        }
    }

    /// <summary>
    /// World-space facing from whichever input is active, preferring the stick over keys. Unlike
    /// MoveByDirection, this vector is neither flattened nor normalized; with no input it returns
    /// zero.
    /// </summary>
    public Vector3 GetJoyStickDir() {

        if(mJoyStickBegin)
        {
            Vector3 faceVec = new Vector3(SingletonMonoBehaviour<UIJoyStick>.Instance.moveDir.x, 0, SingletonMonoBehaviour<UIJoyStick>.Instance.moveDir.y);
            return mCameraTS.rotation * faceVec;
        }
        else if(Singleton<InputManager>.Instance.pressKey)
        {
            Vector3 faceVec = new Vector3(Singleton<InputManager>.Instance.mMoveDir.x, 0, Singleton<InputManager>.Instance.mMoveDir.y);
            return mCameraTS.rotation * faceVec;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// First pushes one forced, non-manual move in the last stick direction. It then sets the move
    /// timestamp to -1, so Time.time minus it is at least one second for the next throttle check,
    /// and schedules the sprint slowdown. The real stop follows in OnUpdate after delay seconds.
    /// </summary>
    public void DelayStopWalk(float delay)
    {
        delayStopWalkTimeTick = delay;
        delayStopWalk = true;
        MoveByDirection(mJoyMoveDir.x ,mJoyMoveDir.z , false,true);
        mMoveTimeTick = -1;
        SpeedDown();
    }

	public void CancelDelayStopWalk()
	{
		delayStopWalk = false;
	}

    protected void RealStopWalk()
    {
        if (mainRole != null)
        {
            mainRole.StopWalk();
        }
    }

    public void Clear(bool hideScene = true)
    {	
		// Runs only while active, so a second call does nothing. Managers are released before
		// units are removed, and GC runs last after all caches are dropped.
		if(active)
		{
            if (null != mSceneGo && hideScene)
            {
                GameUtility.SetActiveSelf(mSceneGo, false);
            }
            if (SingletonMonoBehaviour<UIRoot>.Instance != null && SingletonMonoBehaviour<UIRoot>.Instance.uiGamePanel != null)
                SingletonMonoBehaviour<UIRoot>.Instance.uiGamePanel.RemoveScreenColor();
            EffectManager.Instance.OnExitScene();       
            SoundManager.Instance.StopMusic(true);
			SoundManager.Instance.ReleaseSounds();
            IzTrajectoryManager.ms_kSig.Release();
            MotionEffectManager.Instance.Release();
            SkillManager.Instance.ClearSkills();            
            BuffManager.Instance.ClearBuffs();

            UnitManager.ms_kSig.RemoveAll(true);

            TextureCache.Instance.ClearTextures();
			// Set directly rather than through mainRole, so the camera look-at is left unchanged.
			mMainRole = null;
			mActive = false;
            mWaitMainRoleLoaded = false;

            FPSCounter.caculateAvgFPS = false;
            HUDTextManager.Instance.sceneCamera = null;
            SoundManager.Instance.AttachAudioListener(null);
            XPathUtil.ClearGlassInvlid();
            if (null != RTShadowManager.ms_kSig)
            {
                RTShadowManager.ms_kSig.ClearCaster();
            }
            // hideScene false keeps both the map visible and the prefab pool filled.
            if (hideScene)
            {
                PrefabPoolMgr.ClearPrefabPool();
            }
            ApplicationManager.GC();
		}
    }
}

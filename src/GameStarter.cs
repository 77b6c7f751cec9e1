using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;
using Game;
using UnityEngine.UI;
using Object = UnityEngine.Object;
#if UNITY_EDITOR
using UnityEditor;
#endif
public class GameStarter : MonoBehaviour {

    protected AssetLoader mGameAssetLoader;

    protected List<string> mGameAssets;

    private float screenWidth;
    private float screenHeight;

    void Awake()
    {
        GLogger.Log("GameStarter初始化");
        try
        {
            ApplicationManager.root = this.gameObject;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            GameSettings.CheckDevice();

            Application.runInBackground = true;
            Singleton<StatsManager>.Instance.GameBegin();
            DontDestroyOnLoad(this);

            InitSplashUI();

            Initilize();

            InitFnSDK();



            InitBugly();
            

        }
        catch (Exception e)
        {
            GLogger.LogError("GameStarter初始化错误:" + e.Message + "\n" + e.StackTrace);

        }
    }
    protected bool configInited;
    protected bool resourceLoaded;
    protected GameObject splashUI;
    private void InitSplashUI()
    {
        if (!ContextManager.inited)
        {
            splashUI = Instantiate(Resources.Load("SplashUI")) as GameObject;
        }
    }
    void Update()
    {
        if (mGameAssetLoader != null)
        {
            GameUI.SetPreLoadingProgress(mGameAssetLoader.Progress());
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            FNSdk.current.ShowExitDialog();
        }

        if (screenWidth == 0 || screenHeight == 0)
        {
            screenWidth = Screen.width;
            screenHeight = Screen.height;
        }
        else if (screenWidth != Screen.width || screenHeight != Screen.height)
        {
            screenWidth = Screen.width;
            screenHeight = Screen.height;
            GameDispatcher.Dispatch(GameEvent.SCREEN_SIZE_CHANGE);
        }
    }
    void Initilize()
    {
        ObjectPool.Registers();
        //道具特效等对象池
        ControllerFactory.InitControllers();
        GameObject prefabPool = new GameObject("PrefabPool");
        DontDestroyOnLoad(prefabPool);

        PrefabPoolMgr.InitPool(prefabPool);
        prefabPool.AddComponent<PrefabPoolMgr>();

        IzModelCache.Initilize();
        UnitManager.Initilize();
        IzTrajectoryManager.Initilize();

        gameObject.AddComponent<QualityManager>();
        gameObject.AddComponent<CoroutineManager>();
        gameObject.AddComponent<GlobalTimer>();
        gameObject.AddComponent<AssetLoaderMgr>();
        gameObject.AddComponent<Loom>();
        gameObject.AddComponent<SoundManager>();

        if (AssetBundleManager.assetBundleFromType == AssetBundleFromType.Resources)
        {
            AssetBundleURL.InitUrls(".bytes");
        }
        else
        {
            AssetBundleURL.InitUrls("");
        }

        AssetBundleURL.SetCommonResources();

        SingletonMonoBehaviour<AssetLoaderMgr>.Instance.onAssetLoaderManagerInited = OnLoadRootUI;

        ApplicationManager.SetFrameCount(30);
        DOTween.Init();
        GameDispatcher.AddEventListener(GameEvent.GAME_RESUME, OnGameResume);
        GameDispatcher.AddEventListener(GameEvent.SCREEN_SIZE_CHANGE, OnScreenSizeChange);
        
    }
    void InitFnSDK()
    {
        bool testPayMode = FileTools.IsExistFile(Application.persistentDataPath + "/openlog.txt");
        ApplicationManager.isTestPayMode = testPayMode;

        if (ContextManager.versionType == ContextManager.VERSION_STABLE)
        {
            GLogger.EditorMode = false;

            if (!testPayMode)
                GLogger.SetLogEnable(-1);
        }

        gameObject.AddComponent<HttpServerListRequest>();
        gameObject.AddComponent<SDKCallBackManager>();
        gameObject.AddComponent<FNSdkCallbackUnity>();
        FNSdk.current.InitSDK();
        FNSdk.current.SetDebug("false");
		FNSdk.current.SetCallbackUnityObjectName(gameObject.name);//设置unity回调的游戏对象名称
		FNSdk.current.InitSupportFuncCallBackUnity();//注册支持函数
		FNSdk.current.GetModelType();//获取机型
		FNSdk.current.GetNetType();//获取网络制式

    }

    void OnLoadRootUI()
    {       
        SingletonMonoBehaviour<AssetLoaderMgr>.Instance.LoadAssetBundle(AssetBundleURL.UIROOT_PATH, new AssetLoaderMgr.OnAssetBundleLoadComplete(OnRootUILoaded), null);
    }
    /// <summary>
    /// 载入根UI
    /// </summary>
    /// <param name="succ"></param>
    /// <param name="args"></param>
    /// <param name="operation"></param>
    protected void OnRootUILoaded(bool succ, object args, AssetBundleLoadOperation operation)
    {
        AssetBundleLoadAssetOperationFull full = operation as AssetBundleLoadAssetOperationFull;
        GameUI.InitBaseUI(full.GetAsset<GameObject>());
        if (splashUI != null) {        
            GameUtility.Destroy(splashUI);  
            splashUI = null;
        }

        if (ContextManager.language == SystemLanguage.ChineseSimplified.ToString())
            GameUI.ShowPreLoading("正在加载游戏资源{0}%");
        else
            GameUI.ShowPreLoading("Loading...{0}%");
        LoadGameAssets();
    }

    void LoadGameAssets()
    {
        GLogger.Log("开始加载游戏资源");
        mGameAssets = new List<string>();
        mGameAssets.Add(AssetBundleURL.SHADER_PATH);
        mGameAssets.Add(AssetBundleURL.CONFIG_PATH);

        mGameAssets.Add(AssetBundleURL.MAIN_UI_PATH);

        mGameAssets.Add(AssetBundleURL.MAT_SMOOTH_MASK);

        mGameAssets.Add(AssetBundleURL.LOGIN_SCENE_UI);

        if (!ApplicationManager.userFnSDK)
        {
            mGameAssets.Add(AssetBundleURL.SDK_LOGIN_SIMULATE_UI_PATH);
        }

        mGameAssets.Add(AssetBundleURL.ACTOR_SHADOW);
        mGameAssets.Add(AssetBundleURL.REFLECT_PLANE);

        if (GameSettings.use_low_res)
        {
            for (int i = 1; i <= 4; i++)
            {
                string asset_path = AssetBundleURL.GetEffect("s003_0" + i + "_low");

                if(AssetBundleManager.HasAssetBundle(asset_path)){
                    mGameAssets.Add(asset_path);
                }
            }
        }
        else
        {
            for (int i = 1; i <= 4; i++)
            {
                mGameAssets.Add(AssetBundleURL.GetEffect("s003_0" + i));
            }
        }

        mGameAssetLoader = SingletonMonoBehaviour<AssetLoaderMgr>.Instance.LoadAssetBundles(mGameAssets, OnGameAssetsLoadComplete, OnGameAssetLoaded,null);

    }

    void OnGameAssetsLoadComplete(bool succ, object args, AssetBundleLoadOperation operation)
    {
        resourceLoaded = true;
        ShowLogin();
    }
   
    protected void OnGameAssetLoaded(bool succ, object args, AssetBundleLoadOperation operation)
    {
        AssetBundleLoadAssetOperationFull full = operation as AssetBundleLoadAssetOperationFull;

        if (full.assetBundleName == AssetBundleURL.MAIN_UI_PATH)
        {
            BaseController<GameController>.Instance.InitMainUI(full.GetAsset<GameObject>());

            //显示登录背景
            BaseController<LoginController>.Instance.ShowHideLoginBG(true);
        }

        if (full.assetBundleName == AssetBundleURL.LOGIN_SCENE_UI)
        {
            BaseController<LoginController>.Instance.InitLoginScene(full.GetAsset<GameObject>());
        }
        else if (full.assetBundleName == AssetBundleURL.SDK_LOGIN_SIMULATE_UI_PATH)
        {
            BaseController<LoginController>.Instance.InitSDKLoginSimulateUI(full.GetAsset<GameObject>());
        }
        else if (full.assetBundleName == AssetBundleURL.SHADER_PATH)
        {
            Shaders.Init();
        }
        else if (full.assetBundleName == AssetBundleURL.MAT_SMOOTH_MASK)
        {
            Shaders.SetRawMaterial(full.GetAsset<Material>());
        }
        else if (full.assetBundleName == AssetBundleURL.ACTOR_SHADOW || full.assetBundleName == AssetBundleURL.REFLECT_PLANE)
        {
            IzModelCache.ms_kSig.CacheMainAsset(full.assetBundleName, full.GetAsset<GameObject>(), true);
        }
        else if (full.assetBundleName == AssetBundleURL.CONFIG_PATH)
        {
            ConfigManager.Instance.Init();

            Loom.RunAsync(InitConfigsAsync);
            LanguageMgr.loadLanImage = GUILanguageImageMgr.LoadImage;
        }
        else if (full.assetBundleName.IndexOf("assetbundles/effects/") >= 0)
        {
            IzModelCache.ms_kSig.CacheMainAsset(full.assetBundleName, full.GetAsset<GameObject>(), true);
            PrefabPoolMgr.InitPrefabPool(full.assetBundleName, 5, false, null);
        }
    }

    protected void InitConfigsAsync()
    {
        Singleton<SceneConfigMgr>.Instance.InitDatas();
        Singleton<Global>.Instance.InitDatas();
        Singleton<FilterWordUtil>.Instance.LoadDictionary();

        //角色技能配置
        Singleton<SkillManager>.Instance.InitSkillConfigs();
        //buff配置
        Singleton<BuffManager>.Instance.InitBuffConfigs();
        LanguagePack languagePack = new LanguagePack();
        LanguageMgr.LoadLanguage(ConfigManager.Instance.GetText(ContextManager.language, false), languagePack);
        LanguageMgr.current = new LanguageConfigPack(languagePack);

        Singleton<SceneDataManager>.Instance.GetSceneData(4u);
        //配置名称系统
        NameCreator.InitNames();

        Loom.QueueOnMainThread(() =>
        {
            configInited = true;
            ShowLogin();
        });
    }

    protected void ShowLogin()
    {
        if (configInited && resourceLoaded)//资源加载完成后才显示登录界面
        {
            GameUI.HidePreLoading();
            ApplicationManager.GC();

            mGameAssetLoader = null;
            BaseController<LoginController>.Instance.ShowSDKLogin();
        }
    }

    protected void InitBugly()
    {
        BuglyAgent.ConfigDebugMode(false);//程序发布时，关闭模式
        if (ContextManager.curentResVersion != null)
        {
            BuglyAgent.ConfigDefault("Bugly", ContextManager.curentResVersion.ToString(), null, 0);
        }
        else
        {
            BuglyAgent.ConfigDefault("Bugly", "0.0.0.0", null, 0);
        }

        BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");
        BuglyAgent.ConfigAutoReportLogLevel(LogSeverity.LogError);
        BuglyAgent.ConfigAutoQuitApplication(false);

        BuglyAgent.RegisterLogCallback(OnAppLogCallBack);
    }

    private void OnAppLogCallBack(string logString, string stackTrace, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception)
        {
            GLogger.LogError(logString + "\n" + stackTrace);
        }
    }

    private void OnGameResume()
    {
        GLogger.Log("OnGameResume");

        if (RTShadowManager.ms_kSig != null)
            RTShadowManager.ms_kSig.ResetFullFill();
    }

    private void OnScreenSizeChange()
    {
        GLogger.Log("OnScreenSizeChange");
        if (RTShadowManager.ms_kSig != null)
            RTShadowManager.ms_kSig.ResetFullFill();
    }

    void OnApplicationPause(bool pause)
    {
        if (Application.isEditor) return;

        if (pause)
        {
            GLogger.Log("游戏进入后台");
            GameDispatcher.Dispatch(GameEvent.GAME_RUN_BACKROUND);
        }
        else
        {

            GLogger.Log("恢复游戏");
            GameDispatcher.Dispatch(GameEvent.GAME_RESUME);
        }
    }

    public void OnApplicationQuit()
    {

    }
}

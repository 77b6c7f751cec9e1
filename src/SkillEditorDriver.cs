/*
 * Boots the skill editor: Start sets up managers, pools, caches and asset URLs, then hands control
 * to a callback chain. When the loader manager reports ready, the root UI bundle is loaded and
 * shown with a loading screen. LoadGameAssets queues shaders, configs and other bundles,
 * OnGameAssetLoaded sets up each one as it arrives, and OnGameAssetsLoadComplete moves the main
 * panel under the UI root and logs in a test character. Login builds that role from values saved
 * in PlayerPrefs and creates its unit once the scene has loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillEditorDriver : MonoBehaviour 
{

    /// <summary>
    /// Scene id passed to LoadGameScene in Login.
    /// </summary>
    public int defaultScene = 4;

    protected AssetLoader mGameAssetLoader;
    protected List<string> mGameAssets;

    static GameScene.OnAssetSceneLoaded dm;

    void Start()
    {
        GLogger.Log("Game Initlize");

        // Keeps the device awake and the game running when unfocused.
        Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;
        Application.runInBackground = true;
        Singleton<StatsManager>.Instance.GameBegin();

        // Keeps this object and the managers added to it alive across scene loads.
        DontDestroyOnLoad(this);

        // Marks the socket as connected, so code reading this flag sees a connection without a
        // server.
        NetSocketManager.Instance.socketConnected = true;
        Initilize();       
    }

    private void Initilize() 
    {             
        ControllerFactory.InitControllers();

        GameObject poolNode = new GameObject("PrefabPool");
        DontDestroyOnLoad(poolNode);
        // The pool is initialised with its root node before the manager component is added to that
        // node.
        PrefabPoolMgr.InitPool(poolNode);
        poolNode.AddComponent<PrefabPoolMgr>();

        IzModelCache.Initilize();
        UnitManager.Initilize();
        IzTrajectoryManager.Initilize();
        var loom = Loom.Current;

        //注入组件，便于管理
        this.gameObject.AddComponent<CoroutineManager>();
        this.gameObject.AddComponent<GlobalTimer>();     
        this.gameObject.AddComponent<AssetLoaderMgr>();     
        this.gameObject.AddComponent<SoundManager>();

        // The URL suffix depends on where bundles are loaded from.
        if (AssetBundleManager.assetBundleFromType == AssetBundleFromType.Resources)
        {
            AssetBundleURL.InitUrls(".bytes");
        }
        else
        {
            AssetBundleURL.InitUrls("");
        }

        AssetBundleURL.SetCommonResources();


        // Continues the boot in OnLoadRootUI once the asset loader manager has initialised.
        SingletonMonoBehaviour<AssetLoaderMgr>.Instance.onAssetLoaderManagerInited = OnLoadRootUI;

        ApplicationManager.SetFrameCount(50);        
    }

    private void OnLoadRootUI()
    {
        SingletonMonoBehaviour<AssetLoaderMgr>.Instance.LoadAssetBundle(AssetBundleURL.UIROOT_PATH, OnRootUILoaded, null);
    }

    protected void OnRootUILoaded(bool succ, object args,AssetBundleLoadOperation operation)
    {        
        // Treats the root UI bundle as a full load operation; the asset inside is the base UI
        // prefab.
        AssetBundleLoadAssetOperationFull wwwWrapper = operation as AssetBundleLoadAssetOperationFull;        

        GameUI.InitBaseUI(wwwWrapper.GetAsset<GameObject>());
        GameUI.ShowGameLoading("正在初始化游戏{0}%", 0);
        // The skill editor runs in Unity's editor, which holds the editor's Skill.xml and Buff.xml;
        // elsewhere it only says so.
        if (Application.isEditor)
        {
            LoadGameAssets();
            return;
        }
        GameUI.Alert("非技能编辑器模式下",
              "确定", UIAlert.OK, null,
             "确定",
             "取消", null, true);
    }

    private void SetMainUI()
    {
        BaseController<GameController>.Instance.UIRootCanvas = GameUI.uiRoot.GetComponent<Canvas>();
        // GamePanel is a child of this driver. It is renamed, moved under the UI root and made the
        // first sibling so other UI draws over it, then its anchored position is reset to the
        // origin.
        GameObject GamePanel = transform.FindChild("GamePanel").gameObject;
        GameUI.uiEffectLayer = transform.FindChild("GamePanel/UIEffectLayer");
        GamePanel.name = "MainUI";

        Singleton<UIManager>.Instance.SetParentAndMoveUI(GamePanel, UIManager.UI_POSITION_TYPE.CENTER_WITH_SCALE, GameUI.uiRoot.transform);
        GamePanel.transform.SetAsFirstSibling();
        ((RectTransform)GamePanel.transform).anchoredPosition3D = Vector3.zero;

    }

    private void LoadGameAssets()
    {
        GLogger.Log("开始加载游戏资源");

        // OnGameAssetLoaded runs once per bundle in this list, and OnGameAssetsLoadComplete runs
        // once after all of them.
        mGameAssets = new List<string>();

        mGameAssets.Add(AssetBundleURL.SHADER_PATH);
        mGameAssets.Add(AssetBundleURL.CONFIG_PATH);

        mGameAssets.Add(AssetBundleURL.REFLECT_PLANE);

        // No simulated sign-in screen: the editor signs its test role in itself, and that screen goes
        // under the game's UIRoot, which the editor's scene does not have.

        mGameAssets.Add(AssetBundleURL.ACTOR_SHADOW);

        mGameAssetLoader = SingletonMonoBehaviour<AssetLoaderMgr>.Instance.LoadAssetBundles(mGameAssets, OnGameAssetsLoadComplete, OnGameAssetLoaded, null);
    }

    private void OnGameAssetsLoadComplete(bool succ, object args, AssetBundleLoadOperation operation)
    {
        // Clears the loader, then builds the main UI before Login so the panel exists when the
        // scene loads.
        mGameAssetLoader = null;
        GameUI.HideGameLoading(0);
        GLogger.Log("初始化完成");
        SetMainUI();
        Login();
    }

    private void Login()
    {
        // Test account with fixed id 999999. The career is read from the saved SkillEditor_Carrer
        // string, default "10"; byte.Parse throws if the saved value is not a number from 0 to
        // 255.
        Game.p_role role = new Game.p_role();
        role.id = 999999;
        role.carrer = byte.Parse(PlayerPrefs.GetString("SkillEditor_Carrer", "10"));
        Singleton<Global>.Instance.role = role;
        Singleton<Global>.Instance.nickName = "角色";

        GameSettings.InitSettings();
        if (!Singleton<Global>.Instance.initGame)
        {
            Singleton<Global>.Instance.initGame = true;
        }

        // The callback runs after the scene with id defaultScene has loaded; only then is the
        // role's unit created.
        BaseController<SceneController>.Instance.LoadGameScene((() => {
            Singleton<GameScene>.Instance.active = true;
            GameUI.HideGameLoading(0);

            Game.p_vmap_role proleMap = new Game.p_vmap_role();
            proleMap.id = 999999;
            proleMap.lv = 1;
            proleMap.score_lv = 1;
            proleMap.move = SkillDataMgrForEditor.speed;
            proleMap.carrer = byte.Parse(PlayerPrefs.GetString("SkillEditor_Carrer", "10"));
            // This saved level replaces the 1 set above; the skin level is read the same way, as a
            // ushort.
            proleMap.lv = byte.Parse(PlayerPrefs.GetString("SkillEditor_Carrer_Lv", "1"));
            proleMap.skin.lv1 = ushort.Parse(PlayerPrefs.GetString("SkillEditor_Carrer_skin1", "0"));
            proleMap.pos.tx = 2000;
            proleMap.pos.tz = 2000;
            // The role starts at map position 2000, 2000 with full health and ap of 100.
            proleMap.max_ap = proleMap.max_hp = 100;
            proleMap.ap = proleMap.hp = 100;
            List<Game.p_vmap_role> list = new List<Game.p_vmap_role>();
            list.Add(proleMap);
            UnitManager.ms_kSig.CreateUpdateUnits(2u, list);

        }),true,(uint)defaultScene);
    }

    protected void OnGameAssetLoaded(bool succ, object args, AssetBundleLoadOperation operation) {
      
        AssetBundleLoadAssetOperationFull wwwWrapper = operation as AssetBundleLoadAssetOperationFull; 
        
        // Each bundle is set up by name; a name that matches none of these is ignored.
        if (wwwWrapper.assetBundleName == AssetBundleURL.MAIN_UI_PATH)
        {
            BaseController<GameController>.Instance.InitMainUI(wwwWrapper.GetAsset<GameObject>());
            BaseController<LoginController>.Instance.ShowHideLoginBG(true);
        }
        else if (wwwWrapper.assetBundleName == AssetBundleURL.SDK_LOGIN_SIMULATE_UI_PATH)
        {
            BaseController<LoginController>.Instance.InitSDKLoginSimulateUI(wwwWrapper.GetAsset<GameObject>());
        }
        else if (wwwWrapper.assetBundleName == AssetBundleURL.SHADER_PATH)
        {
            Shaders.Init();
        }
        else if (wwwWrapper.assetBundleName == AssetBundleURL.ACTOR_SHADOW || wwwWrapper.assetBundleName == AssetBundleURL.REFLECT_PLANE)
        {
            IzModelCache.ms_kSig.CacheMainAsset(wwwWrapper.assetBundleName, wwwWrapper.GetAsset<GameObject>(), true);
        }
        else if (wwwWrapper.assetBundleName == AssetBundleURL.CONFIG_PATH)
        {
            // The config manager goes first; then the scene, global, word filter and editor skill
            // and buff managers build their data, and the editor's skill data is what the skill
            // buttons cast.
            ConfigManager.Instance.Init();
            Singleton<SceneConfigMgr>.Instance.InitDatas();
            Singleton<Global>.Instance.InitDatas();
            Singleton<FilterWordUtil>.Instance.LoadDictionary();
            Singleton<SkillDataMgrForEditor>.Instance.InitSkillConfigs();
            Singleton<BuffDataMgrForEditor>.Instance.InitBuffConfigs();
        }
    }
}

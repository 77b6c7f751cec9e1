/*
 * Keeps per-name pools of instantiated prefab copies so objects are reused instead of recreated.
 * PrefabPoolMgr maps a pool name to a PrefabPool. Spawn looks the pool up by name and either takes
 * an idle copy or clones the source. Despawn finds the pool again from the object's name,
 * reparents the object under the pool root and moves it to the idle set. Each frame the manager's
 * Update lets every pool destroy one surplus idle copy and deactivate one queued copy, which
 * spreads the cost over frames. InitPool must run before any pool is created, because pool
 * creation reads the actor and effect limits it sets.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Holds one prefab source with its live (spawned) and idle (despawned) copies. A copy moves
/// between the two dictionaries, whose byte values are only placeholders.
/// </summary>
public class PrefabPool
{
    /// <summary>
    /// RELEASEED is set by Release and ReleaseUpdate; the manager's Spawn turns a RELEASEING pool
    /// back to NORMAL when it is used again.
    /// </summary>
    public enum PREFABPOOL_STATE : int
    {
        NORMAL = 0,
        RELEASEING,
        RELEASEED,
    }
    // 显示列表
    public Dictionary<Transform,byte> spawnedList_finder = new Dictionary<Transform, byte>();
    // 废弃列表
    public Dictionary<Transform, byte> despawnedList_finder = new Dictionary<Transform, byte>();
    // 等待失效列表
    protected List<Transform> waitDeactiveList = new List<Transform>();


    // 池名
    public string name;
    // 资源
    public Transform source;
    // 池上限
    public uint maxPrefabCount = 10;
    // 是否自动释放
    public bool autoRelease = true;
    // 废弃时主动失效
    public bool activeDeActive = true;
    /// <summary>
    /// Despawned copies are moved here at once so they leave view in the same frame, while their
    /// deactivation waits for OnUpdate.
    /// </summary>
    public static Vector3 HIDE_POS = new Vector3(-5000, -5000, -5000);

    public PREFABPOOL_STATE state = PREFABPOOL_STATE.NORMAL;
    /// <summary>
    /// Set to Time.time when the pool is created and on every Spwan.
    /// </summary>
    public float lastUseTime = 0;

    /// <summary>
    /// Counts live plus idle copies, e.g. 4 live and 9 idle give 13, which OnUpdate compares
    /// against maxPrefabCount.
    /// </summary>
    public int totalCount
    {
        get
        {
            int count = 0;
            count += spawnedList_finder.Count;
            count += despawnedList_finder.Count;
            return count;
        }
    }

    public int despawnedCount
    {
        get
        {
            return despawnedList_finder.Count;
        }
    }

    public int spawnedCount
    {
        get
        {
            return spawnedList_finder.Count;
        }
    }

    //获取
    public Transform Spwan()
    {
        // Reuses whichever idle copy the enumerator yields first.
        lastUseTime = Time.time;
        Transform sp = null;
        if (despawnedList_finder.Count > 0)
        {
            var enumerator = despawnedList_finder.GetEnumerator();
            while(enumerator.MoveNext())
            {
                sp = enumerator.Current.Key;
                break;
            }

            despawnedList_finder.Remove(sp);

            // A copy that is despawned and respawned before OnUpdate reaches it must leave the
            // queue, or it would be switched off while live.
            if (waitDeactiveList.Contains(sp))
            {
                waitDeactiveList.Remove(sp);
            }
        }
        else
        {
            // With no idle copy and no source, nothing can be cloned, so the call logs and returns
            // null.
            if (source == null)
            {
                GLogger.LogError(string.Format("{0} PrefabPool source is null", name));
                return null;
            }
            sp = Transform.Instantiate(source) as Transform;
            // The clone is kept across scene loads and renamed to the pool name, which is how the
            // manager's Despawn finds this pool again from transform.name.
            Shaders.RefreshShader(sp.gameObject);
            Object.DontDestroyOnLoad(sp);
            sp.name = name;
        }
        if (sp != null)
        {
            // Inactive copies, whether deactivated on despawn or cloned from the inactive source,
            // are activated here.
            if (!sp.gameObject.activeSelf)
            {
                sp.gameObject.SetActive(true);
            }
            spawnedList_finder.Add(sp, 1);
        }
        return sp;
    }

    //废弃
    public bool Despwan(Transform spwanGo)
    {
        // Only a copy that is currently live in this pool is accepted; anything else, including
        // one already idle, is logged and gets false.
        if (spwanGo == null)
        {
            return false;
        }

        if (spawnedList_finder.ContainsKey(spwanGo))
        {
            spwanGo.position = HIDE_POS;

            // When activeDeActive is false the copy stays active, parked at HIDE_POS.
            if (activeDeActive)
            {
                waitDeactiveList.Add(spwanGo);
            }

            spawnedList_finder.Remove(spwanGo);
            despawnedList_finder.Add(spwanGo, 1);
            return true;
        }
        GLogger.LogError(string.Format("{0} is not in {1} PrefabPool", spwanGo.name, name));
        return false;
    }

    /// <summary>
    /// Only the live set is checked, so an idle copy gives false and the manager's Despawn rejects
    /// a second despawn of the same object. A missing source is logged but does not change the
    /// result.
    /// </summary>
    public bool Contains(Transform transform)
    {
        if (this.source == null)
        {
            GLogger.LogError(string.Format("{0} PrefabPool.source is null", name));
        }
        bool contain1 = spawnedList_finder.ContainsKey(transform);
        if (contain1) return true;
        return false;
    }
    //回收部分Unused对象
    public void OnUpdate(float dt)
    {
        // Destroys at most one idle copy per call while the pool is over its limit. With a limit
        // of 10, 4 live and 9 idle copies, one is shed per frame, 13, 12, 11, until the total is
        // 10 or no idle copy remains.
        if (despawnedCount > 0 && totalCount > maxPrefabCount)
        {
            var enumerator = despawnedList_finder.GetEnumerator();
            Transform s = null;
            while(enumerator.MoveNext())
            {
                s = enumerator.Current.Key;
                despawnedList_finder.Remove(s);
                break;
            }
            if (s != null)
            {
                DestroyObject(s.gameObject);
                if (waitDeactiveList.Contains(s))
                {
                    waitDeactiveList.Remove(s);
                }
            }
        }
        // Only the oldest queued copy is deactivated per call, one per frame.
        if (waitDeactiveList.Count > 0)
        {
            GameUtility.SetActiveSelf(waitDeactiveList[0].gameObject, false);
            waitDeactiveList.RemoveAt(0);
        }
    }

    //逐步释放资源 -true 继续释放 -false 释放完成
    public bool ReleaseUpdate()
    {
        {
            // Destroys one copy per call, idle copies first and then live ones, and returns true.
            // The method returns right after each removal, so the enumerator is not advanced
            // again.
            var enumerator = despawnedList_finder.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var pair = enumerator.Current;
                Transform s = pair.Key;
                despawnedList_finder.Remove(s);
                if (s != null)
                {
                    DestroyObject(s.gameObject);
                }
                return true;
            }
        }
        {
            var enumerator = spawnedList_finder.GetEnumerator();
            while (enumerator.MoveNext())
            {
                Transform s = enumerator.Current.Key;
                spawnedList_finder.Remove(s);
                if (s != null)
                {
                    DestroyObject(s.gameObject);
                }
                return true;
            }
        }
        // Runs only once both sets are empty: the source is destroyed with asset destruction
        // allowed, the pool is marked released and false tells the caller to stop.
        Object.DestroyImmediate(source.gameObject, true);
        source = null;
        state = PREFABPOOL_STATE.RELEASEED;
        return false;
    }

    /// <summary>
    /// Object.Destroy takes effect at the end of the frame, not immediately.
    /// </summary>
    protected void DestroyObject(GameObject gameObject)
    {
        Object.Destroy(gameObject);
    }
    /// <summary>
    /// Releases everything in one call. Both dictionaries are cleared only after their loops,
    /// because neither may change while it is being enumerated.
    /// </summary>
    public void Release()
    {
        Object.DestroyImmediate(source.gameObject, true);
        source = null;
        {
            var enumerator = despawnedList_finder.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var pair = enumerator.Current;
                Transform s = pair.Key;
                if (s != null)
                {
                    DestroyObject(s.gameObject);
                }
            }
        }
        {
            var enumerator = spawnedList_finder.GetEnumerator();
            while (enumerator.MoveNext())
            {
                Transform s = enumerator.Current.Key;
                if (s != null)
                {
                    DestroyObject(s.gameObject);
                }
            }
        }
        despawnedList_finder.Clear();
        spawnedList_finder.Clear();
        state = PREFABPOOL_STATE.RELEASEED;
    }
}

/// <summary>
/// Static registry of pools. The instance is only needed to run coroutines and the per-frame
/// Update.
/// </summary>
public class PrefabPoolMgr : MonoBehaviour
{
    public static string ACTOR_NAME = "/actor/";
    public static string EFFECT_NAME = "/effects/";
    public static string COLLIDE_NAME = "BoxCollider";

    private static PrefabPoolMgr instance;
    private static GameObject poolRoot;
    /// <summary>
    /// Pools keyed by pool name, which is also the name given to every spawned copy.
    /// </summary>
    static Dictionary<string, PrefabPool> poolList = new Dictionary<string, PrefabPool>();
    /// <summary>
    /// Assets loaded through Resources, keyed by their load path.
    /// </summary>
    static Dictionary<string, GameObject> resources = new Dictionary<string, GameObject>();
    static STATE state = STATE.NORMAL;
    static float gcTick = 0f;
    static float GC_ONCE_TIME = 300f;       // 5分钟gc一次
    void Awake()
    {
        instance = this;
    }

    //初始化，外部调用
    public static void InitPool(GameObject _poolRoot)
    {
        // The limits have to be present before any pool whose name contains these substrings is
        // created, because GetPrefabPoolMaxCount indexes the dictionary directly.
        poolRoot = _poolRoot;
        mPrefabPoolLimtCount[ACTOR_NAME] = 50;
        mPrefabPoolLimtCount[EFFECT_NAME] = 50;
    }

    public static void InitBoxColliderPool()
    {
        // Builds a template that carries a BoxCollider and a kinematic, gravity-free Rigidbody
        // with continuous collision detection, then pools it under COLLIDE_NAME.
        GameObject go = new GameObject();
        go.name = COLLIDE_NAME;
        BoxCollider cc = go.AddComponent<BoxCollider>();
        Rigidbody rb = go.AddComponent<Rigidbody>();
        rb.useGravity = false;
        rb.isKinematic = true;
        rb.mass = 0.01f;
        rb.drag = 0f;
        rb.angularDrag = 0f;
        rb.detectCollisions = true;
        rb.collisionDetectionMode = CollisionDetectionMode.Continuous;
        rb.interpolation = RigidbodyInterpolation.None;
        CreatePrefabPool(COLLIDE_NAME, go.transform);
    }

    public static GameObject SpawnResourcesPrefab(string name, Transform parent = null)
    {
        GameObject source = null;
        resources.TryGetValue(name, out source);
        if (source == null)
        {
            source = (GameObject)Resources.Load(name, typeof(GameObject));
            if (source == null)
            {
                GLogger.LogError("can not find resource " + name);
                return null;
            }
            resources[name] = source;
            // The cache is keyed by the Resources path, but the pool is keyed by the loaded
            // asset's name, and the spawn below looks the pool up by that asset name. Pools made
            // this way have autoRelease turned off.
            var pool = CreatePrefabPool(source.name, source.transform);
            if (pool != null)
            {
                pool.autoRelease = false;
                if (name == "DefaultUnit")
                {
                    pool.activeDeActive = false;
                }
            }
        }

        return Spawn(source.transform, parent).gameObject;
    }

    public static void InitPrefabPool(string name, int count, bool fromResource, System.Action finishCall)
    {
        // Needs Awake to have run, since the coroutine is started on the instance.
        instance.StartCoroutine(instance.CreateInstanceCoroutine(name, count, fromResource, finishCall));
    }

    /// <summary>
    /// Spawns one copy per frame and keeps every copy live until the loop ends. Once the idle
    /// copies run out, each further spawn clones a new copy. All of them are despawned together
    /// before finishCall runs, which leaves them idle in the pool.
    /// </summary>
    public System.Collections.IEnumerator CreateInstanceCoroutine(string name, int count, bool fromResource, System.Action finishCall)
    {
        List<Transform> tempList = new List<Transform>();
        for (int index = 0; index < count; ++index)
        {
            Transform spawn = null;
            if (fromResource)
            {
                GameObject spawnGo = SpawnResourcesPrefab(name);
                spawn = spawnGo != null ? spawnGo.transform : null;
            }
            else
            {
                spawn = PrefabPoolMgr.Spawn(name);
            }

            if (spawn != null)
            {
                tempList.Add(spawn.transform);
            }
            yield return 0;
        }
        for (int i = 0; i < tempList.Count; i++)
        {
            Despawn(tempList[i]);
        }
        if (finishCall != null)
        {
            finishCall();
        }
    }

    // 废弃
    public static void Despawn(Transform transform, string assetName = "")
    {
        // assetName defaults to the object's name, which Spwan set to the pool name.
        if (transform != null)
        {
            if (string.IsNullOrEmpty(assetName))
            {
                assetName = transform.name;
            }

            PrefabPool pool = null;
            poolList.TryGetValue(assetName, out pool);
            if (pool != null && pool.Contains(transform))
            {
                // Reparented under the pool root before it is marked idle.
                transform.SetParent(poolRoot.transform);
                pool.Despwan(transform);
                return;
            }
            GLogger.LogError(transform.name + " despawn error. maybe not contain PrefabPool");
        }
    }

    //获取
    public static Transform Spawn(Transform transform, Transform parent = null)
    {
        return Spawn(transform.name, parent);
    }

    //获取
    public static Transform Spawn(string name, Transform parent = null)
    {
        // An unknown name gets null. A null parent puts the copy at the scene root.
        PrefabPool pool = null;
        poolList.TryGetValue(name, out pool);
        Transform spwanTrans = null;

        if (pool != null)
        {
            // A pool that is being released but gets used again is taken off gcList and put back
            // to NORMAL.
            if ( pool.state == PrefabPool.PREFABPOOL_STATE.RELEASEING && gcList.Contains(pool))
            {
                pool.state = PrefabPool.PREFABPOOL_STATE.NORMAL;
                gcList.Remove(pool);
            }
            spwanTrans = pool.Spwan();
        }

        if (spwanTrans != null)
        {
            spwanTrans.SetParent(parent);
        }
        return spwanTrans;
    }

    public static PrefabPool CreatePrefabPool(string poolName, Transform prefabAsset)
    {
        // A duplicate name is logged and returns null, leaving the existing pool untouched.
        if (poolList.ContainsKey(poolName))
        {
            GLogger.LogError("PoolList is contains " + poolName);
            return null;
        }
        // The source is deactivated and kept across scene loads. Clones inherit its inactive
        // state, which is why Spwan activates them.
        GameUtility.SetActiveSelf(prefabAsset.gameObject, false); 
        Object.DontDestroyOnLoad(prefabAsset);
        PrefabPool newPool = new PrefabPool();
        newPool.lastUseTime = Time.time;
        newPool.name = poolName;
        newPool.source = prefabAsset;
        newPool.maxPrefabCount = GetPrefabPoolMaxCount(poolName);
        poolList[poolName] = newPool;
        return newPool;
    }

    public static bool HasSpawnPool(string poolName)
    {
        return poolList.ContainsKey(poolName);
    }

    public static void SetPrefabPoolLimtCount(string poolName, uint count)
    {
        mPrefabPoolLimtCount[poolName] = count;
    }

    private static Dictionary<string, uint> mPrefabPoolLimtCount = new Dictionary<string, uint>();
    /// <summary>
    /// Matches by substring, actor first. With the limits from InitPool, "x/effects/hit" gets 50
    /// and a name matching neither substring gets 30.
    /// </summary>
    protected static uint GetPrefabPoolMaxCount(string prefabName)
    {
        if (prefabName.IndexOf(PrefabPoolMgr.ACTOR_NAME) >= 0)
        {
            return mPrefabPoolLimtCount[PrefabPoolMgr.ACTOR_NAME];
        }

        if (prefabName.IndexOf(EFFECT_NAME) >= 0)
        {
            return mPrefabPoolLimtCount[PrefabPoolMgr.EFFECT_NAME];
        }
        return 30;
    }

    /// <summary>
    /// Gives true both when no pool exists and when the pool has no idle copy.
    /// </summary>
    public static bool IsEmptyPool(string poolName)
    {
        if (HasSpawnPool(poolName))
        {
            PrefabPool pool = poolList[poolName];
            if (pool != null)
            {
                return pool.despawnedCount == 0;
            }
        }
        return true;
    }

    /// <summary>
    /// Names of pools that ClearPrefabPool must not release. The value is unused; only the key
    /// matters.
    /// </summary>
    static Dictionary<string, int> releaseFlags = new Dictionary<string, int>();
    //设置不能主动释放的预制体
    public static void SetNotReleaseFlag(string poolName)
    {
        releaseFlags[poolName] = 1;
    }
    //设置能主动释放的预制体
    public static void SetReleaseFlag(string poolName)
    {
        if (releaseFlags.ContainsKey(poolName))
        {
            releaseFlags.Remove(poolName);
        }
    }

    public static bool IsUnGCPrefabPool(string name)
    {
        return releaseFlags.ContainsKey(name);
    }
    /// <summary>
    /// Gives every pool its per-frame trim and deactivation step.
    /// </summary>
    void Update()
    {
        float dt = Time.deltaTime;
        //各个缓存池内的小池子
        var enumerator = poolList.GetEnumerator();
        while (enumerator.MoveNext())
        {
            PrefabPool poolTemp = enumerator.Current.Value; //小池子
            poolTemp.OnUpdate(dt);
        }
    }

    public enum STATE : int
    {
        NORMAL = 0,
        GC,
    }

    /// <summary>
    /// Spawn takes a pool out of this list when it is used again.
    /// </summary>
    static List<PrefabPool> gcList = new List<PrefabPool>();

    /// <summary>
    /// Releases at once every pool that has no live copies, is not flagged by SetNotReleaseFlag and
    /// is not reported by IzModelCache.ms_kSig.HasInstanceModel. The pools are removed from
    /// poolList after the loop, because the dictionary cannot change while it is being enumerated.
    /// </summary>
    public static void ClearPrefabPool()
    {
        var enumerator = poolList.GetEnumerator();
        PrefabPool pool;
        List<PrefabPool> deleteList = new List<PrefabPool>();
        while (enumerator.MoveNext())
        {
            pool = enumerator.Current.Value;
            if (!IsUnGCPrefabPool(pool.name) && pool.spawnedCount == 0 && !IzModelCache.ms_kSig.HasInstanceModel(pool.name))
            {
                pool.Release();
                deleteList.Add(pool);
            }
        }
        foreach (var item in deleteList)
        {
            poolList.Remove(item.name);
        }
    }
}

/*
 * Hands out model GameObjects through one shared instance, identifying each request by an
 * increasing serial key. A request for a URL that already has a spawn pool is queued for
 * instantiation, or spawned at once when not async. Otherwise the request waits in m_mapLoading,
 * grouped by URL, so one asset-bundle load serves every request for that URL. When the load
 * finishes, a pool is created and the waiting requests move to the instantiation queue. OnUpdate,
 * registered with UpdateManager, spawns up to five queued models per call and then invokes their
 * callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class IzModelCache : IUpdate
{
    public class BASE_ITEM_INFO
    {
        public uint uiSerKey;
        public ON_MODEL_LOADED fnLoaded;
        public object kArg;
        public UInt32 prority;
    };

    protected class MODEL_LOAD_INFO : BASE_ITEM_INFO
    {
        public string strURL;
        public bool bAutoUniteMat;
    };

    protected class INSTANTIATE_INFO : BASE_ITEM_INFO
    {
        public string strURL;
        public bool notInstance;
    };

    protected struct FOR_LOADED_CALL
    {
        public GameObject kGO;
        public uint uiSerKey;
        public object kArg;
        public ON_MODEL_LOADED fnLoaded;
    };
    /// <summary>
    /// Called with the spawned object, the key GetModel returned, and the caller's argument; the
    /// object is null when loading or spawning failed.
    /// </summary>
    public delegate void ON_MODEL_LOADED(GameObject kGO, uint uiLoadKey, object kArg);
    public const string IGNORE_DESTROY_TAG = "IgnoreDestroy";
    public static IzModelCache ms_kSig;
    public static UInt32 PRORITY_MAINROLE = 100;
    public static UInt32 PRORITY_ENEMTY = 99;
    public static UInt32 PRORITY_OTHER = 0;
    private static bool REPLACE_ALPHA_CUTOFF_SHADER = false;

    protected Dictionary<string, List<MODEL_LOAD_INFO>> m_mapLoading;
    protected List<INSTANTIATE_INFO> m_listII;
	protected List<FOR_LOADED_CALL> m_listFLC;

    private static UInt32 ms_uiSerKey = 1;
    
    /// <summary>
    /// A second construction only logs and returns, leaving that instance's collections null and
    /// ms_kSig pointing at the first instance.
    /// </summary>
    public IzModelCache()
    {
        if (ms_kSig != null)
        {
            GLogger.LogError("IzModelCache is a singlon!");
            return;
        }
        ms_kSig = this;
        m_mapLoading = new Dictionary<string, List<MODEL_LOAD_INFO>>();
        m_listII = new List<INSTANTIATE_INFO>();
        m_listFLC = new List<FOR_LOADED_CALL>();

        Singleton<UpdateManager>.Instance.AddUpdate(this);
    }

	public static void Initilize()
    {
        if (ms_kSig == null)
        {
            new IzModelCache();
        }
	}

    /// <summary>
    /// Returns the serial key for the request, which RemoveCallbackItem can use to cancel it, or
    /// UInt32.MaxValue for a null URL. Keys start at 1.
    /// </summary>
    public UInt32 GetModel(string strURL, ON_MODEL_LOADED fnLoaded, object kArg, UInt32 priority, bool async = true)
    {
        if (strURL == null)
        {
            GLogger.LogError("null url!");
            return UInt32.MaxValue;
        }
        UInt32 uiSerKey = ms_uiSerKey++;
        if (PrefabPoolMgr.HasSpawnPool(strURL))
        {
            if (!async)
            {
                // The synchronous path skips the queue, and the callback runs before GetModel
                // returns.
                Transform kTrans = PrefabPoolMgr.Spawn(strURL, null);
                fnLoaded(kTrans.gameObject, uiSerKey, kArg);
                return uiSerKey;
            }
            INSTANTIATE_INFO kInstanceInfo = new INSTANTIATE_INFO();
            kInstanceInfo.uiSerKey = uiSerKey;
            kInstanceInfo.strURL = strURL;
            kInstanceInfo.kArg = kArg;
            kInstanceInfo.prority = priority;
            kInstanceInfo.fnLoaded = fnLoaded;
            // Main-role requests go to the front, so among several of them the latest runs first:
            // queuing A (other), then B (main), then C (main) gives [C, B, A].
            if (priority == PRORITY_MAINROLE)
            {
                m_listII.Insert(0, kInstanceInfo);
            }
            else
            {
                m_listII.Add(kInstanceInfo);
            }
            return uiSerKey;
        }
        MODEL_LOAD_INFO mli = new MODEL_LOAD_INFO();
        // A load for this URL is already in flight, so the request only joins its waiting list and
        // no second bundle load starts.
        if (m_mapLoading.ContainsKey(strURL))
        {
            List<MODEL_LOAD_INFO> listMLI = m_mapLoading[strURL];
            mli.uiSerKey = uiSerKey;
            mli.fnLoaded = fnLoaded;
            mli.prority = priority;
            mli.kArg = kArg;
            mli.strURL = strURL;
            listMLI.Add(mli);
            return uiSerKey;
        }
        AssetLoaderMgr.OnAssetBundleLoadComplete cb = (bool succ, object kData, AssetBundleLoadOperation operation) =>
        {
            var asset = operation as AssetBundleLoadAssetOperationFull;
            GameObject kRawGO = asset.GetAsset<GameObject>();
            OnModelLoaded(succ, kData, kRawGO);
        };
        List<MODEL_LOAD_INFO> list;
        // The map has no entry for this URL at this point, so a new waiting list is always created
        // here.
        if (!m_mapLoading.TryGetValue(strURL, out list))
        {
            list = new List<MODEL_LOAD_INFO>();
            m_mapLoading[strURL] = list;
        }
        mli.uiSerKey = uiSerKey;
        mli.fnLoaded = fnLoaded;
        mli.prority = priority;
        mli.kArg = kArg;
        list.Add(mli);

        // The URL is passed as the user data, and OnModelLoaded reads it back from kData to find
        // the waiting list.
        SingletonMonoBehaviour<AssetLoaderMgr>.Instance.LoadAssetBundle(strURL, cb, strURL);
        return uiSerKey;
    }

    /// <summary>
    /// Checks only requests waiting for instantiation, not those still loading.
    /// </summary>
    public bool HasInstanceModel(string name)
    {
        for (int i = 0; i < m_listII.Count; i++)
        {
            INSTANTIATE_INFO info = m_listII[i];
            if (info == null)
                continue;

            if (info.strURL == name)
                return true;
        }
        return false;
    }

    protected void OnModelLoaded(bool succ, object kData, GameObject asset)
    {
        string strURL = kData.ToString();
        List<MODEL_LOAD_INFO> listMLI = m_mapLoading[strURL];
        // The entry is removed before any callback runs, so a GetModel made from a callback starts
        // a fresh load.
        m_mapLoading.Remove(strURL);

        if (!succ)
        {
            for (int i = 0; i < listMLI.Count; i++)
            {
                if (listMLI[i].fnLoaded != null)
                {
                    // On failure each waiter gets a null object immediately, without going through
                    // the instantiation queue.
                    listMLI[i].fnLoaded(null, listMLI[i].uiSerKey, listMLI[i].kArg);
                }
            }
            return;
        }

        if (asset == null)
        {
            GLogger.LogError("AssetBundle's asset is null");
        }
        else
        {
            // The pool is named after the URL, so later HasSpawnPool and Spawn calls by URL find
            // it.
            asset.name = strURL;
            PrefabPoolMgr.CreatePrefabPool(asset.transform.name, asset.transform);
        }

        // Waiters keep their priority ordering here, with main-role entries inserted at the front
        // as in GetModel.
        for (int i = 0; i < listMLI.Count; i++)
        {
            INSTANTIATE_INFO kInstanceInfo = new INSTANTIATE_INFO();
            kInstanceInfo.uiSerKey = listMLI[i].uiSerKey;
            kInstanceInfo.strURL = strURL;
            kInstanceInfo.kArg = listMLI[i].kArg;
            kInstanceInfo.prority = listMLI[i].prority;
            kInstanceInfo.fnLoaded = listMLI[i].fnLoaded;
            if (kInstanceInfo.prority == PRORITY_MAINROLE)
            {
                m_listII.Insert(0, kInstanceInfo);
            }
            else
            {
                m_listII.Add(kInstanceInfo);
            }
        }


    }
    
    protected int CompareHandler<T>(T t1, T t2)
    {
        //先低数的话，先插到最尾部
        BASE_ITEM_INFO o1 = t1 as BASE_ITEM_INFO;
        BASE_ITEM_INFO o2 = t2 as BASE_ITEM_INFO;
        if (o1.prority > o2.prority)
            return -1;
        if (o1.prority < o2.prority)
            return 1;
        return 0;
    }

    /// <summary>
    /// Does nothing if a pool already exists; otherwise loads at the lowest priority with
    /// OnPreLoadAssetComplete as the callback.
    /// </summary>
    public void PreLoadAsset(string strUrl)
    {
        if (!PrefabPoolMgr.HasSpawnPool(strUrl))
        {
            GetModel(strUrl, OnPreLoadAssetComplete, strUrl, 0, true);
        }
    }
    private void OnPreLoadAssetComplete(GameObject kGO, UInt32 uiLoadKey, object kArg)
    {
        // If a pool now exists, the spawned instance is not needed and goes back to the pool.
        if (!PrefabPoolMgr.HasSpawnPool(kArg.ToString()))
        {
            CacheMainAsset(kArg.ToString(),kGO,false);
        }
        else
        {
            ReleaseModel(kGO.transform);
        }
    }
    /// <summary>
    /// Ignores null objects and URLs that already have a pool. unRelease marks the pool with the
    /// not-release flag.
    /// </summary>
    public void CacheMainAsset(string strURL, GameObject kRawGO, bool unRelease = false)
    {
        if (!PrefabPoolMgr.HasSpawnPool(strURL) && kRawGO!=null)
        {
            kRawGO.name = strURL;
            PrefabPoolMgr.CreatePrefabPool(kRawGO.transform.name, kRawGO.transform);
            if (unRelease)
                PrefabPoolMgr.SetNotReleaseFlag(strURL);
        }
    }
    /// <summary>
    /// Cancels a request wherever it waits, but the bundle load itself continues. If every waiter
    /// for a URL is removed, the pool is still created when the load completes, and nothing is
    /// queued.
    /// </summary>
    public void RemoveCallbackItem(uint uiSerKey)
    {
        if (uiSerKey == uint.MaxValue)
        {
            return;
        }
        int i;
        //1 下载中
        List<MODEL_LOAD_INFO> listMLI;
        foreach (var item in m_mapLoading)
        {
            listMLI = item.Value;
            for (i = 0; i < listMLI.Count; i++)
            {
                if (listMLI[i].uiSerKey == uiSerKey)
                {
                    listMLI.RemoveAt(i);
                    // Steps back so the entry that shifted into index i is also checked.
                    i--;
                }
            }
        }
        //2 等待实例化
        for (i = 0; i < m_listII.Count; i++)
        {
            if (m_listII[i].uiSerKey == uiSerKey)
            {
                m_listII[i].notInstance = true;
                m_listII.RemoveAt(i);
                i--;
            }
        }
    }
    public void ReleaseModel(Transform transform, string name = "")
    {
        PrefabPoolMgr.Despawn(transform, name);
    }

    //*********************************** OnUpdate(分时实例化model)
    public void OnUpdate(float fIntervalTime)
    {
        if (m_listII.Count == 0)
        {
            return;
        }
        // Caps successful spawns per call at five. Skipped cancelled entries and failed ones do
        // not count toward this limit.
        int amount = 5;
        while (m_listII.Count > 0)
        {
            INSTANTIATE_INFO kII = null;
            try
            {
                kII = m_listII[0];
                m_listII.RemoveAt(0);
                if (kII.notInstance)
                {
                    continue;
                }
                FOR_LOADED_CALL flc;
                Transform kTrans = PrefabPoolMgr.Spawn(kII.strURL, null);
                if (kTrans != null)
                {
                    flc.kGO = kTrans.gameObject;
                }
                else
                {
                    flc.kGO = null;
                }
                flc.uiSerKey = kII.uiSerKey;
                flc.kArg = kII.kArg;
                flc.fnLoaded = kII.fnLoaded;
                // Callbacks are collected rather than run inside the loop, so a callback that
                // calls GetModel or RemoveCallbackItem changes m_listII only after this pass.
                m_listFLC.Add(flc);

                --amount;
                if (amount <= 0)
                {
                    break;
                }
            }
            catch (Exception e)
            {
                GLogger.LogError("分时实例化 model 出错", e);
                // A failed spawn still reports back, with a null object, unless the request was
                // cancelled.
                if (kII != null && !kII.notInstance)
                {
                    FOR_LOADED_CALL flcErr;
                    flcErr.kGO = null;
                    flcErr.uiSerKey = kII.uiSerKey;
                    flcErr.kArg = kII.kArg;
                    flcErr.fnLoaded = kII.fnLoaded;
                    m_listFLC.Add(flcErr);
                }
            }
        }
        // Runs all callbacks collected during this pass, then empties the list for the next
        // update.
        for (int i = 0; i < m_listFLC.Count; i++)
        {
            if (m_listFLC[i].fnLoaded != null)
            {
                m_listFLC[i].fnLoaded(m_listFLC[i].kGO, m_listFLC[i].uiSerKey, m_listFLC[i].kArg);
            }
        }
        m_listFLC.Clear();
    }
}

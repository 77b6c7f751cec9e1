/*
 * Caches loaded sprites and textures by URL so that repeated requests share one load. GetTexture
 * answers from the cache at once or queues the callback under its URL. Only the first request for
 * a URL starts an asset bundle load. When that load completes, OnTextureLoaded caches the result
 * and fires every queued callback. Callers count their use with ReferenceTexture and
 * DeReferenceTexture. ClearTextures drops entries whose count is zero or less, unless the URL is
 * an always-kept icon path.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextureCache : Singleton<TextureCache>
{
    /// <summary>
    /// Keys start at 1, so 0 can mean "answered at once", and RemoveCallbackItem ignores 0.
    /// </summary>
    static uint ms_uiSerKey = 1;

    protected Dictionary<string, List<TEXTURE_LOAD_INFO>> m_mapLoading;
    protected Dictionary<string, TEXTURE_CACHE> textureCaches;

    public TextureCache()
    {
        textureCaches = new Dictionary<string, TEXTURE_CACHE>();
        m_mapLoading = new Dictionary<string, List<TEXTURE_LOAD_INFO>>();
    }

    public class TEXTURE_LOAD_INFO
    {
        public string strURL;
        public uint uiSerKey;
        public ON_TEXTURE_LOADED fnLoaded;
        public object kArg;
    }

    public class TEXTURE_CACHE
    {
        public Texture mainTexture;
        public Sprite mainSprite;
        // 所有数量
        public int referenceCount;
        public bool alwayCache;
    }

    /// <summary>
    /// cache is null when the load produced neither a sprite nor a texture.
    /// </summary>
    public delegate void ON_TEXTURE_LOADED(TEXTURE_CACHE cache, uint uiLoadKey, object kArg);
    public uint GetTexture(string strURL, ON_TEXTURE_LOADED fnLoaded, object kArg)
    {
        // A null URL returns 0 and fires no callback.
        if (strURL == null) return 0;
        if (HasTextureCached(strURL))
        {
            if (fnLoaded != null)
            {
                // Fires synchronously with key 0 and leaves the reference count unchanged.
                fnLoaded(textureCaches[strURL], 0, kArg);
            }
            return 0;
        }

        List<TEXTURE_LOAD_INFO> aks;
        uint uiSerKey = ms_uiSerKey++;
        TEXTURE_LOAD_INFO sLoadingInfo = new TEXTURE_LOAD_INFO();
        // A load for this URL is already pending, so the request is only appended and no second
        // load starts.
        if (m_mapLoading.ContainsKey(strURL))
        {
            aks = m_mapLoading[strURL];
            sLoadingInfo.uiSerKey = uiSerKey;
            sLoadingInfo.fnLoaded = fnLoaded;
            sLoadingInfo.kArg = kArg;
            sLoadingInfo.strURL = strURL;
            aks.Add(sLoadingInfo);
            return uiSerKey;
        }

        // Prefers a Sprite and takes its texture; otherwise falls back to loading a plain Texture.
        AssetLoaderMgr.OnAssetBundleLoadComplete kDelegate = delegate(bool succ, object kData, AssetBundleLoadOperation operation)
        {
            AssetBundleLoadAssetOperationFull loadOp = operation as AssetBundleLoadAssetOperationFull;
            Sprite asset = loadOp.LoadAsset<Sprite>(loadOp.assetName);
            Texture rawTexture = null;
            if (asset != null)
            {
                rawTexture = asset.texture as Texture;
            }
            else
            {
                rawTexture = loadOp.LoadAsset<Texture>(loadOp.assetName);
            }

            this.OnTextureLoaded(succ, kData, asset, rawTexture);
        };

        // The branch above has already returned for a pending URL, so here a new list is always
        // made.
        if (!m_mapLoading.TryGetValue(strURL, out aks)) // 不在里面的情况下才去请求
        {
            aks = new List<TEXTURE_LOAD_INFO>();
            m_mapLoading[strURL] = aks;
        }

        sLoadingInfo.uiSerKey = uiSerKey;
        sLoadingInfo.fnLoaded = fnLoaded;
        sLoadingInfo.kArg = kArg;
        aks.Add(sLoadingInfo);
        // The URL is passed as user data, and OnTextureLoaded gets it back through
        // kData.ToString().
        SingletonMonoBehaviour<AssetLoaderMgr>.Instance.LoadAssetBundle(strURL, kDelegate, strURL);

        return uiSerKey;
    }

    protected void OnTextureLoaded(bool succ, object kData, Sprite sprite, Texture asset)
    {
        string strURL = kData.ToString();
        List<TEXTURE_LOAD_INFO> aks = m_mapLoading[strURL];
        // The cache is filled and the pending entry removed before the callbacks run, so a
        // callback that requests the same URL again is answered from the cache.
        m_mapLoading.Remove(strURL);  //先移除
        CacheTexture(strURL, sprite, asset); //再回调

        TEXTURE_CACHE cacheTexture = null;
        textureCaches.TryGetValue(strURL, out cacheTexture);

        for (int i = 0; i < aks.Count; i++)
        {
            if (aks[i].fnLoaded != null)
            {
                aks[i].fnLoaded(cacheTexture, aks[i].uiSerKey, aks[i].kArg);
            }
        }
    }

    public void CacheTexture(string url, Sprite sprite, Texture texture)
    {
        // An existing entry is kept and the new assets are ignored.
        if (textureCaches.ContainsKey(url))
        {
            GLogger.LogError("Cache exist texture " + url);
            return;
        }

        if (texture != null || sprite != null)
        {
            TEXTURE_CACHE temp = new TEXTURE_CACHE();
            temp.mainSprite = sprite;
            temp.mainTexture = texture;
            // The count starts at 0, so ClearTextures can drop the entry until someone references
            // it.
            temp.referenceCount = 0;
            textureCaches.Add(url, temp);
        }
    }

    public bool HasTextureCached(string url)
    {
        return textureCaches.ContainsKey(url);
    }

    /// <summary>
    /// Textures under these three icon folders are matched by substring and survive ClearTextures
    /// regardless of their count.
    /// </summary>
    public bool IsAlwaysCacheTexture(string url)
    {
        if (url.Contains("/icon/features/"))
        {
            return true;
        }

        if (url.Contains("/icon/head/"))
        {
            return true;
        }

        if (url.Contains("/icon/skillbtnicon/"))
        {
            return true;
        }

        return false;
    }

    public void RemoveCallbackItem(uint uiSerKey)
    {
        // Removes the entry with this key from every pending list, so its callback never fires.
        // The load itself continues for the other requests.
        if (uiSerKey == 0) return;

        int i;

        List<TEXTURE_LOAD_INFO> aks;
        foreach (KeyValuePair<string, List<TEXTURE_LOAD_INFO>> kvp in m_mapLoading)
        {
            aks = kvp.Value;
            for (i = 0; i < aks.Count; i++)
            {
                if (aks[i].uiSerKey == uiSerKey)
                {
                    aks.RemoveAt(i); i--;
                }
            }
        }
    }

    public void DeReferenceTexture(string url)
    {
        TEXTURE_CACHE cache = null;
        textureCaches.TryGetValue(url, out cache);
        DeReferenceTexture(cache);
    }

    /// <summary>
    /// A null cache is ignored. The count can go below zero, and ClearTextures treats that as
    /// unreferenced.
    /// </summary>
    public void DeReferenceTexture(TEXTURE_CACHE cache)
    {
        if (cache != null)
        {
            --cache.referenceCount;
        }
    }

    public void ReferenceTexture(string url)
    {
        TEXTURE_CACHE cache = null;
        textureCaches.TryGetValue(url, out cache);
        ReferenceTexture(cache);
    }

    public void ReferenceTexture(TEXTURE_CACHE cache)
    {
        if (cache != null)
        {
            ++cache.referenceCount;
        }
    }

    //每次切换场景前,相关ui会把自己引用的图片一个一个释放. 需要增加计数
    public void ClearTextures()
    {
        // Keys are collected first and removed afterwards, because the dictionary cannot change
        // while it is being enumerated.
        var enumerator = textureCaches.GetEnumerator();
        List<string> deleteKeyList = new List<string>();

        TEXTURE_CACHE texTemp;
        int i;

        // 找到需要删除的key
        while (enumerator.MoveNext())
        {
            if (!IsAlwaysCacheTexture(enumerator.Current.Key))
            {
                if (enumerator.Current.Value.referenceCount <= 0)
                {
                    deleteKeyList.Add(enumerator.Current.Key);
                }
            }
        }

        //找到需要被删除的Key，自动释放 摸一下，让assetbundle清引用
        for (i = 0; i < deleteKeyList.Count; i++)
        {
            if (textureCaches.ContainsKey(deleteKeyList[i]))
            {
                texTemp = textureCaches[deleteKeyList[i]];

                // Only the cache's references are cleared; the Unity objects themselves are not
                // destroyed here.
                texTemp.mainSprite = null;
                texTemp.mainTexture = null;

                textureCaches.Remove(deleteKeyList[i]);
            }
        }
    }
}

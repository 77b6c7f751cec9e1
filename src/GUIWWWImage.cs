/*
 * Shows an image on a RawImage, either fetched over the web or taken from the shared texture
 * cache, chosen by the URL's prefix. Web loads run as a coroutine on the CoroutineManager
 * singleton and are not reference-counted. Cache loads follow a request, stale-check and reference
 * pattern, and the entry is released in LoadLocal or on destroy. A failed load of either kind
 * clears the stored URL, so the same URL can be requested again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class GUIWWWImage : MonoBehaviour {

    [HideInInspector]
    public RawImage rawImage;

    [HideInInspector]
    public bool IsNativeSize;

    protected string mUrl;

    uint loadKey;

    TextureCache.TEXTURE_CACHE textureCache;

    Texture wwwTexture;

    void Awake()
    {
        rawImage = GetComponent<RawImage>();
    }

    void OnDestroy(){
        ClearTextureCache();
        if (wwwTexture != null)
        {
            Destroy(wwwTexture);
            wwwTexture = null;
        }
    }

    // 清除之前的贴图
    void ClearTextureCache()
    {
        TextureCache.Instance.RemoveCallbackItem(loadKey);
        if (textureCache != null)
        {
            rawImage.texture = null;
            TextureCache.Instance.DeReferenceTexture(textureCache);
            textureCache = null;
            mUrl = string.Empty;
        }
    }

    public string url
    {
        get
        {
            return mUrl;
        }
    }

    #region "public interface"

    public void LoadWWW(string url)
    {
        // Null, empty or repeated URLs are ignored.
        if (!string.IsNullOrEmpty(url) && mUrl != url)
        {
            mUrl = url;
            // Only the exact prefix "http:" takes the web path; every other string, including
            // other schemes, goes to the texture cache.
            if (url.StartsWith("http:"))
            {
                SingletonMonoBehaviour<CoroutineManager>.Instance.StartCoroutine(StartWWWLoad(url));
            }
            else
            {
                LoadLocal();
            }
        }
    }
    #endregion

    protected IEnumerator StartWWWLoad(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (url != mUrl)
        {
            www.Dispose();
            yield break;
        }

        if (string.IsNullOrEmpty(www.error))
        {
            if (wwwTexture != null)
            {
                Destroy(wwwTexture);
            }
            wwwTexture = (Texture)www.texture;
            rawImage.texture = wwwTexture;
            if (IsNativeSize)
            {
                rawImage.SetNativeSize();
            }

            // Unload(false) frees the bundle's data but leaves alive any objects already loaded
            // from it.
            if (www.assetBundle != null)
            {
                www.assetBundle.Unload(false);
            }
        }
        else
        {
			mUrl = string.Empty;
            GLogger.LogError("Load icon error:" + www.error);
        }
        www.Dispose();
    }

    protected void LoadLocal()
    {
        if (rawImage == null)
        {
            return;
        }

		// url returns mUrl, which LoadWWW set just before calling this method.
		if (!string.IsNullOrEmpty (url)) {
			// 清除之前的贴图
            if (textureCache != null) {
                TextureCache.Instance.DeReferenceTexture(textureCache);
                textureCache = null;
            }

            TextureCache.Instance.RemoveCallbackItem(loadKey);
            // The URL doubles as the callback argument, so DownLoadComplete can drop results for a
            // URL that has since been replaced.
            loadKey = TextureCache.Instance.GetTexture(url, DownLoadComplete , url);
        }
	}

    private void DownLoadComplete(TextureCache.TEXTURE_CACHE cache, uint uiLoadKey , object kArg)
    {
        if (cache != null && kArg.ToString() == mUrl)
        {
			textureCache = cache;
			TextureCache.Instance.ReferenceTexture(textureCache);
            if (cache.mainTexture)
            {
                rawImage.texture = cache.mainTexture;
                if (IsNativeSize)
                {
                    rawImage.SetNativeSize();
                }
            }
            else
            {
                // An entry with no texture stays referenced, but the URL is cleared so a later
                // LoadWWW with it tries again.
                mUrl = string.Empty;
            }
        }
        else if (cache == null && kArg != null && kArg.ToString() == mUrl)
        {
            mUrl = string.Empty;
        }
    }
}

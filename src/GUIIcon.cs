/*
 * Shows a sprite from the shared texture cache on the attached Image and swaps it when a new path
 * is asked for. Load releases the previous cache entry, cancels any pending callback by its key
 * and requests the new path, passing the path itself as the callback argument. DownLoadComplete
 * accepts only results whose argument still matches the current path, then takes a reference on
 * them and applies sizing. Each reference taken on completion is paired with a dereference in Load
 * or on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 带自动缓存功能的图片组件
/// </summary>
public class GUIIcon : MonoBehaviour {
    public Image mImage;
	public bool IsNativeSize = true;   	//是否需要修正图片尺寸为原始图片尺寸

	//是否图片加载完成前隐藏
	public bool IsHide = true;

	public bool keepAspect;
	public Action loadComplete;

    void Awake()
    {
        mImage = GetComponent<Image>();
		mImage.enabled = !IsHide;
    }

    void OnDestroy()
    {
        ClearTextureCache();
    }

    // 清除之前的贴图
    void ClearTextureCache()
	{
        // Cancelling the pending callback first stops a late completion from touching this
        // component after it is gone.
        TextureCache.Instance.RemoveCallbackItem(loadKey);
		if (textureCache != null) {
            mImage.sprite = null;
			TextureCache.Instance.DeReferenceTexture(textureCache);
			textureCache = null;
			// Resetting the path lets a later Load of the same path fetch again instead of being
			// skipped as a repeat.
			_path = string.Empty;
		}
	}

	string _path;
    uint loadKey;

    TextureCache.TEXTURE_CACHE textureCache;

    #region "public interface"
    public void Load(string path)
    {
        if (mImage == null)
        {
            return;
        }

		if (_path != path) {

			// 清除之前的贴图
			if (textureCache != null) {
				TextureCache.Instance.DeReferenceTexture(textureCache);
				textureCache = null;
			}

			_path = path;

            TextureCache.Instance.RemoveCallbackItem(loadKey);
			loadKey = TextureCache.Instance.GetTexture(path, DownLoadComplete , path);
		}
	}

   

    private void DownLoadComplete(TextureCache.TEXTURE_CACHE cache , uint uiLoadKey, object kArg)
    {
        if (cache != null && kArg.ToString() == _path)
        {
			textureCache = cache;
			TextureCache.Instance.ReferenceTexture(textureCache);
            mImage.sprite = cache.mainSprite;

			// Keeps the current width and sets the height to width divided by the texture's
			// aspect: width 200 with a 400x200 texture gives aspect 2 and height 100.
			// SetNativeSize below runs afterwards, so it wins when IsNativeSize is also set.
			if (keepAspect && cache .mainSprite .texture .height > 0 && cache .mainSprite .texture .width > 0)
			{
				float aspect = (float)cache .mainSprite.texture.width / (float)cache .mainSprite.texture.height;
				mImage.rectTransform.sizeDelta = new Vector2 (mImage.rectTransform.sizeDelta.x, mImage.rectTransform.sizeDelta.x / aspect);
			}

			mImage.enabled = true;

			if (IsNativeSize) {
				mImage.SetNativeSize ();
			}

			if(loadComplete != null){
				loadComplete();
			}
		}
	}
    #endregion
}

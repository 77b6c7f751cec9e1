/*
 * Swaps a UI Image's sprite for an English counterpart from an asset bundle when the current
 * language is not Chinese. Both the bundle path and the asset name come from the name of the
 * sprite the Image holds at call time, so LoadImage must run before that sprite changes. The Image
 * is hidden during the load, and DownLoadComplete enables it again whatever the outcome.
 */
using UnityEngine;



public class GUILanguageImageMgr:MonoBehaviour {

    /// <summary>
    /// 加载对应语言的图片，请在Awake中调用此方法
    /// </summary>
    /// <param name="image"></param>
    public static void LoadImage(UnityEngine.UI.Image image) {
        
        // Every language other than Chinese takes the English images, and outside play mode
        // nothing happens.
        if (ContextManager.language != SystemLanguage.Chinese.ToString() ) {
            if (Application.isPlaying)
            {
                 string path = GetPath(image);
                 if(AssetBundleManager.HasAssetBundle(path))
                 {
                     // Hidden so the original sprite is not seen before the replacement arrives;
                     // every exit of DownLoadComplete enables it again.
                     image.enabled = false ;
                    SingletonMonoBehaviour<AssetLoaderMgr>.Instance.LoadAssetBundle(path,DownLoadComplete, image); 
                 }
                 else
                 {
                     GLogger.LogError(string.Format("不存在国际化资源{0}",path));
                 }
            }
                
        }
    }
    

    private static void DownLoadComplete(bool succ, object userData, AssetBundleLoadOperation op)
    {
        UnityEngine.UI.Image image = userData as UnityEngine.UI.Image;
        if (!succ)
        {
            image.enabled = true;
            return;
        }
        AssetBundleLoadAssetOperationFull req =op as AssetBundleLoadAssetOperationFull ;
        // The asset name is the original sprite name plus "_en", so a sprite named "btn_ok" looks
        // for "btn_ok_en".
        Sprite sprite = req.LoadAsset<Sprite>(GetSpriteName(image));
        if (sprite == null)
        {
            GLogger.LogError("缺少多语言图片资源" + image.sprite.name);
            image.enabled = true;
            return;
        }
        image.sprite = sprite;
        image.enabled = true;
        // Resized to the replacement's own pixel size, because the new art may differ in size from
        // the old.
        image.SetNativeSize();
    }

    
    /// <summary>
    /// 根据当前语言规则获取精灵图的名称
    /// </summary>
    /// <returns></returns>
    private static string GetSpriteName(UnityEngine.UI.Image image) {
        string language = "";
        if (ContextManager.language != SystemLanguage.Chinese.ToString())
        {
          language = "en";
        }
        else
        {
             GLogger.LogError("缺少多语言图片资源：");
        }
        return image.sprite.name + "_" + language;
    }
    
    /// <summary>
    /// 替换后的图片路径
    /// </summary>
    /// <param name="image"></param>
    /// <returns></returns>
    private static string GetPath(UnityEngine.UI.Image image) {
        string language = "";
        if (ContextManager.language != SystemLanguage.Chinese.ToString())
        {
            language = "en";
        }
        else
        {
            GLogger.LogError("缺少多语言图片资源：");
        }
        // For a sprite named "btn_ok" this gives "assetbundles/textures/language/en/btn_ok_en".
        return string.Format("assetbundles/textures/language/{0}/{1}", language, image.sprite.name + "_" + language); 
    }
}

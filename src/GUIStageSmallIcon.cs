/*
 * Shows small stage icons by sprite name from one asset bundle that every instance shares through
 * a static field. Until the bundle has loaded, each instance that sets a new name starts its own
 * load and fills its icon in its own callback. After that, sprites are read from the bundle at
 * once.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 地图编辑器,小icon
/// </summary>

public class GUIStageSmallIcon : MonoBehaviour{
    private string _spName;
    static LoadedAssetBundle bundle;
    Image mIcon;


    void Awake()
    {
        mIcon = GetComponent<Image>();
        mIcon.enabled = false;
    }

    public void SetIcon(string spName)
    {
        if(string.IsNullOrEmpty(spName))
        {
            // An empty name hides the whole GameObject instead of clearing the sprite.
            GameUtility.SetActiveSelf(mIcon.gameObject,false);
            return;
        }

        GameUtility.SetActiveSelf(mIcon.gameObject,true);
        // Setting the current name again does nothing, even while its load is still pending.
        if (_spName != spName)
        {
            _spName = spName;

            if (bundle != null)
            {
                Sprite sprite = bundle.m_AssetBundle.LoadAsset<Sprite>(spName);
                mIcon.sprite = sprite;
                mIcon.enabled = true;
            }
            else
            {
                LoadAssest();
            }
        }
    }

    void LoadAssest()
    {
        if (bundle == null)
        {
            SingletonMonoBehaviour<AssetLoaderMgr>.Instance.LoadAssetBundle(AssetBundleURL.STAGE_SMALL_ICON_PATH,DownLoadComplete, null); 
        }

    }

    void DownLoadComplete( bool succ, object userData, AssetBundleLoadOperation op)
    {
        bundle = AssetBundleManager.GetLoadedAssetBundle(AssetBundleURL.STAGE_SMALL_ICON_PATH);
        // A reference is taken on every callback, so there is one per instance that started a
        // load.
        AssetBundleManager.ReferenceAssetBundle(AssetBundleURL.STAGE_SMALL_ICON_PATH);

        if (bundle != null)
        {
            // Uses the name that is current at completion, so the last name set before the bundle
            // arrives is the one shown.
            Sprite sprite = bundle.m_AssetBundle.LoadAsset<Sprite>(_spName);
            mIcon.sprite = sprite;
            mIcon.enabled = true;
        }
    }
}

/*
 * Popup that previews a feature's info background. SetViwerInfo loads the image from the bundle
 * URL built from the feature id and shows the feature's name as the title.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

public class UIInfoBGViwerPanel : BaseUI
{
    protected Text title;
    protected GUIIcon viwerImage;

    void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;

        PropsProxy proxy = this.gameObject.GetComponent<PropsProxy>();

        viwerImage = proxy.Get<Image>("ViewerImage").gameObject.AddComponent<GUIIcon>();
        title = proxy.Get<Text>("Title");
    }

    public void SetViwerInfo(ConfigFeatureData featureData)
    {
        viwerImage.Load(AssetBundleURL.GetInfoBG(featureData.id.ToString()));
        title.text = featureData.name;
    }
}

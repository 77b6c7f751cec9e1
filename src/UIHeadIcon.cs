/*
 * Head icon widget: a web-loaded portrait fills the widget, and a border image centered over it is
 * scaled from a 128-unit reference. SetHeadIcon loads both, and url exposes the portrait's source.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHeadIcon : MonoBehaviour
{
	private GUIWWWImage iconImage;
	private GUIIcon borderImage;
	private RectTransform borderRT;
	private float height;
	
	void Awake()
	{
		PropsProxy proxy = GetComponent<PropsProxy>();
		RectTransform rt = transform as RectTransform;
		height = rt.sizeDelta.y;
		RawImage ricon = proxy.Get<RawImage>("icon");
		ricon.material = Shaders.GetRawMaterial("UI_HeadSmooth");
		iconImage = ricon.gameObject.AddComponent<GUIWWWImage>();
		iconImage.IsNativeSize = false;
		// The portrait's parent is stretched to the widget's full rect, with zero size delta.
		RectTransform irt = iconImage.transform.parent as RectTransform;
		irt.anchorMin = new Vector2(0, 0);
		irt.anchorMax = new Vector2(1, 1);
		irt.sizeDelta = Vector2.zero;
		borderImage = proxy.Get<Image>("border").gameObject.AddComponent<GUIIcon>();
		borderRT = borderImage.transform as RectTransform;
		borderRT.anchorMin = new Vector2(0.5f, 0.5f);
		borderRT.anchorMax = new Vector2(0.5f, 0.5f);
        // The border is 200/128 of the widget size on each axis. A 64x64 widget gets a 100x100
        // border, so the border overhangs the portrait.
        float rw = rt.sizeDelta.x / 128;
        float rh = rt.sizeDelta.y / 128;
        borderRT.sizeDelta = new Vector2(200 * rw, 200 * rh);
        borderRT.anchoredPosition = new Vector2(0, 0);
		borderImage.IsNativeSize = false;
		borderImage.keepAspect = true;
	}
	
	public void SetHeadIcon(string headIcon, int border)
	{
		iconImage.LoadWWW(headIcon);
		// The border integer becomes a string key for its bundle URL.
		borderImage.Load(AssetBundleURL.GetHeaderBorder(border.ToString()));
	}
	
	public string url
	{
		get
		{
			return iconImage.url;
		}
	}
}

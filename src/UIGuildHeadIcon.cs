/*
 * Draws a guild emblem from three stacked images: crest, background and border. Awake adds a
 * GUIIcon to each image. SetHeadIcon loads all three from config ids.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIGuildHeadIcon : MonoBehaviour 
{
	// 头像 
	GUIIcon iconImage;
	// 边框
	GUIIcon borderImage;
	GUIIcon bgImage;
	RectTransform borderRT;
	float height;
	
	void Awake()
	{
		var proxy = this.GetComponent<PropsProxy>();

		RectTransform rt = this.transform as RectTransform;
		height = rt.sizeDelta.y;
		
		Image bgImageTmp = proxy.Get<Image>("MyIcon");
		iconImage = bgImageTmp.gameObject.AddComponent<GUIIcon>();
		iconImage.IsNativeSize = false;
		RectTransform iconRT = iconImage.transform as RectTransform;
		// Anchors from 0 to 1 with a zero sizeDelta make each layer fill its parent. With
		// IsNativeSize false, a loaded sprite does not resize the layer.
		iconRT.anchorMin = new Vector2(0f, 0f);
		iconRT.anchorMax = new Vector2(1f, 1f);
		iconRT.sizeDelta = Vector2.zero;
		
		Image bgImageTmp1 = proxy.Get<Image>("BG");
		bgImage = bgImageTmp1.gameObject.AddComponent<GUIIcon>();
		bgImage.IsNativeSize = false;
		RectTransform bgRT = bgImage.transform as RectTransform;
		bgRT.anchorMin = new Vector2(0f, 0f);
		bgRT.anchorMax = new Vector2(1f, 1f);
		bgRT.sizeDelta = Vector2.zero;
		
		Image borderImageTmp = proxy.Get<Image>("OutBorder");
		borderImage = borderImageTmp.gameObject.AddComponent<GUIIcon>();
		borderImage.IsNativeSize = false;
		borderRT = borderImage.transform as RectTransform;
		borderRT.anchorMin = new Vector2(0f, 0f);
		borderRT.anchorMax = new Vector2(1f, 1f);
		borderRT.sizeDelta = Vector2.zero;
	}
	
	public void SetHeadIcon(int crest, int border, int board)
	{
	    // Each id goes through GetIconConfig to get an icon name, and each layer then builds its
	    // URL with its own helper. The crest goes to MyIcon, the board to BG and the border to
	    // OutBorder.
	    iconImage.Load(AssetBundleURL.GetGuildHeadIcon(GuildDataMgr.Instance.GetIconConfig(crest).icon));
	    bgImage.Load(AssetBundleURL.GetGuildHeadBGIcon(GuildDataMgr.Instance.GetIconConfig(board).icon));
	    borderImage.Load(AssetBundleURL.GetGuildHeadBorder(GuildDataMgr.Instance.GetIconConfig(border).icon));
	}
}

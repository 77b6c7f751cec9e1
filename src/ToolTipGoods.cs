/*
 * Goods tooltip that fills a name and a description from a GoodsData payload and snaps to the
 * pointer without easing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class ToolTipGoods : ToolTip
{
	public UnityEngine.UI.Text GoodsNameText;


	public UnityEngine.UI.Text GoodsInfoText;



	
	protected override void Awake() {
		
		base.Awake();
	    tweenMove = false;
        PropsProxy props = GetComponent<PropsProxy>();
        GoodsNameText = props.Get<UnityEngine.UI.Text>("NameText");
        GoodsInfoText = props.Get<UnityEngine.UI.Text>("InfoText");
	}
	
	public override void ShowToolTip (bool b, Vector3 mousePos, float wait = 0, object args = null)
	{
		base.ShowToolTip (b, mousePos, wait, args);
		if (b && args != null) {
			GoodsData data = args as GoodsData;
			GoodsNameText.text = data.name;
            // Group 7 goods show attrDesc instead of desc, and literal backslash-n sequences
            // become real line breaks.
            if (data.group == 7)
            {
                GoodsInfoText.text = data.attrDesc.Replace("\\n","\n");
            }
            else
            {
                GoodsInfoText.text = data.desc.Replace("\\n", "\n");
            }
            
			// Rebuilds the layout now, so the panel size that MousePosition clamps with matches
			// the new text.
			Canvas.ForceUpdateCanvases ();
		}
	}
	
	protected override void AnchorPosition ()
	{
	}

}

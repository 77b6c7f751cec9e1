/*
 * Tooltip that shows the payload's ToString text in a Text found by name through PropsProxy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToolTipText : ToolTip
{
	public Text TooltipText;

	protected override void Awake() {
		base.Awake();
        PropsProxy props = GetComponent<PropsProxy>();
        TooltipText = props.Get<Text>("Text");
	}
	
	public override void ShowToolTip(bool b, Vector3 mousePos, float wait = 0f, object args = null) {
		base.ShowToolTip(b, mousePos, wait, args);
		// A null payload leaves the previous text in place.
		if (b && args != null) {
            TooltipText.text = args.ToString();
		}
	}
	
	protected override void AnchorPosition ()
	{
    }
}

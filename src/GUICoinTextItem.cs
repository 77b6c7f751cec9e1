/*
 * Shows a currency icon beside an amount, either given directly or parsed from a condition string.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GUICoinTextItem : MonoBehaviour 
{
	private GUIChangeSpriteImage UICoinIcon;
	private Text CoinText;

	void Awake() 
	{
		PropsProxy proxy = GetComponent<PropsProxy>();

		UICoinIcon = proxy.Get<GUIChangeSpriteImage>("UICoinIcon");
		CoinText = proxy.Get<Text>("CoinText");
	}
	
	public void ShowCoinText(string msg)
	{
		List<string[]> temp = ConditionUtil.ParseCondition(msg);
		// Only the first parsed entry is used, as icon name then amount; an empty result leaves
		// the old display.
		if ( temp.Count > 0 )
		{	
			UICoinIcon.SetSprite( temp[0][0] );
			CoinText.text = temp[0][1];
		}
	}
	
	public	void	Show( string	type, string	num ) {
		UICoinIcon.SetSprite( type );
		CoinText.text = num;
	}
}

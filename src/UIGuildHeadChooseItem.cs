/*
 * Picks guild icon parts through a tab bar that drives one UIChooseGuildIconView. Each tab shows a
 * different part number in that view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIGuildHeadChooseItem : MonoBehaviour
{
	protected GUITabBar tabBar;
	protected UIChooseGuildIconView headBorderView;
	
	private void Awake()
	{
		var proxy = this.gameObject.GetComponent<PropsProxy>();
		tabBar = proxy.Get<GUITabBar>("tabBar");
		tabBar.buttonSelectedChange = this.OnIndexChanged;
		headBorderView = proxy.GetGameObject("HeadBorderView").AddComponent<UIChooseGuildIconView>();
		GameUtility.SetActiveSelf(headBorderView.gameObject, true);
	}
	
	void OnEnable()
	{
		// Every enable goes back to the first tab and shows its part.
		tabBar.selectedIndex = 0;
		headBorderView.Show(5u);
	}

	private void OnIndexChanged()
	{
		// Tabs 0, 1 and 2 map to Show(5u), Show(6u) and Show(7u). Any other index leaves the view
		// as it is.
		switch (tabBar.selectedIndex)
		{
		case 0:
		{
			headBorderView.Show(5u);
			break;
		}
		case 1:
		{
			headBorderView.Show(6u);
			break;
		}
		case 2:
		{
			headBorderView.Show(7u);
			break;
		}
		default:
		{
			break;
		}
		}
	}
}

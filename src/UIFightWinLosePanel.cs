/*
 * Shows the end-of-battle result effect, chosen by whether the winning camp equals the local scene
 * camp. Closing is blocked until a 3000 timeout set in Show has passed. Once closed, the panel
 * releases the effect and asks the map fight controller to show the stage change.
 */
#region

using Game;
using UnityEngine;
using UnityEngine.UI;
using Engine;
using DG.Tweening;

#endregion

public class UIFightWinLosePanel : BaseUI
{
	private Transform BG;
	private Effect effect;
	private bool canClose = false;
	void Awake()
	{
		var proxy = this.GetComponent<PropsProxy>();
		BG = proxy.GetGameObject ("BG").transform;
	}

	public void Show(m_vmap_battle_score_toc vo)
	{
		// Show clears the flag again, so each result shown needs its own timeout before it can
		// close.
		canClose = false;
		TimerManager.get(0).setTimeout((uint id) => 
		{ 
			ResetCanClose();
		},3000);

		if(vo.win_camp == Singleton<GameScene>.Instance.camp)
		{
                effect = Singleton<EffectManager>.Instance.PlayUIEffect("u002_48", BG, -1);
		}
		else
		{
                effect = Singleton<EffectManager>.Instance.PlayUIEffect("u002_49", BG, -1);
		}

	}
	void ResetCanClose()
	{
		this.canClose = true;
	}

	public override void CloseUI(bool playSound = false)
	{
		// Close requests made before the timeout are ignored.
		if(!canClose)
		{
			return;
		}
		base.CloseUI(playSound);
		if(effect!=null)
		{
			effect.Release();
			effect = null;
		}
		BaseController<MapFightController>.Instance.ShowStageChange();
	}
}

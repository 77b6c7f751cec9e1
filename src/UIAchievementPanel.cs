/*
 * Runs the main achievement panel. It shows the role's honor level, progress toward the next
 * level, the next extra reward and the cup count, and splits the current medals into pages for a
 * horizontal grid of UIAchievementPageItem. While enabled, it listens for HONOR_LIST_CHANGE to
 * rebuild the pages and for HONOR_ITEM_CLICK, raised by UIAchievementItem, to open the info view
 * on the clicked medal. Listeners are removed on disable, so a hidden panel ignores both events.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using Game;

public class UIAchievementPanel : MonoBehaviour {

	Image mLvBar;
	Text mLvText;
	Text mRankLabel;
	Text mRankText;
	Button mGetButton;
	Button mCheckButton;
	Text mRewardText;
	Text mCupText;
	GUIHorizontalDataGrid mDataGrid;
	UIAchievementInfoView mAchievementInfoView;

	/// <summary>
	/// Medals per page. It is a float so the divisions below are not integer divisions.
	/// </summary>
	float mColumn = 8f;

	void Awake()
	{
		PropsProxy proxy = GetComponent<PropsProxy> ();
		mLvBar = proxy.Get<Image> ("LvBar");
		mLvText = proxy.Get<Text> ("LvText");
		mRankLabel = proxy.Get<Text> ("RankLabel");
		mRankText = proxy.Get<Text> ("RankText");
		mRewardText = proxy.Get<Text> ("RewardText");
		mCupText = proxy.Get<Text> ("CupText");
		mDataGrid = proxy.Get<GUIHorizontalDataGrid> ("DataGrid");
		mDataGrid.tableItemRenderer = typeof(UIAchievementPageItem);
		mDataGrid.focusCentre = true;
		mAchievementInfoView = proxy.GetGameObject ("AchievementInfoView").AddComponent<UIAchievementInfoView>();
	}

	void OnEnable()
	{
		GameDispatcher.AddEventListener ("HONOR_LIST_CHANGE", OnHonorListChange);
		GameDispatcher.AddEventListener<p_honor_medal> ("HONOR_ITEM_CLICK", OnHonorItemClick);
		// Refreshes at once, since events sent while the panel was disabled were not heard.
		UpdateUI ();
		OnHonorListChange ();
	}

	void OnDisable()
	{
		GameDispatcher.RemoveEventListener ("HONOR_LIST_CHANGE", OnHonorListChange);
		GameDispatcher.RemoveEventListener<p_honor_medal> ("HONOR_ITEM_CLICK", OnHonorItemClick);
	}

	void OnHonorItemClick(p_honor_medal value)
	{
		// Activating before Show ensures the view's Awake has run and its text and grid fields are
		// set.
		mAchievementInfoView.gameObject.SetActive (true);
		mAchievementInfoView.Show (value);
	}

	void OnHonorListChange()
	{
		// Page count rounds up. For example, 17 medals / 8 = 2.125 gives 3 pages, and 0 medals
		// gives 0 pages.
		int page = Mathf.CeilToInt( Singleton<HonorDataMgr>.Instance.currentHonorMedals.Count / mColumn);
		List<List<p_honor_medal>> l = new List<List<p_honor_medal>>();
		for (int i = 0; i < page; i++) 
		{
			l.Add (new List<p_honor_medal> ());
		}
		for(int i = 0; i< Singleton<HonorDataMgr>.Instance.currentHonorMedals.Count ; i++)
		{
			// Medal i goes to page floor(i/8). Medals 0 to 7 land on page 0, and medal 16 lands on
			// page 2.
			int page2 = Mathf.FloorToInt (i / mColumn);
			l [page2].Add (Singleton<HonorDataMgr>.Instance.currentHonorMedals [i]);
		}
		mDataGrid.dataProvider = l.ToArray ();
	}

	public void UpdateUI()
	{
		byte lv = Singleton<Global>.Instance.role.honor_lv;
		mLvText.text = lv.ToString ();
		// Fill is the current honor xp over the xp of the next level's entry. For example, 30 of
		// 120 gives 0.25.
		mLvBar.fillAmount = (float)Singleton<Global>.Instance.role.honor_xp / Singleton<HonorDataMgr>.Instance.GetHonor (lv + 1).xp;
		HonorConfig honorConfig = Singleton<HonorDataMgr>.Instance.GetNextExtraReward (Singleton<Global>.Instance.role.honor_lv);
		// When no further extra reward exists, the reward text keeps its previous value.
		if (honorConfig != null) 
		{
			mRewardText.text = string.Format ("{0}级奖励", honorConfig.id);
		}
		mCupText.text = string.Format ("奖杯：{0}/{1}", Singleton<HonorDataMgr>.Instance.GetHonorGroupActiveCounit(), Singleton<HonorDataMgr>.Instance.GetHonorGroupCount());
	}
}

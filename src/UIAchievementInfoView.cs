/*
 * Shows the detail of one medal group. The title comes from the group config, and levels 1 to 6
 * are each fetched from HonorDataMgr. Each level is tagged with the player's medal if it is the
 * current level, and with its earned time from honor.times. The six entries then go to a
 * horizontal grid drawn by UIAchievementListItem.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Game;

public class UIAchievementInfoView : MonoBehaviour {

	Text mTitleText;
	Text mInfoText;
	GUIHorizontalDataGrid mDataGrid;

	void Awake()
	{
		PropsProxy proxy = GetComponent<PropsProxy> ();
		mInfoText = proxy.Get<Text> ("InfoText");
		mTitleText = proxy.Get<Text> ("TitleText");
		mDataGrid = proxy.Get<GUIHorizontalDataGrid> ("DataGrid");
		mDataGrid.tableItemRenderer = typeof(UIAchievementListItem);
	}

	public void Show(p_honor_medal honor)
	{
		HonorMedalGroupConfig honorGroup = Singleton<HonorDataMgr>.Instance
			.GetHonorGroup (honor.id);
		mTitleText.text = honorGroup.name;
		List<HonorMedalConfig> medals = new List<HonorMedalConfig> ();
		// Levels are 1-based, so the earned time of level i sits at times[i-1]. A missing entry
		// gives 0.
		for (int i = 1; i < 7; i++) 
		{
			HonorMedalConfig honorMedal = Singleton<HonorDataMgr>.Instance
				.GetHonorMedal (honor.id, i);
			if (i == honor.lv) 
			{
				honorMedal.medal = honor;
				mInfoText.text = Singleton<HonorDataMgr>.Instance.CreateInfo(honorMedal);
			} 
			else 
			{
				// The config object is written in place, so this clears any tag left by an earlier
				// Show if GetHonorMedal returns the same object.
				honorMedal.medal = null;
			}
			if (honor.times.Count > i - 1) 
			{
				honorMedal.time = honor.times [i - 1];
			} 
			else 
			{
				honorMedal.time = 0;
			}
			medals.Add (honorMedal);
		}
		mDataGrid.dataProvider = medals.ToArray ();
		// Scrolls so the level just below the current one comes first. For example, lv 4 goes to
		// item 2 (level 3), while lv 0 or 1 goes to the start.
		if (honor.lv >= 2) 
		{
			mDataGrid.GoToItem (honor.lv - 2);
		} 
		else 
		{
			mDataGrid.GoToItem (0);
		}
	}
}

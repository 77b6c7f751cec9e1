/*
 * Draws one level entry of the detail grid from a HonorMedalConfig prepared by
 * UIAchievementInfoView. A non-null medal marks the player's current level: it turns on the
 * current icon, uses the first background sprite and shows an earned-date line. Other entries show
 * the second background and no date. Every entry shows its level icon and its achievement point
 * reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAchievementListItem : MonoBehaviour,IDataRenderer
{
	GUIChangeSpriteImage mSelectedBG;
	GUIIcon mIcon;
	Image mCurrentIcon;
	Text mInfoText;
	Text mPointText;
	Text mTimeText;
	Image mArrowIcon;

	HonorMedalConfig _data;
	int _index = 0;
	void Awake()
	{
		PropsProxy proxy = GetComponent<PropsProxy> ();
		mSelectedBG = proxy.Get<GUIChangeSpriteImage> ("SelectedBG");
		mIcon = proxy.GetGameObject ("Icon").AddComponent<GUIIcon> ();
		mCurrentIcon = proxy.Get<Image> ("CurrentIcon");
		mInfoText = proxy.Get<Text> ("InfoText");
		mPointText = proxy.Get<Text> ("PointText");
		mTimeText = proxy.Get<Text> ("TimeText");
		mArrowIcon = proxy.Get<Image> ("ArrowIcon");
	}

	void UpdateUI()
	{
		// The medal is set only on the entry matching the player's level, so this branch picks out
		// the current level.
		if (_data.medal != null) 
		{
			mCurrentIcon.enabled = true;
			mSelectedBG.sprite = mSelectedBG.GetSprite ("tex_common_bg0_yuan1");
		}
		else 
		{
			mCurrentIcon.enabled = false;
			mSelectedBG.sprite = mSelectedBG.GetSprite ("tex_common_bg0_yuan2");
		}
		// Level is clamped to at least 1, so level 0 loads icon 1.
		mIcon.Load ("assetbundles/textures/icon/common_huizhang" + (int)Mathf.Max(_data.lv, 1));

		HonorMedalGroupConfig v = Singleton<HonorDataMgr>.Instance
			.GetHonorGroup (_data.id);
		HonorMedalConfig honorMedal = Singleton<HonorDataMgr> .Instance
			.GetHonorMedal (_data.id, _data.lv - 1);

		mPointText.text = string.Format("成就点 + {0}",_data.point);
		// The date shows only on the current level, even though time may also be set on other
		// entries.
		if (_data.medal != null) {
			mTimeText.text = string.Format ("{0}获得", TimeFormat.parseTimeToDay (_data.time));
		} 
		else 
		{
			mTimeText.text = "";
		}
	}

	#region IDataRenderer implementation

	public object data {
		get {
			return _data;
		}
		set {
			_data = value as HonorMedalConfig;
			UpdateUI ();
		}
	}
	public int index {
		get {
			return _index;
		}
		set {
			_index = value;
			// Index 5 is the sixth and last entry Show builds, so its arrow is hidden. Every other
			// index shows it.
			if (_index == 5) 
			{
				mArrowIcon.enabled = false;
			} 
			else 
			{
				mArrowIcon.enabled = true;
			}
		}
	}
	public void SetSelected (bool value)
	{
	}
	#endregion
}

/*
 * Draws one medal cell on an achievement page. Setting data looks up the medal's group for the
 * name and loads an icon by level. Clicking the icon dispatches HONOR_ITEM_CLICK with the medal,
 * and UIAchievementPanel answers by opening its detail view.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

public class UIAchievementItem : MonoBehaviour,IDataRenderer
{
	Text mNameText;
	Text mInfoText;
	GUIIcon mIcon;

	p_honor_medal _data;
	HonorMedalGroupConfig _honorMedalGroupConfig;
	int _index = 0;

	void Awake()
	{
		PropsProxy proxy = GetComponent<PropsProxy> ();
		mInfoText = proxy.Get<Text> ("InfoText");
		mNameText = proxy.Get<Text> ("NameText");
		mIcon = proxy.GetGameObject ("Icon").AddComponent<GUIIcon> ();
		Button mIconBtn = mIcon.gameObject.GetComponent<Button>();
		mIconBtn.AddListener (OnIconBtnClick);
	}

	void OnIconBtnClick()
	{
		GameDispatcher.Dispatch<p_honor_medal> ("HONOR_ITEM_CLICK", _data);
	}

	void UpdateUI()
	{
		mNameText.text = _honorMedalGroupConfig.name;
		// Level is clamped to at least 1, so a level-0 medal uses icon 1.
		mIcon.Load ("assetbundles/textures/icon/common_huizhang" + (int)Mathf.Max(_data.lv, 1));
	}

	#region IDataRenderer implementation
	public object data {
		get {
			return _data;
		}
		set {
			// Data must be a non-null p_honor_medal, because its id is read right away.
			_data = value as p_honor_medal;
			_honorMedalGroupConfig = Singleton<HonorDataMgr>.Instance.GetHonorGroup (_data.id);
			UpdateUI ();
		}
	}
	public int index {
		get {
			return _index;
		}
		set {
			_index = value;
		}
	}
	public void SetSelected (bool value)
	{
	}
	#endregion
}

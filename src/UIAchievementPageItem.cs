/*
 * Draws one page of the achievement panel's grid. It takes a list of medals and feeds them to a
 * data table whose cells are UIAchievementItem.
 */
using UnityEngine;
using Game;

public class UIAchievementPageItem : MonoBehaviour,IDataRenderer
{
	GUIDataTable mDataTable;
	System.Collections.Generic.List<p_honor_medal> _data;
	int _index = 0;
	#region IDataRenderer implementation
	public object data {
		get {
			return _data;
		}
		set {
			_data = value as System.Collections.Generic.List<p_honor_medal>;
			mDataTable.dataProvider = _data.ToArray ();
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

	void Awake()
	{
		// Awake must run before data is set, because the setter writes to mDataTable.
		mDataTable = GetComponent<GUIDataTable> ();
		mDataTable.tableItemRenderer = typeof(UIAchievementItem);
	}
}

/*
 * Wraps a UIStageBigItem found under the prefab's props and forwards a level and star count to its
 * SetStage.
 */
using UnityEngine;

public class UIStageListItem : MonoBehaviour {

    private UIStageBigItem stageBigItem;

	// Use this for initialization
	void Awake () {
        PropsProxy props = GetComponent<PropsProxy>();
        stageBigItem = props.GetGameObject("UIStageBigItem").AddComponent<UIStageBigItem>();
	}
	
    public void Show(int lv, int xp)
    {
        stageBigItem.SetStage(lv, xp);
    }
}

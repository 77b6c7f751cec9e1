/*
 * Fills the personal-background grid with the PersonalBG feature list each time the view is
 * enabled, rendering entries as UIChooseInfoBGItem.
 */
using UnityEngine;

public class UIChooseInfoBGView : MonoBehaviour
{
    private GUIDataGridII infoBGList;
    
    void Awake()
    {
        PropsProxy pp = GetComponent<PropsProxy>();
        infoBGList = pp.Get<GUIDataGridII>("InfoItemList");
        infoBGList.tableItemRenderer = typeof(UIChooseInfoBGItem);
    }

    void OnEnable()
    {
        // Before features are initialised, the grid keeps its previous contents.
        if (Singleton<FeatureDataMgr>.Instance.isInitFeatures())
        {
            infoBGList.dataProvider = Singleton<FeatureDataMgr>.Instance.GetFeatureList(FeatureType.PersonalBG).ToArray();
        }
    }
}

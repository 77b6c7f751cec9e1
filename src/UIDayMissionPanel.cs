/*
 * Shows current missions in a vertical grid of UIMissionItem rows. It listens for
 * MISSION_LIST_UPDATE only while enabled and refills immediately on enable.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

public class UIDayMissionPanel : MonoBehaviour
{   
    private GUIVerticalDataGrid mDataGrid;

    private void Awake()
    {
        PropsProxy propsProxy = this.GetComponent<PropsProxy>();
        mDataGrid = propsProxy.Get<GUIVerticalDataGrid>("DataGrid");
        mDataGrid.tableItemRenderer = typeof(UIMissionItem);
    }

    void OnEnable()
    {
        GameDispatcher.AddEventListener("MISSION_LIST_UPDATE", OnMissionListUpdate);
        OnMissionListUpdate();
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener("MISSION_LIST_UPDATE", OnMissionListUpdate);
    }

    private void OnMissionListUpdate()
    {
        // Binds the full current list, not only day missions, as an array copy.
        mDataGrid.dataProvider = Singleton<MissionDataMgr>.Instance.currentMissions.ToArray();
    }
}

/*
 * Lists every career config in a grid of UICarrerIconItem renderers, with a header showing the
 * owned count against the total. The list is rebuilt each time the object is enabled. Picking a
 * career sends a switch request only when it differs from the role's current career and is
 * unlocked.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIChooseCarrerItem : MonoBehaviour {
    //无选择权玩家显示列表
    private Text mCarrerNumText;
    private GUIDataGridII mCarrrerScrollView;

    void Awake() {
        PropsProxy proxy = GetComponent<PropsProxy>();
        mCarrerNumText = proxy.Get<Text>("CarrerNumText");
        mCarrrerScrollView = proxy.Get<GUIDataGridII>("CarrrerScrollView");
        mCarrrerScrollView.tableItemRenderer = typeof(UICarrerIconItem);
        mCarrrerScrollView.selectedChangeHandler += OnSelectedChangeHandler;
    }

    void OnEnable() {
        UpdateUI();
    }

    void OnDisable() {//ILRuntime下OnDestroy不触发
    }

    void OnSelectedChangeHandler(object data) {
        ConfigCarrerData selectCarrerData = data as ConfigCarrerData;
        // Selecting the current career or a locked one does nothing.
        if (selectCarrerData != null && selectCarrerData.id != Singleton<Global>.Instance.role.carrer && !Singleton<RoleDataMgr>.Instance.IsLockCarrer(selectCarrerData.id)) {
            BaseController<RoleController>.Instance.RequestCarrerSwitch(selectCarrerData.id);
        }
    }

    private void UpdateUI() {
        List<ConfigCarrerData> carrerList = Singleton<SceneConfigMgr>.Instance.GetCarrerConfigList();

        if (carrerList != null) {
            // Example: with 3 owned out of 10 configs the header reads (3/10).
            mCarrerNumText.text = string.Format(
                "所有角色（{0}/{1}）",
                Singleton<RoleDataMgr>.Instance.GetCarrerListCount(),
                carrerList.Count);
            mCarrrerScrollView.dataProvider = carrerList.ToArray();
        }
    }
}

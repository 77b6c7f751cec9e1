/*
 * Lists the configured sline sets in a grid of UISlineSetListItem rows. Show fills the grid;
 * enabling does not call it, but list and item update events do while the panel is active.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UISlineSetPanel : BaseUI
{
    private GUIDataGridII SetList;

    void Awake()
    {
        this.showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy pp = base.GetComponent<PropsProxy>();
        this.SetList = pp.Get<GUIDataGridII>("SetList");
        this.SetList.tableItemRenderer = typeof(UISlineSetListItem);
    }

    private void OnEnable()
    {
        GameDispatcher.AddEventListener("SLINE_LIST_UPDATE", OnSlineListUpdate);
        GameDispatcher.AddEventListener("SLINE_ITEM_UPDATE", OnSlineListUpdate);
    }

    private void OnDisable()
    {
        GameDispatcher.RemoveEventListener("SLINE_LIST_UPDATE", OnSlineListUpdate);
        GameDispatcher.RemoveEventListener("SLINE_ITEM_UPDATE", OnSlineListUpdate);
    }

    private void OnSlineListUpdate()
    {
        this.Show();
    }

    public void Show()
    {
        // Each call replaces the provider with a fresh array copy of the set list.
        this.SetList.dataProvider = Singleton<SlineDataMgr>.Instance.SetConfigList.ToArray();
    }
}

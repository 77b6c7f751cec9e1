/*
 * Runs the sline screen: a list of the current set's slines and a detail area that switches among
 * three views, set info, intensify and slot. Clicks on list rows and badges arrive as dispatched
 * events and pick the view to show. The intensify and slot views return to info by dispatching
 * SLINE_SHOW_INFO_ITEM. The selected row and badge are tracked through properties that move the
 * highlight. currentSline and currentSlot hold the ids the detail views are shown with. The first
 * time a role opens the screen, the first sline is preselected.
 */
using System;
using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UISlinePanel : BaseUI
{
    //套装按钮
    private Button SetButton;
    private Text SetBtnText;
    // 拳魂列表
    private GUIDataGridII SlineList;
    // 拳魂信息模块
    private UISlineInfoItem InfoItem;
    private GameObject NoInfoItem;
    // 拳魂强化模块
    private UISlineIntensifyItem IntensifyItem;
    // 拳魂孔位模块
    private UISlineSoltItem SoltItem;
    // 拳魂说明按钮
    private Button InfoButton;
    // 拳魂相关徽章按钮
    private Button MoreButton;

    /// <summary>
    /// These ids persist across view switches and are passed to the intensify and slot views.
    /// </summary>
    private int currentSline;
    private int currentSlot;

    private UISlineListItem _currentSlineItem;
    public UISlineListItem currentSlineItem
    {
        get
        {
            return this._currentSlineItem;
        }
        // Removes the highlight from the previous row before highlighting the new one; assigning
        // null just clears the highlight.
        set
        {
            if (this._currentSlineItem != null)
            {
                this._currentSlineItem.SetSelected(false);
            }
            this._currentSlineItem = value;
            if (this._currentSlineItem != null)
            {
                this._currentSlineItem.SetSelected(true);
            }
        }
    }

    private UISlineListBadgeItem _currentSlotItem;
    public UISlineListBadgeItem currentSlotItem
    {
        get
        {
            return this._currentSlotItem;
        }
        // Hands the highlight over the same way as currentSlineItem, but for badge items.
        set
        {
            if (this._currentSlotItem != null)
            {
                this._currentSlotItem.SetSelected(false);
            }
            this._currentSlotItem = value;
            if (this._currentSlotItem != null)
            {
                this._currentSlotItem.SetSelected(true);
            }
        }
    }

    void Awake()
    {
        this.showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy pp = base.GetComponent<PropsProxy>();
        this.SetButton = pp.Get<Button>("SetButton");
        this.SetButton.AddListener(this.OnSetBtnClick);
        // The button's label is its first child Text and shows the current set's name.
        this.SetBtnText = this.SetButton.transform.GetComponentInChildren<Text>();
        this.SlineList = pp.Get<GUIDataGridII>("SlineList");
        this.SlineList.tableItemRenderer = typeof(UISlineListItem);
        this.NoInfoItem = pp.GetGameObject("NoInfoItem");
        this.InfoItem = pp.GetGameObject("InfoItem").AddComponent<UISlineInfoItem>();
        this.IntensifyItem = pp.GetGameObject("IntensifyItem").AddComponent<UISlineIntensifyItem>();
        this.SoltItem = pp.GetGameObject("SoltItem").AddComponent<UISlineSoltItem>();
        this.InfoButton = pp.Get<Button>("InfoButton");
        this.InfoButton.AddListener(this.OnInfoBtnClick);
        this.MoreButton = pp.Get<Button>("MoreButton");
        this.MoreButton.AddListener(this.OnMoreBtnClick);
    }

    private void OnEnable()
    {
        GameDispatcher.AddEventListener("SLINE_LIST_UPDATE", this.OnSlineListUpdate);
        GameDispatcher.AddEventListener("SLINE_ITEM_UPDATE", this.OnSlineItemUpdate);
        GameDispatcher.AddEventListener<UISlineListItem>("SLINE_ITEM_CLICK", this.OnSlineItemClick);
        GameDispatcher.AddEventListener<UISlineListBadgeItem>("SLINE_BADGE_ITEM_CLICK", this.OnSlineBadgeItemClick);
        GameDispatcher.AddEventListener<int, int>("SLINE_BADGE_ITEM_SELECT", this.OnSlineBadgeClick);
        GameDispatcher.AddEventListener("SLINE_SHOW_INFO_ITEM", this.ShowInfoItem);

        // Draws the list on every enable, not only when a list update event arrives.
        this.OnSlineListUpdate();
    }

    private void OnDisable()
    {
        GameDispatcher.RemoveEventListener("SLINE_LIST_UPDATE", this.OnSlineListUpdate);
        GameDispatcher.RemoveEventListener("SLINE_ITEM_UPDATE", this.OnSlineItemUpdate);
        GameDispatcher.RemoveEventListener<UISlineListItem>("SLINE_ITEM_CLICK", this.OnSlineItemClick);
        GameDispatcher.RemoveEventListener<UISlineListBadgeItem>("SLINE_BADGE_ITEM_CLICK", this.OnSlineBadgeItemClick);
        GameDispatcher.RemoveEventListener<int, int>("SLINE_BADGE_ITEM_SELECT", this.OnSlineBadgeClick);
        GameDispatcher.RemoveEventListener("SLINE_SHOW_INFO_ITEM", this.ShowInfoItem);
    }

    private void OnSlineListUpdate()
    {
        // With no set chosen yet, the list and labels keep whatever they last showed.
        if (Singleton<SlineDataMgr>.Instance.CurrentSet == 0)
            return;
        this.SetBtnText.text = Singleton<SlineDataMgr>.Instance.GetSlineSet(Singleton<SlineDataMgr>.Instance.CurrentSet).name;
        this.SlineList.dataProvider = Singleton<SlineDataMgr>.Instance.SlineConfigList.ToArray();
        // The info view's own OnEnable redraws only the set it last held. The explicit Show below
        // loads the current set.
        this.ShowInfoItem();

        this.InfoItem.Show(Singleton<SlineDataMgr>.Instance.CurrentSet);

        // A PlayerPrefs flag keyed by role id plus a fixed suffix records that the first-open
        // preselection has run, and any non-empty value skips it.
        string res = UnityEngine.PlayerPrefs.GetString(Singleton<Global>.Instance.role.id + "sline_first_open");
        if (!string.IsNullOrEmpty(res))
            return;
        // Row 0 is highlighted through the grid index and the intensify view opens for config id
        // 1. OnSlineItemClick relies on index 0 to undo this.
        this.SlineList.selectIndex = 0;
        ConfigSlineData sline = Singleton<SlineDataMgr>.Instance.GetSlineConfig(1);
        this.currentSline = sline.id;
        this.ShowIntensifyItem();
        UnityEngine.PlayerPrefs.SetString(Singleton<Global>.Instance.role.id + "sline_first_open", "true");
    }

    /// <summary>
    /// Refreshes only the list and the set label. The intensify and slot views subscribe to the
    /// same event and redraw themselves.
    /// </summary>
    private void OnSlineItemUpdate()
    {
        this.SetBtnText.text = Singleton<SlineDataMgr>.Instance.GetSlineSet(Singleton<SlineDataMgr>.Instance.CurrentSet).name;
        this.SlineList.dataProvider = Singleton<SlineDataMgr>.Instance.SlineConfigList.ToArray();
    }

    /// <summary>
    /// Selects a badge by sline and slot id. Nothing happens if that row or badge is not among the
    /// grid's current children.
    /// </summary>
    private void OnSlineBadgeClick(int sline, int slot)
    {
        UISlineListItem item = this.GetSlineListItem(sline);
        if (item != null)
        {
            UISlineListBadgeItem badge = item.GetSlineListBadgeItem(slot);
            if (badge != null)
            {
                this.OnSlineBadgeItemClick(badge);
            }
        }
    }

    /// <summary>
    /// Highlights the badge and then its sline's row, and opens the slot view. The row lookup may
    /// return null, which leaves no row highlighted.
    /// </summary>
    private void OnSlineBadgeItemClick(UISlineListBadgeItem item)
    {
        this.currentSlotItem = item;
        SlineListBadgeItemData data = item.data as SlineListBadgeItemData;
        this.currentSline = data.sline;
        this.currentSlot = data.slot.id;
        this.currentSlineItem = this.GetSlineListItem(this.currentSline);
        this.ShowSlotItem();
    }

    /// <summary>
    /// Scans the grid content's children in order. Only existing rows carrying a ConfigSlineData
    /// with a matching id are returned; otherwise the result is null.
    /// </summary>
    private UISlineListItem GetSlineListItem(int id)
    {
        for (int i = 0; i < this.SlineList.content.transform.childCount; i++)
        {
            UISlineListItem item = this.SlineList.content.transform.GetChild(i).gameObject.GetComponent<UISlineListItem>();
            if (item != null)
            {
                ConfigSlineData data = item.data as ConfigSlineData;
                if (data != null && data.id == id)
                {
                    return item;
                }
            }
        }
        return null;
    }

    private void OnSlineItemClick(UISlineListItem item)
    {
        // Index 0 is left over from the first-open preselection, so it is cleared and the row for
        // config id 1 unhighlighted first.
        if (this.SlineList.selectIndex == 0)
        {
            // 新功能开放，点击拳魂会退出新说明界面
            this.SlineList.selectIndex = -1;
            this.GetSlineListItem(1).SetSelected(false);
        }
        this.currentSlineItem = item;
        ConfigSlineData sline = item.data as ConfigSlineData;
        this.currentSline = sline.id;
        this.ShowIntensifyItem();
    }

    /// <summary>
    /// Slot mode shows only the slot view and the More button.
    /// </summary>
    public void ShowSlotItem()
    {
        GameUtility.SetActiveSelf(this.IntensifyItem.gameObject, false);
        GameUtility.SetActiveSelf(this.SoltItem.gameObject, true);
        GameUtility.SetActiveSelf(this.MoreButton.gameObject, true);
        GameUtility.SetActiveSelf(this.NoInfoItem, false);
        GameUtility.SetActiveSelf(this.InfoItem.gameObject, false);
        this.SoltItem.Show(this.currentSline, this.currentSlot);
    }

    /// <summary>
    /// Intensify mode drops the badge highlight but keeps the sline row highlighted, and hides the
    /// More button.
    /// </summary>
    public void ShowIntensifyItem()
    {
        this.currentSlotItem = null;
        GameUtility.SetActiveSelf(this.IntensifyItem.gameObject, true);
        GameUtility.SetActiveSelf(this.SoltItem.gameObject, false);
        GameUtility.SetActiveSelf(this.MoreButton.gameObject, false);
        GameUtility.SetActiveSelf(this.NoInfoItem, false);
        GameUtility.SetActiveSelf(this.InfoItem.gameObject, false);
        this.IntensifyItem.Show(this.currentSline);
    }

    /// <summary>
    /// Info mode clears both highlights. ShowNoInfo for the current set decides between the
    /// placeholder and the attribute view.
    /// </summary>
    public void ShowInfoItem()
    {
        this.currentSlineItem = null;
        this.currentSlotItem = null;
        GameUtility.SetActiveSelf(this.IntensifyItem.gameObject, false);
        GameUtility.SetActiveSelf(this.SoltItem.gameObject, false);
        GameUtility.SetActiveSelf(this.MoreButton.gameObject, true);

        bool isNoInfo = Singleton<SlineDataMgr>.Instance.ShowNoInfo(Singleton<SlineDataMgr>.Instance.CurrentSet);
        if (isNoInfo)
        {
            GameUtility.SetActiveSelf(this.NoInfoItem, true);
            GameUtility.SetActiveSelf(this.InfoItem.gameObject, false);
        }
        else
        {
            GameUtility.SetActiveSelf(this.NoInfoItem, false);
            GameUtility.SetActiveSelf(this.InfoItem.gameObject, true);
        }
    }

    private void OnSetBtnClick()
    {
        BaseController<SlineController>.Instance.ShowSlineSetPanel();
    }

    private void OnInfoBtnClick()
    {
        // The stored text contains quote characters and literal backslash-n pairs. The quotes are
        // stripped and the pairs become real line breaks.
        string content = Singleton<Global>.Instance.GetETC("sline_explain_all").Replace("\"", "").Replace("\\n", "\n");
        SingletonMonoBehaviour<UIPanelMgr>.Instance.ShowInfoDescPanel(content, "玩法说明");
    }

    private void OnMoreBtnClick()
    {
        BaseController<BadgeController>.Instance.ShowBadgePanel();
    }
}

/*
 * Shows one badge slot of a sline in the current set: the badge placed there, if any, and the bag
 * badges that match it. Show reads both from SlineDataMgr and runs again on enable and on item and
 * pack updates, using the stored sline and slot. Choosing a bag badge, or pressing remove, sends
 * RequestSlineSlot for the current set and the stored sline and slot. Close returns the panel to
 * its info view.
 */
using System;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UISlineSoltItem : MonoBehaviour
{
    private int currentSline;
    private int currentSlot;

    private Button CloseButton;
    // 可放入的徽章列表
    private GUIDataGridII BadgeList;
    private GameObject NoBadgeItem;
    private GameObject HasBadgeItem;
    private GameObject HasBadgeListItem;
    // 拳魂列表的徽章
    private UISlineSoltBadgeItem SoltBadgeItem;
    private Button SoltCloseButton;

    void Awake()
    {
        PropsProxy pp = base.GetComponent<PropsProxy>();
        this.CloseButton = pp.Get<Button>("CloseButton");
        this.CloseButton.AddListener(OnCloseBtnClick);
        this.BadgeList = pp.Get<GUIDataGridII>("BadgeList");
        this.BadgeList.tableItemRenderer = typeof(UISlineSoltBadgeItem);
        this.NoBadgeItem = pp.GetGameObject("NoBadgeItem");
        this.HasBadgeItem = pp.GetGameObject("HasBadgeItem");
        this.HasBadgeListItem = pp.GetGameObject("HasBadgeListItem");
        this.SoltBadgeItem = pp.GetGameObject("SoltBadgeItem").AddComponent<UISlineSoltBadgeItem>();
        this.SoltBadgeItem.isMyItem = true;
        this.SoltCloseButton = pp.Get<Button>("SoltCloseButton");
        this.SoltCloseButton.AddListener(OnSoltCloseBtnClick);
    }

    private void OnEnable()
    {
        GameDispatcher.AddEventListener("SLINE_ITEM_UPDATE", OnSlineUpdate);
        GameDispatcher.AddEventListener<UInt32>("SLINE_BADGE_SET_CLICK", this.OnSlineSlotBadgeClick);
        GameDispatcher.AddEventListener("PACK_LIST_UPDATE", OnSlineUpdate);
        this.OnSlineUpdate();
    }

    private void OnDisable()
    {
        GameDispatcher.RemoveEventListener("SLINE_ITEM_UPDATE", OnSlineUpdate);
        GameDispatcher.RemoveEventListener<UInt32>("SLINE_BADGE_SET_CLICK", this.OnSlineSlotBadgeClick);
        GameDispatcher.RemoveEventListener("PACK_LIST_UPDATE", OnSlineUpdate);
    }

    /// <summary>
    /// The received id is sent as the new badge for the stored slot.
    /// </summary>
    private void OnSlineSlotBadgeClick(UInt32 id)
    {
        BaseController<SlineController>.Instance.RequestSlineSlot(Singleton<SlineDataMgr>.Instance.CurrentSet, this.currentSline, this.currentSlot, id);
    }

    private void OnSoltCloseBtnClick()
    {
        // Sends badge id 0, the same value Show reads as an empty slot.
        BaseController<SlineController>.Instance.RequestSlineSlot(Singleton<SlineDataMgr>.Instance.CurrentSet, this.currentSline, this.currentSlot, 0);
    }

    private void OnCloseBtnClick()
    {
        GameDispatcher.Dispatch("SLINE_SHOW_INFO_ITEM");
    }

    private void OnSlineUpdate()
    {
        this.Show(currentSline, currentSlot);
    }

    public void Show(int sline, int slot)
    {
        currentSline = sline;
        currentSlot = slot;
        // The ids are stored before this check, so later events redraw the same slot. Sline 0
        // means there is nothing to show.
        if (currentSline == 0)
        {
            return;
        }
        UInt32 badgeId = Singleton<SlineDataMgr>.Instance.GetBadgeInSolt(Singleton<SlineDataMgr>.Instance.CurrentSet, currentSline, currentSlot);
        if (badgeId == 0)
        {
            GameUtility.SetActiveSelf(this.HasBadgeItem, false);
            GameUtility.SetActiveSelf(this.NoBadgeItem, true);
            // The badge grid is moved under whichever container is visible, and zeroing both
            // offsets makes its rect fill that container's anchors.
            GameUtility.AddChild(this.NoBadgeItem, this.BadgeList.gameObject, true);
            RectTransform rtf = this.BadgeList.gameObject.GetComponent<RectTransform>();
            rtf.offsetMax = Vector2.zero;
            rtf.offsetMin = Vector2.zero;
        }
        else
        {
            GameUtility.SetActiveSelf(this.HasBadgeItem, true);
            GameUtility.SetActiveSelf(this.NoBadgeItem, false);
            GameUtility.AddChild(this.HasBadgeListItem, this.BadgeList.gameObject, true);
            RectTransform rtf = this.BadgeList.gameObject.GetComponent<RectTransform>();
            rtf.offsetMax = Vector2.zero;
            rtf.offsetMin = Vector2.zero;

            // The placed badge is looked up in the pack by its id.
            this.SoltBadgeItem.data = Singleton<PackDataMgr>.Instance.GetGoodsById(badgeId);
        }
        ConfigSlineData sSline = Singleton<SlineDataMgr>.Instance.GetSlineConfig(currentSline);
        // Only bag badges that match this sline's badge field for the current set are offered.
        this.BadgeList.dataProvider = Singleton<SlineDataMgr>.Instance.GetSlineBadgeInBag(Singleton<SlineDataMgr>.Instance.CurrentSet, sSline.badge).ToArray();
    }
}

/*
 * Drives the mission panel with two tabs: daily missions, and VIP missions with a liveness reward
 * track. Awake wires each data table to its row renderer, registers hot-point dots on the first
 * two tab buttons and hooks tab changes. Each time the panel is enabled, it subscribes to mission,
 * liveness and VIP updates, picks a tab and rebuilds it. OnBarSelectedChange is the single refresh
 * path for both tabs, and its VIP branch also refreshes the liveness area. Enabling and disabling
 * dispatch HIDE_LOGIN_PANEL_BAR with false and true as a pair.
 */
using Game;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIMissionPanel : BaseUI
{
    private GUITabBar mTopBar;

    private GUIDataTable DayMissionList;

    private GUIDataTable VipMissionList;

    private GUIDataTable LivenessList;

    private GUIDataTable GoodsList;

    private GUIScrollRectCenter srcenter;

    private GameObject DayAllFinishItem;

    private GameObject HasVipItem;

    private GameObject NoVipItem;

    private Button GetViplButton;

    private Text LivenessDayText;

    private Text LivenessMonthText;

    private Text LivenessVIPDeadLineText;

    private GameObject VipAllFinishItem;

    private GameObject VipMissionItem;

    private UICoinItem CoinItem;

    /// <summary>
    /// Reused buffer holding a reversed copy of the manager's liveness list, so the manager's own
    /// list is not reordered here.
    /// </summary>
    private List<Game.p_liveness_state> tempLivenessList = new List<Game.p_liveness_state>();

    private void Awake()
    {
        this.showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy component = base.GetComponent<PropsProxy>();
        this.DayMissionList = component.Get<GUIDataTable>("DayMissionList");
        this.DayMissionList.tableItemRenderer = typeof(UIDayMissionItem);
        this.VipMissionList = component.Get<GUIDataTable>("VipMissionList");
        this.VipMissionList.tableItemRenderer = typeof(UIVipMissionItem);
        this.LivenessList = component.Get<GUIDataTable>("LivenessList");
        this.LivenessList.tableItemRenderer = typeof(UILivenessItem);
        // The liveness table gets a horizontal centring helper, used after each rebuild to scroll
        // to the current node.
        this.srcenter = this.LivenessList.gameObject.AddComponent<GUIScrollRectCenter>();
        this.srcenter.dirType = GUIScrollRect.DirectionType.Horizontal;
        this.GoodsList = component.Get<GUIDataTable>("GoodsList");
        this.GoodsList.tableItemRenderer = typeof(UIGoodsGainItem);
        this.LivenessDayText = component.Get<Text>("LivenessDayText");
        this.LivenessMonthText = component.Get<Text>("LivenessMonthText");
        this.LivenessVIPDeadLineText = component.Get<Text>("LivenessVIPDeadLineText");
        this.CoinItem = component.GetGameObject("CoinItem").AddComponent<UICoinItem>();
        this.DayAllFinishItem = component.GetGameObject("DayAllFinishItem");
        this.VipAllFinishItem = component.GetGameObject("VipAllFinishItem");
        this.VipMissionItem = component.GetGameObject("VipMissionItem");
        this.HasVipItem = component.GetGameObject("HasVipItem");
        this.NoVipItem = component.GetGameObject("NoVipItem");
        this.GetViplButton = component.Get<Button>("GetViplButton");
        Extensions.AddListener(this.GetViplButton, new UnityAction(this.OnGetVipBtnClick));
        // The VIP purchase button is shown only when ApplicationManager allows pay UI, and this is
        // decided once in Awake.
        GameUtility.SetActiveSelf(this.GetViplButton.gameObject, ApplicationManager.IsShowPayUI());
        this.mTopBar = component.Get<GUITabBar>("TopBar");
        // Tab button 0 carries the daily hot point and button 1 the VIP one, each on a child named
        // Point.
        Transform transform = this.mTopBar.buttonGroups[0].transform.FindChild("Point");
        Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.MISSION, HotPointMgr.MISSION_DAY, transform.gameObject);
        Transform transform2 = this.mTopBar.buttonGroups[1].transform.FindChild("Point");
        Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.MISSION, HotPointMgr.MISSION_VIP, transform2.gameObject);
        this.mTopBar.buttonSelectedChange += new GUITabBar.ButtonSelectedChange(this.OnBarSelectedChange);
        // Sets the starting tab; OnOpenPanel chooses again on every enable.
        this.mTopBar.selectedIndex = 0;
    }

    private void OnEnable()
    {
        GameDispatcher.AddEventListener("MISSION_LIST_UPDATE", new EventCallback(this.OnUpdateMission));
        GameDispatcher.AddEventListener("LIVENESS_LIST_UPDATE", new EventCallback(this.UpdateLivenessItem));
        GameDispatcher.AddEventListener("VIP_INFO_UPDATE", new EventCallback(OnVipInfoUpdate));
        OnOpenPanel();
        GameDispatcher.Dispatch("HIDE_LOGIN_PANEL_BAR", false);
    }

    private void OnDisable()
    {
        GameDispatcher.RemoveEventListener("MISSION_LIST_UPDATE", new EventCallback(this.OnUpdateMission));
        GameDispatcher.RemoveEventListener("LIVENESS_LIST_UPDATE", new EventCallback(this.UpdateLivenessItem));
        GameDispatcher.RemoveEventListener("VIP_INFO_UPDATE", new EventCallback(this.OnVipInfoUpdate));
        GameDispatcher.Dispatch("HIDE_LOGIN_PANEL_BAR", true);
    }

    private void OnOpenPanel()
    {
        bool isDayHot = Singleton<HotPointMgr>.Instance.HasActiveHot(HotPointMgr.MISSION, HotPointMgr.MISSION_DAY);
        bool isVipHot = Singleton<HotPointMgr>.Instance.HasActiveHot(HotPointMgr.MISSION, HotPointMgr.MISSION_VIP);
        // The VIP tab opens only when it has a hot point and the daily tab has none. For example,
        // if both are active, the daily tab opens.
        if (isVipHot && !isDayHot)
        {
            this.mTopBar.selectedIndex = 1;
        }
        else
        {
            this.mTopBar.selectedIndex = 0;
        }
        // Called directly, so the chosen tab's content is rebuilt on each open, whatever the tab
        // bar does on assignment.
        OnBarSelectedChange();
    }

    private void OnGetVipBtnClick()
    {
        BaseController<PayController>.Instance.ShowPayPanel(1);
    }

    /// <summary>
    /// Mission and VIP updates both just rebuild whichever tab is selected.
    /// </summary>
    private void OnUpdateMission()
    {
        OnBarSelectedChange();
    }

    private void OnVipInfoUpdate()
    {
        OnBarSelectedChange();
    }

    private void OnBarSelectedChange()
    {
        if (this.mTopBar.selectedIndex == 0)
        {
            List<p_mission> dayMissions = Singleton<MissionDataMgr>.Instance.GetDayMission();
            bool isAllFinish = true;
            // The daily tab counts as all finished only if every mission is COMMIT. An empty list
            // also counts as finished and shows the finish item.
            for (int i = 0; i < dayMissions.Count; i++)
            {
                if (dayMissions[i].state != (byte)MissionState.COMMIT)
                {
                    isAllFinish = false;
                }
            }
            if (isAllFinish)
            {
                GameUtility.SetActiveSelf(this.DayAllFinishItem, true);
                GameUtility.SetActiveSelf(this.DayMissionList.gameObject, false);
            }
            else
            {
                GameUtility.SetActiveSelf(this.DayAllFinishItem, false);
                GameUtility.SetActiveSelf(this.DayMissionList.gameObject, true);
                this.DayMissionList.dataProvider = Singleton<MissionDataMgr>.Instance.GetDayMission().ToArray();
            }
        }
        else if (this.mTopBar.selectedIndex == 1)
        {
            List<p_mission> vipMissions = Singleton<MissionDataMgr>.Instance.GetVipMission();
            // The VIP table is filled before the finish check, so it is current even while hidden.
            VipMissionList.dataProvider = vipMissions.ToArray();
            bool isAllFinish = true;
            for (int j = 0; j < vipMissions.Count; j++)
            {
                if (vipMissions[j].state != (byte)MissionState.COMMIT)
                {
                    isAllFinish = false;
                }
            }
            if (isAllFinish)
            {
                GameUtility.SetActiveSelf(this.VipAllFinishItem, true);
                GameUtility.SetActiveSelf(this.VipMissionItem, false);
                // Both branches show exactly one of HasVipItem and NoVipItem, chosen by whether
                // vip_lv is above 0.
                GameUtility.SetActiveSelf(this.HasVipItem, Singleton<Global>.Instance.role.vip_lv > 0);
                GameUtility.SetActiveSelf(this.NoVipItem, Singleton<Global>.Instance.role.vip_lv == 0);
                GameUtility.SetActiveSelf(this.VipMissionList.gameObject, false);
            }
            else
            {
                GameUtility.SetActiveSelf(this.VipAllFinishItem, false);
                GameUtility.SetActiveSelf(this.VipMissionItem, true);
                GameUtility.SetActiveSelf(this.HasVipItem, Singleton<Global>.Instance.role.vip_lv > 0);
                GameUtility.SetActiveSelf(this.NoVipItem, Singleton<Global>.Instance.role.vip_lv == 0);
                GameUtility.SetActiveSelf(this.VipMissionList.gameObject, true);
            }
            // The liveness area is refreshed here only for the VIP tab. LIVENESS_LIST_UPDATE also
            // calls UpdateLivenessItem directly, whatever tab is selected.
            this.UpdateLivenessItem();
        }
    }

    private void UpdateLivenessItem()
    {
        // Without VIP, only the monthly goods preview is filled and the method returns, leaving
        // the texts and the liveness track as they were.
        if (Singleton<Global>.Instance.role.vip_lv == 0)
        {
            this.GoodsList.dataProvider = Singleton<LivenessDataMgr>.Instance.GetMonthLivenessGoods().ToArray();
            return;
        }
        LivenessDayText.text = string.Format("今日活跃度  <color=green>{0}</color>", Singleton<LivenessDataMgr>.Instance.daily);
        LivenessMonthText.text = string.Format("总活跃度 <color=#91F7A7>{0}</color>", Singleton<LivenessDataMgr>.Instance.total);
        LivenessVIPDeadLineText.text = string.Format("VIP任务距离失效还有 <color=green>{0}</color>", TimeFormat.GetLeftTimeZh(Singleton<Global>.Instance.role.vip_ends));
        tempLivenessList.Clear();
        int scrollToIndex = 0;
        for (int i = 0; i < Singleton<LivenessDataMgr>.Instance.livenessList.Count; i++)
        {
            tempLivenessList.Add(Singleton<LivenessDataMgr>.Instance.livenessList[i]);
        }
        // The copy is reversed, so the manager's last entry comes first in the track.
        tempLivenessList.Reverse();
        if (Singleton<LivenessDataMgr>.Instance.CurrentLiveness != null)
        {
            // The current node's position is found in reversed order. For example, with 5 entries
            // and the current one at index 1 in the manager's list, scrollToIndex is 3. With no
            // current node or no match, the track scrolls to 0.
            for (int i = 0; i < tempLivenessList.Count; i++)
            {
                if (tempLivenessList[i].id == Singleton<LivenessDataMgr>.Instance.CurrentLiveness.id)
                {
                    scrollToIndex = i;
                }
            }
        }
        LivenessList.dataProvider = tempLivenessList.ToArray();
        // Child positions are updated before jumping, and both steps are skipped for an empty
        // track.
        if (tempLivenessList.Count > 0)
        {
            srcenter.UpdateChildPos();
            srcenter.GoToIndex(scrollToIndex);
        }
    }
}

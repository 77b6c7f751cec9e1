/*
 * Fills the two grids of the DRAGONDAYS notice section: missions from the DRAGONDAYS party and
 * rewards from the DRAGONDAYS_ITEM party, plus a count text and a fill bar. It redraws when
 * enabled and on each PARTY_DATA_UPDATE while enabled, and removes the listener on disable so a
 * hidden section does not redraw.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;


public class UIDragondayItem : MonoBehaviour
{
    private GUIDataGridII MissionList;
    private GUIDataGridII ItemList;
    private Image ItemBar;
    private Text NumText;


    void Awake()
    {
        PropsProxy pp = GetComponent<PropsProxy>();
        MissionList = pp.Get<GUIDataGridII>("MissionList");
        // Each grid row is built from the renderer type set here, and receives one p_party_item
        // through its data setter.
        MissionList.tableItemRenderer = typeof(UIDragondayMissionListItem);
        ItemList = pp.Get<GUIDataGridII>("ItemList");
        ItemList.tableItemRenderer = typeof(UIDragondayItemListItem);
        ItemBar = pp.Get<Image>("ItemBar");
        NumText = pp.Get<Text>("NumText");
    }


    void OnEnable()
    {
        GameDispatcher.AddEventListener(GameEvent.PARTY_DATA_UPDATE, UpdateUI);
        UpdateUI();
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener(GameEvent.PARTY_DATA_UPDATE, UpdateUI);
    }

    void UpdateUI()
    {
        // A grid is filled only when its party exists; a missing party leaves that grid's previous
        // contents.
        p_party party = Singleton<PartyDataMgr>.Instance.GetParty(PartyDataMgr.DRAGONDAYS);
        p_party itemParty = Singleton<PartyDataMgr>.Instance.GetParty(PartyDataMgr.DRAGONDAYS_ITEM);
        if (party != null)
        {
            MissionList.dataProvider = Singleton<PartyDataMgr>.Instance.GetParty(PartyDataMgr.DRAGONDAYS).items.ToArray();
        }
        if (itemParty != null)
        {
            ItemList.dataProvider = Singleton<PartyDataMgr>.Instance.GetParty(PartyDataMgr.DRAGONDAYS_ITEM).items.ToArray();
            NumText.text = Singleton<PartyDataMgr>.Instance.GetPartyMaxCond(PartyDataMgr.DRAGONDAYS_ITEM).ToString();
            // The fill is finished items over total items, scaled by 0.9107468; for example, 3 of
            // 6 finished gives about 0.455.
            ItemBar.fillAmount = 0.9107468f * ((float)Singleton<PartyDataMgr>.Instance.GetPartyFinishItem(PartyDataMgr.DRAGONDAYS_ITEM) / Singleton<PartyDataMgr>.Instance.GetParty(PartyDataMgr.DRAGONDAYS_ITEM).items.Count);
        }
    }

}

/*
 * Represents one badge level in a batch-sell list. Selecting it builds, once, a list of that
 * level's badges the player can sell, with each owned count reduced by the copies used in sets.
 * The owner listens to OnSelectedChange and then asks for the total price or for the sell entries
 * to send. The per-badge choices are edited in BadgeController's detail panel, which receives this
 * same list object and calls back here. Awake must run before badgeLv is set, because the setter
 * fills a list that Awake creates.
 */
using Engine;
using Game;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class UIBadgeBatchSellItem : MonoBehaviour
{
    private GameObject selectedBorder;
    private Button sellDetailBtn;
    
    public Action OnSelectedChange;

    private List<BadgeBatchSellChooseData> detailList;
    private List<GoodsData> badgeLvGoodsList;
    private bool initDetailList = false;

    #region property
    private int _badgeLv;
    public int badgeLv
    {
        get
        {
            return _badgeLv;
        }
        set { 
            _badgeLv = value;
            // Fills the reused badgeLvGoodsList for this level. The detail list is not rebuilt
            // from it until the next first selection after Reset.
            Singleton<GoodsDataMgr>.Instance.GetBadgeList(badgeLvGoodsList, -1, _badgeLv);  
        }
    }

    private bool _selected = false;
    public bool selected {
        get { return _selected; }
        set { 
            // Assigning the current value does nothing, so no event fires.
            if(_selected != value)
            {
                _selected = value;
                GameUtility.SetActiveSelf(selectedBorder, _selected);
                GameUtility.SetActiveSelf(sellDetailBtn.gameObject, _selected);

                // The sellable list is built on the first selection only, so deselecting and
                // selecting again keeps the earlier per-badge choices. For example, 5 owned with 2
                // used in sets gives an entry with cnt 3, while 2 owned with 2 used adds nothing.
                if(!initDetailList && _selected){
                    initDetailList = true;
                    detailList.Clear();
                    for(var i = 0; i < badgeLvGoodsList.Count; i++){
                        var goodsData = badgeLvGoodsList[i];
                        var cnt = (uint)Singleton<PackDataMgr>.Instance.GetBadgeCountByTypeID(goodsData.id);
                        if (cnt > 0)
                        {
                            uint tUID = Singleton<PackDataMgr>.Instance.GetGoodsUIDByTypeID(goodsData.id);
                            var equipUsedCnt = Singleton<SlineDataMgr>.Instance.BadgeUesdInAllSetCount(tUID);
                            if(cnt > equipUsedCnt){
                                cnt -= equipUsedCnt;
                                detailList.Add(new BadgeBatchSellChooseData(){
                                    goodsData = goodsData,
                                    selected = true,
                                    cnt = (int)cnt,
                                });
                            }
                        }
                    }
                }

                if(OnSelectedChange != null) OnSelectedChange();
            }
        }
    }
    #endregion

    void Awake()
    {
        var comp = GetComponent<PropsProxy>();
        selectedBorder = comp.GetGameObject("SelectedIcon");
        sellDetailBtn = comp.Get<Button>("BatchSellDetailBtn");
        GameUtility.SetActiveSelf(sellDetailBtn.gameObject, false);
        var btn = GetComponent<Button>();
        btn.AddListener(OnShowDetail);
        sellDetailBtn.AddListener(OnShowDetailPanel);
        badgeLvGoodsList = new List<GoodsData>();
        detailList = new List<BadgeBatchSellChooseData>();
    }

    public void Reset(){
        // Writes the field directly, so no event is raised. Clearing initDetailList makes the next
        // selection rebuild the list.
        this._selected = false;
        initDetailList = false;
        GameUtility.SetActiveSelf(selectedBorder, false);
        GameUtility.SetActiveSelf(sellDetailBtn.gameObject, false);
    }

    void OnShowDetail()
    {
        this.selected = !this.selected;
    }

    void OnShowDetailPanel(){
        // The panel is given the live list. OnChooseResult re-raises OnSelectedChange so the owner
        // recomputes its totals.
        BaseController<BadgeController>.Instance.ShowBadgeSellDetailInfoPanel(detailList, OnChooseResult);
    }

    private void OnChooseResult()
    {
        if(OnSelectedChange != null) OnSelectedChange();
    }

    public int CaculateSellPrice(){
        // Sums cnt times sellPrice over the checked entries; for example, 3 × 100 plus 2 × 50
        // gives 400. An unselected item or an empty list contributes 0.
        if(_selected && detailList != null && detailList.Count > 0){
            int totalCoin = 0;
            for(int i = 0; i < detailList.Count; i++){
                var data = detailList[i];
                if(data.selected){
                    totalCoin += data.cnt * data.goodsData.sellPrice;
                }
            }
            return totalCoin;
        }
        return 0;
    }


    public void AddSellItems(List<p_widecoin> items){
        // Appends to the caller's list instead of creating a new one, so several level items can
        // add to one request.
        if(_selected && detailList != null && detailList.Count > 0){
            for(int i = 0; i < detailList.Count; i++){
                var data = detailList[i];
                if(data.selected){
                    Singleton<PackDataMgr>.Instance.AddSellGoodsItemsByTypeID(items, data.goodsData.id, (uint)data.cnt);
                }
            }
        }
    }

}

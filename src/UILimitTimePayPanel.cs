/*
 * Pop-up that steps through PayController's duo values with left and right arrows. For each duo it
 * looks up the matching pay product and shows its gold and price, an extra goods item for duo 1
 * before the first payment or for duo 2 on non-VIP roles, and up to three reward items parsed from
 * the product's packet description. The pay button pays for the product shown, and the title
 * counts down the rest of today every frame. ShowUI resets to the first duo; closing tells
 * PayController to destroy this UI.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using System.Collections.Generic;

// 限时首充
public class UILimitTimePayPanel : BaseUI {

    private Text TimeLimit;
    private Button LeftArrow;
    private Button RightArrow;
    private GUIGoodsItem GiveAgainGoodsItem1;
    private GUIGoodsItem GiveAgainGoodsItem2;
    private GUIGoodsItem GiveAgainGoodsItem3;
    private GUIGoodsItem otherGoodsItem;
    private GameObject otherItem;

    private Text zaunText;
    private Button PayButton;
    private Text payText;

    /// <summary>
    /// Index into PayController.duos, kept in range by OnChangeDuoData.
    /// </summary>
    private int currentDuoIndex;
    /// <summary>
    /// Product for the shown duo; null until one is chosen, and the pay button ignores null.
    /// </summary>
    ConfigPayData currentPayData;

	// Use this for initialization
	void Awake () {
        showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy pp = GetComponent<PropsProxy>();
        TimeLimit = pp.Get<Text>("TimeLimit");
        LeftArrow = pp.Get<Button>("LeftArrow");
        RightArrow = pp.Get<Button>("Rightrrow");
        GiveAgainGoodsItem1 = pp.GetGameObject("GiveAgainGoodsItem1").AddComponent<GUIGoodsItem>();
        GiveAgainGoodsItem1.ShowTip(true);
        GiveAgainGoodsItem2 = pp.GetGameObject("GiveAgainGoodsItem2").AddComponent<GUIGoodsItem>();
        GiveAgainGoodsItem2.ShowTip(true);
        GiveAgainGoodsItem3 = pp.GetGameObject("GiveAgainGoodsItem3").AddComponent<GUIGoodsItem>();
        GiveAgainGoodsItem3.ShowTip(true);
        otherGoodsItem = pp.GetGameObject("otherGoodsItem").AddComponent<GUIGoodsItem>();
        otherGoodsItem.ShowTip(true);
        otherItem = pp.GetGameObject("otherItem");
        PayButton = pp.Get<Button>("PayButton");
        zaunText = pp.Get<Text>("zaunText");
        // Child label of the pay button, later set to the price with a ￥ suffix.
        payText = PayButton.GetComponentInChildren<Text>();

        PayButton.AddListener(OnOpenPayPanel);
        LeftArrow.AddListener(OnLeftHandler);
        RightArrow.AddListener(OnRightHandler);

	}

    void OnRightHandler() {
        // Stepping past either end is clamped in OnChangeDuoData, so repeated taps cannot leave
        // the valid range.
        this.currentDuoIndex++;
        OnChangeDuoData();
    }

    void OnLeftHandler() {
        this.currentDuoIndex--;
        OnChangeDuoData();
    }

    void OnOpenPayPanel(){
        if (currentPayData != null)
        {
            // Pays for whatever product the arrows last selected.
            Singleton<PayDataMgr>.Instance.Pay(this.currentPayData);
        }
     }

    public override void ShowUI()
    {
        base.ShowUI();
        UpdateUI();
    }

    public override void CloseUI(bool playSound = false)
    {
        base.CloseUI(playSound);
        BaseController<PayController>.Instance.DestoryLimitTimePanelUI();
    }
	
	// Update is called once per frame
	void Update () {
        // Refreshed every frame and counts down to the end of today, not to a stored end time.
        TimeLimit.text = string.Format("剩余时间：{0}",TimeFormat.GetTodayLeftTime());
	}


    void OnChangeDuoData() {
        // With duos [1, 2, 3], maxCount is 2: an index of 3 clamps back to 2 and hides the right
        // arrow, and index 0 hides the left arrow.
        int maxCount = BaseController<PayController>.Instance.duos.Count -1;
        this.currentDuoIndex = Mathf.Clamp(currentDuoIndex, 0, maxCount);
        if (this.currentDuoIndex < maxCount)
        {
            RightArrow.gameObject.SetActiveSelf(true);
        }
        else {
            RightArrow.gameObject.SetActiveSelf(false);
        }
        if (this.currentDuoIndex > 0)
        {
            LeftArrow.gameObject.SetActiveSelf(true);
        }
        else {
            LeftArrow.gameObject.SetActiveSelf(false);
        }
        // 设置金额
        int duoValue = BaseController<PayController>.Instance.duos[this.currentDuoIndex];
        // Extra item and product are reset before the branches, so a duo value other than 1, 2 or
        // 3 leaves no product and the pay button does nothing.
        otherItem.gameObject.SetActiveSelf(false);
        currentPayData = null;
        if (duoValue == 1)
        {
            currentPayData = Singleton<PayDataMgr>.Instance.GetPaysByDuo(duoValue, 0);
            zaunText.text = "X" + currentPayData.gold.ToString();
            // Goods 10006 is shown only while the role's first_pay_time is 0.
            if (Singleton<Global>.Instance.role.first_pay_time == 0)
            {
                otherItem.gameObject.SetActiveSelf(true);
                otherGoodsItem.data = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(10006);
                otherGoodsItem.SetNum(0u);
            }
            payText.text = currentPayData.rmb + "￥";
            // The product's packet field picks the packet whose reward entries fill the slots.
            ConfigPacket pkt = Singleton<Global>.Instance.GetPacket((uint)currentPayData.packet);
            SetPacketData(pkt);
        }
        else if (duoValue == 2)
        {
            bool isVip = Singleton<Global>.Instance.role.vip_lv > 0;
            // Roles with vip_lv above 0 get the group 0 product for duo 2; others get group 1 and
            // also see goods 10007.
            currentPayData = Singleton<PayDataMgr>.Instance.GetPaysByDuo(duoValue, isVip ? 0:1);
            zaunText.text = "X" + currentPayData.gold.ToString();
            if (!isVip)
            {
                otherItem.gameObject.SetActiveSelf(true);
                otherGoodsItem.data = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(10007);
                otherGoodsItem.SetNum(0u);
            }
            payText.text = currentPayData.rmb + "￥";
            ConfigPacket pkt = Singleton<Global>.Instance.GetPacket((uint)currentPayData.packet);
            SetPacketData(pkt);
        }
        else if (duoValue == 3)
        {
            currentPayData = Singleton<PayDataMgr>.Instance.GetPaysByDuo(duoValue, 0);
            payText.text = currentPayData.rmb + "￥";
            zaunText.text = "X" + currentPayData.gold.ToString();
            ConfigPacket pkt = Singleton<Global>.Instance.GetPacket((uint)currentPayData.packet);
            SetPacketData(pkt);
        }
        
    }

    /// <summary>
    /// Parses the packet description into entries and fills at most three slots, one per entry,
    /// hiding unused ones; entries past the third are ignored and a null packet leaves the slots
    /// untouched. An entry whose first field is 5 is read as goods id and count, so [5, 2001, 3]
    /// shows goods 2001 with count 3. Any other first field is passed to Global.GetCoin, whose
    /// typeid gives the goods, and the second field is the count, so [2, 500] shows that coin's
    /// goods with count 500.
    /// </summary>
    void SetPacketData(ConfigPacket pkt) {
        if (pkt != null) 
        {
            List<string[]> conditionsArr = ConditionUtil.ParseCondition(pkt.desc);
            GiveAgainGoodsItem1.gameObject.SetActiveSelf(false);
            GiveAgainGoodsItem2.gameObject.SetActiveSelf(false);
            GiveAgainGoodsItem3.gameObject.SetActiveSelf(false);
            if (conditionsArr != null && conditionsArr.Count > 0){
                GoodsData goods;
                for (int i = 0; i < conditionsArr.Count; i++)
                {
                    if (i == 0)
                    {
                        GiveAgainGoodsItem1.gameObject.SetActiveSelf(true);
                        if (int.Parse(conditionsArr[i][0]) == 5)
                        {
                            goods = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(int.Parse(conditionsArr[i][1]));
                            uint count = uint.Parse(conditionsArr[i][2]);
                            GiveAgainGoodsItem1.data = goods;
                            GiveAgainGoodsItem1.SetNum(count);
                        }
                        else
                        {
                            CoinData coin = Singleton<Global>.Instance.GetCoin(uint.Parse(conditionsArr[i][0]));
                            goods = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(coin.typeid);
                            uint count = uint.Parse(conditionsArr[i][1]);
                            GiveAgainGoodsItem1.data = goods;
                            GiveAgainGoodsItem1.SetNum(count);
                        }
                    }
                    else if (i == 1)
                    {
                        GiveAgainGoodsItem2.gameObject.SetActiveSelf(true);
                        if (int.Parse(conditionsArr[i][0]) == 5)
                        {
                            goods = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(int.Parse(conditionsArr[i][1]));
                            uint count = uint.Parse(conditionsArr[i][2]);
                            GiveAgainGoodsItem2.data = goods;
                            GiveAgainGoodsItem2.SetNum(count);
                        }
                        else
                        {
                            CoinData coin = Singleton<Global>.Instance.GetCoin(uint.Parse(conditionsArr[i][0]));
                            goods = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(coin.typeid);
                            uint count = uint.Parse(conditionsArr[i][1]);
                            GiveAgainGoodsItem2.data = goods;
                            GiveAgainGoodsItem2.SetNum(count);
                        }
                    }
                    else if (i == 2)
                    {
                        GiveAgainGoodsItem3.gameObject.SetActiveSelf(true);
                        if (int.Parse(conditionsArr[i][0]) == 5)
                        {
                            goods = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(int.Parse(conditionsArr[i][1]));
                            uint count = uint.Parse(conditionsArr[i][2]);
                            GiveAgainGoodsItem3.data = goods;
                            GiveAgainGoodsItem3.SetNum(count);
                        }
                        else
                        {
                            CoinData coin = Singleton<Global>.Instance.GetCoin(uint.Parse(conditionsArr[i][0]));
                            goods = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(coin.typeid);
                            uint count = uint.Parse(conditionsArr[i][1]);
                            GiveAgainGoodsItem3.data = goods;
                            GiveAgainGoodsItem3.SetNum(count);
                        }
                    }
                    else
                    {
                        break;
                    }
               }
            }
        }
    }

    public void UpdateUI() {

        // Does nothing when PayController has no duos, so the previous product, if any, stays
        // shown.
        var duos = BaseController<PayController>.Instance.duos;
        if (duos != null && duos.Count > 0)
        {
            // Each show restarts from the first duo.
            currentDuoIndex = 0;
            OnChangeDuoData();
        }
    }
}

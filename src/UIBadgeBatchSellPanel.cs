/*
 * Batch-sell panel with four rows fixed to badge levels 1 to 4. Any row's selection change
 * recomputes the total fragments gained by summing each row's CaculateSellPrice into the
 * SellGetFragCont label. Rows are reset on enable, and the total is recomputed on ShowUI. Selling
 * requires at least one selected level and a confirm alert quoting the label. On OK, every row
 * appends its items to one p_widecoin list, which is sent in a single RequestItemsSell before the
 * panel closes.
 */
using System.Collections.Generic;
using Game;
using UnityEngine.Events;
using UnityEngine.UI;


public class UIBadgeBatchSellPanel : BaseUI
{
    public UIBadgeBatchSellItem badgeBatchSellItem1;
    public UIBadgeBatchSellItem badgeBatchSellItem2;
    public UIBadgeBatchSellItem badgeBatchSellItem3;
    public UIBadgeBatchSellItem badgeBatchSellItem4;
    public Text sellGetFragCont;
    public Button batchSellButton;

    void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();
        sellGetFragCont = proxy.Get<Text>("SellGetFragCont");
        batchSellButton = proxy.Get<Button>("BatchSellBtn");

        // The row components are added at runtime to the named children rather than found on them.
        badgeBatchSellItem1 = proxy.GetGameObject("UIBadgeBatchSellItem1").AddComponent<UIBadgeBatchSellItem>();
        badgeBatchSellItem2 = proxy.GetGameObject("UIBadgeBatchSellItem2").AddComponent<UIBadgeBatchSellItem>();
        badgeBatchSellItem3 = proxy.GetGameObject("UIBadgeBatchSellItem3").AddComponent<UIBadgeBatchSellItem>();
        badgeBatchSellItem4 = proxy.GetGameObject("UIBadgeBatchSellItem4").AddComponent<UIBadgeBatchSellItem>();

        // Each row learns which badge level it covers here, right after creation.
        badgeBatchSellItem1.badgeLv = 1;
        badgeBatchSellItem2.badgeLv = 2;
        badgeBatchSellItem3.badgeLv = 3;
        badgeBatchSellItem4.badgeLv = 4;

        // All four rows share one callback, so a change in any row refreshes the single total.
        badgeBatchSellItem1.OnSelectedChange = OnSelectedChange;
        badgeBatchSellItem2.OnSelectedChange = OnSelectedChange;
        badgeBatchSellItem3.OnSelectedChange = OnSelectedChange;
        badgeBatchSellItem4.OnSelectedChange = OnSelectedChange;

        batchSellButton.AddListener(OnBatchSellClick);
    }

    void OnSelectedChange()
    {
        CaculateBatchGet();
    }

    protected void OnEnable()
    {
        // Every time the panel object is enabled, all four rows return to their reset state.
        badgeBatchSellItem1.Reset();
        badgeBatchSellItem2.Reset();
        badgeBatchSellItem3.Reset();
        badgeBatchSellItem4.Reset();
    }

    protected void OnDisable()
    {

    }

    public override void ShowUI()
    {
        base.ShowUI();
        // Recomputes the total each time the panel is shown, so the label reflects the rows'
        // current state.
        CaculateBatchGet();
    }

    private void OnBatchSellClick()
    {
        // Example: if no level is selected, a tip is shown and no alert opens.
        if(!badgeBatchSellItem1.selected && !badgeBatchSellItem2.selected && !badgeBatchSellItem3.selected && !badgeBatchSellItem4.selected)
        {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("请选择要出售的徽章等级");
            return;
        }

        // The alert quotes the label text, so the label must be current; OnSelectedChange keeps it
        // so on every row change.
        string tips = string.Format("分解徽章获得徽章碎片{0}，是否确定？", sellGetFragCont.text);

        GameUI.Alert(tips, "提示", UIAlert.OK | UIAlert.CANCEL, OnSellConfirm, "确定", "取消");
    }

    private void OnSellConfirm(int flag, object args)
    {
        if(flag == UIAlert.OK)
        {
            // One list collects the items of all four rows in row order, so a single request
            // covers every selected level.
            List<p_widecoin> sellData = new List<p_widecoin>();

            //加入数据
            badgeBatchSellItem1.AddSellItems(sellData);
            badgeBatchSellItem2.AddSellItems(sellData);
            badgeBatchSellItem3.AddSellItems(sellData);
            badgeBatchSellItem4.AddSellItems(sellData);

            //发送请求
            PackController.Instance.RequestItemsSell(sellData);

            CloseUI();
        }
    }

    void CaculateBatchGet()
    {
        // Example: rows returning 10, 0, 25 and 0 give a label of 35.
        int fragCnt = badgeBatchSellItem1.CaculateSellPrice();
        fragCnt += badgeBatchSellItem2.CaculateSellPrice();
        fragCnt += badgeBatchSellItem3.CaculateSellPrice();
        fragCnt += badgeBatchSellItem4.CaculateSellPrice();

        sellGetFragCont.text = fragCnt.ToString();
    }
}

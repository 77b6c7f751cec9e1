/*
 * Popup panel for one box. Awake looks up the named children through the PropsProxy and hooks up
 * the buttons. Show fills in the icon, the name and two reward grids, then picks either a lock
 * layout or an unlock layout with two coin prices. Update refreshes the countdown text once a
 * second. The buttons and BOX_LIST_UPDATE all read currentBox, so Show must run before any of
 * them.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;
using UnityEngine.UI;

public class UIBoxPanel : BaseUI
{
    GUIGoodsItem UIGoodsItem;
    Text BoxNameText;
    GUIDataGridII ItemList;

    GUIDataGridII BIItemList;
    Button ZuanBtn;
    Button DanBtn;
    Text InfoText;
    GUICoinTextItem ZuanText;
    GUICoinTextItem DanText;
    Image ZuanPartyIcon;
    Image DanPartyIcon;

    GameObject LockItem;
    GameObject UnlockItem;

    Button UnlockBtn;
    Text UnlockBtnText;

    /// <summary>
    /// Static copy of the type id of the box last passed to Show, written there so it can be read
    /// without a panel reference.
    /// </summary>
    public static int typeid;
    private p_box currentBox;
    private ConfigBoxData currentConfig;
    private void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;

        PropsProxy proxy = GetComponent<PropsProxy>();

        ItemList = proxy.Get<GUIDataGridII>("ItemList");

        ItemList.tableItemRenderer = typeof(UIBoxListItem);

        BIItemList = proxy.Get<GUIDataGridII>("BItemList");

        BIItemList.tableItemRenderer = typeof(UIBoxListItem);

        UIGoodsItem = proxy.GetGameObject("UIGoodsItem").AddComponent<GUIGoodsItem>();
        UIGoodsItem.SetFrame(0);

        UIGoodsItem.SetNum(0);

        BoxNameText = proxy.Get<Text>("BoxNameText");

        ZuanBtn = proxy.Get<Button>("ZuanBtn");
        ZuanBtn.AddListener(OnZuanBtnClick);

        DanBtn = proxy.Get<Button>("DanBtn");
        DanBtn.AddListener(OnDanBtnClick);


        InfoText = proxy.Get<Text>("InfoText");

        ZuanText = proxy.GetGameObject("ZuanText").AddComponent<GUICoinTextItem>();
        DanText = proxy.GetGameObject("DanText").AddComponent<GUICoinTextItem>();

        ZuanPartyIcon = proxy.Get<Image>("ZuanPartyIcon");
        DanPartyIcon = proxy.Get<Image>("DanPartyIcon");
        

        LockItem = proxy.GetGameObject("LockItem");
        UnlockItem = proxy.GetGameObject("UnlockItem");

        UnlockBtn = proxy.Get<Button>("UnlockBtn");
        UnlockBtn.AddListener(OnUnlickBtnClick);

        UnlockBtnText = proxy.Get<Text>("UnlockBtnText");


    }

    void OnZuanBtnClick()
    {
        // Both open buttons send the current box id to RequestBoxOpen and differ only in the
        // second argument: 1u here, 14u for DanBtn.
        BoxController.Instance.RequestBoxOpen(currentBox.id,1u);
    }


    void OnDanBtnClick()
    {
        BoxController.Instance.RequestBoxOpen(currentBox.id, 14u);
    }


    void OnUnlickBtnClick()
    {
        BoxController.Instance.RequestBoxUnLock(currentBox.id);
    }

    void OnEnable()
    {
        // Subscribed only while enabled and removed in OnDisable, so a hidden panel ignores list
        // changes.
        GameDispatcher.AddEventListener("BOX_LIST_UPDATE", OnBoxListUpdate);
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener("BOX_LIST_UPDATE", OnBoxListUpdate);
    }

    void OnBoxListUpdate()
    {
        // Refetches by the id of the box on show, which needs Show to have run first, then redraws
        // with the fresh object.
        currentBox = BoxDataMgr.Instance.GetBoxVO(currentBox.id);
        Show(currentBox);
    }

    public void Show(p_box box)
    {
        // If any box in the list fetched with 20u has state 0, the unlock layout below is used
        // instead of the lock layout.
        List<p_box> vipList = BoxDataMgr.Instance.GetBoxList(20u);

        bool isHasNotOpenVIP = false;

        for (int i = 0; i < vipList.Count; i++)
        {
            if (vipList[i].state == 0)
            {
                isHasNotOpenVIP = true;
            }
        }

        currentBox = box;
        UIBoxPanel.typeid = currentBox.typeid;
        currentConfig = BoxDataMgr.Instance.GetBoxConfig(box.typeid);
        UIGoodsItem.SetIcon(currentConfig.icon);
        BoxNameText.text = currentConfig.name;

        // ParseCondition splits each config string into string arrays, one per grid row: desc
        // feeds BIItemList and bide feeds ItemList.
        BIItemList.dataProvider = ConditionUtil.ParseCondition(currentConfig.desc).ToArray();

        ItemList.dataProvider = ConditionUtil.ParseCondition(currentConfig.bide).ToArray();

        GameUtility.SetActiveSelf(ZuanPartyIcon.gameObject, currentConfig.party == 1);
        GameUtility.SetActiveSelf(DanPartyIcon.gameObject, false);

        if (isHasNotOpenVIP)//如果之前有未打开的立刻解锁
        {
            GameUtility.SetActiveSelf(LockItem, false);
            GameUtility.SetActiveSelf(UnlockItem, true);

            // Entries 0 and 1 go to ZuanText and DanText, with the first field passed through and
            // the second parsed as a divisor, so coins needs at least two entries.
            List<string[]> coinList = ConditionUtil.ParseCondition(currentConfig.coins);

            // State 1 prices the full config intvl: intvl 3600 with divisor 60 gives CeilToInt(60)
            // = 60, and the countdown stays off.
            if (currentBox.state == 1)
            {
                InfoText.text = string.Format("另一个宝箱正在解锁中");
                showTime = false;

                ZuanText.Show(coinList[0][0], Mathf.CeilToInt(currentConfig.intvl / float.Parse(coinList[0][1])).ToString());
                DanText.Show(coinList[1][0], Mathf.CeilToInt(currentConfig.intvl / float.Parse(coinList[1][1])).ToString());
            }
            else
            {
                InfoText.text = string.Format("解锁倒计时{0}", TimeFormat.GetLeftTimeHMS(box.timeout));
                showTime = true;

                // Otherwise only the remaining time, clamped at 0, is priced: 125 seconds left
                // with divisor 60 gives ceil(2.08) = 3.
                ZuanText.Show(coinList[0][0], Mathf.CeilToInt(Mathf.Max((long)currentBox.timeout - (long)Global.Instance.systemTime, 0) / float.Parse(coinList[0][1])).ToString());
                DanText.Show(coinList[1][0], Mathf.CeilToInt(Mathf.Max((long)currentBox.timeout - (long)Global.Instance.systemTime, 0) / float.Parse(coinList[1][1])).ToString());
            }
        }
        else
        {
            GameUtility.SetActiveSelf(LockItem, true);
            GameUtility.SetActiveSelf(UnlockItem, false);

            // Shows the config intvl as a duration by passing an end time of systemTime plus
            // intvl.
            UnlockBtnText.text = string.Format("立即解锁\n需时{0}",
            TimeFormat.GetLeftTimeZh((uint)Global.Instance.systemTime + (uint)currentConfig.intvl)
            );


        }
    }

    bool showTime;
    float time;
    void Update()
    {
        if (currentBox != null)
        {
            if (showTime)
            {
                time += Time.deltaTime;

                // Refreshes at most once a second; resetting to 0 drops the leftover fraction of
                // the second.
                if (time >= 1f)
                {
                    time = 0;
                    // Once timeout has passed, the text is written one last time and ticking stops
                    // until Show runs again.
                    if (currentBox.timeout <= Global.Instance.systemTime)
                    {
                        InfoText.text = string.Format("解锁倒计时{0}", TimeFormat.GetLeftTimeHMS(currentBox.timeout));
                        showTime = false;
                    }
                    else
                    {
                        InfoText.text = string.Format("解锁倒计时{0}", TimeFormat.GetLeftTimeHMS(currentBox.timeout));
                    }
                }
            }
        }
    }

}

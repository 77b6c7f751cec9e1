/*
 * Draws the intensify view of one sline: its level and attributes beside the next level's values,
 * the next level's material cost against pack stock, and its badge slots. Show does all the
 * drawing and runs again on item and pack update events, so an upgrade or a stock change refreshes
 * the view. The intensify button checks only the first material requirement before asking
 * SlineController for the upgrade. The close button hands control back to the panel's info view
 * through a dispatched event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISlineIntensifyItem : MonoBehaviour
{
    // 强化标题
    private Text TitleText;
    // 属性名文本
    private Text AttrNameText;
    // 属性数值文本
    private Text AttrValueText;
    // 强化后属性数值文本
    private Text AttrNewValueText;
    // 箭头列表
    private List<GameObject> Arrows;
    /// <summary>
    /// Shows the next level's first material with an owned/needed count, and is hidden at the top
    /// level.
    /// </summary>
    private GUIGoodsItem UIGoodsItem;
    /// <summary>
    /// Shown in place of the material item once the top level is reached.
    /// </summary>
    private GameObject TopLvText;
    // 关闭按钮
    private Button CloseButton;
    // 强化按钮
    private Button IntensifyButton;
    // 徽章列表
    private GUIDataGridII BadgeList;

    /// <summary>
    /// Id of the sline on display. The event handlers redraw this id, so it stays 0 until Show is
    /// first called.
    /// </summary>
    private int currentSline = 0;

    void Awake()
    {
        PropsProxy pp = base.GetComponent<PropsProxy>();
        this.TitleText = pp.Get<Text>("TitleText");
        this.AttrNameText = pp.Get<Text>("AttrNameText");
        this.AttrValueText = pp.Get<Text>("AttrValueText");
        this.AttrNewValueText = pp.Get<Text>("AttrNewValueText");
        // Holds one arrow per child of the Arrow container, in child order, and ShowArrow enables
        // a leading run of them.
        this.Arrows = new List<GameObject>();
        GameObject arrow = pp.GetGameObject("Arrow");
        for (int i = 0; i < arrow.transform.childCount; i++)
        {
            this.Arrows.Add(arrow.transform.GetChild(i).gameObject);
        }
        this.UIGoodsItem = pp.GetGameObject("UIGoodsItem").AddComponent<GUIGoodsItem>();
        this.TopLvText = pp.GetGameObject("TopLvText");
        this.CloseButton = pp.Get<Button>("CloseButton");
        this.CloseButton.AddListener(this.OnCloseBtnClick);
        this.IntensifyButton = pp.Get<Button>("IntensifyButton");
        this.IntensifyButton.AddListener(this.OnIntensifyBtnClick);
        this.BadgeList = pp.Get<GUIDataGridII>("BadgeList");
        // Grid rows render the SlineListBadgeItemData entries from the config's badges list.
        this.BadgeList.tableItemRenderer = typeof(UISlineListIntensifyBadgeItem);
    }

    private void OnEnable()
    {
        GameDispatcher.AddEventListener("SLINE_ITEM_UPDATE", this.OnSlineUpdate);
        // Pack updates matter because the material count that ShowCoin shows comes from the pack.
        GameDispatcher.AddEventListener("PACK_LIST_UPDATE", this.OnSlineUpdate);
    }

    private void OnDisable()
    {
        GameDispatcher.RemoveEventListener("SLINE_ITEM_UPDATE", this.OnSlineUpdate);
        GameDispatcher.RemoveEventListener("PACK_LIST_UPDATE", this.OnSlineUpdate);
    }

    private void OnSlineUpdate()
    {
        this.Show(currentSline);
    }

    private void OnCloseBtnClick()
    {
        // UISlinePanel handles this event by switching to its info view, which hides this item.
        GameDispatcher.Dispatch("SLINE_SHOW_INFO_ITEM");
    }

    private void OnIntensifyBtnClick()
    {
        int sline = currentSline;
        int curLv = Singleton<SlineDataMgr>.Instance.GetIntensifyLv(sline);
        ConfigSlineData sSline = Singleton<SlineDataMgr>.Instance.GetSlineConfig(sline);
        // Levels index the config's intensify list, so the last index is the cap: with 5 entries,
        // level 4 cannot be raised.
        if (curLv == sSline.intensify.Count - 1)
        {
            // 已到最高等级
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("已强化到最高等级");
            return;
        }
        // 检查材料是否足够
        List<string[]> coins = ConditionUtil.ParseCondition(sSline.intensify[curLv + 1].coins);
        GoodsData goodsData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(Int32.Parse(coins[0][1]));
        uint curNum = Singleton<PackDataMgr>.Instance.GetGoodsNumByTypeID(UInt32.Parse(coins[0][1]));
        uint needNum = UInt32.Parse(coins[0][2]);
        if (curNum >= needNum)
        {
            // This only sends the request. The view redraws on the next SLINE_ITEM_UPDATE or
            // PACK_LIST_UPDATE event.
            BaseController<SlineController>.Instance.RequestSlineIntensify(sline);
        }
        else
        {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip(string.Format("{0}不足，可到公会商店兑换", goodsData.name));
        }
    }

    /// <summary>
    /// Enables the first count arrows and disables the rest, so a count above the arrow total
    /// enables them all.
    /// </summary>
    private void ShowArrow(int count)
    {
        for (int i = 0; i < this.Arrows.Count; i++)
        {
            GameUtility.SetActiveSelf(this.Arrows[i], i < count);
        }
    }

    private void ShowCoin(string coins)
    {
        // An empty cost string marks the top level, and the top-level label replaces the material
        // item.
        if (string.IsNullOrEmpty(coins))
        {
            GameUtility.SetActiveSelf(this.TopLvText, true);
            GameUtility.SetActiveSelf(this.UIGoodsItem.gameObject, false);
        }
        else
        {
            GameUtility.SetActiveSelf(this.TopLvText, false);
            GameUtility.SetActiveSelf(this.UIGoodsItem.gameObject, true);
            // As in the intensify check, only the first requirement is shown: field 1 is the goods
            // id and field 2 the needed amount.
            List<string[]> reqList = ConditionUtil.ParseCondition(coins);
            this.UIGoodsItem.data = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(Int32.Parse(reqList[0][1]));
            this.UIGoodsItem.SetFrame(0);
            this.UIGoodsItem.ShowTip(true);

            UInt32 curNum = Singleton<PackDataMgr>.Instance.GetGoodsNumByTypeID(UInt32.Parse(reqList[0][1]));
            UInt32 needNum = UInt32.Parse(reqList[0][2]);
            string numStr;
            // The owned count is coloured by whether it covers the need, so 3 owned of 5 needed
            // shows 3/5 in the shortfall colour.
            if (curNum >= needNum)
            {
                numStr = "#09FF00FF";
            }
            else
            {
                numStr = "#FF2929FF";
            }
            this.UIGoodsItem.SetNumStr(string.Format("{0}/{1}", HtmlUtil.Color(curNum.ToString(), numStr), needNum));
        }
    }

    /// <summary>
    /// Rebuilds all three columns, which share row order. The first row is always the intensify
    /// level, followed by one row per attribute.
    /// </summary>
    public void Show(int id)
    {
        currentSline = id;
        ConfigSlineData sSline = Singleton<SlineDataMgr>.Instance.GetSlineConfig(currentSline);
        // The badge grid lists whatever ParseBadge appended to this config, one entry per slot.
        this.BadgeList.dataProvider = sSline.badges.ToArray();

        string nameStr = "强化等级\n";
        string valueStr = string.Empty;
        string newValueStr = string.Empty;
        int lv = Singleton<SlineDataMgr>.Instance.GetIntensifyLv(id);

        valueStr = string.Format("+{0}\n", lv);
        // At the cap there is no next level, so the new-value column starts empty.
        if (lv == sSline.intensify.Count - 1)
        {
            newValueStr = string.Empty;
        }
        else
        {
            newValueStr = string.Format("+{0}\n", lv + 1);
        }
        GameUtility.SetActiveSelf(this.IntensifyButton.gameObject, true);
        // At the cap, names and values both come from the current level, and the button, arrows
        // and material are hidden.
        if (lv == sSline.intensify.Count - 1)
        {
            var attrs = ConditionUtil.ParseAttrs(sSline.intensify[lv].attrs);
            foreach (var item in attrs)
            {
                AttrValues attr = item.Value;
                string chinaStr = string.Format("{0}\n", Singleton<Global>.Instance.GetAttrName(item.Key));
                bool isFaction = false;
                bool isPer = false;
                int dif = 0;
                ConditionUtil.GetAttrResult(item.Key, out isFaction, out isPer, out dif);
                if (attr.valuecount == 3)
                {
                    chinaStr = string.Format(chinaStr, attr.valueMiddle);
                }
                nameStr += chinaStr;
                if (isPer)
                {
                    if (attr.value % 100 == 0)
                    {
                        valueStr += string.Format("+{0}%\n", attr.value / 100);
                    }
                    else
                    {
                        valueStr += string.Format("+{0}%\n", ((float)attr.value / 100).ToString("f1"));
                    }
                }
                else
                {
                    valueStr += string.Format("+{0}\n", attr.value);
                }
            }
            GameUtility.SetActiveSelf(this.IntensifyButton.gameObject, false);
            this.ShowArrow(0);
            this.ShowCoin(string.Empty);
        }
        else
        {
            // Below the cap, names and new values come from level lv + 1, and current values come
            // from level lv in the next loop. Rows line up only when both levels list the same
            // attribute keys in the same order.
            var attrs = ConditionUtil.ParseAttrs(sSline.intensify[lv + 1].attrs);
            foreach (var item in attrs)
            {
                AttrValues attr = item.Value;
                string chinaStr = string.Format("{0}\n", Singleton<Global>.Instance.GetAttrName(item.Key));
                bool isFaction = false;
                bool isPer = false;
                int dif = 0;
                ConditionUtil.GetAttrResult(item.Key, out isFaction, out isPer, out dif);
                if (attr.valuecount == 3)
                {
                    chinaStr = string.Format(chinaStr, attr.valueMiddle);
                }
                nameStr += chinaStr;
                if (isPer)
                {
                    if (attr.value % 100 == 0)
                    {
                        newValueStr += string.Format("+{0}%\n", attr.value / 100);
                    }
                    else
                    {
                        newValueStr += string.Format("+{0}%\n", ((float)attr.value / 100).ToString("f1"));
                    }
                }
                else
                {
                    newValueStr += string.Format("+{0}\n", attr.value);
                }
            }

            // No names are added in this loop, because the loop above already wrote one per row.
            var attrs_last = ConditionUtil.ParseAttrs(sSline.intensify[lv].attrs);
            foreach (var item in attrs_last)
            {
                AttrValues attr = item.Value;

                bool isFaction = false;
                bool isPer = false;
                int dif = 0;
                ConditionUtil.GetAttrResult(item.Key, out isFaction, out isPer, out dif);

                if (isPer)
                {
                    if (attr.value % 100 == 0)
                    {
                        valueStr += string.Format("+{0}%\n", attr.value / 100);
                    }
                    else
                    {
                        valueStr += string.Format("+{0}%\n", ((float)attr.value / 100).ToString("f1"));
                    }
                }
                else
                {
                    valueStr += string.Format("+{0}\n", attr.value);
                }
            }
            // One arrow is lit for the level row plus one per attribute row, so two attributes
            // light three arrows.
            this.ShowArrow(attrs.Count + 1);
            // The cost shown is that of level lv + 1, the same entry the intensify button checks.
            this.ShowCoin(sSline.intensify[lv + 1].coins);
        }

        this.AttrNameText.text = nameStr;
        this.AttrValueText.text = valueStr;
        this.AttrNewValueText.text = newValueStr;
    }
}

/*
 * Draws one day of a login reward list from an f_party_item. It reads the current day, claim state
 * and day count that UILoginAwardPanel keeps in static fields. The background highlights the day
 * to act on. The first entry of the item's coins string supplies the count, name and goods icon. A
 * claimed mark is set by comparing days. Assigning data triggers the redraw.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UILoginAwardItem : MonoBehaviour ,IDataRenderer
{
    GUIChangeSpriteImage BG;
    Text ItemText;
    Text NumText;
    GUIGoodsItem UIGoodsItem;
    GameObject GetedIcon;

    Game.f_party_item _data;
    int _index;

    void Awake()
    {
        var props = GetComponent<PropsProxy>();
        BG = props.Get<GUIChangeSpriteImage>("BG");
        ItemText = props.Get<Text>("ItemText");
        NumText = props.Get<Text>("NumText");
        UIGoodsItem = props.GetGameObject("UIGoodsItem").AddComponent<GUIGoodsItem>();
        UIGoodsItem.ShowTip(true);
        GetedIcon = props.GetGameObject("GetedIcon");
    }

    void UpdateUI()
    {
        // In state 3 today's item is highlighted; otherwise the next day is, capped at maxDay.
        // Example: with maxDay 7 and state 4, curDay 3 highlights day 4 and curDay 7 highlights
        // day 7.
        if (UILoginAwardPanel.state == 3)
        {
            if (_data.id == UILoginAwardPanel.curDay)
            {
                BG.SetSprite("selected");
            }
            else
            {
                BG.SetSprite("normal");
            }
        }
        else
        {
            if (_data.id == Mathf.Min(UILoginAwardPanel.curDay + 1, UILoginAwardPanel.maxDay))
            {
                BG.SetSprite("selected");
            }
            else 
            {
                BG.SetSprite("normal");
            }
        }

        var condtionList = ConditionUtil.ParseCondition(_data.coins);
        if (condtionList.Count > 0)
        {
            // Only the first condition entry is shown; its first field is the key passed to
            // GetCondtionValue.
            NumText.text = string.Format("x{0}", ConditionUtil.GetCondtionValue(condtionList, uint.Parse(condtionList[0][0])));
            var goodsData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(ConditionUtil.GetCondtionTypeId(condtionList[0]));
            ItemText.text = ConditionUtil.GetCoinName(condtionList[0]);
            // Without matching goods data the icon keeps its previous data.
            if (goodsData != null)
            {
                UIGoodsItem.data = goodsData;
                UIGoodsItem.SetFrame(0);
            }
        }
        //比较奖励id与领取天数
        //设置领取奖励显示
        GameUtility.SetActiveSelf(GetedIcon, false);
        // With curDay 0 every item shows the claimed mark. Otherwise earlier days are marked, and
        // the current day is marked only in state 4. Example: curDay 3 in state 3 marks days 1 and
        // 2 but not day 3.
        if (UILoginAwardPanel.curDay == 0)
        {
            GameUtility.SetActiveSelf(GetedIcon, true);
            return;
        }
        if (_data.id < UILoginAwardPanel.curDay)
        {
            GameUtility.SetActiveSelf(GetedIcon, true);
            return;
        }
        if (_data.id == UILoginAwardPanel.curDay && UILoginAwardPanel.state == 4)
        {
            GameUtility.SetActiveSelf(GetedIcon, true);
            return;
        }
    }

    public object data
    {
        set
        {
            _data = value as Game.f_party_item;
            UpdateUI();
        }
        get
        {
            return _data;
        }
    }

    public int index
    {
        get
        {
            return _index;
        }

        set
        {
            _index = value;
        }
    }

    public void SetSelected(bool value)
    {
        
    }
}

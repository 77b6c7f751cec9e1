/*
 * Renders one row of the call-list grid from a p_guild_simple: emblem, name, guild level through
 * the stage widget, and a progress bar of member count against GuildDataMgr.callCnt. index drives
 * odd-row striping and SetSelected toggles the highlight.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UIGuildCollectListItem : MonoBehaviour, IDataRenderer
{
    Image ItemBG;
    Image BG;
    UIGuildHeadIcon GuildHeadItem;
    Text NameText;
    UIStageSmallItem UIStageSmallItem;
    Text BarText;
    Image Bar;

    void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();
        ItemBG = GetComponent<Image>();
        BG = proxy.Get<Image>("BG");
        GuildHeadItem = proxy.GetGameObject("GuildHeadItem").AddComponent<UIGuildHeadIcon>();
        NameText = proxy.Get<Text>("NameText");
        UIStageSmallItem = proxy.GetGameObject("UIStageSmallItem").AddComponent<UIStageSmallItem>();
        BarText = proxy.Get<Text>("BarText");
        Bar = proxy.Get<Image>("Bar");
    }

    /// <summary>
    /// Reads _data without a check; the data setter only calls it after its own null check.
    /// </summary>
    void UpdateUI()
    {
        GuildHeadItem.SetHeadIcon(_data.icon.crest, _data.icon.border, _data.icon.board);
        NameText.text = _data.name;
        BarText.text = string.Format("{0}/{1}", _data.cnt,Singleton<GuildDataMgr>.Instance.callCnt);
        // Float division gives the fill fraction; for example, cnt 3 with callCnt 5 fills 0.6.
        Bar.fillAmount = _data.cnt / (float)Singleton<GuildDataMgr>.Instance.callCnt;
        // The guild level goes into the stage widget, with zero as the second value.
        UIStageSmallItem.SetStage(_data.lv, 0);
        if (BG != null)
        {
            BG.enabled = _selected;
        }
    }

    p_guild_simple _data;
    public object data
    {
        get
        {
            return _data;
        }
        set
        {
            _data = value as p_guild_simple;
            if (_data != null)
            {
                UpdateUI();
            }
        }
    }
    int _index = 0;
    public int index
    {
        get // 这里奇行数
        {
            return _index;
        }
        set
        {
            _index = value;
            if (ItemBG != null)
            {
                // Odd indexes show the stripe background and even ones hide it.
                if (_index % 2 != 0)
                {
                    ItemBG.enabled = true;
                }
                else 
                {
                    ItemBG.enabled = false;
                }
            }
        }
    }

    bool _selected = false;
    public void SetSelected(bool value)
    {
        // Stored so that UpdateUI reapplies the highlight when new data is assigned.
        _selected = value;
        if (BG != null)
        {
            BG.enabled = _selected;
        }
    }
}

/*
 * Renders one row of a guild list grid from a p_guild_simple: emblem, name, leader (colored for
 * VIP leaders), member count against the level's capacity, join conditions and an applied marker.
 * Setting data looks up the level config and draws the row. While enabled, the row also redraws
 * whenever the player's own request list changes, so the applied marker follows new requests.
 * index drives odd-row striping and SetSelected toggles the highlight.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UIGuildApplyListItem : MonoBehaviour, IDataRenderer
{
    Image ItemBG;
    Image BG;
    UIGuildHeadIcon GuildHeadItem; 
    Text NameText;
    Text LeaderText;
    Text NumText;
    Text InfoText;
    Image ApplyIcon;

    /// <summary>
    /// Level config for the row's guild; null for guilds in the call state, which blanks the member
    /// count.
    /// </summary>
    ConfigGuildLv config;

    void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();
        ItemBG = GetComponent<Image>();
        BG = proxy.Get<Image>("BG");
        ApplyIcon = proxy.Get<Image>("ApplyIcon");
        GuildHeadItem = proxy.GetGameObject("GuildHeadItem").AddComponent<UIGuildHeadIcon>();
        NameText = proxy.Get<Text>("NameText");
        LeaderText = proxy.Get<Text>("LeaderText");
        NumText = proxy.Get<Text>("NumText");
        InfoText = proxy.Get<Text>("InfoText");
    }

    void OnEnable()
    {
        // The subscription lasts only while the row is enabled; OnDisable removes the same
        // handler.
        GameDispatcher.AddEventListener(GameEvent.GUILD_SELF_REQ_LIST_UPDATE, OnReqListUpdate);
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener(GameEvent.GUILD_SELF_REQ_LIST_UPDATE,OnReqListUpdate);
    }

    void OnReqListUpdate()
    {
        UpdateUI();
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
                // Call-state guilds skip the level lookup, so config is null and NumText is left
                // empty.
                if (_data.state == (int)SearchGuildState.call)
                {
                    config = null;
                }
                else 
                {
                    config = Singleton<GuildDataMgr>.Instance.GetLvConfigs(_data.lv);
                }

                UpdateUI();
            }

        }
    }

    private void UpdateUI() 
    {
        if (_data != null)
        {
            GuildHeadItem.SetHeadIcon(_data.icon.crest, _data.icon.border, _data.icon.board);
            NameText.text = _data.name;

            string leader = _data.leader.name;
            LeaderText.text = leader;
            if (_data.leader.vip_lv > 0)
            {
                LeaderText.text = HtmlUtil.Color(leader,HtmlUtil.VIP_COLOR);
            }
            // For example, cnt 18 with config.role 30 shows 18/30.
            if (config != null)
                NumText.text = string.Format("{0}/{1}", _data.cnt, config.role);
            else
                NumText.text = string.Empty;
            InfoText.text = Singleton<GuildDataMgr>.Instance.ParseConds(_data.conds);
            ApplyIcon.enabled = Singleton<GuildDataMgr>.Instance.IsApplyed(_data.id);
            // The highlight follows _selected, which SetSelected may have set before data arrived.
            if (BG != null)
            {
                BG.enabled = _selected;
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
                // Odd indexes (1, 3, 5) show the stripe background and even ones hide it.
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
        _selected = value;
        if (BG != null)
        {
            BG.enabled = _selected;
        }       
    }
}

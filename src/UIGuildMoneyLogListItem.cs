/*
 * Renders one row of a guild money ranking. The grid hands the row a p_guild_secret and its index,
 * and the row looks up the member with the same id in GuildDataMgr to get the name, head and sex.
 * UpdateUI needs both the record and that member, so a record whose id is not a current member
 * leaves the row undrawn. The rank badge uses a sprite for the first three places and only text
 * after that, and StateText shows the money figure.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using UnityEngine.EventSystems;
public class UIGuildMoneyLogListItem : MonoBehaviour, IDataRenderer, IPointerClickHandler
{
    GUIChangeSpriteImage RankIcon;
    Text RankText;
    Image ItemBG; // 0 1行为一组
    
    Text NameText;
    Text StateText;
    Image friendIcon;
    UIHeadIcon Icon;
    GUIChangeSpriteImage SexIcon;
    
    void Awake ()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();
        ItemBG = GetComponent<Image>();
        // The row background starts hidden, and nothing below turns it on.
        ItemBG.enabled = false;
        NameText = proxy.Get<Text>("NameText");
        StateText = proxy.Get<Text>("StateText");
        Icon = proxy.GetGameObject("Icon").AddComponent<UIHeadIcon>();
        SexIcon = proxy.Get<GUIChangeSpriteImage>("SexIcon");
        RankIcon = proxy.Get<GUIChangeSpriteImage>("RankIcon");
        RankText = proxy.Get<Text>("RankIDText");
    }

    p_guild_mb role;
    void UpdateUI ()
    {
        if (_data == null || role == null)
        {
            return;
        }
        if (RankIcon != null)
        {
            // index is zero-based. Indexes 0 to 2 select sprites named "1" to "3" at native size,
            // and higher indexes hide the badge; for example, index 5 shows only the text "6".
            if (index > 2)
            {
                RankIcon.gameObject.SetActive(false);
                RankText.text = (index + 1).ToString();
            }
            else
            {
                RankIcon.gameObject.SetActive(true);
                RankIcon.sprite = RankIcon.GetSprite((index + 1).ToString());
                RankIcon.SetNativeSize();
                RankText.text = (index + 1).ToString();
            }
        }
        NameText.text = role.name;
        if (role.vip_lv > 0)
        {
            NameText.text = HtmlUtil.Color(role.name, HtmlUtil.VIP_COLOR);
        }
        Icon.SetHeadIcon(Global.Instance.GetHeadIconUrl(role.head_url, role.carrer.ToString()), role.feature.border);
        if (role.sex == 0)
        {
            SexIcon.enabled = false;
        }
        else if (role.sex == 1)
        {
            SexIcon.enabled = true;
            SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_31");
        }
        else
        {
            SexIcon.enabled = true;
            SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_08");
        }

        // StateText holds the record's money value rather than an online state.
        StateText.text = _data.money.ToString();
    }


    public void OnPointerClick(PointerEventData eventData)
    {
        if (_data != null)
        {
            if (_data.id != Global.Instance.role.id)
            {
                BaseController<RoleController>.Instance.RequestRoleInfo(_data.id);
            }
        }
    }

    p_guild_secret _data;
    public System.Object data
    {
        get
        {
            return _data;
        }
        set
        {
            _data = value as p_guild_secret;
            if (_data != null)
            {
                // The member is looked up once each time data is assigned, so later changes in
                // GuildDataMgr are not seen until data is set again.
                role = Singleton<GuildDataMgr>.Instance.GetGuildMB(_data.id);
                UpdateUI();
            }
        }
    }

    int _index;
    public int index
    {
        get
        {
            return _index;
        }
        set
        {
            _index = value;
            // Setting index before data does nothing harmful, because UpdateUI returns until both
            // the record and the member exist.
            UpdateUI();
        }
    }

    bool _selected;
    public void SetSelected(bool value)
    {
        _selected = value;
    }
}

/*
 * Renders one guild member row: name (VIP-colored), head icon with border, sex icon, online state
 * and stage. Clicking a row asks for that member's role info unless it is the player's own row.
 * Setting either data or index redraws the row, and UpdateUI returns at once while no member is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using UnityEngine.EventSystems;

public class UIGuildCallMBListItem : MonoBehaviour, IDataRenderer, IPointerClickHandler
{
    Image ItemBG;
    Text NameText;
    Text StateText;
    UIHeadIcon Icon;

    GUIChangeSpriteImage SexIcon;
    UIStageSmallItem UIStageSmallItem;

    void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();
        ItemBG = GetComponent<Image>();
        NameText = proxy.Get<Text>("NameText");
        StateText = proxy.Get<Text>("StateText");
        Icon = proxy.GetGameObject("Icon").AddComponent<UIHeadIcon>();
        SexIcon = proxy.Get<GUIChangeSpriteImage>("SexIcon");
        UIStageSmallItem = proxy.GetGameObject("UIStageSmallItem").AddComponent<UIStageSmallItem>();
    }
   
    void UpdateUI()
    {
        if (_data == null) return;

        NameText.text = _data.name;
        if (_data.vip_lv > 0)
        {
            NameText.text = HtmlUtil.Color(_data.name, HtmlUtil.VIP_COLOR);
        }
        Icon.SetHeadIcon(Singleton<Global>.Instance.GetHeadIconUrl(_data.head_url, _data.carrer.ToString()), _data.feature.border);
        // Unknown sex hides the icon, male uses one sprite, and every other value uses the other.
        if (_data.sex == (int)SEX.TYPE_UNKNOWN)
        {
            SexIcon.enabled = false;
        }
        else if (_data.sex == (int)SEX.TYPE_MALE)
        {
            SexIcon.enabled = true;
            SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_31");
        }
        else 
        {
            SexIcon.enabled = true;
            SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_08");
        }

        // A non-zero time marks the member offline; zero means online.
        if (_data.time != 0)
        {
            StateText.text = "<color='#888888FF'>离线</color>";
        }
        else 
        {
            StateText.text = "<color='#08B7B1FF'>在线</color>";
        }

        UIStageSmallItem.SetStage(_data.stage_lv, _data.stage_xp);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (_data != null)
        {
            // Clicking the player's own row does nothing.
            if(_data.id == Singleton<Global>.Instance.role.id)
                return;
            BaseController<RoleController>.Instance.RequestRoleInfo(_data.id);
        }
    }

    p_guild_mb _data;
    public object data
    {
        get
        {
            return _data;
        }
        set
        {
            _data = value as p_guild_mb;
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
                if (_index % 2 != 0)
                {
                    ItemBG.enabled = true;
                }
                else 
                {
                    ItemBG.enabled = false;
                }
            }
            // Setting index also redraws, so a row moved to a new position refreshes; with no
            // data, UpdateUI returns immediately.
            UpdateUI();
        }
    }

    bool _selected = false;
    /// <summary>
    /// Only records the flag; this row has no highlight image to toggle.
    /// </summary>
    public void SetSelected(bool value)
    {
        _selected = value;
    }
}

/*
 * Lets the player pick one part of the guild emblem from a grid of icon configs and preview it on
 * a composite head icon. The part is a border, board or crest, chosen by the type passed to Show.
 * Show loads the configs for that type and selects the entry matching the part stored in
 * GuildDataMgr.localIconItem. It also copies all three stored parts into the icon field. Each grid
 * selection overwrites only its own part of icon and redraws the preview with the other two parts
 * unchanged. The use button sends the chosen part to the server when guild info exists, and
 * otherwise saves all three parts locally.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game;

public class UIChooseGuildIconView : MonoBehaviour
{
    /// <summary>
    /// Part type codes, compared with ConfigGuildIcon.type and currentType and, cast to byte, used
    /// as keys in the guild-setting request.
    /// </summary>
    const uint IconTypeBorder = 5;
    const uint IconTypeBoard = 6;
    const uint IconTypeCrest = 7;

    GUIDataGridII headBorderList;
    UIGuildHeadIcon currentIcon;
    Text currentDesc;
    Text title;
    Text useDateTime;
    ConfigGuildIcon currentIconData;
    Button useButton;
    bool isUse = true;

    /// <summary>
    /// Working copy of the three emblem parts being edited; seeded from localIconItem in Show and
    /// changed one part at a time by selections.
    /// </summary>
    Game.p_guild_icon_items icon = new Game.p_guild_icon_items();
    private Game.f_shop_goods goods;
    private string[] coins;
    private GameObject coinItem;
    private Text coinText;
    private GUIChangeSpriteImage coinIcon;
    /// <summary>
    /// The part type passed to Show; GetCurrentUseIndex uses it to decide which stored part to
    /// match.
    /// </summary>
    private uint currentType;

    /// <summary>
    /// Resolves child widgets by name through PropsProxy and wires the grid's renderer type and
    /// selection callback; Show relies on headBorderList and currentIcon being set here.
    /// </summary>
    void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();

        headBorderList = proxy.Get<GUIDataGridII>("HeadBorderList");
        headBorderList.tableItemRenderer = typeof(UIChooseGuildIconListItem);
        headBorderList.selectedChangeHandler = OnSelectedChangeHandler;
      
        currentIcon = proxy.GetGameObject("HeadIcon").AddComponent<UIGuildHeadIcon>();
        currentDesc = proxy.Get<Text>("HeadBorderCurrentDesc");
        title = proxy.Get<Text>("Title");

        useButton = proxy.Get<Button>("HeadBorderUseBtn");
        useButton.AddListener(OnUseHeadBorder);
        useDateTime = proxy.Get<Text>("UseDateTime");
        coinItem = proxy.GetGameObject("CoinItem");
        coinText = proxy.Get<Text>("CoinText");
        coinIcon = proxy.Get<GUIChangeSpriteImage>("CoinIcon");
    }

    void OnEnable()
    {
    }

    public void Show(uint type)
    {
        currentType = type;
        // The provider is replaced before selectIndex is set because GetCurrentUseIndex scans this
        // new array.
        headBorderList.dataProvider = Singleton<GuildDataMgr>.Instance.GetIconConfigs(type).ToArray(); 
        headBorderList.selectIndex = GetCurrentUseIndex();

        icon.crest = Singleton<GuildDataMgr>.Instance.localIconItem.crest;
        icon.board = Singleton<GuildDataMgr>.Instance.localIconItem.board;
        icon.border = Singleton<GuildDataMgr>.Instance.localIconItem.border;
        currentIcon.SetHeadIcon(icon.crest, icon.border, icon.board);
    }

    /// <summary>
    /// Returns the position of the config whose id equals the stored part for currentType. For
    /// example, with currentType 6 and localIconItem.board 12, it returns the index of the entry
    /// with id 12. It falls back to 0 when nothing matches, the provider is null, or currentType is
    /// none of the three codes.
    /// </summary>
    int GetCurrentUseIndex()
    {
        if (headBorderList.dataProvider != null)
        {
            for (int i = 0; i < headBorderList.dataProvider.Length; i++)
            {
                ConfigGuildIcon data = headBorderList.dataProvider[i] as ConfigGuildIcon;

                if (currentType == IconTypeBorder && data.id == Singleton<GuildDataMgr>.Instance.localIconItem.border)
                {
                    return i;
                }
                else if (currentType == IconTypeBoard && data.id == Singleton<GuildDataMgr>.Instance.localIconItem.board)
                {
                    return i;
                }
                else if (currentType == IconTypeCrest && data.id == Singleton<GuildDataMgr>.Instance.localIconItem.crest)
                {
                    return i;
                }
            }
        }

        return 0;
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Clears goods and hides the coin item on every selection, then replaces only the part named
    /// by the config's type; a config with any other type code changes only the title.
    /// </summary>
    void OnSelectedChangeHandler(object args)
    {
        goods = null;
        GameUtility.SetActiveSelf(coinItem.gameObject,false);
        currentIconData = args as ConfigGuildIcon;
        if (currentIconData.type == IconTypeCrest)
        {
            currentIcon.SetHeadIcon(currentIconData.id, icon.border, icon.board);
            // The id is narrowed to ushort when stored in icon, while the preview call above
            // receives it unnarrowed.
            icon.crest = (ushort)currentIconData.id;
        }
        else if (currentIconData.type == IconTypeBorder)
        {
            currentIcon.SetHeadIcon(icon.crest, currentIconData.id, icon.board);
            icon.border = (ushort)currentIconData.id;
        }
        else if (currentIconData.type == IconTypeBoard)
        {
            currentIcon.SetHeadIcon(icon.crest, icon.border, currentIconData.id);
            icon.board = (ushort)currentIconData.id;
        }

        title.text = currentIconData.name;
    }

    /// <summary>
    /// Records the flag and rewrites the first Text found under the use button, choosing one of two
    /// fixed labels.
    /// </summary>
    void ChangeUseButtonLabel(bool isUse)
    {
        this.isUse = isUse;
        useButton.gameObject.GetComponentInChildren<Text>().text = isUse ? "使用" : "解锁";
    }

    void OnUseHeadBorder()
    {
        // Nothing happens until a grid entry has been selected.
        if (currentIconData != null)
        {
            if (Singleton<GuildDataMgr>.Instance.guildInfo != null)
            {
                // The dictionary gets a single entry keyed by the part type, so the request
                // carries only the part being edited, as a decimal id string.
                Dictionary<byte, string> settings = new Dictionary<byte, string>();
                if (currentIconData.type == IconTypeCrest)
                {
                    settings[(byte)IconTypeCrest] = currentIconData.id.ToString();
                }
                else if (currentIconData.type == IconTypeBorder)
                {
                    settings[(byte)IconTypeBorder] = currentIconData.id.ToString();
                }
                else if (currentIconData.type == IconTypeBoard)
                {
                    settings[(byte)IconTypeBoard] = currentIconData.id.ToString();
                }
                BaseController<GuildController>.Instance.RequestGuildSetting(settings);
                // Returning here means SetLocalIconItem is not called when a request is sent; the
                // local save below runs only while guildInfo is null.
                return;
            }
            // Saves all three parts of icon, including any changed by earlier selections in this
            // view.
            Singleton<GuildDataMgr>.Instance.SetLocalIconItem(icon.crest, icon.border, icon.board);
        }
    }
}

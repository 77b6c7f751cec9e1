/*
 * A list row for one configured sline, showing its icon, name, intensify level, hot point and a
 * nested grid of badge-slot cells built from its badges. Assigning data runs UpdateUI. While the
 * row is enabled, the SLINE_ITEM_UPDATE event runs UpdateUI again. Clicking dispatches
 * SLINE_ITEM_CLICK when the role's level reaches the sline's required level, and otherwise shows a
 * tip. GetSlineListBadgeItem lets callers find a slot cell inside the grid by slot id.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISlineListItem : MonoBehaviour, IDataRenderer
{
    private GUIChangeSpriteImage Icon;
    private Text NameText;
    private Text IntensifyText;
    private GUIDataGridII BadgeList;
    private Button SlineButton;
    private GUIChangeSpriteImage IconBG;
    private GUIChangeSpriteImage SelectIconBG;
    private GUIChangeSpriteImage OpenBG;
    private GUIChangeSpriteImage BadgeBG;
    private GameObject Point;

    private ConfigSlineData _data;
    public object data
    {
        get
        {
            return _data;
        }

        set
        {
            _data = value as ConfigSlineData;
            UpdateUI();
        }
    }

    private int _index;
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

    protected bool _selected = false;

    private void Awake()
    {
        PropsProxy pp = GetComponent<PropsProxy>();
        Icon = pp.Get<GUIChangeSpriteImage>("Icon");
        NameText = pp.Get<Text>("NameText");
        IntensifyText = pp.Get<Text>("IntensifyText");
        BadgeList = pp.Get<GUIDataGridII>("BadgeList");
        // The grid builds its cells as UISlineListBadgeItem, which is the component
        // GetSlineListBadgeItem looks for.
        BadgeList.tableItemRenderer = typeof(UISlineListBadgeItem);
        SlineButton = pp.Get<Button>("SlineButton");
        SlineButton.AddListener(OnSlineBtnClick);
        IconBG = pp.Get<GUIChangeSpriteImage>("IconBG");
        SelectIconBG = pp.Get<GUIChangeSpriteImage>("SelectIconBG");
        OpenBG = pp.Get<GUIChangeSpriteImage>("OpenBG");
        BadgeBG = pp.Get<GUIChangeSpriteImage>("BadgeBG");
        Point = pp.GetGameObject("Point");
    }

    /// <summary>
    /// 根据id，获取badgeslot item
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public UISlineListBadgeItem GetSlineListBadgeItem(int id)
    {
        // This is a linear scan over the grid's content children. Children without the component,
        // or whose data is not SlineListBadgeItemData, are skipped. The first cell whose slot id
        // matches is returned, and null if none does.
        for(int i=0; i<BadgeList.content.transform.childCount; i++)
        {
            UISlineListBadgeItem bi = BadgeList.content.transform.GetChild(i).gameObject.GetComponent<UISlineListBadgeItem>();
            if(bi != null)
            {
                SlineListBadgeItemData bd = bi.data as SlineListBadgeItemData;
                if(bd != null && bd.slot.id == id)
                {
                    return bi;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    private void UpdateUI()
    {
        if (_data != null)
        {
            Icon.SetSprite(_data.id.ToString());
            Icon.SetNativeSize();

            // Removing first keeps a reused row from staying registered under its previous group.
            // For example, data changing from id 1 to 2 moves the point from group E1 to E2. Ids
            // other than 1 to 3 get no hot point.
            Singleton<HotPointMgr>.Instance.RemoveHotPoint(Point);
            if (_data.id == 1)
            {
                Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.SLINE, HotPointMgr.SLINE_GROUP_E1, Point);
            }
            else if (_data.id == 2)
            {
                Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.SLINE, HotPointMgr.SLINE_GROUP_E2, Point);
            }
            else if (_data.id == 3)
            {
                Singleton<HotPointMgr>.Instance.RegisterHotPoint(HotPointMgr.SLINE, HotPointMgr.SLINE_GROUP_E3, Point);
            }

            // This applies the stored selection again to the background images, whose sprites are
            // set next.
            SetSelected(_selected);

            // Sprites are keyed by the id's text, so id 2 uses "2" for the icon and every
            // background.
            IconBG.SetSprite(_data.id.ToString());
            SelectIconBG.SetSprite(_data.id.ToString());
            NameText.text = _data.name;

            int lv = Singleton<SlineDataMgr>.Instance.GetIntensifyLv(_data.id);
            // At level 0, no "+" text is shown. The grid and BadgeBG appear once the role's level
            // reaches _data.lv, and otherwise OpenBG appears instead. At a higher level, such as
            // 4, the text reads "+4" and the grid shows.
            if(lv == 0)
            {
                IntensifyText.text = string.Empty;

                if (Singleton<Global>.Instance.role.lv >= _data.lv)
                {
                    GameUtility.SetActiveSelf(BadgeList.gameObject, true);
                    GameUtility.SetActiveSelf(BadgeBG.gameObject, false);
                    GameUtility.SetActiveSelf(OpenBG.gameObject, false);
                    GameUtility.SetActiveSelf(BadgeBG.gameObject, true);
                    BadgeBG.SetSprite(_data.id.ToString());
                }
                else
                {
                    GameUtility.SetActiveSelf(BadgeList.gameObject, false);
                    GameUtility.SetActiveSelf(OpenBG.gameObject, true);
                    OpenBG.SetSprite(_data.id.ToString());

                    GameUtility.SetActiveSelf(BadgeBG.gameObject, false);
                }
            }
            else
            {
                GameUtility.SetActiveSelf(BadgeList.gameObject, true);

                IntensifyText.text = string.Format("+{0}", lv);

                GameUtility.SetActiveSelf(BadgeBG.gameObject, true);
                BadgeBG.SetSprite(_data.id.ToString());
                GameUtility.SetActiveSelf(OpenBG.gameObject, false);
            }

            //根据配置填充徽章栏
            BadgeList.dataProvider = _data.badges.ToArray();
        }
    }

    private void OnSlineBtnClick()
    {
        if(_data != null)
        {
            // This is the same level gate as UpdateUI. For example, role level 30 against a
            // requirement of 40 shows a tip naming 40 instead of dispatching.
            if (Singleton<Global>.Instance.role.lv >= _data.lv)
            {
                GameDispatcher.Dispatch("SLINE_ITEM_CLICK", this);
            }
            else
            {
                SingletonMonoBehaviour<TipsManager>.Instance.Tip(string.Format("装备{0}级开启", _data.lv));
            }
        }

    }
    /// <summary>
    /// Selection swaps IconBG for SelectIconBG. Both carry the same id-keyed sprite.
    /// </summary>
    public void SetSelected(bool value)
    {
        _selected = value;
        if(value)
        {
            GameUtility.SetActiveSelf(IconBG.gameObject, false);
            GameUtility.SetActiveSelf(SelectIconBG.gameObject, true);
        }
        else
        {
            GameUtility.SetActiveSelf(IconBG.gameObject, true);
            GameUtility.SetActiveSelf(SelectIconBG.gameObject, false);
        }
    }

    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable means only active rows refresh on
    /// SLINE_ITEM_UPDATE.
    /// </summary>
    private void OnEnable()
    {
        GameDispatcher.AddEventListener("SLINE_ITEM_UPDATE", OnSlineUpdate);
    }

    private void OnDisable()
    {
        GameDispatcher.RemoveEventListener("SLINE_ITEM_UPDATE", OnSlineUpdate);
    }

    private void OnSlineUpdate()
    {
        UpdateUI();
    }
}

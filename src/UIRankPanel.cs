/*
 * Ranking panel with two tabs, a level ranking (id 350) and a stage ranking (ids 301–306 by stage
 * group). Changing the tab or the dropdown sets currentRankID and asks RankController for that
 * list. When RANK_LIST_UPDATE fires, the grid and the player's own row are refilled from
 * RankDataMgr for the current id. While the panel is shown it tells other UI through
 * HIDE_LOGIN_PANEL_BAR, sending false on enable and true on disable.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using System.Collections.Generic;

public class UIRankPanel : BaseUI
{
    /// <summary>
    /// Starts at 1, but UpdateSortList replaces it with 350 or 301–306 before any request is sent.
    /// </summary>
    int currentRankID = 1;//当前显示的排行榜

    public GUITabBar mTopBar;

    private Dropdown mSortDropDown;
    private GUIDataGridII RankList;
    private RectTransform RankListTS;
    private Vector2 normalSize;
    private Vector3 normalPos;
    private UIRankSelfItem mSelfItem;
    private GameObject mChangeItem;
    private GUIChangeSpriteImage mChangeImg;
    private Text mChangeText;

    private p_rank_row currentSelf;//当前我自己这个排行榜的数据为了显示

    void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;

        PropsProxy props = GetComponent<PropsProxy>();

        mSortDropDown = props.Get<Dropdown>("SortDropDown");
        // Set before the listener is added, so this initial value does not trigger a request.
        mSortDropDown.value = 0;
        mSortDropDown.onValueChanged.AddListener(OnSortChange);

        RankList = props.Get<GUIDataGridII>("RankList");
        RankList.tableItemRenderer = typeof(UIRankListItem);
        RankList.startChangeHandler = OnStartChangeHandler;

        RankListTS = RankList.GetComponent<RectTransform>();
        // The grid's original size and position are saved so CheckSelfShow can restore them when
        // the player's row is hidden.
        normalSize = RankListTS.sizeDelta;
        normalPos = RankListTS.localPosition;

        mSelfItem = props.GetGameObject("MySelfItem").AddComponent<UIRankSelfItem>();

        mChangeItem = props.GetGameObject("ChangeItem");
        mChangeImg = props.Get<GUIChangeSpriteImage>("ChangeImg");
        mChangeText = props.Get<Text>("ChangeText");

        mTopBar = props.Get<GUITabBar>("TopBar");
        mTopBar.buttonSelectedChange = OnBarSelectedChange;
        mTopBar.selectedIndex = 0; //默认选第一个
    }

    void OnEnable()
    {
        GameDispatcher.AddEventListener(GameEvent.RANK_LIST_UPDATE,OnRankListChange);

        GameDispatcher.Dispatch<bool>(GameEvent.HIDE_LOGIN_PANEL_BAR, false);

        // Rebuilds the dropdown and requests the list again each time the panel is shown.
        OnBarSelectedChange();
    }


    void OnDisable()
    {
        GameDispatcher.RemoveEventListener(GameEvent.RANK_LIST_UPDATE, OnRankListChange);

        GameDispatcher.Dispatch<bool>(GameEvent.HIDE_LOGIN_PANEL_BAR, true);
    }

    /// <summary>
    /// 星级切换
    /// </summary>
    void OnSortChange(int index)
    {
        // Maps the option by its text, not by its index. Text that is not in the switch leaves
        // currentRankID unchanged, but the list is still requested.
        string optionName = mSortDropDown.options[index].text;

        switch(optionName)
        {
            case "青铜":
                currentRankID = 301;
                break;
            case "白银":
                currentRankID = 302;
                break;
            case "黄金":
                currentRankID = 303;
                break;
            case "铂金":
                currentRankID = 304;
                break;
            case "钻石":
                currentRankID = 305;
                break;
            case "王者":
                currentRankID = 306;
                break;
        }

        RequestList();
    }

    

    void OnStartChangeHandler(int index)
    {

    }

    /// <summary>
    /// 切换标签的时候更新排序选项
    /// </summary>
    void UpdateSortList(int index)
    {
        //让选择不会触发
        mSortDropDown.onValueChanged.RemoveListener(OnSortChange);

        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
        Dropdown.OptionData optionData301 = new Dropdown.OptionData();
        optionData301.text = "青铜";
        Dropdown.OptionData optionData302 = new Dropdown.OptionData();
        optionData302.text = "白银";
        Dropdown.OptionData optionData303 = new Dropdown.OptionData();
        optionData303.text = "黄金";
        Dropdown.OptionData optionData304 = new Dropdown.OptionData();
        optionData304.text = "铂金";
        Dropdown.OptionData optionData305 = new Dropdown.OptionData();
        optionData305.text = "钻石";
        Dropdown.OptionData optionData306 = new Dropdown.OptionData();
        optionData306.text = "王者";

        int optionindex = 0;

        // Tab 0 leaves the options empty and hides the dropdown. Tab 1 fills the six stage options
        // and shows it. Any other tab leaves currentRankID and the dropdown's visibility
        // unchanged.
        switch(index)
        {
            //等级
            case 0:
                currentRankID = 350;
                GameUtility.SetActiveSelf(mSortDropDown.gameObject, false);
                break;
                //段位
            case 1:
                options.Add(optionData301);
                options.Add(optionData302);
                options.Add(optionData303);
                options.Add(optionData304);
                options.Add(optionData305);
                options.Add(optionData306);

                // The option order matches ids 301–306, so group 3 gives id 303 and option index 2
                // ("黄金"), the same mapping OnSortChange uses.
                currentRankID = 300 + StageDataMgr.Instance.GetStage(Global.Instance.role.stage_lv).group;
                optionindex = StageDataMgr.Instance.GetStage(Global.Instance.role.stage_lv).group - 1;

                GameUtility.SetActiveSelf(mSortDropDown.gameObject, true);
                break;
        }

        mSortDropDown.options = options;
        mSortDropDown.value = optionindex;

        // Added back only after the options and value are set, so rebuilding the dropdown does not
        // send an extra request.
        mSortDropDown.onValueChanged.AddListener(OnSortChange);
    }

    void OnBarSelectedChange()
    {
        UpdateSortList(mTopBar.selectedIndex);
        RequestList();
    }

    /// <summary>
    /// 请求显示当前排行数据
    /// </summary>
    void RequestList()
    {
        // Only sends the request; the grid is filled later, when RANK_LIST_UPDATE arrives.
        RankController.Instance.RequestRankList(currentRankID);
    }

    /// <summary>
    /// 处理自己的数据
    /// </summary>
    void CheckSelfShow()
    {
        // Nothing happens while no self data has been received. Row 0 hides the player's row and
        // restores the saved grid layout. Any other row shrinks the grid to a height of 396 and
        // moves it to y 5 to make room for the player's row.
        if (currentSelf != null)
        {
            if (currentSelf.row == 0) //不在榜上
            {
                GameUtility.SetActiveSelf(mSelfItem.gameObject, false);
                RankListTS.sizeDelta = normalSize;
                RankListTS.localPosition = normalPos;
            }
            else
            {
                RankListTS.sizeDelta = new Vector2(normalSize.x, 396f);
                RankListTS.localPosition = new Vector3(normalPos.x, 5f, 0);
                GameUtility.SetActiveSelf(mSelfItem.gameObject, true);
                mSelfItem.data = currentSelf;

                // For row 10000, args[2] is a signed percent change. 0 hides the marker, a
                // positive value shows it in green with "up", and a negative value shows it in red
                // with "down" and its absolute value, so -12 shows "12%".
                if (currentSelf.row == 10000) //战斗力的特殊check
                {
                    GameUtility.SetActiveSelf(mChangeItem, true);

                    int value = int.Parse(currentSelf.args[2]);

                    if (value == 0)
                    {
                        GameUtility.SetActiveSelf(mChangeItem, false);
                    }
                    else if (value > 0)
                    {
                        mChangeText.text = HtmlUtil.Color(Mathf.Abs(value).ToString() + "%", "#069806");
                        mChangeImg.SetSprite("up");
                    }
                    else
                    {
                        mChangeText.text = HtmlUtil.Color(Mathf.Abs(value).ToString() + "%", "#EE3F3F");
                        mChangeImg.SetSprite("down");
                    }
                }
                else
                {
                    GameUtility.SetActiveSelf(mChangeItem, false);
                }
            }
        }
    }

    /// <summary>
    /// 当前排行榜数据的显示
    /// </summary>
    void OnRankListChange()
    {
        // Both reads use currentRankID, so the panel shows whatever RankDataMgr holds for the
        // board currently selected.
        RankList.dataProvider = Singleton<RankDataMgr>.Instance.GetRankList(currentRankID).ToArray();
        currentSelf = Singleton<RankDataMgr>.Instance.GetRankListSelf(currentRankID);
        CheckSelfShow();
    }
}

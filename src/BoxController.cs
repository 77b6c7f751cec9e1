/*
 * Handles the client side of the box feature. It registers socket handlers for the box list, set,
 * delete, open and unlock replies, and it asks for the full list as soon as the LOGIN_SUCC event
 * fires. List, set and delete replies go straight to the BoxDataMgr singleton, which owns the
 * cached boxes. An open reply is turned into a list of BoxGetData, closes the box panel if it is
 * showing, and opens the reward panel with the opened box's config. Both panels are loaded lazily
 * on first use, and the data they show is parked in fields so the load callbacks can display it.
 */
using Engine;
using Game;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BoxController : BaseController<BoxController>
{
    protected override void InitListeners()
    {
        base.InitListeners();
        // Each handler casts the header with "as" to the reply type it was registered for, so each
        // handler expects only that one message kind.
        AddSocketListener("m_box_list_toc", OnReponseBoxList);
        AddSocketListener("m_box_set_toc", OnReponseBoxSet);
        AddSocketListener("m_box_del_toc", OnReponseBoxDel);
        AddSocketListener("m_box_open_toc", OnReponseBoxOpen);
        AddSocketListener("m_box_unlock_toc", OnReponseBoxUnlock);
    
        // Requesting the list here fills BoxDataMgr with the server's boxes right after every
        // login.
        GameDispatcher.AddEventListener("LOGIN_SUCC", OnLoginSucc);
    }
    

    private void OnLoginSucc() {
        RequestBoxList();
    }
    
    public void RequestBoxList() {
        Game.m_box_list_tos msg = new Game.m_box_list_tos();
        this.SendSocketMessage(msg);
    }
    
    private void OnReponseBoxList(Game.m_hdr hdr) {
        Game.m_box_list_toc msg = hdr as Game.m_box_list_toc;

        // Replaces the whole cached list, after which BoxDataMgr raises BOX_LIST_UPDATE.
        Singleton<BoxDataMgr>.Instance.SetBoxList(msg.boxs);
    }

    private void OnReponseBoxSet(Game.m_hdr hdr)
    {
        Game.m_box_set_toc msg = hdr as Game.m_box_set_toc;

        // Overwrites the cached box with the same id, or appends it when no cached box has that
        // id.
        Singleton<BoxDataMgr>.Instance.BoxUpdate(msg.box);
    }

    private void OnReponseBoxDel(Game.m_hdr hdr)
    {
        Game.m_box_del_toc msg = hdr as Game.m_box_del_toc;

        Singleton<BoxDataMgr>.Instance.BoxDel(msg.id);
    }

    public void RequestBoxOpen(uint id, uint type = 0)
    {
        Game.m_box_open_tos msg = new Game.m_box_open_tos();
        // Both values are narrowed by the casts: an id of 65536 is sent as 0 and a type of 256 is
        // sent as 0. Callers must therefore stay within 0 to 65535 for id and 0 to 255 for type.
        msg.id = (ushort)id;
        msg.coin_type = (byte)type;
        this.SendSocketMessage(msg);
    }

    private void OnReponseBoxOpen(Game.m_hdr hdr)
    {
        Game.m_box_open_toc msg = hdr as Game.m_box_open_toc;

        // A true result from ErrorTips ends the handler before any reward is built or any panel is
        // touched.
        if (Errors.ErrorTips(msg.errno, msg.strerrno)) return;


        List<BoxGetData> datalist = new List<BoxGetData>();
        for (int i = 0; i < msg.items.Count; i++)
        {
            BoxGetData data = new BoxGetData();
            data.item = msg.items[i];

            //非货币物品需要查找配置表，是否需要替换展示物品
            if (GameUtility.isMoney(msg.items[i].type)==false && Singleton<GoodsDataMgr>.Instance.IsChangeGood(msg.items[i].typeid))
            {
                // Only non-money items that GoodsDataMgr marks as changeable are checked. A
                // non-empty sell string is kept so the list item can show it as an extra reward;
                // otherwise sell stays null.
                string sell = Singleton<GoodsDataMgr>.Instance.GetChangeGoodSell(msg.items[i].typeid);
                if (!string.IsNullOrEmpty(sell)) 
                {
                    data.sell = sell;
                }
            }
            datalist.Add(data);
        }

        //如果盒子ui界面时开着的，关闭
        if (boxPanel != null && boxPanel.IsOpen() == true)
        {
            // The box panel is closed first, so the reward panel is not shown on top of it.
            boxPanel.CloseUI();
        }

        // Finds the box by the reply's id in BoxDataMgr and then finds its config by typeid. This
        // relies on the opened box still being in the cached list when the reply arrives.
        ConfigBoxData config = Singleton<BoxDataMgr>.Instance.GetBoxConfig(Singleton<BoxDataMgr>.Instance.GetBoxVO(msg.id).typeid);


        ShowBoxGetPanel(datalist, config);
    }

    public void RequestBoxUnLock(uint id)
    {
        Game.m_box_unlock_tos msg = new Game.m_box_unlock_tos();
        msg.id = (ushort)id;
        this.SendSocketMessage(msg);
    }

    private void OnReponseBoxUnlock(Game.m_hdr hdr)
    {
        Game.m_box_unlock_toc msg = hdr as Game.m_box_unlock_toc;
        if (Errors.ErrorTips(msg.errno, msg.strerrno)) return ;
        // The handler only shows a tip on success and changes no box data itself.
        SingletonMonoBehaviour<TipsManager>.Instance.Tip("解锁成功");
    }

    /// <summary>
    /// 需要显示提示返回true否则返回false
    /// </summary>
    public bool CheckOpenTip() {
        List<p_box> endList = Singleton<BoxDataMgr>.Instance.GetBoxList(20);

        ConfigBoxGroupData data = Singleton<BoxDataMgr>.Instance.GetBoxGroupConfig(20);
        // Returns true at most once per calendar day for this role, and only while the number of
        // boxes whose config type is 20 has reached the count of box group 20. The last day a tip
        // was given is stored in PlayerPrefs under the role id followed by "boxtip". On a later
        // call the same day the strings match and false is returned; on the first call of a new
        // day the value is overwritten and true is returned.
        if (endList.Count >= data.count) {
            string key = Singleton<Global>.Instance.role.id + "boxtip";
            string tempTodayDate = PlayerPrefs.GetString(key);
            if (string.IsNullOrEmpty(tempTodayDate))
            {
                // systemTime is added as seconds to the 1970 base with no time-zone conversion.
                // The day string is year, month and day joined by commas, with no zero padding.
                DateTime day = new DateTime(1970, 1, 1);
                day = day.AddSeconds(Singleton<Global>.Instance.systemTime);
                PlayerPrefs.SetString(key, string.Format("{0},{1},{2}", day.Year, day.Month, day.Day));
                return true;
            }else
            {
                DateTime day = new DateTime(1970, 1, 1);
                day = day.AddSeconds(Singleton<Global>.Instance.systemTime);
                String nowDate = string.Format("{0},{1},{2}", day.Year, day.Month, day.Day);
                if (nowDate != tempTodayDate)
                {
                    PlayerPrefs.SetString(key, nowDate);
                    return true;
                }
            }
        }
        return false;
    }

    void ShowFightTip() { 
    
    }


    #region 盒子显示界面
    //当前打开盒子
    private p_box _tempBox;
    private UIBoxPanel boxPanel;

    public void ShowBoxPanel(p_box box )
    {
        // Kept in a field because the panel may still be loading; OnBoxPanelLoaded shows whichever
        // box was stored last.
        _tempBox = box;
        if (boxPanel == null)
        {
            // Only the first call loads the panel, asynchronously. Later calls reuse the cached
            // instance and reopen it only if it is closed.
            Singleton<ViewLoaderMgr>.Instance.Load<UIBoxPanel>(AssetBundleURL.UI_BOX_PANEL, OnBoxPanelLoaded, true);
        }
        else
        {

            if (boxPanel.IsOpen() == false)
            {
                boxPanel.ShowUI();
            }

            boxPanel.Show(_tempBox);

        }
    }
    void OnBoxPanelLoaded(GameObject panelGO)
    {
        this.boxPanel = panelGO.GetComponent<UIBoxPanel>();
        GameUtility.AddChild(GameUI.dynamicPanel, panelGO.gameObject, true);
        RectTransform rt = panelGO.GetComponent<RectTransform>();
        // Zero offsets stretch the panel to fill its parent under dynamicPanel.
        rt.offsetMax = Vector2.zero;
        rt.offsetMin = Vector2.zero;

        boxPanel.ShowUI();

        boxPanel.Show(_tempBox);
    }

    #endregion

    #region 盒子获得显示界面
    //盒子打开得到的东西
    private List<BoxGetData> _tempItems;
    private ConfigBoxData _tempConfig;
    private UIBoxGetPanel boxGetPanel;
    public void ShowBoxGetPanel(List<BoxGetData> items, ConfigBoxData box)
    {
        // Parked for the same reason as _tempBox, so the load callback can pass the latest items
        // and config to Show.
        _tempItems = items;
        _tempConfig = box;
        if (boxGetPanel == null)
        {
            Singleton<ViewLoaderMgr>.Instance.Load<UIBoxGetPanel>(AssetBundleURL.UI_BOX_GET_PANEL, OnBoxGetPanelLoaded, true);
        }
        else
        {
            if (boxGetPanel.IsOpen() == false)
            {
                boxGetPanel.ShowUI();
            }
            boxGetPanel.Show(_tempItems, _tempConfig);
        }
    }
    void OnBoxGetPanelLoaded(GameObject panelGO)
    {
        boxGetPanel = panelGO.GetComponent<UIBoxGetPanel>();
        GameUtility.AddChild(GameUI.dynamicPanel, panelGO.gameObject, true);
        RectTransform rt = panelGO.GetComponent<RectTransform>();
        rt.offsetMax = Vector2.zero;
        rt.offsetMin = Vector2.zero;

        boxGetPanel.ShowUI();

        boxGetPanel.Show(_tempItems, _tempConfig);
    }
    #endregion

}

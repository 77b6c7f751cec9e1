/*
 * Handles in-map ranking. Each m_vmap_rank_toc reply refreshes the map rank view rows, the
 * player's own row and, outside team fight maps, the crown icons over the top three roles.
 * topRanks holds the role ids given those icons and gets its three slots from CleanRankIcon on
 * entering a game scene. Car energy updates rewrite the points of the stored own row and redraw
 * it. Full rank list replies go to RankDataMgr, and trace replies go to the minimap and ally
 * arrows.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;

public class RankController : BaseController<RankController> {
    protected UIMapRankPanel mUIRankView;


    private UIRankPanel rankPanel;
    /// <summary>
    /// Role ids holding crown slots 0 to 2, with 0 meaning empty; the list stays empty until
    /// CleanRankIcon fills it, and UpdateRankIconData only walks existing slots.
    /// </summary>
    List<uint> topRanks = new List<uint>(3);
    /// <summary>
    /// Ids placed during the current UpdateRankIconData pass, so a role that moved to another slot
    /// keeps its new icon.
    /// </summary>
    HashSet<uint> topHash = new HashSet<uint>();

    /// <summary>
    /// Last own row received, reused when the car energy changes.
    /// </summary>
    p_rank_row myData;

    protected override void InitListeners()
    {
        base.InitListeners();
        AddSocketListener("m_vmap_rank_toc", OnResponseRank);
        AddSocketListener("m_vmap_ranks_toc", OnResponseRanks);
        AddSocketListener("m_vmap_trace_toc", OnResponseMapTrace);
        AddSocketListener("m_rank_list_toc", OnReponseRankList);
        GameDispatcher.AddEventListener(GameEvent.ENTER_GAME_SCENE, OnEnterGameScene);
        GameDispatcher.AddEventListener<uint>(GameEvent.UPDATE_CAR_ENERGY, OnUpdateCarEnergy);


        GameDispatcher.AddEventListener(GameEvent.SHOW_RANK_PANEL, ShowRankPanel);
    }

    /// <summary>
    /// 显示排行榜界面
    /// </summary>
    public void ShowRankPanel()
    {
        if (rankPanel == null)
        {
            ViewLoaderMgr.Instance.Load<UIRankPanel>(AssetBundleURL.UI_RANK_PANEL_PATH, OnPanelLoaded);
        }
        else
        {
            if (!rankPanel.IsOpen()) rankPanel.ShowUI();
        }
    }

    private void OnPanelLoaded(GameObject panelGO)
    {
        rankPanel = panelGO.GetComponent<UIRankPanel>();
        GameUtility.AddChild(GameUI.dynamicPanel, rankPanel.gameObject);

        RectTransform rect = panelGO.GetComponent<RectTransform>();
        rect.offsetMax = Vector2.zero;
        rect.offsetMin = Vector2.zero;
    }


    public void RequestRankList(int id)
    {
        m_rank_list_tos request = new m_rank_list_tos();
        // The list id is sent as a ushort; the reply is stored in RankDataMgr under the id it
        // carries.
        request.id =(ushort) id;
        SendSocketMessage(request);
    }

    void OnReponseRankList(m_hdr hdr)
    {
        m_rank_list_toc m = hdr as m_rank_list_toc;
        Singleton<RankDataMgr>.Instance.SetRanks(m.id, m);
    }

    void OnResponseRanks(m_hdr hdr)
    {
    }

    void OnResponseMapTrace(m_hdr hdr)
    {
        
        m_vmap_trace_toc m = hdr as m_vmap_trace_toc;
        UIMiniMap.Instance.UpdateEnemy(m);
        //需要队友位置
        AllyController.Instance.UpdateAllyArrow(m);
    }

    void OnResponseRank(m_hdr hdr)
    {
        m_vmap_rank_toc m = hdr as m_vmap_rank_toc;
        
        UpdateRankData(m.rows);
        if (!Global.Instance.IsTeamFightMap())
        {
            UpdateRankIconData(m.rows);
        }
        UpdateMyRankData(m.selfs);
    }

    // update top 3 roles above head and plate
    void UpdateRankIconData(List<p_rank_row> list)
    {

        // An empty list leaves all icons as they were.
        if (list.Count > 0)
        {
            topHash.Clear();
            // Example: with topRanks [A,B,C] and rows [B,D], slot 0 clears A's icon and gives B
            // icon 0. Slot 1 skips clearing B because B is in topHash and gives D icon 1. Slot 2
            // has no row, so C is cleared and the slot set to 0.
            for (int i = 0; i < topRanks.Count; i++)
            {
                if (i >= list.Count)
                {
                    // Slots past the end of the list are emptied, unless that id was just placed
                    // in an earlier slot.
                    if (topRanks[i] != 0 && !topHash.Contains(topRanks[i]))
                    {
                        Role unit = UnitManager.ms_kSig.GetUnit(UNIT_TYPE.ROLE, topRanks[i]) as Role;
                        if (unit != null)
                        {
                            unit.SetKingIcon(-1);
                        }
                        topRanks[i] = 0;
                    }
                    continue;
                }
                if (list[i].role_id != topRanks[i] && !topHash.Contains(topRanks[i]))
                {
                    Role unit = UnitManager.ms_kSig.GetUnit(UNIT_TYPE.ROLE, topRanks[i]) as Role;
                    if (unit != null)
                    {
                        unit.SetKingIcon(-1);
                    }
                }
                topRanks[i] = list[i].role_id;
                topHash.Add(topRanks[i]);

                Role unit1 = UnitManager.ms_kSig.GetUnit(UNIT_TYPE.ROLE, topRanks[i]) as Role;
                if (unit1 != null)
                {
                    unit1.SetKingIcon(i);
                }
            }
        }
    }

    void CleanRankIcon()
    {
        for (int i = 0; i < topRanks.Count; i++)
        {
            Role unit = UnitManager.ms_kSig.GetUnit(UNIT_TYPE.ROLE, topRanks[i]) as Role;
            if (unit != null)
            {
                unit.SetKingIcon(-1);
            }
        }
        // Refilling three zeros keeps the three slots UpdateRankIconData walks.
        topRanks.Clear();
        topRanks.Add(0);
        topRanks.Add(0);
        topRanks.Add(0);
    }


    /// <summary>
    /// Returns the slot index of the id in topRanks, or -1 when it is not there.
    /// </summary>
    public static int GetRank(uint _id)
    {
        if (RankController.Instance.topRanks != null)
        {
            return RankController.Instance.topRanks.IndexOf(_id);
        }
        return -1;
    }


    void OnUpdateCarEnergy(uint score)
    {
        if (myData != null)
        {
            // elements[1] is the field CreateTestRankItem shows as rankPoint, so the new score
            // appears as the player's points.
            myData.elements[1] = score.ToString();
            UpdateMyRankData(myData);
        }
    }

    void OnEnterGameScene()
    {
        OnUpdateCarEnergy(0);
        CleanRankIcon();
    }

    #region ------ 处理逻辑 -------
    /// <summary>
    /// 更新排行榜数据并刷新相应的界面
    /// </summary>
    /// <param name="list">一页内的排行榜数据</param>
    private void UpdateRankData(List<p_rank_row> list)
    {
        List<RankItemData> rankItemDataList = new List<RankItemData>();
        for (int i = 0; i < list.Count; i++)
        {
            rankItemDataList.Add(CreateTestRankItem(list[i]));
        }
        if (mUIRankView != null && mUIRankView.isActiveAndEnabled)
        {
            mUIRankView.SetRankItemListData(rankItemDataList);
        }
        
    }

    private void UpdateMyRankData(p_rank_row data, uint count = 0)
    {
        if (mUIRankView != null && mUIRankView.isActiveAndEnabled)
        {
            mUIRankView.SetMyRankItemData(CreateTestRankItem(data), count);
        }
        // Stored whether or not the view is active, so energy updates can redraw it later.
        myData = data;
    }
    #endregion

    #region ------ 初始化界面 -------

    /// <summary>
    /// 初始化排行榜界面
    /// </summary>
    /// <param name="rankView">挂载排行榜的游戏物体(Canvas中的RankView物体)</param>
    public void InitUIRankView(GameObject rankView)
    {
        NameCreator.InitNames();
        mUIRankView = rankView.AddComponent<UIMapRankPanel>();
    }
    #endregion



    #region ------ 测试数据 ------
    /// <summary>
    /// Maps elements[0] to the name and elements[1] to the points, so each row needs at least two
    /// elements.
    /// </summary>
    protected RankItemData CreateTestRankItem(p_rank_row item)
    {
        return new RankItemData()
        {
            rankID = item.row,
            rankName = item.elements[0],
            rankPoint = item.elements[1],
            role_id = item.role_id
        };
    }
    #endregion
}

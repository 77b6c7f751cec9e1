/*
 * Caches the latest rank list reply per list id and raises RANK_LIST_UPDATE on each store; both
 * getters throw KeyNotFoundException for ids never stored.
 */
using System.Collections.Generic;
using Game;

public class RankDataMgr : Singleton<RankDataMgr>
{
    Dictionary<int, m_rank_list_toc> rankDic = new Dictionary<int, m_rank_list_toc>();

    public void SetRanks(int id,m_rank_list_toc vo)
    {
        rankDic[id] = vo;
        GameDispatcher.Dispatch(GameEvent.RANK_LIST_UPDATE);
    }

    public List<p_rank_row> GetRankList(int id)
    {
        return rankDic[id].rows;
    }

    public p_rank_row GetRankListSelf(int id)
    {
        return rankDic[id].self;
    }
    
}

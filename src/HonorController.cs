/*
 * Keeps honor data in step with the server. After the LOGIN_SUCC event it requests the medal list.
 * Three socket handlers route the replies: the full medal list and single medal updates go to
 * HonorDataMgr, while honor level and xp are written onto the global role before HONOR_LVXP_CHANGE
 * is dispatched.
 */
using Game;


public class HonorController:BaseController<HonorController>
{

	protected override void InitListeners()
    {
        base.InitListeners();
        AddSocketListener("m_honor_medal_list_toc", OnReponseHonorMedalList);
        AddSocketListener("m_honor_lvxp_toc", OnReponseHonorLvXp);
        AddSocketListener("m_honor_medal_lvxp_toc", OnReponseHonorMedalLvXp);
        GameDispatcher.AddEventListener("LOGIN_SUCC", OnEnterGame);
    }

    private void OnEnterGame()
    {
        RequestHonorMedalList();
    }

    public void RequestHonorMedalList()
    {
        m_honor_medal_list_tos proto = new m_honor_medal_list_tos();
        SendSocketMessage(proto);
    }

    //问道榜获得的奖章
    void OnReponseHonorMedalList(m_hdr hdr)
    {
        m_honor_medal_list_toc proto = hdr as m_honor_medal_list_toc;
        Singleton<HonorDataMgr>.Instance.UpdateCurrentHonorMedals(proto.honor_medals);
    }

    void OnReponseHonorLvXp(m_hdr hdr)
    {
        m_honor_lvxp_toc proto = hdr as m_honor_lvxp_toc;
        // Both fields are set before the dispatch, so listeners read the new level and xp
        // together.
        Singleton<Global>.Instance.role.honor_lv = proto.lv;
        Singleton<Global>.Instance.role.honor_xp = proto.xp;
        GameDispatcher.Dispatch("HONOR_LVXP_CHANGE");
    }

    void OnReponseHonorMedalLvXp(m_hdr hdr)
    {
        m_honor_medal_lvxp_toc proto = hdr as m_honor_medal_lvxp_toc;
        Singleton<HonorDataMgr>.Instance.UpdateHonorMedal(proto.honor_medal);
    }
}

/*
 * Keeps the client's system buff list in step with the server. After login it requests the full
 * list, and its socket handlers pass the full list, single-buff changes and deletions on to
 * SystemBuffDataMgr.
 */
using UnityEngine;
using Game;

public class SystemBuffController : BaseController<SystemBuffController> {

    protected override void InitListeners()
    {
        base.InitListeners();
        // Each login sends one full-list request. After that, changes arrive as m_buff_set_toc and
        // m_buff_del_toc pushes.
        GameDispatcher.AddEventListener(GameEvent.LOGIN_SUCC, RequestBuffList);
        AddSocketListener("m_buff_list_toc", ResponseBuffList);
        AddSocketListener("m_buff_set_toc", ResponseBuffUpdate);
        AddSocketListener("m_buff_del_toc", ResponseBuffDelete);
    }


    public void RequestBuffList()
    {
        SendSocketMessage(new m_buff_list_tos());
    }

    private void ResponseBuffList(m_hdr hdr)
    {
        m_buff_list_toc toc = hdr as m_buff_list_toc;
        // When ErrorTips reports an error, the stored list is left unchanged.
        if (Errors.ErrorTips(toc.errno, toc.strerrno)) return;
        Singleton<SystemBuffDataMgr>.Instance.InitBuffList(toc.buffs);
    }

    private void ResponseBuffUpdate(m_hdr hdr)
    {
        m_buff_set_toc toc = hdr as m_buff_set_toc;
        Singleton<SystemBuffDataMgr>.Instance.UpdateBuff(toc.buff);
    }

    private void ResponseBuffDelete(m_hdr hdr) 
    {
        m_buff_del_toc toc = hdr as m_buff_del_toc;
        Singleton<SystemBuffDataMgr>.Instance.DeleteBuff(toc.id);
    }
}

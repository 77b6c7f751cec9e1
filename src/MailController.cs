//=============================================================
// 邮件控制器
//=============================================================
using Game;
using System.Collections.Generic;
using UnityEngine;
public class MailController : BaseController<MailController>
{
    private UIMailPanel mailPanel;
    protected override void InitListeners()
    {
        base.InitListeners();
        // Each mail reply message name is bound to one handler below.
        AddSocketListener("m_mail_list_toc", OnReponseMailList);
        AddSocketListener("m_mail_set_toc", OnReponseMailSet);
        AddSocketListener("m_mail_del_toc", OnReponseMailDel);
        AddSocketListener("m_mail_send_toc", OnReponseMailSend);
        AddSocketListener("m_mail_ask_toc", OnReponseMailAsk);
        GameDispatcher.AddEventListener("OPEN_MAIL_PANEL", OnOpenMailPanel);
        GameDispatcher.AddEventListener("LOGIN_SUCC", OnLoginSucc);
    }

    private void OnOpenMailPanel()
    {
        // The panel instance is fetched from UIPanelMgr on each open. Its child named Container is
        // the part that gets the open tween.
        this.mailPanel = SingletonMonoBehaviour<UIPanelMgr>.Instance.mailPanel;
        this.mailPanel.ShowUI();
        Singleton<UIManager>.Instance.TweenOpen(this.mailPanel.transform.FindChild("Container").gameObject);
    }

    private void OnLoginSucc()
    {
        // A mail list is requested on every successful login. The reply may arrive in several
        // pages, which MailDataMgr.SetMailList merges.
        RequestMailList();
    }

    // send mail list to request
    public void RequestMailList()
    {
		m_mail_list_tos pFuben = new m_mail_list_tos();
		SendSocketMessage(pFuben);
    }
    private void OnReponseMailList(m_hdr hdr)
    {
        m_mail_list_toc pMail = hdr as m_mail_list_toc;
        // Paging, GM message filtering, sorting and the change event are all left to MailDataMgr.
        Singleton<MailDataMgr>.Instance.SetMailList(pMail);
    }

    // set mail
    public void RequestMailSet(uint id, uint type)
    {
        // id picks the mail and type is passed to the server as is. The updated mail comes back in
        // m_mail_set_toc.
        m_mail_set_tos p = new m_mail_set_tos();
        p.id = id;
        p.type = type;
        SendSocketMessage(p);
    }
    // 删除邮件
    public void RequestMailDel(uint id)
    {
        m_mail_del_tos p = new m_mail_del_tos();
        p.id = id;
        SendSocketMessage(p);
    }
    private void OnReponseMailSet(m_hdr hdr)
    {
        m_mail_set_toc pSetMailToc = hdr as m_mail_set_toc;
        // When ErrorTips reports an error the handler stops, so local mail data changes only on
        // success.
        if (Errors.ErrorTips(pSetMailToc.errno, pSetMailToc.strerrno)) return;
        Singleton<MailDataMgr>.Instance.UpdateMail(pSetMailToc.mail);
    }
    private void OnReponseMailDel(m_hdr hdr)
    {
        m_mail_del_toc pDelMailToc = hdr as m_mail_del_toc;
        // The local copy is removed only after the server confirms, using the id echoed in the
        // reply.
        if (Errors.ErrorTips(pDelMailToc.errno, pDelMailToc.strerrno)) return;
        Singleton<MailDataMgr>.Instance.DelMail(pDelMailToc.id);
    }
    private void OnReponseMailSend(m_hdr hdr)
    {

    }

    // 打开附件
    public void RequestMailAsk(List<uint> ids)
    {
        m_mail_ask_tos p = new m_mail_ask_tos();
        // Suitable ids can be gathered with MailDataMgr.GetAllAskID, which picks mails that carry
        // items and whose state is not 2.
        p.ids = ids;
        SendSocketMessage(p);
    }

    private void OnReponseMailAsk(m_hdr hdr)
    {
        m_mail_ask_toc pMailAskToc = hdr as m_mail_ask_toc;
        if (Errors.ErrorTips(pMailAskToc.errno, pMailAskToc.strerrno)) return;
        // On success only a tip is shown; this handler changes no local mail data.
        SingletonMonoBehaviour<TipsManager>.Instance.Tip("领取成功");
    }
}

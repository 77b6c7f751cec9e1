/*
 * Checks the mail feature at two levels: through the mail panel against a scripted server, and
 * through the mail data manager fed list messages directly. The panel test is one ordered session,
 * so each step relies on the mail state the previous step left: open, take, select another, take
 * all, delete. Requests the client sent are read back from the test server's log through Last,
 * which picks the latest message of a given type.
 */
using System.Linq;
using Game;
using UnityEngine;
using Xunit;

public class MailTests
{
    /// <summary>
    /// Shows reads the panel text once without waiting; the RunUntil calls around it poll across
    /// frames.
    /// </summary>
    static bool Shows(string path, string text) { return EngineHost.Show(path).Contains(text); }

    static T Last<T>(TestServer server) where T : m_hdr
    {
        // Enumerable.Last with a predicate throws when no message of that type was received, which
        // fails the test.
        return (T)server.Server.Received.Last(m => m.Message is T).Message;
    }

    [Fact]
    public void TheMailPanelReadsAMailTakesOneOrAllAttachmentsAndDeletes()
    {
        // When TestGame.Fresh() is true, the test returns at once and passes without checking
        // anything.
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("mail.json"))
        {
            TestSignIn.ToLobby();
            EngineHost.Execute("click LoginPanel/EmailBtn");

            // The newest unread mail opens first and is marked read.
            Assert.True(TestGameRun.RunUntil(() => Shows("UIMailPanel", "NumText  \"邮件数量：1/3\"")));
            string panel = EngineHost.Show("UIMailPanel");
            // The list order is checked by where each subject first appears in the panel text.
            Assert.True(panel.IndexOf("\"活动奖励\"") < panel.IndexOf("\"升级奖励\"") && panel.IndexOf("\"升级奖励\"") < panel.IndexOf("\"维护公告\""));
            Assert.Contains("CContentText  \"感谢参加周末活动。\"", panel);
            Assert.Contains("NumText  \"x50\"", panel);
            // Opening the first mail sends a state request for mail 103.
            Assert.Equal(103u, Last<m_mail_set_tos>(server).id);

            EngineHost.Execute("click UIMailPanel/CGetButton");
            Assert.True(TestGameRun.RunUntil(() => Shows("UIMailPanel", "CGetButton  [Button]  \"删  除\"")));
            Assert.Equal(new uint[] { 103 }, Last<m_mail_ask_tos>(server).ids);

            EngineHost.Execute("click UIMailPanel/DataGrid/Viewport/Content/Item1");
            Assert.True(TestGameRun.RunUntil(() => Shows("UIMailPanel", "CGetButton  [Button]  \"领  取\"")));
            Assert.Contains("CTitleText  \"升级奖励\"", EngineHost.Show("UIMailPanel"));
            EngineHost.Execute("click UIMailPanel/AllGetButton");
            Assert.True(TestGameRun.RunUntil(() => Shows("UIMailPanel", "CGetButton  [Button]  \"删  除\"")));
            // Take all sends a single id, 102, after 103's attachment was already taken.
            Assert.Equal(new uint[] { 102 }, Last<m_mail_ask_tos>(server).ids);

            EngineHost.Execute("click UIMailPanel/CGetButton");
            Assert.True(TestGameRun.RunUntil(() => !Shows("UIMailPanel", "\"升级奖励\"")));
            Assert.Equal(102u, Last<m_mail_del_tos>(server).id);
            Assert.Contains("NumText  \"邮件数量：0/2\"", EngineHost.Show("UIMailPanel"));
            Assert.Empty(EngineHost.Errors);
        }
    }

    /// <summary>
    /// Builds a p_mail with the given id, state and send time. With items set, it gets one
    /// attachment.
    /// </summary>
    static p_mail Mail(uint id, sbyte state, uint sent, bool items = false)
    {
        var mail = new p_mail { id = id, type = 3, state = state, send_time = sent, subject = "mail " + id };
        if (items) mail.items.Add(new p_wilditem { type = 1, cnt = 10 });
        return mail;
    }

    [Fact]
    public void TheMailListPutsUnreadFirstThenNewestAndCountsUnreadAndTakeable()
    {
        if (TestGame.Fresh()) return;
        var mails = MailDataMgr.Instance;

        // A list in two pages: the first (more) is kept, the second (not clean) is added to it.
        var first = new m_mail_list_toc { clean = true, more = true };
        first.mails.Add(Mail(1, 1, 100, true));
        first.mails.Add(Mail(2, 0, 50, true));
        mails.SetMailList(first);
        var second = new m_mail_list_toc { clean = false, more = false };
        second.mails.Add(Mail(3, 0, 200));
        second.mails.Add(Mail(4, 2, 300, true));
        second.mails.Add(Mail(5, 0, 200, true));
        mails.SetMailList(second);

        // The expected order puts the state-0 mails first (5 and 3, both sent at 200, then 2 at
        // 50), then 1 at state 1, then 4 at state 2. The order is by state, then by newer send
        // time, with 5 ahead of 3 at equal time.
        Assert.Equal(new uint[] { 5, 3, 2, 1, 4 }, mails.mails.Select(m => m.id));
        // The count of 3 matches the state-0 mails 2, 3 and 5. The ask ids are the mails that have
        // items and are not at state 2, in list order.
        Assert.Equal(3, mails.GetCommitMailCount());
        Assert.Equal(new uint[] { 5, 2, 1 }, mails.GetAllAskID());

        mails.UpdateMail(Mail(5, 2, 200, true));
        mails.DelMail(3);

        // Once 5 moves to state 2 and 3 is deleted, mail 2 is the only one left at state 0.
        Assert.Equal(1, mails.GetCommitMailCount());
        Assert.Equal(4, mails.mails.Count);
        Assert.Equal(new uint[] { 2, 1 }, mails.GetAllAskID());

        var clean = new m_mail_list_toc { clean = true, more = false };
        clean.mails.Add(Mail(6, 0, 10));
        // A clean list replaces what was kept instead of adding to it.
        mails.SetMailList(clean);
        Assert.Equal(new uint[] { 6 }, mails.mails.Select(m => m.id));
    }
}

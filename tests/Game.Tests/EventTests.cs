/*
 * Drives the lobby's event features against the events.json scenario, sometimes with its party
 * list overridden: the notice panel and its pages, the activation code, the dragon-day mission,
 * the login-reward and VIP daily pop-ups, the dragon red dot and the share panel. Each test signs
 * in with TestSignIn.ToLobby and acts through EngineHost click and type commands. It then checks
 * both the panel text and the messages the TestServer received, reading claimed rewards back
 * through LastRecv. Every test ends by requiring EngineHost.Errors to be empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGameRun;

public class EventTests
{
    /// <summary>
    /// Casts the last m_party_recv_tos the server got, so each call reflects the newest claim;
    /// LINQ's Last throws InvalidOperationException when none has been received.
    /// </summary>
    static Game.m_party_recv_tos LastRecv(TestServer server)
    {
        return (Game.m_party_recv_tos)server.Server.Received.Last(m => m.Name == "m_party_recv_tos").Message;
    }

    [Fact]
    public void TheActivityButtonListsTheNoticesAndTheirEventsWork()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("events.json"))
        {
            TestSignIn.ToLobby();
            // The notices open by themselves on a version's first sign-in, listing the events (m_party_list_toc)
            // that have come by then; closed, once listed, and opened again, they list them all.
            Assert.True(Shows("UINoticePanel/NoticeList", "TitleText  \"游戏公告\""));
            EngineHost.Execute("click UINoticePanel/CancelButton");
            Assert.True(TestGameRun.RunUntil(() => Singleton<PartyDataMgr>.Instance.GetParty(PartyDataMgr.DRAGONDAYS) != null));
            EngineHost.Execute("click LoginPanel/ActivityBtn");
            Assert.True(Shows("UINoticePanel", "InfoText  \"每天登录即可领取奖励。\""));
            // The item clicks below follow this order counted from Item0: Item3 opens the code
            // page, Item5 the dragon-day page and Item6 the notice.
            foreach (string name in new[] { "登录奖励", "排位赛", "拼图分享", "兑换码", "七日登录", "龙之日", "游戏公告" })
                Assert.True(Shows("UINoticePanel/NoticeList", "TitleText  \"" + name + "\""));

            EngineHost.Execute("click NoticeList/Viewport/Content/Item6");
            Assert.True(Shows("UINoticePanel", "NoticeTitleText  \"欢迎来到竞技场\""));

            EngineHost.Execute("click NoticeList/Viewport/Content/Item3");
            // Pressing the button with the box still empty only prompts for a code; the Single
            // check below proves that attempt sent no m_role_cdkey_tos.
            EngineHost.Execute("click ActivatedCodeItem/EnterlButton");
            Assert.True(Shows(null, "\"请输入激活码\""));
            EngineHost.Execute("type ActivatedCodeItem/InputNickName ABCD-1234");
            EngineHost.Execute("click ActivatedCodeItem/EnterlButton");
            Assert.True(Shows(null, "\"获得钻石x50\""));
            var cdkey = (Game.m_role_cdkey_tos)server.Server.Received.Single(m => m.Name == "m_role_cdkey_tos").Message;
            Assert.Equal("ABCD-1234", cdkey.cdkey);

            EngineHost.Execute("click NoticeList/Viewport/Content/Item5");
            Assert.True(Shows("DragondayItem", "InfoText  \"完成3场比赛\""));
            EngineHost.Execute("click DragondayItem/MissionList/Viewport/Content/Item0/GetBtn");
            Assert.True(Shows(null, "\"获得数码蛋x5\""));
            // Row Item0 of the mission list is claimed as item 1 of party DRAGONDAYS.
            Assert.Equal(PartyDataMgr.DRAGONDAYS, (int)LastRecv(server).id);
            Assert.Equal(1, (int)LastRecv(server).item);
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheLoginRewardPopsUpAfterTheEventListAndTheVipDailyGiftIsClaimed()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("events.json"))
        {
            TestSignIn.ToLobby();
            Assert.True(Shows("UILoginAwardPanel", "InfoText  \"每天登录领取奖励\""));
            // By the time the pop-up shows, m_party_list_tos must already have gone out.
            Assert.Contains("m_party_list_tos", server.Received());
            Assert.Contains("GetButton  [Button]  \"领取\"", EngineHost.Show("UILoginAwardPanel"));

            EngineHost.Execute("click UILoginAwardPanel/GetButton");
            Assert.True(Shows("UIGoodsGainPanel", "ItemText  \"x200\""));
            EngineHost.Execute("click UIGoodsGainPanel/OKButton");
            Assert.True(TestGameRun.RunUntil(() => server.Received().Contains("m_party_recv_tos")));
            Assert.Equal(PartyDataMgr.LOGIN_AWARD_ID, (int)LastRecv(server).id);
            // The daily login claim is checked only after OKButton closes the gain panel, and it
            // carries item 2 of LOGIN_AWARD_ID.
            Assert.Equal(2, (int)LastRecv(server).item);

            EngineHost.Execute("click LoginPanel/VipDayAwakeBtn");
            Assert.True(Shows("UIGoodsGainPanel", "mainTitle  \"会员登录礼包\""));
            EngineHost.Execute("click UIGoodsGainPanel/OKButton");
            Assert.True(TestGameRun.RunUntil(() => LastRecv(server).id == PartyDataMgr.VIP_DAY_AWAKE_ID));
            // Once the gift is claimed, its lobby button goes away.
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("LoginPanel/VipDayAwakeBtn") == null));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheLoginRewardPopUpsComeInTheirOwnOrderOneAfterAnother()
    {
        if (TestGame.Fresh()) return;
        // Four parties with their own item ids and states override the scenario's list, given in
        // falling id order. The pop-ups must still come in the order asserted at the end, not in
        // list order.
        string parties = "\"m_party_list_tos\": {\"reply\": {\"partys\": ["
            + "{\"id\": 5, \"items\": [{\"id\": 1, \"state\": 3}]}, "
            + "{\"id\": 4, \"items\": [{\"id\": 3, \"state\": 3}]}, "
            + "{\"id\": 2, \"items\": [{\"id\": 1, \"state\": 4}]}, "
            + "{\"id\": 1, \"items\": [{\"id\": 2, \"state\": 3}]}]}}";
        using (var server = new TestServer("{\"include\": [\"events.json\"], " + parties + "}"))
        {
            TestSignIn.ToLobby();
            var order = new System.Collections.Generic.List<int>();
            foreach (string content in new[] { "每天登录领取奖励", "连续登录七天", "再次连续登录七天" })
            {
                Assert.True(Shows("UILoginAwardPanel", "InfoText  \"" + content + "\""));
                EngineHost.Execute("click UILoginAwardPanel/GetButton");
                Assert.True(Shows("UIGoodsGainPanel", "OKButton  [Button]  \"确定\""));
                EngineHost.Execute("click UIGoodsGainPanel/OKButton");
                // Waiting for one more m_party_recv_tos than the claims already recorded makes
                // LastRecv read this round's claim, not the previous one.
                Assert.True(TestGameRun.RunUntil(() => server.Received().Count(n => n == "m_party_recv_tos") == order.Count + 1));
                order.Add(LastRecv(server).id);
            }

            Assert.Equal(new[] { PartyDataMgr.LOGIN_AWARD_ID, PartyDataMgr.LOGIN_SEVEN, PartyDataMgr.LOGIN_SEVEN_II }, order);
            // After the third claim, no login pop-up offers a button any more.
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("UILoginAwardPanel/GetButton") == null));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void AVipRoleWhoseListHoldsOnlyTheDragonEventSeesItsRedDot()
    {
        if (TestGame.Fresh()) return;
        // The list holds only party 6, so the red dot must come from that single entry.
        string parties = "\"m_party_list_tos\": {\"reply\": {\"partys\": [{\"id\": 6, \"items\": [{\"id\": 1, \"state\": 3, \"conds\": [1]}]}]}}";
        using (var server = new TestServer("{\"include\": [\"events.json\"], " + parties + "}"))
        {
            TestSignIn.ToLobby();
            Assert.True(TestGameRun.RunUntil(() => Singleton<HotPointMgr>.Instance.HasActiveHot(HotPointMgr.NOTICE_GROUP, HotPointMgr.NOTICE_GROUP_DRAGON)));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheShareButtonShowsTodaysSharesAndLeavesTheShareToThePlatform()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("events.json"))
        {
            TestSignIn.ToLobby();
            EngineHost.Execute("click LoginPanel/ShareBtn");
            // Opening the panel sends m_role_share_tos; the panel then shows 1/3 in DanMaxText and
            // 12 in DanText.
            Assert.True(Shows("UISharePanel", "DanMaxText  \"1/3\""));
            Assert.Contains("m_role_share_tos", server.Received());
            Assert.Contains("DanText  \"12\"", EngineHost.Show("UISharePanel"));

            EngineHost.Execute("click UISharePanel/WXButton");
            // Ten frames after WXButton, no UIShareChannelPanel has opened and nothing has been
            // logged as an error.
            EngineHost.Frames(10);

            Assert.Null(EngineHost.FindPath("UIShareChannelPanel"));
            Assert.Empty(EngineHost.Errors);
        }
    }
}

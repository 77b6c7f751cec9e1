/*
 * Plays through the guild screens against guild scenarios: browsing, searching and applying
 * without a guild, creating one and handling its applicants and members, the member actions a
 * leader or vice leader is offered, and requests refused on the client. The helpers wrap
 * EngineHost commands. Click waits for its target before clicking, Type fills a field, Shows reads
 * panel text once, and Row finds a member's row by name. Tests pair what the panels show with the
 * messages the TestServer received, read through Sent, and each ends with no logged errors.
 */
using System.Linq;
using Game;
using UnityEngine;
using Xunit;
using static TestGameRun;

public class GuildTests
{
    const string Panel = "UIGuildPanel/";

    static void Click(string path)
    {
        // Waiting for the path first lets a click follow one whose panel is not there yet; when
        // the wait runs out, the message names the path.
        Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath(path) != null), "nothing to click at " + path);
        Assert.Equal("", EngineHost.Execute("click " + path));
    }

    static void Type(string path, string text)
    {
        Assert.Equal("", EngineHost.Execute("type " + path + " " + text));
    }

    /// <summary>
    /// Reads the panel once without waiting. This class's own Shows is found before the TestGameRun
    /// one imported by using static, so callers wrap it in RunUntil when they need to wait.
    /// </summary>
    static bool Shows(string path, string text)
    {
        return EngineHost.Show(path).Contains(text);
    }

    /// <summary>Reaching the guild's level (4) brings the new player's guide; its last page opens the guild screen.</summary>
    static void ThroughTheNewPlayerGuide()
    {
        // The guide's first tip must be present before the two NextBtn clicks page through to its
        // end.
        Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("UIGuildTutorialPanel/ScrollView/Viewport/Content/NewPlayTip1") != null));
        Click("UIGuildTutorialPanel/NextBtn");
        Click("UIGuildTutorialPanel/NextBtn");
        Assert.True(TestGameRun.RunUntil(() => Shows(Panel + "GuildItem", "悠闲小镇")));
    }

    [Fact]
    public void ARoleWithoutAGuildBrowsesSearchesAndAppliesToOne()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("guild_join.json"))
        {
            TestSignIn.ToLobby();
            ThroughTheNewPlayerGuide();
            string list = EngineHost.Show("GuildApplyItem/GuildApplyList");
            Assert.Contains("NameText  \"晨曦公会\"", list);
            Assert.Contains("InfoText  \"10级、青铜II\\n无需审批\"", list);

            Type("GuildApplyItem/GuildSearchInputField", "30003");
            Assert.True(TestGameRun.RunUntil(() => Shows("GuildApplyItem/GuildSreachList", "雷霆战队")));
            // Typing the id alone starts the search; no button is clicked before
            // m_guild_search_tos carries 30003.
            Assert.Equal(30003u, Sent<m_guild_search_tos>(server).id);

            Click("GuildApplyItem/InputCleanBtn");
            // With the search cleared and no row clicked, the apply goes to guild 30002.
            Click("GuildApplyItem/ApplyBtn");

            Assert.True(TestGameRun.RunUntil(() => Shows("TopLayer", "已提交申请")));
            Assert.Equal(30002u, Sent<m_guild_req_tos>(server).id);
            // A second m_guild_req_self_tos in all is expected once the apply has been accepted.
            Assert.True(TestGameRun.RunUntil(() => server.Received().Count(n => n == "m_guild_req_self_tos") == 2));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void ARoleCreatesAGuildThenTakesInAnApplicantAndKicksHimOut()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("guild_join.json"))
        {
            TestSignIn.ToLobby();
            ThroughTheNewPlayerGuide();

            Click("NoGuildTopBar/CreateTab");
            // The create tab brings its own guide, which is paged through before the form is used.
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("UIGuildTutorialPanel/ScrollView/Viewport/Content/CreateTip1") != null));
            Click("UIGuildTutorialPanel/NextBtn");
            Click("UIGuildTutorialPanel/NextBtn");
            // The crest tab's Item1, once used, sets the icon checked in m_guild_create_tos below.
            Click("GuildCreateItem/SkinBtn");
            Click("HeadChooseItem/tabBar/CrestTab");
            Click("HeadBorderList/Viewport/Content/Item1");
            Click("HeadBorderView/HeadBorderUseBtn");
            Click(Panel + "CloseButton");
            Type("GuildCreateItem/GuildNameInputField", "风暴公会");
            Type("GuildCreateItem/GuildInfoInputField", "一起变强");
            Click("GuildCreateItem/CreateBtn");
            Assert.Contains("是否消耗500钻石创建公会?", EngineHost.Show("AlertPanel"));
            Click("AlertPanel/OKButton");

            Assert.True(TestGameRun.RunUntil(() => Shows("GuildHomeItem/GuildInfoItem", "GuildNameText  \"风暴公会\"")));
            var create = Sent<m_guild_create_tos>(server);
            Assert.Equal("一起变强", create.announce);
            Assert.Equal(302, create.icon.crest);
            Assert.Equal(101, create.icon.border);

            Click("HasGuildTopBar/InfoBtn");
            // InfoBtn swaps the home view for the detail view, so GuildHomeItem is gone from the
            // guild item.
            Assert.DoesNotContain("GuildHomeItem", EngineHost.Show(Panel + "GuildItem"));
            Click("GuildDetailInfoItem/ApplyListBtn");
            Assert.True(TestGameRun.RunUntil(() => Shows(Panel + "ApplyListItem", "夜雨")));
            // Allowing Item0 takes 晨光 off the list and sends request 10004 with result true. The
            // member kicked at the end has the same id, 10004, so the accepted applicant is the
            // one removed.
            Click("ApplyListItem/GuildApplyList/Viewport/Content/Item0/AllowBtn");
            Assert.True(TestGameRun.RunUntil(() => server.Received().Contains("m_guild_req_deal_tos")));
            Assert.False(Shows(Panel + "ApplyListItem", "晨光"));
            var deal = Sent<m_guild_req_deal_tos>(server);
            Assert.Equal(10004u, deal.req_id);
            Assert.True(deal.result);
            Click("ApplyListItem/OKBtn");

            Click("GuildDetailInfoItem/MBBtn");
            Assert.True(TestGameRun.RunUntil(() => Shows(Panel + "MBListItem", "晨光")));
            // 晨光 sits at Item1 of the member list, and the confirm names him before the kick is
            // sent.
            Click("MBListItem/GuildApplyList/Viewport/Content/Item1/RejectBtn");
            Assert.Contains("是否把晨光移出公会?", EngineHost.Show("AlertPanel"));
            Click("AlertPanel/OKButton");

            Assert.True(TestGameRun.RunUntil(() => !Shows(Panel + "MBListItem", "晨光")));
            Assert.Equal(10004u, Sent<m_guild_kick_tos>(server).mb_id);
            Assert.Empty(EngineHost.Errors);
        }
    }

    /// <summary>The path of the row of the list that shows that name, or null.</summary>
    static string Row(string list, string name)
    {
        // Only the first ten rows, Item0 to Item9, are checked; a row beyond them reads as not
        // found.
        for (int i = 0; i < 10; i++)
        {
            string row = list + "/Viewport/Content/Item" + i;
            if (EngineHost.FindPath(row) != null && EngineHost.Show(row).Contains("NameText  \"" + name + "\"")) return row;
        }
        return null;
    }

    [Fact]
    public void TheLeaderMayPromoteAndKickEveryoneBelowButMayNotLeave()
    {
        if (TestGame.Fresh()) return;
        PositionRules("guild_lead.json");
    }

    [Fact]
    public void AViceLeaderMayKickOnlyMembersAndMayLeave()
    {
        if (TestGame.Fresh()) return;
        PositionRules("guild_vice.json");
    }

    /// <summary>What the role's position lets it do in the member list, and whether it may leave.</summary>
    static void PositionRules(string scenario)
    {
        using (var server = new TestServer(scenario))
        {
            // The scenario's file name alone picks the expectations; any other file is treated as
            // the vice-leader case.
            bool leader = scenario == "guild_lead.json";
            TestSignIn.ToLobby();
            Click("LoginPanel/GuildBtn");
            Assert.True(TestGameRun.RunUntil(() => Shows("GuildHomeItem/GuildHomeMBList", "远方的客人")));
            // Three members rank 1 to 3.
            Assert.Contains("RankIDText  \"3\"", EngineHost.Show("GuildHomeItem/GuildHomeMBList"));
            // The guild's details may come before the loader hands the screen over, a tenth of a second
            // after making it, and shows it from the start again.
            EngineHost.Frames(6);
            Click("HasGuildTopBar/InfoBtn");
            Click("GuildDetailInfoItem/MBBtn");
            const string list = "MBListItem/GuildApplyList";
            Assert.True(TestGameRun.RunUntil(() => Row(list, "远方的客人") != null));

            // 林间的风 is the vice leader under a leader, the leader over a vice leader; 远方的客人 is a member.
            string self = EngineHost.Show(Row(list, Global.Instance.role.name));
            string other = EngineHost.Show(Row(list, "林间的风"));
            string member = EngineHost.Show(Row(list, "远方的客人"));
            Assert.DoesNotContain("[Dropdown", self);
            Assert.DoesNotContain("RejectBtn", self);
            // Only a leader may kick and re-rank 林间的风. Both positions may kick a plain member, but
            // only a leader sees that member's 成员 dropdown.
            Assert.Equal(leader, other.Contains("RejectBtn"));
            Assert.Equal(leader, other.Contains("[Dropdown"));
            Assert.Contains("RejectBtn", member);
            Assert.Equal(leader, member.Contains("[Dropdown \"成员\""));

            if (leader)
            {
                // Typing 副会长 into the dropdown picks that entry; the change waits on AlertPanel's
                // confirm before m_guild_set_tos goes out.
                Type(Row(list, "远方的客人") + "/PosDropDown", "副会长");
                Click("AlertPanel/OKButton");
                Assert.True(TestGameRun.RunUntil(() => server.Received().Contains("m_guild_set_tos")));
                Assert.Equal((byte)guild_position.VICE_LEADER, Sent<m_guild_set_tos>(server).position);
            }

            Click("MBListItem/OKBtn");
            Click("GuildDetailInfoItem/QuitBtn");
            Click("AlertPanel/OKButton");
            if (leader)
            {
                // A leader's quit is refused with the text of KERRNO_GUILD_DEL_IS_LEADER shown in
                // TopLayer, and the role keeps its guild view.
                Assert.True(TestGameRun.RunUntil(() => Shows("TopLayer", Errors.GetError((uint)k_errno.KERRNO_GUILD_DEL_IS_LEADER, null))));
                Assert.NotNull(EngineHost.FindPath(Panel + "GuildItem/HasGuildItem"));
            }
            else
            {
                // A vice leader leaves, and the screen falls back to the apply list of a role with
                // no guild.
                Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath(Panel + "GuildItem/NoGuildItem/GuildApplyItem") != null));
                Assert.Null(EngineHost.FindPath(Panel + "GuildItem/HasGuildItem"));
            }
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void AnUnmetConditionAndAnEmptyOrForbiddenNameAreRefusedBeforeAnythingIsSent()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("guild_join.json"))
        {
            TestSignIn.ToLobby();
            ThroughTheNewPlayerGuide();

            // 雷霆战队 takes roles from level 10; this one is level 4.
            Click("GuildApplyList/Viewport/Content/Item1");
            Click("GuildApplyItem/ApplyBtn");
            Assert.True(TestGameRun.RunUntil(() => Shows("TopLayer", "不满足等级条件")));

            Click("NoGuildTopBar/CreateTab");
            Click("UIGuildTutorialPanel/NextBtn");
            Click("UIGuildTutorialPanel/NextBtn");
            // Only the announcement is filled in, so the first create is refused for its empty
            // name.
            Type("GuildCreateItem/GuildInfoInputField", "一起变强");
            Click("GuildCreateItem/CreateBtn");
            Assert.True(TestGameRun.RunUntil(() => Shows("TopLayer", "请输入公会名称")));
            Type("GuildCreateItem/GuildNameInputField", "笨蛋公会");
            Click("GuildCreateItem/CreateBtn");
            Assert.True(TestGameRun.RunUntil(() => Shows("TopLayer", "输入内容中含有敏感字，请重新输入")));

            // None of the three refusals opened a confirm or sent its request, so each was decided
            // before anything reached the server.
            Assert.DoesNotContain("AlertPanel", EngineHost.Show());
            Assert.DoesNotContain("m_guild_req_tos", server.Received());
            Assert.DoesNotContain("m_guild_create_tos", server.Received());
            Assert.Empty(EngineHost.Errors);
        }
    }
}

/*
 * Walks the mission screens against a scripted test server: daily mission commits, liveness
 * chests, the Go shortcut to another screen, the growth guide's level gifts, and how each
 * mission's state sets its buttons and red dots. ProgressionSteps holds the shared steps. Clicks
 * and typing must get an empty reply, one wait polls the screen text over frames, and another
 * waits for a request count of one message type, matched by name. Each test signs in to the lobby,
 * opens a screen from a lobby button, and checks both what the screen shows and what the client
 * sent.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Player steps on the screen for the progression tests (missions, bag, boxes, lineup, badges).</summary>
public static class ProgressionSteps
{
    public static void Click(string path)
    {
        // Any reply text from the click command fails the assert, so a path the command rejects
        // stops the test here.
        Assert.Equal("", EngineHost.Execute("click " + path));
    }

    public static void Type(string path, string text)
    {
        // Same contract as Click: any reply text fails.
        Assert.Equal("", EngineHost.Execute("type " + path + " " + text));
    }

    /// <summary>Runs frames until the screen under the path shows the text, and returns what it shows.</summary>
    public static string WaitFor(string path, string text)
    {
        // On timeout, the message carries the whole current screen text, so the failure shows what
        // was there instead.
        Assert.True(TestGameRun.RunUntil(() => EngineHost.Show(path).Contains(text)), "no \"" + text + "\" in:\n" + EngineHost.Show(path));
        return EngineHost.Show(path);
    }

    public static T WaitForRequest<T>(TestServer server, int count = 1) where T : Game.m_hdr
    {
        string name = typeof(T).Name;
        // Counting the matching names lets a caller wait for the count-th request of a type, not
        // just the first.
        Assert.True(TestGameRun.RunUntil(() => server.Received().Count(n => n == name) >= count), "no " + name);
        // ElementAt is zero-based, so count 1 gives the first matching message; with count 2 it is
        // the second.
        return (T)server.Server.Received.Where(m => m.Name == name).ElementAt(count - 1).Message;
    }
}

public class MissionTests
{
    [Fact]
    public void MissionsAreCommittedLivenessChestsTakenAndGoOpensTheMissionsScreen()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("missions.json"))
        {
            TestSignIn.ToLobby();
            ProgressionSteps.Click("LoginPanel/TaskBtn");
            string day = ProgressionSteps.WaitFor("UIMissionPanel/DayMissionList", "每日对战");
            // The expected text includes the tree's newlines and indentation, so the name and the
            // progress must sit on consecutive lines under Item0.
            Assert.Contains("Item0\n        NameText  \"每日对战\"\n        BarText  \"3/3\"", day);

            ProgressionSteps.Click("DayMissionList/Viewport/Content/Item0/GetButton");
            Assert.Equal(101u, ProgressionSteps.WaitForRequest<Game.m_mission_commit_tos>(server).id);
            // After the commit, the row reads 已完成 and has no GetButton.
            Assert.DoesNotContain("GetButton", ProgressionSteps.WaitFor("DayMissionList/Viewport/Content/Item0", "已完成"));

            ProgressionSteps.Click("UIMissionPanel/TopBar/Tab1");
            string vip = ProgressionSteps.WaitFor("UIMissionPanel", "LivenessDayText  \"今日活跃度  60\"");
            Assert.Contains("InfoText  \"抽取1次徽章（0/1）\"\n          ScoreText  \"20活跃度\"\n          GoButton  [Button]", vip);
            Assert.Contains("LvText  \"60\"", vip);

            ProgressionSteps.Click("LivenessList/Viewport/Content/Item1/RightGoodsParent/GoodsItem");
            Assert.Contains("ItemText  \"金币礼包\"", ProgressionSteps.WaitFor("UIGoodsGainPanel", "OKButton  [Button]  \"领取\""));
            ProgressionSteps.Click("UIGoodsGainPanel/OKButton");
            // Clicking the chest's goods item opens the gain panel; its OK sends the liveness
            // request with chest id 2.
            Assert.Equal(2, ProgressionSteps.WaitForRequest<Game.m_mission_liveness_recv_tos>(server).id);
            ProgressionSteps.WaitFor("TopLayer", "成功领取");

            ProgressionSteps.Click("VipMissionList/Viewport/Content/Item0/GoButton");
            ProgressionSteps.WaitFor("UIGotoPanel/GotoList", "Item0  [Button]");
            ProgressionSteps.Click("UIGotoPanel/GotoList/Viewport/Content/Item0");
            ProgressionSteps.WaitFor("UIBadgePanel", "BadgeGet1Btn");
            // Going to the badge screen closes the mission panel, so the path is no longer found.
            Assert.Null(EngineHost.FindPath("UIMissionPanel"));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheGrowthGuideShowsTheRolesLevelGiftAndTakesIt()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("missions.json"))
        {
            TestSignIn.ToLobby();
            // Waits for the red dot on the guide button before opening it.
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("LoginPanel/tishenBtn/Point") != null));
            ProgressionSteps.Click("LoginPanel/tishenBtn");
            string guide = ProgressionSteps.WaitFor("UIGrowupGuidePanel", "LvGiftTitle  \"Lv.10 等级礼包\"");
            // Item8 is checked and reads Lv.10, matching the gift title shown first.
            Assert.Contains("Item8\n          BGChecked\n          LvText  \"Lv.10\"", guide);
            Assert.Contains("NameTextLeft  \"强化石\\nX5\"\n  UIGoodsItemRight\n    NameTextRight  \"攻击徽章\\nX1\"", guide);

            ProgressionSteps.Click("UIGrowupGuidePanel/LvGiftGetBtn");
            // Taking the gift commits mission 310, and the take button then leaves the panel.
            Assert.Equal(310u, ProgressionSteps.WaitForRequest<Game.m_mission_commit_tos>(server).id);
            Assert.True(TestGameRun.RunUntil(() => !EngineHost.Show("UIGrowupGuidePanel").Contains("LvGiftGetBtn")));

            // Choosing Item7 shows the Lv.9 gift, which has a single reward, so no right-hand
            // goods name appears.
            ProgressionSteps.Click("LvGrowupList/Viewport/Content/Item7");
            guide = ProgressionSteps.WaitFor("UIGrowupGuidePanel", "LvGiftTitle  \"Lv.9 等级礼包\"");
            Assert.Contains("NameTextLeft  \"金币礼包\\nX2\"", guide);
            Assert.DoesNotContain("NameTextRight", guide);
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void MissionStatesSetEachMissionsButtonsAndTheRedDots()
    {
        if (TestGame.Fresh()) return;
        // The scenario includes missions.json and replaces the mission list reply with 103 at
        // state 4, 102 at state 2 and 101 at state 3, listed in that order.
        string scenario = "{\"include\": [\"missions.json\"], \"m_mission_list_tos\": {\"reply\": {\"missions\": ["
            + "{\"id\": 103, \"state\": 4, \"conds\": [10]}, {\"id\": 102, \"state\": 2, \"conds\": [0]}, {\"id\": 101, \"state\": 3, \"conds\": [3]}]}}}";
        using (var server = new TestServer(scenario))
        {
            TestSignIn.ToLobby();
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("LoginPanel/TaskBtn/Point") != null));
            ProgressionSteps.Click("LoginPanel/TaskBtn");
            string day = ProgressionSteps.WaitFor("UIMissionPanel/DayMissionList", "每日击倒");
            // The panel lists them as 101, 102, 103. Only 101 (state 3, 3/3) has a GetButton. The
            // state-2 mission reads 进行中, and the state-4 mission reads 已完成.
            Assert.Contains("Item0\n        NameText  \"每日对战\"\n        BarText  \"3/3\"\n        InfoText  \"完成3场对战\"\n        UIGoodsItem\n          NumText  \"2\"\n        GetButton  [Button]\n", day);
            Assert.Contains("Item1\n        NameText  \"每日胜利\"\n        BarText  \"0/1\"\n        StateText  \"进行中\"\n        InfoText  \"赢得1场对战\"\n      Item2", day);
            Assert.Contains("Item2\n        NameText  \"每日击倒\"\n        BarText  \"10/10\"\n        StateText  \"已完成\"", day);
            // Exactly one line of the list mentions GetButton.
            Assert.Single(day.Split('\n'), line => line.Contains("GetButton"));
            Assert.NotNull(EngineHost.FindPath("UIMissionPanel/TopBar/Tab0/Point"));

            ProgressionSteps.Click("DayMissionList/Viewport/Content/Item0/GetButton");
            day = ProgressionSteps.WaitFor("UIMissionPanel/DayMissionList", "Item0\n        NameText  \"每日对战\"\n        BarText  \"3/3\"\n        StateText  \"已完成\"");
            Assert.DoesNotContain("GetButton", day);
            // With the takeable mission committed, the Tab0 red dot is gone.
            Assert.Null(EngineHost.FindPath("UIMissionPanel/TopBar/Tab0/Point"));
            Assert.Empty(EngineHost.Errors);
        }
    }
}

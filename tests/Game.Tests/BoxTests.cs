/*
 * Checks the lobby's box view against box.json scenarios. Clicking a box opens UIBoxPanel,
 * unlocking sends m_box_unlock_tos, opening sends m_box_open_tos with a coin type, and the rewards
 * list in UIBoxGetPanel. ProgressionSteps waits for panel text and reads logged requests. The
 * second fact overrides the box list and the heartbeat reply so it can watch countdowns and then a
 * jump in time.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class BoxTests
{
    [Fact]
    public void BoxesOfTheLobbyAreUnlockedPaidForAndOpened()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("box.json"))
        {
            TestSignIn.ToLobby();
            // Waits until the guild box shows its icon, an unlock item and the open prompt, and
            // then requires the free box to show the same prompt.
            string view = ProgressionSteps.WaitFor("LoginPanel/BoxView", "GuildBox\n    BoxIcon\n      assetbundles/effects/u002_62\n    UnlockItem\n    CDText  \"点击打开\"");
            Assert.Contains("FreeBox\n    CDText  \"点击打开\"", view);

            ProgressionSteps.Click("BoxView/FightBox");
            ProgressionSteps.Click("FightBox/BoxList/Viewport/Content/Item0");
            string box = ProgressionSteps.WaitFor("UIBoxPanel", "BoxNameText  \"白银宝箱\"");
            Assert.Contains("UnlockBtnText  \"立即解锁\\n需时", box);
            ProgressionSteps.Click("UIBoxPanel/LockItem/UnlockBtn");
            // Unlocking the first list row sends an unlock request for box 11.
            Assert.Equal(11, ProgressionSteps.WaitForRequest<Game.m_box_unlock_tos>(server).id);
            box = ProgressionSteps.WaitFor("UIBoxPanel", "InfoText  \"解锁倒计时00:59:");
            // While unlocking, the panel shows a countdown and the two paid-open prices, 60 and
            // 120, and no unlock button.
            Assert.Contains("ZuanText\n        CoinText  \"60\"\n    DanBtn  [Button]\n      DanText\n        CoinText  \"120\"", box);
            Assert.DoesNotContain("UnlockBtn", box);
            ProgressionSteps.WaitFor("TopLayer", "解锁成功");

            // The box view hides while the rewards show, so the free and guild boxes are clicked first.
            ProgressionSteps.Click("BoxView/FreeBox");
            ProgressionSteps.Click("BoxView/GuildBox");
            ProgressionSteps.Click("UIBoxPanel/UnlockItem/ZuanBtn");
            // The clicks go free box, then guild box, then the paid ZuanBtn. The open requests are
            // read in that order by their numbers: box 1 with coin_type 0, box 21, and box 11 with
            // coin_type 1.
            var open = ProgressionSteps.WaitForRequest<Game.m_box_open_tos>(server, 3);
            Assert.Equal(11, open.id);
            Assert.Equal(1, open.coin_type);
            var free = ProgressionSteps.WaitForRequest<Game.m_box_open_tos>(server, 1);
            Assert.Equal(1, free.id);
            Assert.Equal(0, free.coin_type);
            Assert.Equal(21, ProgressionSteps.WaitForRequest<Game.m_box_open_tos>(server, 2).id);
            string got = ProgressionSteps.WaitFor("UIBoxGetPanel/ItemList", "NameText  \"金币礼包\"");
            Assert.Contains("NumText  \"x3\"\n        NameText  \"强化石\"", got);
            // The box panel is closed once the rewards are listed.
            Assert.Null(EngineHost.FindPath("UIBoxPanel"));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void ABoxCountsDownToItsTimeThenOpensFree()
    {
        if (TestGame.Fresh()) return;
        // Both boxes share one timeout, and the heartbeat reply is 3600 after that timeout.
        string scenario = "{\"include\": [\"box.json\"], \"m_box_list_tos\": {\"reply\": {\"boxs\": ["
            + "{\"id\": 1, \"typeid\": 11001, \"timeout\": 1700003600, \"state\": 0}, {\"id\": 11, \"typeid\": 21002, \"timeout\": 1700003600, \"state\": 0}]}},"
            + " \"m_system_heartbeat_tos\": {\"reply\": {\"time\": 1700007200}}}";
        using (var server = new TestServer(scenario))
        {
            TestSignIn.ToLobby();
            // The free box, the fight box and its row in the box list count down.
            var countdown = new Regex("CDText  \"00:59:[0-9]{2}\"");
            Assert.True(TestGameRun.RunUntil(() => countdown.Matches(EngineHost.Show("LoginPanel/BoxView")).Count == 3));

            ProgressionSteps.Click("BoxView/FreeBox");
            // A free box clicked before its time only shows a tip, and no open request goes out.
            ProgressionSteps.WaitFor("TopLayer", "每隔4小时可免费获得一个宝箱");
            ProgressionSteps.Click("BoxView/FightBox");
            string box = ProgressionSteps.WaitFor("UIBoxPanel", "InfoText  \"解锁倒计时00:59:");
            Assert.Contains("ZuanText\n        CoinText  \"60\"\n    DanBtn  [Button]\n      DanText\n        CoinText  \"120\"", box);
            Assert.DoesNotContain("m_box_open_tos", server.Received());

            // An hour passes in one frame; the heartbeat it sends sets the server's clock two hours on.
            EngineHost.Frame(3600f);
            // After the jump the free box shows the open prompt, the fight box has an OpenItem,
            // and the open panel counts down to 00:00:00.
            Assert.Contains("FreeBox\n    CDText  \"点击打开\"", EngineHost.Show("LoginPanel/BoxView"));
            Assert.NotNull(EngineHost.FindPath("BoxView/FightBox/OpenItem"));
            Assert.Contains("InfoText  \"解锁倒计时00:00:00\"", EngineHost.Show("UIBoxPanel"));

            ProgressionSteps.Click("BoxView/FightBox");
            ProgressionSteps.Click("BoxView/FreeBox");
            // The fight box now opens with coin_type 0 (id 11), and the free box (id 1) opens
            // after it.
            var open = ProgressionSteps.WaitForRequest<Game.m_box_open_tos>(server);
            Assert.Equal(11, open.id);
            Assert.Equal(0, open.coin_type);
            Assert.Equal(1, ProgressionSteps.WaitForRequest<Game.m_box_open_tos>(server, 2).id);
            Assert.Empty(EngineHost.Errors);
        }
    }
}

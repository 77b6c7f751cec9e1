/*
 * Drives the leaderboard against a scripted server: it opens the rank panel from the lobby, checks
 * the level board's order and rows, switches to the stage board and then to another stage group,
 * and checks which rank-list requests reached the server.
 */
using System.Linq;
using Game;
using UnityEngine;
using Xunit;

public class RankTests
{
    /// <summary>
    /// True when the text dump of the object at path contains text; RunUntil calls it again on
    /// every poll.
    /// </summary>
    static bool Shows(string path, string text) { return EngineHost.Show(path).Contains(text); }

    [Fact]
    public void TheLeaderboardShowsTheLevelBoardAndTheStageBoardOfEachGroup()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("rank.json"))
        {
            TestSignIn.ToLobby();
            EngineHost.Execute("click LoginPanel/RankBtn");
            Assert.True(TestGameRun.RunUntil(() => Shows("UIRankPanel/RankList", "\"闪电侠\"")));
            string board = EngineHost.Show("UIRankPanel");
            // Order in the dump stands for order on the board, so the first name must come before
            // the second.
            Assert.True(board.IndexOf("\"风行者\"") < board.IndexOf("\"铁拳\""));
            Assert.Contains("IndexText  \"4\"", EngineHost.Show("UIRankPanel/RankList"));
            Assert.Contains("IndexText  \"5\"", EngineHost.Show("UIRankPanel/MySelfItem"));
            Assert.DoesNotContain("SortDropDown", board);

            // The stage board opens on one's own stage group, with one's share and its change.
            EngineHost.Execute("click UIRankPanel/TopBar/Tab1");
            Assert.True(TestGameRun.RunUntil(() => Shows("UIRankPanel/MySelfItem", "IndexText  \"前12%\"")));
            Assert.Contains("SortDropDown  [Dropdown \"青铜\" 6 options]", EngineHost.Show("UIRankPanel"));
            Assert.Contains("ChangeText  \"5%\"", EngineHost.Show("UIRankPanel/MySelfItem"));
            Assert.DoesNotContain("\"风行者\"", EngineHost.Show("UIRankPanel/RankList"));

            EngineHost.Execute("type UIRankPanel/SortDropDown 白银");
            Assert.True(TestGameRun.RunUntil(() => Shows("UIRankPanel/RankList", "\"风行者\"")));
            Assert.DoesNotContain("MySelfItem", EngineHost.Show("UIRankPanel"));
            // One rank-list request per board shown, in the order the boards were opened: the
            // level board, one's own stage group, then the group picked in the dropdown.
            Assert.Equal(new ushort[] { 350, 301, 302 }, server.Server.Received.Where(m => m.Message is m_rank_list_tos)
                .Select(m => ((m_rank_list_tos)m.Message).id));
            Assert.Empty(EngineHost.Errors);
        }
    }
}

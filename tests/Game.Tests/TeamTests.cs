/*
 * Each test signs in to the lobby, then clicks through rooms by path, checking both the panel text
 * and the request each click sent. The file's own Click waits until a path is active in the
 * hierarchy before clicking, so a step can follow a panel that opens after a server reply. Shows
 * and Sent come from TestGameRun through using static. The checks also read client state directly:
 * the scene id, the ally id and whether a team exists.
 */
using System.Linq;
using Game;
using UnityEngine;
using Xunit;
using static TestGameRun;

/// <summary>Ranked play (race.json), the team and ally rooms (team.json, team_invite.json) and joining a
/// followed player's match (join.json), from the lobby.</summary>
public class TeamTests
{
    /// <summary>
    /// Row prefixes for the friend list in the add panel and for the member list in the team room.
    /// </summary>
    const string Friends = "UITeamAddPanel/ScrollView/Viewport/Content/";
    const string Members = "UITeamFightPanel/Container/ScrollView/Viewport/Content/";

    /// <summary>
    /// Being found is not enough: an object that is present but inactive, or under an inactive
    /// parent, counts as hidden.
    /// </summary>
    static bool Visible(string path)
    {
        GameObject part = EngineHost.FindPath(path);
        return part != null && part.activeInHierarchy;
    }

    static void Click(string path)
    {
        // Fails with the path as its message when the path never becomes visible within RunUntil's
        // wait.
        Assert.True(TestGameRun.RunUntil(() => Visible(path)), path);
        EngineHost.Execute("click " + path);
    }

    [Fact]
    public void RankedPlayTakesTheLastSeasonsAwardShowsTheNewSeasonAndEntersTheRankedMap()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("race.json"))
        {
            TestSignIn.ToLobby();
            // The first click comes only after the client has asked for race info.
            Assert.True(TestGameRun.RunUntil(() => server.Received().Contains("m_race_info_tos")));
            Click("LoginPanel/TeamFightBtn");
            Assert.True(Shows("UIRaceCommitPanel", "StageText  \"白银II\""));
            Assert.Contains("ItemText  \"x2000\"", EngineHost.Show("UIRaceCommitPanel/GoodsList"));
            Assert.True(Shows("Tip", "\"成功领取赛季奖励\""));
            // Only the award request's presence is checked; its fields are not read.
            Sent<m_race_award_tos>(server);

            Click("UIRaceCommitPanel/CloseButton");
            Assert.True(Shows("UINewRacePanel", "InfoText  \"第2赛季截止时间：1月31号23点\""));
            Click("UINewRacePanel/EnterBtn");
            Assert.True(Shows("UIQualifyingPanel", "InfoText  \"达到黄金III段位可获得钻石\""));
            Assert.Contains("ItemText  \"x5000\"", EngineHost.Show("UIQualifyingPanel/GoodsList"));

            Click("UIQualifyingPanel/PersonalBtn");
            Assert.True(Shows("HUD", "NameText_Font  \"刺客\""));
            // The personal queue enters match 3, and the client's scene becomes 3 as well.
            Assert.Equal(3u, Sent<m_match_enter_tos>(server).id);
            Assert.Equal(3u, Singleton<GameScene>.Instance.sceneID);
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheAllyRoomInvitesAFriendPicksACharacterAndEntersTheMatchTogether()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("team.json"))
        {
            TestSignIn.ToLobby();
            Click("LoginPanel/PrivateRoomBtn");
            // The private room is created on map 4, while the team room below uses map 6.
            Assert.Equal(4, (int)Sent<m_team_create_tos>(server).map_id);
            Click("UIAllyFightPanel/Container/NoMbItem/AddMbBtn");
            Click(Friends + "Item0/AddBtn");
            Assert.True(Shows(Friends + "Item0", "AddedText  \"已进组\""));
            Assert.Equal(20011u, Sent<m_team_invite_tos>(server).id);
            Click("UITeamAddPanel/CloseButton");
            Assert.True(Shows("UIAllyFightPanel/Container/MbRoleInfo", "NameText  \"风行者\""));

            Click("MyRoleInfo/Item/CarrerChangeImg");
            Click("CarrrerScrollView/Viewport/Content/Item2");
            Assert.Equal(3u, Sent<m_carrer_switch_tos>(server).id);
            Click("UIAllyFightPanel/Container/EnterlButton");
            Assert.True(Shows("HUD", "NameText_Font  \"风行者\""));
            Assert.Equal(4u, Sent<m_match_enter_tos>(server).id);
            // After entering together, the client holds the invited friend, 20011, as its ally.
            Assert.Equal(20011u, BaseController<AllyController>.Instance.GetAllyId());
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheTeamRoomsLeaderInvitesMatchingFriendsKicksChatsAndDisbands()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("team.json"))
        {
            TestSignIn.ToLobby();
            Click("LoginPanel/TeamFightBtn");
            Click("UIQualifyingPanel/TeamBtn");
            Assert.Equal(6, (int)Sent<m_team_create_tos>(server).map_id);
            Click("UITeamFightPanel/Container/AddButton");
            // The team fight (team_stage 1) takes friends one stage group from the leader's (bronze): silver, not gold.
            Assert.True(Shows(Friends + "Item3", "AddedText  \"段位不匹配\""));
            // Item1 is offline and Item3 is mismatched, so neither shows AddBtn; only Item0 and
            // Item2 can be invited.
            Assert.Contains("StateText  \"离线\"", EngineHost.Show(Friends + "Item1"));
            Assert.False(Visible(Friends + "Item1/AddBtn"));
            Assert.True(Visible(Friends + "Item2/AddBtn"));
            Assert.False(Visible(Friends + "Item3/AddBtn"));
            Click(Friends + "Item0/AddBtn");
            Assert.True(Shows(Friends + "Item0", "AddedText  \"已进组\""));
            Click("UITeamAddPanel/CloseButton");

            // The leader may start and may remove the others, not himself.
            Assert.True(Shows(Members + "Item1", "NameText  \"风行者\""));
            Assert.True(Visible("UITeamFightPanel/Container/EnterlButton"));
            // Item0 is the leader's own row and has no QuitBtn; the member's row has one.
            Assert.False(Visible(Members + "Item0/HasDataItem/QuitBtn"));
            Click(Members + "Item1/HasDataItem/QuitBtn");
            Assert.True(Shows("Tip", "\"成功移除\""));
            Assert.Equal(20011u, Sent<m_team_kick_tos>(server).id);
            // Removal is checked twice: the tip and request at once, and the row's disappearance
            // by waiting.
            Assert.True(TestGameRun.RunUntil(() => !EngineHost.Show(Members).Contains("风行者")));

            Click("UITeamFightPanel/Container/ChatBtn");
            // The chat button opens the chat panel on the team channel; the typed line then shows
            // in the room's TeamItem and goes out with that channel id.
            Assert.True(TestGameRun.RunUntil(() => Object.FindObjectOfType<UIChatPanel>()?.currentChannel == BaseChatDataMgr.KCHAT_CHANNEL_TEAM));
            EngineHost.Execute("type UIChatPanel/InputTextBar/NormalInputItem/ChatInputField 准备开打");
            Assert.True(Shows("UITeamFightPanel/Container/TeamItem", "TextEx  \"准备开打\""));
            Assert.Equal(BaseChatDataMgr.KCHAT_CHANNEL_TEAM, (int)Sent<m_chat_msg_tos>(server).id);

            Click("UITeamFightPanel/Container/CloseButton");
            Sent<m_team_del_tos>(server);
            // Closing the room as leader sends m_team_del_tos, and the client ends up with no
            // team.
            Assert.True(TestGameRun.RunUntil(() => !Singleton<TeamDataMgr>.Instance.HasTeam()));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void AnInvitedMemberJoinsTheRoomButNeitherStartsNorRemovesOthers()
    {
        if (TestGame.Fresh()) return;
        // The invitation is to the team fight (map 6).
        using (var server = new TestServer("""
            {"include": ["team_invite.json"], "m_chat_history_tos": {"reply": {"errno": 0, "msgs": []}, "push": [{"m_team_invite_notify_toc":
                {"errno": 0, "team_id": 502, "map_id": 6, "invite": {"id": 20011, "name": "风行者", "sex": 1, "lv": 10, "stage_lv": 3, "carrer": 1}}}]}}
            """))
        {
            // The invite arrives as a push bundled with the m_chat_history_tos reply, so the
            // invite panel appears without any click.
            TestSignIn.ToLobby();
            Assert.True(Shows("UITeamInvitePanel", "NameText  \"风行者\""));
            Click("UITeamInvitePanel/InviteItem/AcceptButton");
            // After accepting, one's own role name fills Item1 of the member list.
            Assert.True(Shows(Members + "Item1", "NameText  \"" + Singleton<Global>.Instance.role.name + "\""));
            var answer = Sent<m_team_invite_rsp_tos>(server);
            // The answer echoes the invitation's team 502, inviter 20011 and map 6, with reason 0.
            Assert.Equal(new uint[] { 502, 20011, 0, 6 }, new uint[] { answer.team_id, answer.invite_id, answer.reason, answer.map_id });

            // As a member, neither the start button nor a QuitBtn on either row is shown.
            Assert.False(Visible("UITeamFightPanel/Container/EnterlButton"));
            Assert.False(Visible(Members + "Item0/HasDataItem/QuitBtn"));
            Assert.False(Visible(Members + "Item1/HasDataItem/QuitBtn"));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void AFollowedPlayersMatchIsJoinedFromTheSocialListAndAClosedOneShowsWhy()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("join.json"))
        {
            TestSignIn.ToLobby();
            const string Rows = "UISocialPanel/ScrollView/Viewport/Content/";
            Click("LoginPanel/SocityBtn");
            Assert.True(Shows(Rows + "Item2", "StateText  \"离线\""));
            // Item2 is offline and has no join button. Item1's match has closed, which shows a
            // tip, after which the lobby's social button is found again.
            Assert.False(Visible(Rows + "Item2/EnterGameBtn"));
            Click(Rows + "Item1/EnterGameBtn");
            Assert.True(Shows("Tip", "\"地图已关闭\""));
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("LoginPanel/SocityBtn") != null));

            Click("LoginPanel/SocityBtn");
            Click(Rows + "Item0/EnterGameBtn");
            Assert.True(Shows("HUD", "NameText_Font  \"对手\""));
            // Joining Item0's match sends m_vmap_join_tos for 20001 and places the client in scene
            // 4.
            Assert.Equal(20001u, Sent<m_vmap_join_tos>(server).id);
            Assert.Equal(4u, Singleton<GameScene>.Instance.sceneID);
            Assert.Empty(EngineHost.Errors);
        }
    }
}

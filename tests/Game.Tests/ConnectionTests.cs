/*
 * Signs a role into the lobby against a TestServer scenario and checks how the client keeps or
 * drops its connection: it reconnects with a re-login after the socket is closed, sends heartbeats
 * on schedule, stops after a quit message from the server, and moves to another server when the
 * first cannot be reached. Each test returns at once when TestGame.Fresh() is true. Each checks
 * the message names the server received and the panel text EngineHost.Show reports.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ConnectionTests
{
    /// <summary>
    /// This string leaves the m_system_parameter_tos entry's brace open, so the close flag and push
    /// that the tests append sit inside that entry, beside its reply.
    /// </summary>
    const string Parameter = "\"m_system_parameter_tos\": {\"reply\": {\"errno\": 0, \"server_id\": 1, \"server_name\": \"Stand-in server\", \"opentime\": 1700000000}";

    [Fact]
    public void AClosedConnectionReconnectsAndSignsTheRoleInAgain()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("{\"include\": [\"lobby.json\"], " + Parameter + ", \"close\": true}}"))
        {
            TestSignIn.ToLobby();

            Assert.True(TestGameRun.RunUntil(() => server.Received().Contains("m_system_relogin_tos")));
            // Two auths but one login: the reconnect authenticates again and then sends
            // m_system_relogin_tos instead of a second login.
            Assert.Equal(2, server.Received().Count(n => n == "m_system_auth_tos"));
            Assert.Equal(1, server.Received().Count(n => n == "m_system_login_tos"));
            Assert.True(TestGameRun.RunUntil(() => !EngineHost.Show().Contains("WaitLoading")));
            Assert.Contains("RoleLvText  \"Lv.10\"", EngineHost.Show("LoginPanel"));
            // The game's crash-report callback logs the error again, with its stack.
            Assert.Equal(new[] { "Error: Socket已经断开连接", "Error: Socket已经断开连接" }, EngineHost.Errors.Select(e => e.Split('\n')[0]));
        }
    }

    [Fact]
    public void TheHeartbeatGoesOutAtTheConfiguredInterval()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("lobby.json"))
        {
            TestSignIn.ToLobby();
            // Twenty-nine steps of 1f bring no heartbeat and two more must bring one, which puts
            // the interval past 29 steps and no later than 31.
            EngineHost.Frames(29, 1f);
            Assert.DoesNotContain("m_system_heartbeat_tos", server.Received());

            EngineHost.Frames(2, 1f);

            Assert.True(TestGameRun.RunUntil(() => server.Received().Contains("m_system_heartbeat_tos")));
        }
    }

    [Fact]
    public void AQuitFromTheServerShowsItsReasonAndStopsReconnecting()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("{\"include\": [\"lobby.json\"], " + Parameter + ", \"push\": [{\"m_system_quit_toc\": {\"errno\": 10}}], \"close\": true}}"))
        {
            TestSignIn.ToLobby();

            string kicked = Errors.GetError(10, new System.Collections.Generic.List<string>());
            Assert.True(TestGameRun.RunUntil(() => EngineHost.Show().Contains(kicked)));
            // After thirty more frames there is still a single auth, so no reconnect followed the
            // quit.
            EngineHost.Frames(30);
            Assert.Equal(1, server.Received().Count(n => n == "m_system_auth_tos"));
        }
    }

    [Fact]
    public void WhenAServerCannotBeReachedThePlayerChoosesAnotherAndSignsInOnIt()
    {
        if (TestGame.Fresh()) return;
        // The first of the two listed servers (the one last played on) has no game server at its port.
        using (var server = new TestServer("servers.json"))
        {
            TestSignIn.SignIn("tester");
            Assert.True(TestGameRun.RunUntil(() => EngineHost.Show().Contains("重选服务器"), 60));
            EngineHost.Execute("click AlertPanel/CancelButton");
            Assert.True(TestGameRun.RunUntil(() => EngineHost.Show().Contains("NameText  \"二区\"")));

            EngineHost.Execute("click UIChooseServerPanel/Content/ServerItem(Clone)#2/Button");

            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("LoginPanel/RoleIDInfoText") != null));
            Assert.Equal(1, server.Received().Count(n => n == "m_system_login_tos"));
            Assert.Equal(2, Singleton<ServerListMgr>.Instance.currentSelectedServer.id);
        }
    }
}

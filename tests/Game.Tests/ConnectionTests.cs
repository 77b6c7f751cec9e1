using System.Linq;
using UnityEngine;
using Xunit;

public class ConnectionTests
{
    const string Parameter = "\"m_system_parameter_tos\": {\"reply\": {\"errno\": 0, \"server_id\": 1, \"server_name\": \"Stand-in server\", \"opentime\": 1700000000}";

    [Fact]
    public void AClosedConnectionReconnectsAndSignsTheRoleInAgain()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("{\"include\": [\"lobby.json\"], " + Parameter + ", \"close\": true}}"))
        {
            TestSignIn.ToLobby();

            Assert.True(TestGameRun.RunUntil(() => server.Received().Contains("m_system_relogin_tos")));
            Assert.Equal(2, server.Received().Count(n => n == "m_system_auth_tos"));
            Assert.Equal(1, server.Received().Count(n => n == "m_system_login_tos"));
            Assert.True(TestGameRun.RunUntil(() => !EngineHost.Show().Contains("WaitLoading")));
            Assert.Contains("RoleLvText  \"Lv.10\"", EngineHost.Show("LoginPanel"));
            Assert.Equal(new[] { "Error: Socket已经断开连接" }, EngineHost.Errors);
        }
    }

    [Fact]
    public void TheHeartbeatGoesOutAtTheConfiguredInterval()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("lobby.json"))
        {
            TestSignIn.ToLobby();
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
            EngineHost.Frames(30);
            Assert.Equal(1, server.Received().Count(n => n == "m_system_auth_tos"));
        }
    }

    [Fact]
    public void WhenTheServerStaysAwayThePlayerChoosesAServerAgain()
    {
        if (TestGame.Fresh()) return;
        var first = new TestServer("lobby.json");
        TestSignIn.ToLobby();
        first.Dispose();

        Assert.True(TestGameRun.RunUntil(() => EngineHost.Show().Contains("重选服务器"), 60));
        using (var again = new TestServer("lobby.json", first.Server.HttpPort, first.Server.TcpPort))
        {
            EngineHost.Execute("click AlertPanel/CancelButton");
            Assert.True(TestGameRun.RunUntil(() => EngineHost.Show().Contains("NameText  \"Stand-in server\"")));

            EngineHost.Execute("click UIChooseServerPanel/Content/ServerItem(Clone)/Button");

            Assert.True(TestGameRun.RunUntil(() => again.Received().Contains("m_system_login_tos")));
            Assert.Contains("update_history.php", again.Server.Pages);
        }
    }
}

/*
 * Signs in against scripted servers and checks the path from account to lobby: the order of the
 * first requests, the role name made for a new account, what the lobby shows at level 1 and at
 * level 10, and an auth reply carrying an error code that stops sign-in at an alert.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SignInTests
{
    [Fact]
    public void ANewAccountGetsANamedRoleAndReachesTheLobby()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("signin.json"))
        {
            TestSignIn.ToLobby("tester");

            // server.Received() yields message names in arrival order, so Take(5) pins the first
            // five sign-in requests to exactly this sequence.
            Assert.Equal(new[] { "m_system_auth_tos", "m_system_role_list_tos", "m_system_role_add_tos", "m_system_login_tos", "m_system_parameter_tos" },
                server.Received().Take(5));
            Assert.Contains("super_auth.php", server.Server.Pages);
            var add = (Game.m_system_role_add_tos)server.Server.Received.First(m => m.Name == "m_system_role_add_tos").Message;
            Assert.False(string.IsNullOrEmpty(add.role_name));
            // Waits until both of these requests have reached the server; they are not among the
            // first five checked above.
            Assert.True(TestGameRun.RunUntil(() => server.Received().Contains("m_buff_list_tos") && server.Received().Contains("m_mail_list_tos")));

            string lobby = EngineHost.Show("LoginPanel");
            Assert.Contains("RoleIDText  \"" + add.role_name + "\"", lobby);
            Assert.Contains("RoleLvText  \"Lv.1\"", lobby);
            Assert.Contains("Btn_EnterGame  [Button]", lobby);
            // At level 1 the guild button is absent, while the level 10 lobby test below expects
            // it to be present.
            Assert.DoesNotContain("GuildBtn", lobby);
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void ANameWithAnAmpersandSignsInAsItself()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("signin.json"))
        {
            TestSignIn.ToLobby("tom&jerry");
            // The uid is sent exactly as typed, with the ampersand kept rather than cut off.
            Assert.Equal("tom&jerry", TestGameRun.Sent<Game.m_system_auth_tos>(server).uid);
        }
    }

    [Fact]
    public void ANewAccountSignedInAfterSwitchingToEnglishGetsAnEnglishName()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("signin.json"))
        {
            TestSignIn.SignIn("tester", "English");

            var add = TestGameRun.Sent<Game.m_system_role_add_tos>(server);
            // After the switch to English, the generated name holds only ASCII letters, at least
            // one of them.
            Assert.Matches("^[A-Za-z]+$", add.role_name);
            Assert.True(TestGameRun.Shows("LoginPanel", "RoleIDText  \"" + add.role_name + "\""));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheLobbyOpensItsPartsByLevelAndShowsTheSystemBuffsAndBoxes()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("lobby.json"))
        {
            TestSignIn.ToLobby();
            Assert.True(TestGameRun.RunUntil(() => EngineHost.Show("LoginPanel").Contains("TipText")));

            string lobby = EngineHost.Show("LoginPanel");
            Assert.Contains("RoleLvText  \"Lv.10\"", lobby);
            Assert.Contains("GuildBtn  [Button]", lobby);
            Assert.Contains("EquipBtn  [Button]", lobby);
            Assert.Contains("RoleIcon  [Button]", lobby);
            Assert.Contains("TipText  \"对战获得+150%金币\\n剩余3局\"", lobby);
            Assert.Contains("BoxView", lobby);
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void AnErrorCodeInTheAuthReplyShowsItsTextInAnAlert()
    {
        if (TestGame.Fresh()) return;
        // Inline config: it includes signin.json and overrides the reply to m_system_auth_tos with
        // errno 14.
        using (var server = new TestServer("{\"include\": [\"signin.json\"], \"m_system_auth_tos\": {\"reply\": {\"errno\": 14, \"time\": 1700000000}}}"))
        {
            TestSignIn.SignIn("tester");

            // The expected text is whatever Errors.GetError gives for 14 with an empty argument
            // list, so the check follows the error table rather than a fixed string.
            Assert.True(TestGameRun.RunUntil(() => EngineHost.Show().Contains(Errors.GetError(14, new System.Collections.Generic.List<string>()))));
            Assert.Contains("AlertPanel", EngineHost.Show());
            // The error stops sign-in before the role list is asked for.
            Assert.DoesNotContain("m_system_role_list_tos", server.Received());
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 36 to 42: settings, tutorials and help, goto shortcuts, background sync, GM console,
/// platform hooks, crash and performance reports.</summary>
public class UtilityTests
{
    /// <summary>
    /// Waits up to RunUntil's 20 seconds for the path and fails with "no " plus the path; otherwise
    /// it clicks and returns the host's answer.
    /// </summary>
    static string Click(string path)
    {
        Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath(path) != null), "no " + path);
        return EngineHost.Execute("click " + path);
    }

    /// <summary>
    /// Gives the text of each chat message the server received, in arrival order; GM commands reach
    /// the server this way.
    /// </summary>
    static List<string> ChatLines(TestServer server)
    {
        return server.Server.Received.Where(m => m.Name == "m_chat_msg_tos").Select(m => ((Game.m_chat_msg_tos)m.Message).msg.msg).ToList();
    }

    [Fact]
    public void SettingsAreKeptForTheRoleAndALanguageChangeAsksForARestart()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("utility.json"))
        {
            // Settings are stored under keys that start with the role id, which is 10001 for the
            // role this scenario signs in.
            TestSignIn.ToLobby();

            Click("LoginPanel/SettingBtn");
            // The test expects the music toggle to turn music off and the joystick button to move
            // the stick off the left side, both saved when UpdateGameSettingBtn is clicked.
            Click("UISettingPanel/MuiscToggle");
            Click("UISettingPanel/JoyStickPosBtn");
            Click("UISettingPanel/UpdateGameSettingBtn");

            // The defaults passed to GetInt are the opposite of the expected values, so a key that
            // was never written fails the check.
            Assert.Null(EngineHost.FindPath("UISettingPanel"));
            Assert.Equal(0, PlayerPrefs.GetInt("10001_music_enable", 1));
            // sound_enable is expected to stay on, untouched by the music toggle.
            Assert.Equal(1, PlayerPrefs.GetInt("10001_sound_enable", 0));
            Assert.Equal(0, PlayerPrefs.GetInt("10001_useJoystickLeft", 1));

            Click("LoginPanel/SettingBtn");
            // Reopening the panel shows the toggle off, read back from the saved settings.
            Assert.Contains("MuiscToggle  [Toggle off]", EngineHost.Show("UISettingPanel"));
            EngineHost.Execute("type UISettingPanel/LanguageDropDown English");
            Click("UISettingPanel/UpdateGameSettingBtn");

            // A language change is not applied at once: an alert asks for a restart, and OK stores
            // the choice under "language", the same key StartGame's language argument sets.
            Assert.True(TestGameRun.RunUntil(() => EngineHost.Show("AlertPanel").Contains("需要重启游戏才生效，是否切换语言?")));
            Click("AlertPanel/OKButton");
            Assert.Equal("English", PlayerPrefs.GetString("language"));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheTutorialTurnsItsPagesAndAnInfoButtonShowsItsExplanation()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("utility.json"))
        {
            TestSignIn.ToLobby();

            Click("LoginPanel/NewPlayBtn");
            // The marker's path moves from the first page's dot to the second and back as the
            // pages turn.
            Click("UITutorialPanel/NextBtn");
            // The page bar's marker (its second part) stands on the dot of the current page.
            Assert.NotNull(EngineHost.FindPath("UITutorialPanel/PageIconBar/Child0/Child1/Child1"));
            Click("UITutorialPanel/PrevBtn");
            Assert.NotNull(EngineHost.FindPath("UITutorialPanel/PageIconBar/Child0/Child0/Child1"));

            // Opening the private-room screen sends m_team_create_tos, which is checked at the
            // end.
            Click("LoginPanel/PrivateRoomBtn");
            Click("UIAllyFightPanel/InfoButton");

            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("DynmicPanel/UIInfoPanel/ContentText") != null));
            string info = EngineHost.Show("UIInfoPanel");
            Assert.Contains("TitleText  \"玩法说明\"", info);
            // The expected ContentText is the explanation with its newlines escaped, as the host
            // shows them.
            Assert.Contains("ContentText  \"1. 邀请一名好友组成同盟，一起进入乱斗场\\n2. 同盟双方共享视野，互不伤害\\n3. 结算时按同盟的总积分排名\"", info);
            Assert.Contains("m_team_create_tos", server.Received());
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void AHelpTextClosedByItsButtonLetsTheNextOneShow()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("race.json"))
        {
            TestSignIn.ToLobby();
            // The race info must have been requested before the team fight button is clicked.
            Assert.True(TestGameRun.RunUntil(() => server.Received().Contains("m_race_info_tos")));
            Click("LoginPanel/TeamFightBtn");
            Click("UIRaceCommitPanel/CloseButton");
            Click("UINewRacePanel/EnterBtn");

            Click("UIQualifyingPanel/InfoButton");
            Assert.True(TestGameRun.Shows("UIInfoPanel", "TitleText  \"升降星说明\""));
            // Closing removes the panel, after which another info button can open it again with a
            // different title.
            Click("UIInfoPanel/CloseButton");
            Assert.Null(EngineHost.FindPath("UIInfoPanel"));

            Click("UIQualifyingPanel/TeamBtn");
            Click("UITeamFightPanel/Container/InfoButton");
            Assert.True(TestGameRun.Shows("UIInfoPanel", "TitleText  \"玩法说明\""));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void AGotoItemReturnsToTheLobbyAndOpensItsScreen()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("utility.json"))
        {
            TestSignIn.ToLobby();

            Click("LoginPanel/TaskBtn");
            Click("UIMissionPanel/TopBar/Tab1");
            Click("VipMissionList/Viewport/Content/Item0/GoButton");

            // The goto list is expected to hold two items: Item2 is absent once Item1 is there.
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("UIGotoPanel/GotoList/Viewport/Content/Item1") != null));
            Assert.Null(EngineHost.FindPath("UIGotoPanel/GotoList/Viewport/Content/Item2"));
            // The first goto item goes back to the lobby and opens the mail screen in the popup
            // container, closing both the mission and the goto panels.
            Click("UIGotoPanel/GotoList/Viewport/Content/Item0");

            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("PopupContainer/UIMailPanel") != null));
            Assert.Null(EngineHost.FindPath("UIMissionPanel"));
            Assert.Null(EngineHost.FindPath("UIGotoPanel"));
            Assert.Contains("Btn_EnterGame  [Button]", EngineHost.Show("LoginPanel"));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheLoginFetchesAndTheServersPushesUpdateTheRoleAndTheLobby()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("utility.json"))
        {
            TestSignIn.ToLobby();

            // All ten list requests must reach the server; the role and medal values checked below
            // then come from the scenario's answers and pushes.
            string[] fetches = { "m_carrer_list_tos", "m_mission_list_tos", "m_honor_medal_list_tos", "m_mail_list_tos", "m_buff_list_tos", "m_item_list_tos", "m_party_list_tos", "m_box_list_tos", "m_skin_list_tos", "m_sline_list_tos" };
            Assert.True(TestGameRun.RunUntil(() => fetches.All(server.Received().Contains)));
            Assert.True(TestGameRun.RunUntil(() => EngineHost.Show("LoginPanel").Contains("RoleLvText  \"Lv.11\"")));
            // Medals are checked only after two are held and the first one is at level 2.
            Assert.True(TestGameRun.RunUntil(() => Singleton<HonorDataMgr>.Instance.currentHonorMedals.Count == 2 && Singleton<HonorDataMgr>.Instance.currentHonorMedals[0].lv == 2));

            Game.p_role role = Singleton<Global>.Instance.role;
            Assert.Equal(2500u, role.coin.silver);
            Assert.Equal(300u, role.coin.gold);
            Assert.Equal(20u, role.xp);
            Assert.Equal(2, role.stage_xp);
            Assert.Equal(1702592000u, role.vip_ends);
            Assert.Equal(2, role.honor_lv);
            Assert.Equal(new[] { 1, 2 }, Singleton<HonorDataMgr>.Instance.currentHonorMedals.Select(m => (int)m.id));
            Assert.Equal(2, Singleton<HonorDataMgr>.Instance.currentHonorMedals[0].lv);

            Click("LoginPanel/TaskBtn");
            // The mission panel's coin display shows the same 2500 silver and 300 gold as the
            // role.
            Assert.True(TestGameRun.RunUntil(() => EngineHost.Show("UIMissionPanel/CoinItem").Contains("GlodText  \"2500\"")));
            Assert.Contains("GoldEggText  \"300\"", EngineHost.Show("UIMissionPanel/CoinItem"));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheGMConsoleComesWithDebugModeAndItsLocalCommandsAct()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("gm.json"))
        {
            TestSignIn.ToLobby();

            // The GM button is present because gm.json turns on debug mode, which the next test
            // checks from the other side.
            Click("LoginPanel/GMBtn");
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("DynmicPanel/UIGMCmdPanel/GMCMDSendBtn") != null));
            // FPS is a local command: sending 20 sets Application.targetFrameRate at once, and
            // after one frame the stats text shows /20.
            EngineHost.Execute("type GMDropDown FPS");
            EngineHost.Execute("type GMCMDInput 20");
            Click("UIGMCmdPanel/GMCMDSendBtn");
            Assert.Equal(20, Application.targetFrameRate);
            EngineHost.Frame();
            Assert.Contains("/20\\n", EngineHost.Show("UIGMCmdPanel/StasText"));

            // The statistics count the traffic once shown (the art shows them at first; two clicks hide and show them).
            Click("UIGMCmdPanel/StasBtn");
            Click("UIGMCmdPanel/StasBtn");
            // A GM line goes to the server as chat; once it has arrived and a frame has passed,
            // the sent total is no longer 0.
            EngineHost.Execute("type GMInput @gm vlv 20");
            Click("UIGMCmdPanel/GMSendBtn");
            Assert.True(TestGameRun.RunUntil(() => ChatLines(server).Contains("@gm vlv 20")));
            EngineHost.Frame();
            string stats = EngineHost.Show("UIGMCmdPanel/StasText");
            Assert.Contains("发送总流量(KB)：", stats);
            Assert.DoesNotContain("发送总流量(KB)：0\\n", stats);

            // The GM panel's language drop-down switches at once, so the next loading text is
            // already in English.
            EngineHost.Execute("type UIGMCmdPanel/LanguageDropDown English");
            Click("LoginPanel/NewPlayBtn");
            Assert.Contains("\"Loading game data\"", EngineHost.Show("WaitLoading"));
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("DynmicPanel/UITutorialPanel") != null));

            // The test expects no GM panel after this click.
            Click("LoginPanel/GMBtn");
            Assert.Null(EngineHost.FindPath("UIGMCmdPanel"));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void WithoutDebugModeTheLobbyHasNoGMButton()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("lobby.json"))
        {
            TestSignIn.ToLobby();
            // The fetches go out after the system parameters are asked for, and are answered after them.
            Assert.True(TestGameRun.RunUntil(() => server.Received().Contains("m_sline_list_tos")));
            // Five further frames handle those answers before the button is looked for.
            EngineHost.Frames(5);

            Assert.Null(EngineHost.FindPath("LoginPanel/GMBtn"));
        }
    }

    [Fact]
    public void EachGMCommandGoesToTheServerAsItsChatLine()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("gm.json"))
        {
            TestSignIn.ToLobby();
            Click("LoginPanel/GMBtn");
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("DynmicPanel/UIGMCmdPanel/GMCMDSendBtn") != null));

            // Each row holds the drop-down choice, the typed input and the chat line the server
            // should receive; an empty input means the command takes none.
            var commands = new[]
            {
                new[] { "无限怒气", "", "@gm buff 1000 10000000" },
                new[] { "等级", "30 8 8", "@gm vlv 30 8 8" },
                new[] { "设置时间", "60", "@gm timeout 60" },
                new[] { "血量", "500", "@gm hp 500" },
                new[] { "金币", "500", "@gm coin 3 500" },
                new[] { "钻石", "50", "@gm coin 1 50" },
                new[] { "数码蛋", "7", "@gm coin 14 7" },
                new[] { "强化点", "3", "@gm insf 3" },
                new[] { "更新配置", "", "@gm update" },
                new[] { "重启", "", "@gm restart" },
            };
            foreach (string[] c in commands)
            {
                EngineHost.Execute("type GMDropDown " + c[0]);
                EngineHost.Execute("type GMCMDInput " + c[1]);
                Click("UIGMCmdPanel/GMCMDSendBtn");
            }

            // Waits for all ten lines, then checks that they arrived in the order they were sent.
            Assert.True(TestGameRun.RunUntil(() => ChatLines(server).Count == commands.Length));
            Assert.Equal(commands.Select(c => c[2]), ChatLines(server));
        }
    }

    [Fact]
    public void PlatformCallbacksEscapePauseAndAScreenChangeReachTheGame()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("utility.json"))
        {
            TestSignIn.ToLobby();
            var events = new List<string>();
            foreach (string e in new[] { GameEvent.GAME_RUN_BACKROUND, GameEvent.GAME_RESUME, GameEvent.SCREEN_SIZE_CHANGE })
            {
                // Each listener records the event's name when it fires, building the order checked
                // at the end.
                string name = e;
                GameDispatcher.AddEventListener(name, () => events.Add(name));
            }

            // Location fields are split on |; the test expects the second field, 86, as the
            // country and the last two fields as the latitude and longitude in the role sync.
            Assert.Equal("", EngineHost.Execute("message GameStarter OnLocationSucc 中国|86|深圳|0755|广东|22.54|114.06"));
            Assert.True(TestGameRun.RunUntil(() => server.Received().Contains("m_role_sync_tos")));
            var sync = (Game.m_role_sync_tos)server.Server.Received.Last(m => m.Name == "m_role_sync_tos").Message;
            Assert.Equal(86, sync.country);
            Assert.Equal(22.54, sync.latitude);
            Assert.Equal(114.06, sync.longitude);

            // The share callback shows a success message on screen.
            EngineHost.Execute("message GameStarter OnShareSucceed");
            Assert.Contains("\"分享成功\"", EngineHost.Show());

            EngineHost.Execute("message GameStarter FnSdkInitSupprotFunction showBBS\u0001true\u0001logout\u0001false");
            Assert.True(FNSdkCallbackUnity.Instance.IsSupportFunction("showBBS"));
            Assert.False(FNSdkCallbackUnity.Instance.IsSupportFunction("logout"));

            EngineHost.Execute("key Escape");
            EngineHost.Frames(2);
            EngineHost.Execute("pause");
            EngineHost.Execute("resume");
            EngineHost.Execute("screen 1920 1080");
            EngineHost.Frames(2);

            // The list holds exactly these three events in order, so Escape raised none of them,
            // and the lobby is still showing afterwards.
            Assert.Equal(new[] { GameEvent.GAME_RUN_BACKROUND, GameEvent.GAME_RESUME, GameEvent.SCREEN_SIZE_CHANGE }, events);
            Assert.Contains("Btn_EnterGame  [Button]", EngineHost.Show("LoginPanel"));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void BuglyGetsItsSettingsAtStartAndASignInErrorGoesToThePerformanceReport()
    {
        if (TestGame.Fresh()) return;
        // The inline scenario includes signin.json and makes super_auth.php answer with code 5, so
        // sign-in fails.
        using (var server = new TestServer("{\"include\": [\"signin.json\"], \"super_auth.php\": {\"code\": 5}}"))
        {
            // This does not use StartGame, because the log handler has to be added after
            // StartEngine and before GameStarter runs in order to catch Bugly's start-up lines.
            var log = new List<string>();
            TestGame.StartEngine();
            ContextManager.authWebSite = TestServer.Site;
            // The lock is there because log messages may come from threads other than the test's
            // own.
            Application.logMessageReceived += (text, stack, type) => { lock (log) log.Add(text); };
            new GameObject("GameStarter").AddComponent<GameStarter>();
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("sdk_login_simulate_ui(Clone)/Btn_LoginGame") != null));
            EngineHost.Execute("type Input_NickName tester");
            EngineHost.Execute("click Btn_LoginGame");

            Assert.True(TestGameRun.RunUntil(() => EngineHost.Show("AlertPanel").Contains("登录验证出错[5]，是否重试？")));
            lock (log)
            {
                Assert.Contains("Bugly: init with app id YOUR_BUGLY_APP_ID", log);
                Assert.Contains(log, l => l.StartsWith("Bugly: channel Bugly, version "));
                Assert.Contains("Bugly: auto report from LogError", log);
                // Exactly one APM report is expected, carrying codes 1140 and 1300, the error text
                // and server_id=0.
                string apm = log.Single(l => l.StartsWith("APM report"));
                Assert.Contains("code=1140 f_code=1300 msg=登录验证出错:5", apm);
                Assert.Contains("server_id=0", apm);
            }
        }
    }

    [Fact]
    public void SettingsAreKeptPerRole()
    {
        if (TestGame.Fresh()) return;
        TestGame.StartEngine();
        new GameObject("Sound").AddComponent<SoundManager>();
        Global global = Singleton<Global>.Instance;

        // Each role id has its own saved settings; role 1 changes three of them and saves.
        global.role = new Game.p_role { id = 1 };
        GameSettings.InitSettings();
        GameSettings.music_enable = false;
        GameSettings.useJoystickLeft = false;
        GameSettings.skill1BtnPos = new Vector2(-300, 120);
        GameSettings.SaveSettings();

        global.role = new Game.p_role { id = 2 };
        // Role 2 has nothing saved, so InitSettings gives the defaults and InitDefaultJoySetting's
        // first position becomes skill 1's position.
        GameSettings.InitSettings();
        Assert.True(GameSettings.music_enable);
        Assert.True(GameSettings.useJoystickLeft);
        GameSettings.InitDefaultJoySetting(new Vector2(300, 100), new Vector2(400, 100), new Vector2(300, 100), new Vector2(-500, 100));
        Assert.Equal(new Vector2(300, 100), GameSettings.skill1BtnPos);

        global.role = new Game.p_role { id = 1 };
        GameSettings.InitSettings();
        // Role 1 gets back its saved values, and its saved skill 1 position survives the call that
        // sets defaults.
        GameSettings.InitDefaultJoySetting(new Vector2(300, 100), new Vector2(400, 100), new Vector2(300, 100), new Vector2(-500, 100));
        Assert.False(GameSettings.music_enable);
        Assert.False(GameSettings.useJoystickLeft);
        Assert.Equal(new Vector2(-300, 120), GameSettings.skill1BtnPos);
    }
}

/*
 * Drives the game client through battle flows against a scripted TestServer: each fact signs in,
 * enters a match, acts through clicks and key presses, then checks the requests the server logged,
 * the HUD and panel text, and unit state. A scenario is either a shipped JSON file name or an
 * inline JSON document that includes one and overrides how some requests are answered. CastPushes
 * builds the override that makes every skill cast push a death or a match result. Every fact
 * returns early when TestGame.Fresh() is true, and most end by requiring EngineHost.Errors to be
 * empty. Two facts test the shipped pathfinding grid and the damage rules directly rather than
 * through the UI.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGameRun;

/// <summary>Quick match, fight, battle HUD, death and results: on map 4 (battle.json) and in the team fight on map 6 (battle_team.json).</summary>
public class BattleTests
{
    /// <summary>
    /// Returns RunUntil's result for the condition that the server has logged at least count
    /// requests named name. Callers assert it, and a count of 2 lets a wait for m_vmap_enter_tos
    /// pass only after a second enter such as a revive or a replay.
    /// </summary>
    static bool Got(TestServer server, string name, int count = 1)
    {
        return TestGameRun.RunUntil(() => server.Received().Count(n => n == name) >= count);
    }

    /// <summary>Signs in, clicks the lobby's quick match and waits for what the server pushes on entering, up to
    /// its last push, the minimap's points.</summary>
    static void EnterBattle()
    {
        TestSignIn.ToLobby();
        EngineHost.Execute("click LoginPanel/Btn_EnterGame");
        // The assert makes a failed entry fail here, not on a later HUD or unit check.
        Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("MiniMap/depth3/TargetPoint(Clone)") != null));
    }

    /// <summary>
    /// Gives null both when no unit has this type and id and when the unit found is not a
    /// CombatUnit, because the cast uses `as`.
    /// </summary>
    static CombatUnit Unit(uint type, uint id)
    {
        return UnitManager.ms_kSig.GetUnit(type, id) as CombatUnit;
    }

    // The scenario's pushes after a cast: a wolf's bite kills the role, or the match ends.
    const string Killed = """
        {"m_fight_damage_toc": {"skill_id": 5001, "src": {"type": 3, "id": 5001}, "dsts": [{"type": 2, "id": 10001, "hp": 100, "cur_hp": 0}]}},
        {"m_vmap_dead_toc": {"actor": {"type": 2, "id": 10001}, "ack_actor": {"type": 3, "id": 5001}, "relive_time": 1700000030, "is_relive": true}}
        """;
    /// <summary>
    /// Personal result with win_camp 1, where the own entry (id 10001) is ranked first. The like
    /// test later expects 10001 as the praise target.
    /// </summary>
    const string PersonalScore = """
        {"m_vmap_battle_score_toc": {"win_camp": 1, "roles": [
            {"id": 10001, "ranking": 1, "name": "$role_name", "carrer": 1, "kill": 1, "score": 30, "kill_score": {"1": 1}, "silver": 120},
            {"id": 20001, "ranking": 2, "name": "对手", "carrer": 2, "killed": 1, "score": 20, "silver": 60}]}}
        """;
    /// <summary>
    /// Team result with an empty roles list and the entries split into blues and reds, with the own
    /// entry in blues.
    /// </summary>
    const string TeamScore = """
        {"m_vmap_battle_score_toc": {"win_camp": 1, "roles": [],
            "blues": [{"id": 10001, "ranking": 1, "name": "$role_name", "carrer": 1, "kill": 1, "score": 30, "kill_score": {"1": 1, "11": 1}, "silver": 100}],
            "reds": [{"id": 20001, "ranking": 2, "name": "对手", "carrer": 2, "killed": 1, "score": 20}]}}
        """;

    /// <summary>
    /// Wraps the scenario name and the pushes into an include plus an m_fight_cast_tos override.
    /// pushes is spliced between brackets as a comma-separated list of JSON objects, so Killed fits
    /// as it is. For "battle.json" this gives {"include": ["battle.json"], "m_fight_cast_tos":
    /// {"push": [ ... ]}}.
    /// </summary>
    static string CastPushes(string scenario, string pushes)
    {
        return "{\"include\": [\"" + scenario + "\"], \"m_fight_cast_tos\": {\"push\": [" + pushes + "]}}";
    }

    [Fact]
    public void QuickMatchLoadsMap4AndShowsTheGamePanelWithTheUnits()
    {
        // Every fact starts with this guard and skips its whole body when it returns true.
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("battle.json"))
        {
            EnterBattle();

            // Only match requests and vmap-enter requests are compared, so other sign-in traffic
            // is ignored. Exactly one of each must have been sent, and in this order.
            Assert.Equal(new[] { "m_match_enter_tos", "m_vmap_enter_tos" }, server.Received().Where(n => n.StartsWith("m_match_") || n.StartsWith("m_vmap_enter")));
            Assert.Equal(4u, Singleton<GameScene>.Instance.sceneID);
            Assert.Equal(80, XPathfinder.Instance.numCols);
            string hud = EngineHost.Show("HUD");
            // Each listed name, the own role's included, must appear as a name label in the HUD
            // dump.
            foreach (string name in new[] { Singleton<Global>.Instance.role.name, "对手", "箭塔", "野狼" })
                Assert.Contains("NameText_Font  \"" + name + "\"", hud);
            Assert.NotNull(Unit(UNIT_TYPE.TRAP, 4001));
            Assert.NotNull(UnitManager.ms_kSig.GetUnit(UNIT_TYPE.UNIT_STATIC, 6001));
            string panel = EngineHost.Show("GamePanel");
            Assert.Contains("Btn_skill1", panel);
            Assert.Contains("FightLVText  \"Lv.1\"", panel);
            // The lobby's enter button must be gone once the battle is up.
            Assert.Null(EngineHost.FindPath("LoginPanel/Btn_EnterGame"));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void ASkillButtonHitsTheFoeAndKeysMoveTheRoleToAPickUp()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("battle.json"))
        {
            EnterBattle();
            Role me = Singleton<GameScene>.Instance.mainRole;

            // Buff 201 is checked before the hit and checked again after it, so the hit is what
            // must remove it.
            Assert.True(Unit(UNIT_TYPE.ROLE, 20001).HasBuff(201));
            Assert.True(Unit(UNIT_TYPE.ROLE, 20001).CheckBuffHasAnimation());
            EngineHost.Execute("click Btn_skill1/SkillButton");
            Assert.True(Got(server, "m_fight_damage_tos"));
            // Messages are found by name in the server log and cast to their generated types. The
            // first cast must be skill 1003, and the first damage request must name exactly one
            // target, 20001.
            var cast = (Game.m_fight_cast_tos)server.Server.Received.First(m => m.Name == "m_fight_cast_tos").Message;
            Assert.Equal(1003, (int)cast.skill_id);
            var damage = (Game.m_fight_damage_tos)server.Server.Received.First(m => m.Name == "m_fight_damage_tos").Message;
            Assert.Equal(20001u, damage.dsts.Single().id);
            // The blood text shows 30 and the foe's hp then reads 70.
            Assert.True(Shows("HUD/BloodRoot", "BloodText(Clone)  \"30\""));
            Assert.Equal(70, (int)Unit(UNIT_TYPE.ROLE, 20001).GetElementData<Game.p_vmap_human>().hp);
            Assert.False(Unit(UNIT_TYPE.ROLE, 20001).HasBuff(201));

            // Holding D moves the role toward larger x onto the pick-up. Reaching it sends
            // m_vmap_pickup_tos, and static unit 6001 must then disappear.
            EngineHost.Execute("key D 15");
            Assert.True(Got(server, "m_vmap_pickup_tos"));
            // The role must have moved past x = -9.5.
            Assert.True(me.position.x > -9.5f);
            Assert.Contains("m_vmap_move_tos", server.Received());
            Assert.Contains("m_vmap_sync_pos_tos", server.Received());
            Assert.True(TestGameRun.RunUntil(() => UnitManager.ms_kSig.GetUnit(UNIT_TYPE.UNIT_STATIC, 6001) == null));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void SprintAndAStatPointGoToTheServer()
    {
        if (TestGame.Fresh()) return;
        // Here the pick-up gives a stat point.
        using (var server = new TestServer("""
            {"include": ["battle.json"], "m_vmap_pickup_tos": {"reply": {"errno": 0, "id": "$role_id"}, "push": [{"m_vmap_set_role_toc": {"actor":
                {"id": 10001, "name": "$role_name", "carrer": 1, "lv": 2, "score_lv": 1, "hp": 100, "max_hp": 100, "move": 5, "camp": 1, "intensifys": 1, "pos": {"tx": -8, "tz": -10, "dir": 90}}}}]}}
            """))
        {
            EnterBattle();

            // This test expects a short D press, three frames, then a longer D press to produce an
            // m_vmap_speedup_tos with flag set. The role's speedup field must then reach 2.
            EngineHost.Execute("key D 1");
            EngineHost.Frames(3);
            EngineHost.Execute("key D 12");
            Assert.True(Got(server, "m_vmap_speedup_tos"));
            Assert.True(((Game.m_vmap_speedup_tos)server.Server.Received.First(m => m.Name == "m_vmap_speedup_tos").Message).flag);
            Assert.True(TestGameRun.RunUntil(() => Singleton<GameScene>.Instance.mainRole.GetElementData<Game.p_vmap_role>().speedup == 2));

            Assert.True(Got(server, "m_vmap_pickup_tos"));
            // The stat point from the pick-up push (intensifys 1) makes the add button appear.
            // Clicking it sends m_vmap_intensify_tos, and the text then reads lv.1.
            Assert.True(Shows("IntensifyItem", "Btn_Add_Ack  [Button]"));
            EngineHost.Execute("click IntensifyItem/Btn_Add_Ack");
            Assert.True(Got(server, "m_vmap_intensify_tos"));
            Assert.True(Shows("IntensifyItem", "TextIntensifyAck  \"lv.1\""));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheSprintsDashMovesTheRoleAndAtScoreLevel3And15ItKeepsMoving()
    {
        if (TestGame.Fresh()) return;
        // Where the dash lands, the role grows to score level 3, then 15; the speed-up's end, which sets score level 1 again, pushes nothing.
        using (var server = new TestServer("""
            {"include": ["battle.json"], "m_vmap_speedup_tos": {"pushes": [[
                {"m_vmap_set_role_toc": {"actor": {"id": 10001, "name": "$role_name", "carrer": 1, "lv": 1, "score_lv": 1, "hp": 100, "max_hp": 100, "move": 8, "camp": 1, "pos": {"tx": -10, "tz": -10, "dir": 0}, "speedup": 2}}}], []]},
             "m_fight_teleport_tos": {"push": [
                {"m_vmap_set_role_toc": {"actor": {"id": 10001, "name": "$role_name", "carrer": 1, "lv": 1, "score_lv": 3, "hp": 100, "max_hp": 100, "move": 5, "camp": 1, "pos": {"tx": -2, "tz": -10, "dir": 0}}}},
                {"m_vmap_set_role_toc": {"actor": {"id": 10001, "name": "$role_name", "carrer": 1, "lv": 1, "score_lv": 15, "hp": 100, "max_hp": 100, "move": 5, "camp": 1, "pos": {"tx": -2, "tz": -10, "dir": 0}}}},
                {"m_fight_teleport_toc": {"type": 1, "skill_id": 1001, "src": {"type": 2, "id": 20009}, "dsts": [{"type": 2, "id": 20008, "pos": {"tx": 0, "tz": 0, "dir": 0}}, {"type": 2, "id": 20001, "pos": {"tx": -6, "tz": -8, "dir": 90}}]}}]}}
            """))
        {
            EnterBattle();
            Role me = Singleton<GameScene>.Instance.mainRole;
            EngineHost.Execute("key D 1");
            EngineHost.Frames(3);
            // The same double D press starts the sprint. This scenario's first speedup reply sets
            // speedup 2, and Btn_skill3 must then be on the panel.
            EngineHost.Execute("key D 12");
            Assert.True(Shows("GamePanel", "Btn_skill3"));
            EngineHost.Frames(15);
            // The start position is read only after the 15 extra frames, so the dash distance is
            // measured from where the role stands when the skill is clicked.
            Vector3 from = me.position;

            EngineHost.Execute("click Btn_skill3/SkillButton");
            // The m_fight_teleport_tos the client sent holds the dash's landing point as its first
            // destination.
            var teleport = Sent<Game.m_fight_teleport_tos>(server);
            Assert.Equal(1001, (int)teleport.skill_id);
            Vector3 landed = new Vector3(teleport.dsts[0].pos.tx, 0, teleport.dsts[0].pos.tz);
            // The dash must cover more than 3.5 units, and the role must end within 0.5 of the
            // landing point.
            Assert.True(SkillUtils.Dist(from, landed) > 3.5f && SkillUtils.Dist(me.position, landed) < 0.5f);

            // The teleport is answered with two set_role pushes, score_lv 3 and then 15, so the
            // wait passes on the last one.
            Assert.True(TestGameRun.RunUntil(() => me.GetElementData<Game.p_vmap_role>().score_lv == 15));
            // Another's teleport that names a unit not here still moves the ones that are.
            Assert.True(TestGameRun.RunUntil(() => Mathf.Abs(Unit(UNIT_TYPE.ROLE, 20001).position.x + 6) < 0.1f));
            // Movement must still work after the level changes: z has to pass the landing z by
            // more than 1.
            EngineHost.Execute("key W 10");
            Assert.True(TestGameRun.RunUntil(() => me.position.z > landed.z + 1));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheKillShowsInTheFeedTheRankingAndTheLevel()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("battle.json"))
        {
            EnterBattle();
            // Starting standings: the own rank point reads 10, and the opponent holds the first
            // row of the list.
            Assert.Contains("RankPoint  \"10\"", EngineHost.Show("RankView/MyRankItem"));
            Assert.Contains("RankName  \"对手\"", EngineHost.Show("RankView/Container/RankItem1"));
            Assert.Equal(1, RankController.GetRank(10001));

            EngineHost.Execute("click Btn_skill1/SkillButton");
            Assert.True(Got(server, "m_fight_damage_tos"));
            // The second skill is clicked only once currentSkill is null again, after the first
            // skill has finished.
            Assert.True(TestGameRun.RunUntil(() => Singleton<GameScene>.Instance.mainRole.currentSkill == null));
            EngineHost.Execute("click Btn_skill2/SkillButton");
            // The second skill kills the opponent. The feed names the opponent as dead and the own
            // role as killer, the points go to 30, the own name takes the first row, and the level
            // shows Lv.2.
            Assert.True(Shows("UIFeedBackItem", "DeadNameText  \"对手\""));

            string name = Singleton<Global>.Instance.role.name;
            Assert.Contains("KillNameText  \"" + name + "\"", EngineHost.Show("UIFeedBackItem"));
            Assert.True(Shows("RankView/MyRankItem", "RankPoint  \"30\""));
            Assert.Contains("RankName  \"" + name + "\"", EngineHost.Show("RankView/Container/RankItem1"));
            Assert.Contains("FightLVText  \"Lv.2\"", EngineHost.Show("GamePanel"));
            // The killed foe may either be removed or be kept in a deactivated state; both pass.
            Assert.True(Unit(UNIT_TYPE.ROLE, 20001) == null || Unit(UNIT_TYPE.ROLE, 20001).IsDeActiveState());
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void DeathShowsTheDeadPanelAgainRevivesAndHomeLeavesForTheLobby()
    {
        if (TestGame.Fresh()) return;
        // Every cast here pushes Killed, so the first skill click has the wolf kill the own role.
        using (var server = new TestServer(CastPushes("battle.json", Killed)))
        {
            EnterBattle();
            EngineHost.Execute("click Btn_skill2/SkillButton");
            Assert.True(Shows("UIDeadPanel", "野狼"));
            Assert.Equal(UNIT_STATE.DEAD, Singleton<GameScene>.Instance.mainRole.state);

            // OK revives: it sends a second m_vmap_enter_tos and closes the dead panel, and a new
            // main role must come back with hp 100.
            EngineHost.Execute("click UIDeadPanel/OKButton");
            Assert.True(Got(server, "m_vmap_enter_tos", 2));
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("UIDeadPanel/OKButton") == null && Singleton<GameScene>.Instance.mainRole != null));
            Assert.Equal(100, (int)Singleton<GameScene>.Instance.mainRole.GetElementData<Game.p_vmap_role>().hp);

            // A second cast dies again. This time BackHome is clicked, which sends
            // m_vmap_leave_tos, returns to the lobby and leaves the scene inactive.
            EngineHost.Execute("click Btn_skill2/SkillButton");
            Assert.True(Shows("UIDeadPanel", "BackHome  [Button]"));
            EngineHost.Execute("click UIDeadPanel/BackHome");
            Assert.True(Got(server, "m_vmap_leave_tos"));
            Assert.True(Shows("LoginPanel", "Btn_EnterGame  [Button]"));
            Assert.False(Singleton<GameScene>.Instance.active);
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheGamePanelsQuitAsksAndLeavesForTheLobby()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("battle.json"))
        {
            EnterBattle();
            // Quit only asks at first: the alert shows and no leave request goes out until OK is
            // clicked.
            EngineHost.Execute("click GamePanel/Btn_Quit");
            Assert.True(Shows("AlertPanel", "中途退出游戏不会有奖励哦"));
            Assert.DoesNotContain("m_vmap_leave_tos", server.Received());

            EngineHost.Execute("click AlertPanel/OKButton");
            Assert.True(Got(server, "m_vmap_leave_tos"));
            Assert.True(Shows("LoginPanel", "Btn_EnterGame  [Button]"));
            Assert.Null(EngineHost.FindPath("GamePanel/Btn_skill1"));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void ResultsShowTheAchievementThenThePersonalSettleWhereTheMvpIsLikedAndPlayAgainMatches()
    {
        if (TestGame.Fresh()) return;
        // The first cast pushes PersonalScore, which ends the match and removes the skill buttons.
        using (var server = new TestServer(CastPushes("battle.json", PersonalScore)))
        {
            EnterBattle();
            EngineHost.Execute("click Btn_skill2/SkillButton");
            Assert.True(Shows("UIFightAchievementPanel", "ui_share_1"));
            Assert.Null(EngineHost.FindPath("GamePanel/Btn_skill1"));

            // Closing the achievement panel is what opens the personal settle panel.
            EngineHost.Execute("click UIFightAchievementPanel/CloseButton");
            Assert.True(Shows("UIPersonalSettlePanel", "NameText  \"对手\""));
            string name = Singleton<Global>.Instance.role.name;
            Assert.Contains("TopNameText  \"" + name + "\"", EngineHost.Show("UIPersonalSettlePanel"));

            // The like raises the count to 1 and sends m_chat_praise_tos aimed at 10001. The last
            // such request is read.
            EngineHost.Execute("click UIPersonalSettlePanel/LikeBtn");
            Assert.True(Shows("UIPersonalSettlePanel", "LikeNumText  \"1\""));
            var praise = (Game.m_chat_praise_tos)server.Server.Received.Last(m => m.Name == "m_chat_praise_tos").Message;
            Assert.Equal(10001u, praise.target_id);
            EngineHost.Execute("click UIPersonalSettlePanel/ScrollView/Viewport/Content/Item1/FocusButton");
            Assert.True(Got(server, "m_social_set_tos"));

            // EnterlButton matches again: a second vmap enter and exactly two m_match_enter_tos in
            // total.
            EngineHost.Execute("click UIPersonalSettlePanel/EnterlButton");
            Assert.True(Got(server, "m_vmap_enter_tos", 2));
            Assert.Equal(2, server.Received().Count(n => n == "m_match_enter_tos"));
            Assert.True(Shows("GamePanel", "Btn_skill1"));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheTeamMatchWaitingScreenCancelsBackToTheLobby()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("battle_team.json"))
        {
            // With this scenario the match waiting screen shows right after sign-in, with no
            // click.
            TestSignIn.ToLobby();
            Assert.True(Shows("MatchMapLoading", "QuitBtn  [Button]"));

            EngineHost.Execute("click MatchMapLoading/QuitBtn");
            Assert.True(Got(server, "m_match_leave_tos"));
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("MatchMapLoading/QuitBtn") == null));
            // Cancelling must reset match_map_id to 0 and show the lobby's enter button again.
            Assert.Equal(0u, Singleton<Global>.Instance.role.match_map_id);
            Assert.Contains("Btn_EnterGame  [Button]", EngineHost.Show("LoginPanel"));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void InTheTeamFightTheScoreCountsAndTheDeadSwitchCharacter()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("battle_team.json"))
        {
            TestSignIn.ToLobby();
            EngineHost.Execute("click LoginPanel/Btn_EnterGame");
            // The team fight is on map 6, and its HUD shows a 刺客 name label.
            Assert.True(Shows("HUD", "NameText_Font  \"刺客\""));
            Assert.Equal(6u, Singleton<GameScene>.Instance.sceneID);
            Assert.True(Shows("GamePanel", "BlueScoreText  \"0\""));

            // The first hit scores for blue (0 to 1). The second cast, once the first skill has
            // ended, kills the own role and opens both the dead panel and the character choice.
            EngineHost.Execute("click Btn_skill1/SkillButton");
            Assert.True(Shows("GamePanel", "BlueScoreText  \"1\""));
            Assert.True(TestGameRun.RunUntil(() => Singleton<GameScene>.Instance.mainRole.currentSkill == null));
            EngineHost.Execute("click Btn_skill1/SkillButton");
            Assert.True(Shows("UIDeadPanel", "刺客"));
            Assert.True(Shows("UIDeadChooseCharacterPanel", "Item1"));

            // Picking Item1 sends m_vmap_switch_carrer_tos with carrer 2. After the revive, the
            // new main role must have carrer 2, the choice list must be closed, and red must show
            // 1.
            EngineHost.Execute("click CharacterList/Viewport/Content/Item1");
            Assert.True(Got(server, "m_vmap_switch_carrer_tos"));
            Assert.Equal(2, ((Game.m_vmap_switch_carrer_tos)server.Server.Received.Last(m => m.Name == "m_vmap_switch_carrer_tos").Message).carrer);
            EngineHost.Execute("click UIDeadPanel/OKButton");
            Assert.True(Got(server, "m_vmap_enter_tos", 2));
            Assert.True(TestGameRun.RunUntil(() => Singleton<GameScene>.Instance.mainRole != null && Singleton<GameScene>.Instance.mainRole.GetElementData<Game.p_vmap_role>().carrer == 2));
            Assert.Null(EngineHost.FindPath("UIDeadChooseCharacterPanel/CharacterList"));
            Assert.True(Shows("GamePanel", "RedScoreText  \"1\""));
            Assert.Empty(EngineHost.Errors);
        }
    }

    // Rules the jobs rest on.

    [Fact]
    public void PathsOnTheShippedGridGoRoundTheWallAndItsOffsetsMatchTheSceneData()
    {
        if (TestGame.Fresh()) return;
        // The engine is started without a server, and the grid and scene data are read straight
        // from the repository's StreamingAssets configs.
        TestGame.StartEngine();
        string configs = System.IO.Path.Combine(TestGame.Repo, "src", "Assets", "StreamingAssets", "configs");
        var data = new XAstarData();
        // The grid's offsets must equal the map offsets decoded from the scene XML of the same
        // map.
        data.read(new ByteArray(System.IO.File.ReadAllBytes(System.IO.Path.Combine(configs, "astar_4.bytes"))));
        var scene = Singleton<SceneDataManager>.Instance.Decode(System.IO.File.ReadAllText(System.IO.Path.Combine(configs, "s_4.xml")));
        Assert.Equal(scene.MAP_OFFSET_X, data.offsetx);
        Assert.Equal(scene.MAP_OFFSET_Z, data.offsetz);

        // A pathfinder on a new GameObject imports the grid, and the walkability checks are made
        // after this import.
        var finder = new GameObject("map").AddComponent<XPathfinder>();
        finder.ImportAstarData(data);
        // A blocked point at x 4.5 sits next to an open one at 3.5 on the z = 0 line; x -19.9 is
        // also blocked.
        Assert.False(XPathUtil.IsWalkable(new Vector3(4.5f, 0, 0)));
        Assert.True(XPathUtil.IsWalkable(new Vector3(3.5f, 0, 0)));
        Assert.False(XPathUtil.IsWalkable(new Vector3(-19.9f, 0, 0)));

        List<Vector3> path = null;
        // The result comes through a callback, and the list is copied there for the asserts that
        // follow.
        finder.FindPath(new Vector3(2, 0, 0), new Vector3(7, 0, 0), p => path = new List<Vector3>(p));
        Assert.NotEmpty(path);
        Assert.True(SkillUtils.Dist(path.Last(), new Vector3(7, 0, 0)) < 0.5f);
        // The straight line from x 2 to x 7 crosses the blocked x 4.5, so the path must detour to
        // at least |z| = 5 and still end within 0.5 of the goal.
        Assert.Contains(path, p => p.z >= 5 || p.z <= -5);
        // Each leg is sampled at t steps of 0.05, and every sample must be walkable, so no leg
        // cuts through the wall.
        for (int i = 1; i < path.Count; i++)
            for (float t = 0; t <= 1; t += 0.05f)
                Assert.True(XPathUtil.IsWalkable(Vector3.Lerp(path[i - 1], path[i], t)));
    }

    [Fact]
    public void DamageSetsAUnitsHpAndADeadUnitIsNoLongerATarget()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("battle.json"))
        {
            EnterBattle();
            Role me = Singleton<GameScene>.Instance.mainRole;
            CombatUnit foe = Unit(UNIT_TYPE.ROLE, 20001);
            // A func, so the foe search runs again on each call: a CIRCLE range, foes only,
            // centred on the own role.
            System.Func<List<BaseUnit>> targets = () => UnitManager.ms_kSig.FindUnits(me, me.position, me.forward, SkillRangeType.CIRCLE, SkillTargetType.Target_Foe, 5, 0, 0, 360);
            Assert.Contains(foe, targets());

            // Here the fourth argument matches the hp read back: 30 damage leaves 70, then 70
            // damage leaves 0. At 0 the foe is deactivated and drops out of the search.
            foe.Hurt(me.id, 30, 0, 70, 0);
            Assert.Equal(70, (int)foe.GetElementData<Game.p_vmap_human>().hp);
            Assert.True(Shows("HUD/BloodRoot", "BloodText(Clone)  \"30\""));
            foe.Hurt(me.id, 70, 0, 0, 0);
            Assert.Equal(0, (int)foe.GetElementData<Game.p_vmap_human>().hp);
            Assert.True(foe.IsDeActiveState());
            Assert.DoesNotContain(foe, targets());
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheTeamResultsGoWinLoseStageChangeAchievementThenTeamSettleWhereTheMvpIsLiked()
    {
        if (TestGame.Fresh()) return;
        // The cast pushes TeamScore, which starts the chain of four result panels.
        using (var server = new TestServer(CastPushes("battle_team.json", TeamScore)))
        {
            TestSignIn.ToLobby();
            EngineHost.Execute("click LoginPanel/Btn_EnterGame");
            Assert.True(Shows("HUD", "NameText_Font  \"刺客\""));
            EngineHost.Execute("click Btn_skill2/SkillButton");

            // Each panel opens when the one before is closed, and only then.
            string[] order = { "UIFightWinLosePanel", "UIStageChangePanel", "UIFightAchievementPanel", "UITeamSettlePanel" };
            foreach (string panel in order)
            {
                // Waits for the panel to open, then requires it to be the only one of the four
                // that is open.
                Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("DynmicPanel/" + panel) != null));
                Assert.Equal(new[] { panel }, order.Where(p => EngineHost.FindPath("DynmicPanel/" + p) != null));
                if (panel == "UIStageChangePanel")
                    Assert.Contains("InfoText  \"胜利，升星\"", EngineHost.Show(panel));
                // The settle panel is last and stays open. Each earlier panel's close click is
                // repeated inside the wait until the panel is gone.
                if (panel != "UITeamSettlePanel")
                    Assert.True(TestGameRun.RunUntil(() => { EngineHost.Execute("click " + panel + "/CloseButton"); return EngineHost.FindPath("DynmicPanel/" + panel) == null; }));
            }
            Assert.Contains("TopNameText  \"" + Singleton<Global>.Instance.role.name + "\"", EngineHost.Show("UITeamSettlePanel"));
            EngineHost.Execute("click UITeamSettlePanel/LikeBtn");
            Assert.True(Shows("UITeamSettlePanel", "LikeNumText  \"1\""));

            // A result where no one scored has no MVP: the panel still shows the own silver.
            var noMvp = new Game.m_vmap_battle_score_toc { win_camp = 2 };
            // The only entry is the own role, with 40 silver and no score.
            noMvp.blues.Add(new Game.p_vmap_battle_role { id = Singleton<Global>.Instance.role.id, silver = 40 });
            // Show is called directly on the open panel to replace its data.
            Object.FindObjectOfType<UITeamSettlePanel>().Show(noMvp);
            // Liking with no MVP must log no error, and the own silver of 40 must still show.
            EngineHost.Execute("click UITeamSettlePanel/LikeBtn");
            Assert.Contains("GlodText  \"40\"", EngineHost.Show("UITeamSettlePanel"));
            Assert.Empty(EngineHost.Errors);
        }
    }
}

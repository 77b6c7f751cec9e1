using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Quick match, fight, battle HUD, death and results on map 4 (battle.json).</summary>
public class BattleTests
{
    static bool Shows(string path, string text)
    {
        return TestGameRun.RunUntil(() => EngineHost.Show(path).Contains(text));
    }

    static bool Got(TestServer server, string name, int count = 1)
    {
        return TestGameRun.RunUntil(() => server.Received().Count(n => n == name) >= count);
    }

    /// <summary>Signs in, clicks the lobby's quick match and waits for the other units on the map.</summary>
    static void EnterBattle()
    {
        TestSignIn.ToLobby();
        EngineHost.Execute("click LoginPanel/Btn_EnterGame");
        Assert.True(Shows("HUD", "NameText_Font  \"野狼\""));
    }

    static CombatUnit Unit(uint type, uint id)
    {
        return UnitManager.ms_kSig.GetUnit(type, id) as CombatUnit;
    }

    [Fact]
    public void QuickMatchLoadsMap4AndShowsTheGamePanelWithTheUnits()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("battle.json"))
        {
            EnterBattle();

            Assert.Equal(new[] { "m_match_enter_tos", "m_vmap_enter_tos" }, server.Received().Where(n => n.StartsWith("m_match_") || n.StartsWith("m_vmap_enter")));
            Assert.Equal(4u, Singleton<GameScene>.Instance.sceneID);
            Assert.Equal(80, XPathfinder.Instance.numCols);
            string hud = EngineHost.Show("HUD");
            foreach (string name in new[] { Singleton<Global>.Instance.role.name, "对手", "箭塔", "野狼" })
                Assert.Contains("NameText_Font  \"" + name + "\"", hud);
            Assert.NotNull(Unit(UNIT_TYPE.TRAP, 4001));
            Assert.NotNull(UnitManager.ms_kSig.GetUnit(UNIT_TYPE.UNIT_STATIC, 6001));
            string panel = EngineHost.Show("GamePanel");
            Assert.Contains("Btn_skill1", panel);
            Assert.Contains("FightLVText  \"Lv.1\"", panel);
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

            Assert.True(Unit(UNIT_TYPE.ROLE, 20001).HasBuff(201));
            EngineHost.Execute("click Btn_skill1/SkillButton");
            Assert.True(Got(server, "m_fight_damage_tos"));
            var cast = (Game.m_fight_cast_tos)server.Server.Received.First(m => m.Name == "m_fight_cast_tos").Message;
            Assert.Equal(1003, (int)cast.skill_id);
            var damage = (Game.m_fight_damage_tos)server.Server.Received.First(m => m.Name == "m_fight_damage_tos").Message;
            Assert.Equal(20001u, damage.dsts.Single().id);
            Assert.True(Shows("HUD/BloodRoot", "BloodText(Clone)  \"30\""));
            Assert.Equal(70, (int)Unit(UNIT_TYPE.ROLE, 20001).GetElementData<Game.p_vmap_human>().hp);
            Assert.False(Unit(UNIT_TYPE.ROLE, 20001).HasBuff(201));

            EngineHost.Execute("key D 15");
            Assert.True(Got(server, "m_vmap_pickup_tos"));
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
        using (var server = new TestServer("{\"include\": [\"battle.json\"], \"m_vmap_pickup_tos\": {\"reply\": {\"errno\": 0, \"id\": \"$role_id\"}, \"push\": [{\"m_vmap_set_role_toc\": {\"actor\": {\"id\": 10001, \"name\": \"$role_name\", \"carrer\": 1, \"lv\": 2, \"score_lv\": 1, \"hp\": 100, \"max_hp\": 100, \"move\": 5, \"camp\": 1, \"intensifys\": 1, \"pos\": {\"tx\": -8, \"tz\": -10, \"dir\": 90}}}}]}}"))
        {
            EnterBattle();

            EngineHost.Execute("key D 1");
            EngineHost.Frames(3);
            EngineHost.Execute("key D 12");
            Assert.True(Got(server, "m_vmap_speedup_tos"));
            Assert.True(((Game.m_vmap_speedup_tos)server.Server.Received.First(m => m.Name == "m_vmap_speedup_tos").Message).flag);
            Assert.True(TestGameRun.RunUntil(() => Singleton<GameScene>.Instance.mainRole.GetElementData<Game.p_vmap_role>().speedup == 2));

            Assert.True(Got(server, "m_vmap_pickup_tos"));
            Assert.True(Shows("IntensifyItem", "Btn_Add_Ack  [Button]"));
            EngineHost.Execute("click IntensifyItem/Btn_Add_Ack");
            Assert.True(Got(server, "m_vmap_intensify_tos"));
            Assert.True(Shows("IntensifyItem", "TextIntensifyAck  \"lv.1\""));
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
            Assert.True(Shows("RankView/MyRankItem", "RankPoint  \"10\""));
            Assert.NotNull(EngineHost.FindPath("MiniMap/depth3/TargetPoint(Clone)"));

            EngineHost.Execute("click Btn_skill1/SkillButton");
            Assert.True(Got(server, "m_fight_damage_tos"));
            Assert.True(TestGameRun.RunUntil(() => Singleton<GameScene>.Instance.mainRole.currentSkill == null));
            EngineHost.Execute("click Btn_skill2/SkillButton");
            Assert.True(Shows("UIFeedBackItem", "DeadNameText  \"对手\""));

            string name = Singleton<Global>.Instance.role.name;
            Assert.Contains("KillNameText  \"" + name + "\"", EngineHost.Show("UIFeedBackItem"));
            Assert.True(Shows("RankView/MyRankItem", "RankPoint  \"30\""));
            Assert.Contains("FightLVText  \"Lv.2\"", EngineHost.Show("GamePanel"));
            Assert.Equal(UNIT_STATE.DEAD, Unit(UNIT_TYPE.ROLE, 20001).state);
            Assert.Empty(EngineHost.Errors);
        }
    }
}

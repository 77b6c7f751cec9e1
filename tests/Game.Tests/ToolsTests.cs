/*
 * Tests the skill editor, its window's commands and the data it saves, along with the smaller
 * editor and test tools, each started the way its host starts it. Every test first calls
 * TestGame.Fresh so that it runs on fresh copies of the game's assemblies. It then starts the
 * engine, builds only the objects the tool needs, and drives the tool through EngineHost's
 * commands and frames. Each test ends by checking EngineHost.Errors. StartSkillEditor works on a
 * copied data folder because the editor writes its skill and buff files there. PathGrid builds a
 * small grid that the heat-map and area tests place their results on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The editor's and the test tools, each from what starts it, on input made for it.</summary>
public class ToolsTests
{
    /// <summary>
    /// Opens the skill editor's scene as examples/Host --skill-editor does (the engine playing Unity's editor) on a
    /// copy of the data folder, which the editor writes into, and waits for its test role; returns the copy.
    /// </summary>
    static string StartSkillEditor()
    {
        // Each run gets a new folder under the temp path, so a copy never meets files left by
        // another test; File.Copy below would throw on a file that already exists.
        string run = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        string data = Path.Combine(run, "Assets");
        string source = Path.Combine(TestGame.Repo, "src", "Assets");
        // Copies every file of src/Assets into run/Assets, keeping the relative layout, so the
        // editor's saves change only the copy and never the repository's data.
        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(data, Path.GetRelativePath(source, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        // The extra true starts the engine playing Unity's editor, as examples/Host --skill-editor
        // does; data is the copy and run is the folder above it.
        EngineHost.Init(data, run, true);
        SkillEditorScene.Make();
        // The parameter panel fills in when the role has loaded.
        Assert.True(TestGameRun.RunUntil(() => EngineHost.Show("GamePanel/ToolPanel").Contains("CarrerInput  [InputField \"10\"]")));
        // Returns the copy so that tests can read the XML files the editor saves into it.
        return data;
    }

    /// <summary>
    /// True only when the object at the path exists and is active along with all its parents, so a
    /// progress bar that still exists but is hidden counts as not shown.
    /// </summary>
    static bool Shown(string path)
    {
        GameObject go = EngineHost.FindPath(path);
        return go != null && go.activeInHierarchy;
    }

    [Fact]
    public void TheSkillEditorBootsWithoutAServerAndCastsTheChosenSkills()
    {
        if (TestGame.Fresh()) return;
        StartSkillEditor();
        // The test role is of career 10, the same value the tool panel's CarrerInput shows once
        // the role has loaded.
        Assert.Equal(10, Singleton<GameScene>.Instance.mainRole.GetElementData<Game.p_vmap_role>().carrer);
        Assert.False(Shown("SkillProgressBar"));
        var cast = new List<int>();
        // Each cast skill id is appended in order, which lets the final assert check which skill
        // each input cast.
        GameDispatcher.AddEventListener<int>(GameEvent.BEGIN_USE_SKILL, cast.Add);

        // The editor's window (the host's lines) chooses the skills that the two skill buttons (or J and K) cast.
        SkillEditorWindow.Execute("current 10001");
        SkillEditorWindow.Execute("second 10002");
        // The click first shows the charge bar with its text; the expected order at the end shows
        // that this click cast the second skill, 10002.
        EngineHost.Execute("click Btn_SKILL1");
        Assert.True(Shown("SkillProgressBar"));
        Assert.Contains("SkillPrgoressText  \"蓄力中\"", EngineHost.Show());
        // Waits for the charge to end, at which point cast holds one id, which is why the next
        // wait is for a count of 2.
        Assert.True(TestGameRun.RunUntil(() => !Shown("SkillProgressBar")));

        // Each press of J is followed by a wait for one more cast, so the two presses give two
        // separate casts of the current skill, 10001.
        EngineHost.Key("J");
        Assert.True(TestGameRun.RunUntil(() => cast.Count == 2));
        EngineHost.Key("J");
        Assert.True(TestGameRun.RunUntil(() => cast.Count == 3));
        Assert.Equal(new[] { 10002, 10001, 10001 }, cast);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheParameterPanelSetsTheTestRoleAndTheShowPanelPlaysTheChosenBuff()
    {
        if (TestGame.Fresh()) return;
        StartSkillEditor();
        Role role = Singleton<GameScene>.Instance.mainRole;

        // Typing only fills the two inputs; clicking UpdateAllBtn applies both to the test role.
        EngineHost.Execute("type ModelScaleInput 1.5");
        EngineHost.Execute("type TurnSpeedInput 500");
        EngineHost.Execute("click UpdateAllBtn");
        Assert.Equal(1.5f, role.scale);
        Assert.Equal(500f, role.turningSpeed);
        // The test expects the evolution button to raise the role to level 15, the HUD to show
        // that level after some frames, and "6" to be kept under SkillEditor_evolutionTime.
        EngineHost.Execute("click EvolutionBtn");
        Assert.Equal(15, role.GetElementData<Game.p_vmap_role>().lv);
        Assert.True(TestGameRun.RunUntil(() => EngineHost.Show("HUD").Contains("LvText  \"15\"")));
        Assert.Equal("6", PlayerPrefs.GetString("SkillEditor_evolutionTime"));

        // The show panel opens with body resource 60001 in its input, and the window's buff
        // command picks buff 10001 for PlayShowBtn to play.
        EngineHost.Execute("click OpenShowButton");
        Assert.Contains("BodyResourceIDInput  [InputField \"60001\"]", EngineHost.Show("CTShowPanel"));
        SkillEditorWindow.Execute("buff 10001");
        EngineHost.Execute("click PlayShowBtn");
        // One frame lets the viewer unit appear; Single fails if there is no active UIUnitViewer
        // or more than one.
        EngineHost.Frame();
        UIUnitViewer viewer = UnitManager.ms_kSig.GetAllActiveUnits().Values.OfType<UIUnitViewer>().Single();
        Assert.True(viewer.HasBuff(10001));
        EngineHost.Execute("click QuitBtn");
        Assert.False(Shown("CTShowPanel"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheSkillEditorWritesItsSkillAndBuffDataAndReadsThemBack()
    {
        if (TestGame.Fresh()) return;
        string data = StartSkillEditor();

        // What the editor's window does: a new skill and a new buff with their actions, then saving.
        var skills = Singleton<SkillDataMgrForEditor>.Instance;
        // AddSkill makes 10003 the current skill, which the next lines fill in before
        // ExportSkillData writes Skill.xml into the copied data folder.
        skills.AddSkill(10003);
        skills.currentSkill.name = "冲锋";
        skills.currentSkill.skillActions = new SkillAction[]
        {
            new SkillAttackAnimationAction { actionType = SkillActionType.ATTACK_ANIMATION, exeuteTiming = SkillActionBeginTiming.ON_SKILL_BEGIN, skillAnimations = new[] { new SkillAnimation { animName = 21, time = 0.6f } } },
            new SkillProgressBarAction { actionType = SkillActionType.SKILL_PROGRESS_BAR, exeuteTiming = SkillActionBeginTiming.ON_SKILL_BEGIN, delay = 0.2f, time = 1.5f, loadingName = "冲锋中" },
        };
        skills.ExportSkillData();
        var buffs = Singleton<BuffDataMgrForEditor>.Instance;
        // The buff manager's save method is also named ExportSkillData, and it writes Buff.xml.
        buffs.AddBuff(10003);
        buffs.currentBuff.name = "减速";
        buffs.currentBuff.time = 4;
        buffs.currentBuff.buffActions = new BuffAction[] { new BuffStateChangeAction { actionType = BuffActionType.STATE_CHANGE, canMove = true, isRotation = true } };
        buffs.ExportSkillData();
        Assert.Contains("<name>冲锋</name>", File.ReadAllText(Path.Combine(data, "_Assetbundles", "Configs", "Skill.xml")));
        Assert.Contains("<name>减速</name>", File.ReadAllText(Path.Combine(data, "_Assetbundles", "Configs", "Buff.xml")));

        // Read back as the editor reads them when it starts.
        skills.InitSkillConfigs();
        buffs.InitBuffConfigs();
        // Names are read back as id_name in id order, so the new 10003 follows the two skills that
        // were already in the data folder.
        Assert.Equal(new[] { "10001_普通攻击", "10002_蓄力一击", "10003_冲锋" }, skills.GetSkillsName());
        Skill skill = skills.GetSkill(10003);
        Assert.Equal(21, ((SkillAttackAnimationAction)skill.skillActions[0]).skillAnimations[0].animName);
        var bar = (SkillProgressBarAction)skill.skillActions[1];
        // The three bar values are compared together, so a single failure shows all of them.
        Assert.Equal(new object[] { 0.2f, 1.5f, "冲锋中" }, new object[] { bar.delay, bar.time, bar.loadingName });
        Assert.Equal(new[] { "10001_眩晕", "10002_加速", "10003_减速" }, buffs.GetBuffsName());
        Buff buff = buffs.GetBuff(10003);
        var state = (BuffStateChangeAction)buff.buffActions.Single();
        // isCanUseSkill was never set, so the expected false is its default after being saved and
        // read back.
        Assert.Equal(new object[] { 4f, true, true, false }, new object[] { buff.time, state.canMove, state.isRotation, state.isCanUseSkill });
        // The editor's own note that the new skill has no row in the skill table yet.
        Assert.All(EngineHost.Errors, e => Assert.Equal("Error: 不存在技能配置：10003", e));
    }

    [Fact]
    public void TheEditorsWindowChangesASkillAndABuffAndSavesThemIntoTheEditorsData()
    {
        if (TestGame.Fresh()) return;
        // configs is the copied folder's config directory, where the window's save command writes.
        string configs = Path.Combine(StartSkillEditor(), "_Assetbundles", "Configs");

        // A skill without actions is not saved, so the one added is removed again before saving.
        foreach (string line in new[] { "add skill 10009", "remove", "current 10002", "changeid 10005", "sort", "buff 10002", "changeid buff 10007", "save" })
            Assert.Equal("", SkillEditorWindow.Execute(line));
        // After the commands, the list shows skill 10002 renamed 10005 as the current skill with
        // no second skill, and buff 10002 renamed 10007; skill 10009 is gone.
        Assert.Equal("skills: 10001_普通攻击 10005_蓄力一击\nbuffs: 10001_眩晕 10007_加速\ncurrent 10005, second 0, speed 0, buff 10007\n", SkillEditorWindow.Execute("list"));
        // The saved XML is read back with the game's own reader rather than through the editor's
        // data, so the file itself is what gets checked.
        var skills = XMLReader.ReadTexts<int, Skill>(File.ReadAllText(Path.Combine(configs, "Skill.xml")), "Skill.xml");
        Assert.Equal(new[] { 10001, 10005 }, skills.Keys.OrderBy(id => id));
        // The saved skill 10005 has the same action types, in the same order, as the editor's copy
        // of it.
        Assert.Equal(ActionTypes(Singleton<SkillDataMgrForEditor>.Instance.GetSkill(10005)), ActionTypes(skills[10005]));
        var buffs = XMLReader.ReadTexts<int, Buff>(File.ReadAllText(Path.Combine(configs, "Buff.xml")), "Buff.xml");
        Assert.Equal(new[] { 10001, 10007 }, buffs.Keys.OrderBy(id => id));
        Assert.Equal("加速", buffs[10007].name);
        // The only error allowed is the editor's note about 10009, raised while that skill
        // existed; if there are no errors, Assert.All also passes.
        Assert.All(EngineHost.Errors, e => Assert.Equal("Error: 不存在技能配置：10009", e));
    }

    /// <summary>
    /// Lets two skills be compared by the kinds of their actions only.
    /// </summary>
    static IEnumerable<SkillActionType> ActionTypes(Skill skill) { return skill.skillActions.Select(a => a.actionType); }

    /// <summary>A path grid of 0.5 m tiles from the origin, each 1 m high, with the blocked tiles (by index) not walkable.</summary>
    static XPathfinder PathGrid(int columns, int rows, params int[] blocked)
    {
        // width and height are ushort, so columns and rows must each stay below 65536.
        var data = new XAstarData { id = 4, width = (ushort)columns, height = (ushort)rows };
        for (int i = 0; i < columns * rows; i++)
        {
            // Tiles are added in index order, one byte each, 0 for blocked and 1 for walkable; in
            // a 4-column grid, index 5 is tile (1,1), as the area test's comment has it.
            data.tiles.Add((byte)(Array.IndexOf(blocked, i) >= 0 ? 0 : 1));
            data.heights.Add(1f);
        }
        // The finder is placed on a scene object named map_4, matching the data's id of 4.
        var finder = new GameObject("map_4").AddComponent<XPathfinder>();
        finder.ImportAstarData(data);
        return finder;
    }

    [Fact]
    public void TheDeathHeatMapTurnsADeathLogIntoMarkersOnThePathGrid()
    {
        if (TestGame.Fresh()) return;
        string run = TestGame.StartEngine();
        // A 4 by 4 grid of 0.5 m tiles with no blocked tiles covers 0 to 2 m on both axes, which
        // is enough for every point in the log.
        PathGrid(4, 4);
        string log = Path.Combine(run, "dead.log");
        // Each line is tab-separated and ends in x and z; the points (0.3, 0.4) and (0.1, 0.2)
        // fall in tile (0,0), and (1.1, 0.6) falls in tile (2,1).
        File.WriteAllLines(log, new[]
        {
            "1496300000\t10001\t10002\t0.3\t0.4",
            "1496300060\t10003\t10002\t0.1\t0.2",
            "1496300120\t10002\t10001\t1.1\t0.6",
        });

        // LoadDataAsync reads the log off the frame loop, so the test runs frames until both
        // markers exist under their names.
        new GameObject("DeadHotMap").AddComponent<DeadHotMapEditor>().LoadDataAsync(log);
        Assert.True(TestGameRun.RunUntil(() => GameObject.Find("死亡：2次") != null && GameObject.Find("死亡：1次") != null));
        GameObject twice = GameObject.Find("死亡：2次"), once = GameObject.Find("死亡：1次");
        // Markers stand at tile centres on the grid's 1 m height: tile (0,0) gives (0.25, 1, 0.25)
        // and tile (2,1) gives (1.25, 1, 0.75).
        Assert.Equal(new Vector3(0.25f, 1f, 0.25f), twice.transform.position);
        Assert.Equal(new Vector3(1.25f, 1f, 0.75f), once.transform.position);
        // The expected reds follow each tile's count over the highest count: 2 of 2 gives 1, and 1
        // of 2 gives 0.5.
        Assert.Equal(new Color(1f, 0f, 0f, 1f), twice.GetComponent<Renderer>().material.color);
        Assert.Equal(new Color(0.5f, 0f, 0f, 1f), once.GetComponent<Renderer>().material.color);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheGuiToolsShowAndActOnWhatTheyAreAttachedTo()
    {
        if (TestGame.Fresh()) return;
        TestGame.StartEngine();

        // RadiusEditor: the radius of a box collider's floor, scaled.
        var box = new GameObject("Box").AddComponent<BoxCollider>();
        // With a 3 by 4 floor and a scale of 2, the test expects a radius of 5.
        box.size = new Vector3(3f, 1f, 4f);
        var radius = box.gameObject.AddComponent<RadiusEditor>();
        radius.targetCollider = box;
        radius.scale = 2f;

        // AnimatorTest: two buttons that switch the animator's controller.
        var model = new GameObject("Model");
        // This Animator is the one whose runtimeAnimatorController the tool's two buttons set.
        model.AddComponent<Animator>();
        var forms = model.AddComponent<AnimatorTest>();
        forms.controller1 = Resources.Load<RuntimeAnimatorController>("role_10_1");
        forms.controller2 = Resources.Load<RuntimeAnimatorController>("role_10_2");

        // One frame runs the GUI code, which computes the radius and draws the controls of both
        // tools.
        EngineHost.Frame();
        Assert.Equal(5f, radius.radius);
        Assert.Contains("Box  [GUI TextField \"半径：5\"]", EngineHost.Show());
        Assert.Contains("Model  [GUI Button \"切换形态1\"]  [GUI Button \"切换形态2\"]", EngineHost.Show());
        // A GUI button is clicked by naming its object and its label; the controller change is
        // checked after the next frame.
        EngineHost.Execute("click Model 切换形态2");
        EngineHost.Frame();
        Assert.Same(forms.controller2, model.GetComponent<Animator>().runtimeAnimatorController);
        EngineHost.Execute("click Model 切换形态1");
        EngineHost.Frame();
        Assert.Same(forms.controller1, model.GetComponent<Animator>().runtimeAnimatorController);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ThePositionSyncToolAsksTheServerForTheNearestRolesPosition()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("lobby.json"))
        {
            TestSignIn.ToLobby();
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("UINoticePanel") != null));
            // A map with this player's role and another player's, as the map's messages make them.
            bool loaded = false;
            // The callback runs once the scene has loaded: it activates the game scene and builds
            // the two roles, and loaded tells the test it has run.
            SceneController.Instance.LoadGameScene(() =>
            {
                Singleton<GameScene>.Instance.active = true;
                var self = new Game.p_vmap_role { id = Singleton<Global>.Instance.role.id, name = "tester", carrer = 10, lv = 1, score_lv = 1, camp = 1, hp = 100, max_hp = 100 };
                var other = new Game.p_vmap_role { id = 20002, name = "对手", carrer = 10, lv = 1, score_lv = 1, camp = 2, hp = 100, max_hp = 100 };
                self.pos.tx = 2000; self.pos.tz = 2000;
                // The other role stands 2 tx from this player's role, which makes it the nearest
                // role.
                other.pos.tx = 2002; other.pos.tz = 2000;
                // The type 2u given here is the actor type that the request later carries back
                // alongside the id 20002.
                UnitManager.ms_kSig.CreateUpdateUnits(2u, new List<Game.p_vmap_role> { self, other });
                loaded = true;
            }, true, 4);
            Assert.True(TestGameRun.RunUntil(() => loaded));

            // Two frames let the tool find the other role and draw a button named after it.
            new GameObject("PositionSync").AddComponent<ActorPositionAsyncTest>();
            EngineHost.Frames(2);
            Assert.Contains("PositionSync  [GUI Button \"强制同步【对手】\"]", EngineHost.Show());
            EngineHost.Execute("click PositionSync 强制同步【对手】");
            Assert.True(TestGameRun.RunUntil(() => server.Received().Contains("m_vmap_position_tos")));
            // Last takes the latest request, in case more than one was sent.
            var ask = (Game.m_vmap_position_tos)server.Server.Received.Last(m => m.Name == "m_vmap_position_tos").Message;
            Assert.Equal(new uint[] { 20002, 2 }, new[] { ask.actor.id, ask.actor.type });
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheSceneAuthoringComponentsNameTheirObjectsAndDrawTheirGizmos()
    {
        if (TestGame.Fresh()) return;
        TestGame.StartEngine();

        // UpdateName builds each name from a word for the object's kind and its id; the tower's
        // type and position also feed the gizmos drawn below.
        var monster = new GameObject().AddComponent<SceneMonsterEdit>();
        monster.id = 12;
        monster.UpdateName();
        var tower = new GameObject().AddComponent<SceneTowerEdit>();
        tower.id = 3;
        tower.monsterType = MonsterType.TOWER;
        tower.transform.position = new Vector3(4f, 0f, 0f);
        tower.UpdateName();
        var point = new GameObject().AddComponent<ScenePointEdit>();
        point.pointID = 2;
        point.UpdateName();
        var drop = new GameObject().AddComponent<SceneDropThingEdit>();
        drop.id = 5;
        drop.UpdateName();
        Assert.Equal(new[] { "怪物_12", "塔_3", "出生点_2", "掉落物_5" }, new[] { monster.name, tower.name, point.name, drop.name });
        // Adding the obstruct or transfer component also brings along the colliders and the
        // rigidbody checked here.
        Assert.NotNull(new GameObject().AddComponent<SceneObstructEdit>().GetComponent<BoxCollider>());
        var transfer = new GameObject().AddComponent<SceneTransferEdit>();
        Assert.NotNull(transfer.GetComponent<SphereCollider>());
        Assert.NotNull(transfer.GetComponent<Rigidbody>());

        // The scene view: the link group joins its monsters with a line of its colour and marks each.
        var link = new GameObject("link").AddComponent<MonsterLinkGroupEdit>();
        // The link's green line runs from the monster at the origin to the tower at x 4; the
        // sphere and cube drawn at the tower's place are checked as well.
        link.linkMonsters = new[] { monster, tower };
        var trap = new GameObject().AddComponent<SceneTrapEdit>();
        // The trap's radius of 1.5 is drawn as a yellow wire sphere at the origin.
        trap.radius = 1.5f;
        IList<string> drawn = EngineHost.DrawGizmos();
        Assert.Contains("Line (0.0, 0.0, 0.0) (4.0, 0.0, 0.0) RGBA(0.000, 1.000, 0.000, 1.000)", drawn);
        Assert.Contains("Sphere (4.0, 0.6, 0.0) 0.2 RGBA(0.000, 1.000, 0.000, 1.000)", drawn);
        Assert.Contains("Cube (4.0, 0.0, 0.0) (1.0, 1.0, 1.0) RGBA(1.000, 1.000, 1.000, 1.000)", drawn);
        Assert.Contains("WireSphere (0.0, 0.0, 0.0) 1.5 RGBA(1.000, 0.922, 0.016, 1.000)", drawn);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheAreaEditorMarksTheWalkableTilesOfASelection()
    {
        if (TestGame.Fresh()) return;
        TestGame.StartEngine();
        // Index 5 of the 4-column grid, which is tile (1,1), is blocked.
        PathGrid(4, 4, 5);
        var area = new GameObject().AddComponent<SceneAreaEdit>();
        area.id = 7;
        area.UpdateName();
        Assert.Equal("区域_7", area.name);

        // A drag from tile (0,0) to tile (2,1): six tiles, of which (1,1) is blocked.
        area.ShowSelectedArea(new Vector3(0.1f, 0f, 0.1f), new Vector3(1.2f, 0f, 0.7f));
        // A 3 by 2 block is six selected tiles, whether they are blocked or not.
        Assert.Equal(6, area.selected.Count);
        // AddNodes keeps only the walkable tiles, so five are stored, row by row.
        area.AddNodes();
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(2, 0), new Vector2(0, 1), new Vector2(2, 1) }, area.vec2s);
        // A second drag from tile (0,0) to tile (1,0) selects two tiles, which RemoveNodes takes
        // out, leaving three.
        area.ShowSelectedArea(new Vector3(0.1f, 0f, 0.1f), new Vector3(0.7f, 0f, 0.1f));
        area.RemoveNodes();
        Assert.Equal(new[] { new Vector2(2, 0), new Vector2(0, 1), new Vector2(2, 1) }, area.vec2s);
        // One cube is drawn for each stored node.
        Assert.Equal(3, EngineHost.DrawGizmos().Count(d => d.StartsWith("Cube ")));
        Assert.Empty(EngineHost.Errors);
    }
}

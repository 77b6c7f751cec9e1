/*
 * Routes the server's map ("vmap") and matchmaking socket messages for the scene: public Request
 * methods build and send messages, and the registered handlers apply the replies to the GameScene
 * singleton, the unit manager and the UI. Entering a map with matchMap set takes two round trips.
 * RequestEnterGame first sends a match request, OnMatchEnter calls RequestEnterGame again without
 * matching, LoadGameScene loads the map, and the load callback sends the enter request that
 * OnResponseEnterScene answers by filling the scene with units. mHideScene carries the hide choice
 * across that round trip, and mRequestMapEnterMsg marks an enter or join in flight so a reconnect
 * can repeat it. Most unit handlers return early until OnResponseEnterScene has set
 * GameScene.active.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;
using System;

/// <summary>
/// Listener registration and SendSocketMessage come from BaseController; each handler gets the
/// decoded message as its base header type and casts it to the concrete reply type named in its
/// registration.
/// </summary>
public class SceneController : BaseController<SceneController>
{
    /// <summary>
    /// Distance thresholds between a unit's client position and the server position, used by
    /// OnResponseCastPath. With a path, a gap of at least POS_ERROR_MIN adds a catch-up speed.
    /// Without a path, a gap from MIN to MAX makes the unit walk to the server point, and any other
    /// gap snaps it there.
    /// </summary>
    public const float POS_ERROR_MIN = 0.4f;
    public const float POS_ERROR_MAX = 1f;

    /// <summary>
    /// Stored by RequestEnterGame and RequestJoin so the second RequestEnterGame call made from
    /// OnMatchEnter reuses the caller's hide choice after the match round trip.
    /// </summary>
    private bool mHideScene = true;
    /// <summary>
    /// Set when LoadGameScene starts a load and cleared when the enter reply arrives, whether or
    /// not it succeeds.
    /// </summary>
    private bool mRequestEnterGame = false;
    /// <summary>
    /// True from the moment the scene-load callback sends an enter or join request until
    /// OnResponseEnterScene runs; OnReConnectSocket checks it so a reconnect inside that window
    /// re-requests the map.
    /// </summary>
    private bool mRequestMapEnterMsg = false;

    /// <summary>
    /// Only a request with flag true sets this; any speed-up reply clears it, so IsRequestSpeedUp
    /// reports an unanswered speed-up request.
    /// </summary>
    private bool mIsSpeedUpRequest = false;
    /// <summary>
    /// Remembers, for one request at a time, whether a successful switch reply should show a
    /// success tip.
    /// </summary>
    private bool fromChooseCharacterPanel = false;

    #region 游戏战区占领区相关
    /// <summary>
    /// System time of the last boss-born tip, stored as uint; OnReponseCmd uses it to suppress
    /// repeats. Starting at 0, the first tip shows once systemTime passes 5.
    /// </summary>
    uint lastBossTip = 0;
    #endregion

    #region public Func
    /// <summary>
    /// The base registrations run first, then each server-to-client message name is mapped to its
    /// handler here; a message without an entry is never handled by this controller.
    /// </summary>
    protected override void InitListeners()
    {
        base.InitListeners();
        AddSocketListener("m_vmap_enter_toc", OnResponseEnterScene);
        AddSocketListener("m_vmap_leave_toc", OnResponseLeaveGame);
        AddSocketListener("m_vmap_finish_toc", OnResponseFinish);
        AddSocketListener("m_vmap_move_toc", OnResponseMove);
        AddSocketListener("m_vmap_path_toc", OnResponseCastPath);
        AddSocketListener("m_vmap_sync_pos_toc", OnResponseSyncPos);
        AddSocketListener("m_vmap_upd_slice_toc", OnResponseUpdateSlice);
        AddSocketListener("m_vmap_set_role_toc", OnResponseSetRole);
        AddSocketListener("m_vmap_set_monster_toc", OnResponseSetMonster);
        AddSocketListener("m_vmap_set_static_toc", OnResponseSetStatic);
        AddSocketListener("m_vmap_set_static_src_toc", OnResponseSetStaticSrc);
        AddSocketListener("m_vmap_set_tower_toc", OnResponseSetTower);
        AddSocketListener("m_vmap_set_trap_toc", OnResponseSetTrap);
        AddSocketListener("m_vmap_set_ball_toc", OnResponseBall);

        AddSocketListener("m_vmap_dead_toc", OnResponseUnitDead);
        AddSocketListener("m_vmap_del_toc", OnResponseUnitDelete);
        AddSocketListener("m_vmap_relive_toc", OnResponseUnitRelive);
        AddSocketListener("m_vmap_trace_toc", OnResponseTrace);
        AddSocketListener("m_vmap_score_toc", OnResponseScore);
        AddSocketListener("m_vmap_pickup_toc", OnResponsePickUp);
        AddSocketListener("m_vmap_lvxp_toc", OnResponseLvXp);
        AddSocketListener("m_vmap_intensify_toc", OnResponseIntensify);
        AddSocketListener("m_vmap_res_toc", OnResponseMapRes);
        AddSocketListener("m_vmap_speedup_toc", OnResponseSpeedUp);
        AddSocketListener("m_vmap_join_toc", OnResponseJoin);

        AddSocketListener("m_match_enter_toc", OnMatchEnter);
        AddSocketListener("m_match_leave_toc", OnMatchLeave);
        AddSocketListener("m_match_info_toc", OnMatchInfo);

        AddSocketListener("m_vmap_position_toc", OnActorPositionAsync);

        AddSocketListener("m_vmap_cmd_toc", OnReponseCmd);

        AddSocketListener("m_vmap_switch_carrer_toc", OnResponseSwichCarrer);
        // Reconnection arrives as a GameDispatcher event rather than a socket message, so it is
        // registered separately.
        GameDispatcher.AddEventListener("RECONNECT_SUCC", OnReConnectSocket);
    }

    /// <summary>
    /// Picks the loading UI before loading. A map that is already loaded and kept visible
    /// (hideScene false) only gets a wait indicator; every other case shows the progress loading
    /// screen. The scene is cleared with the same hide flag before LoadScene receives callBack,
    /// which the enter and join paths use to send their server request.
    /// </summary>
    public void LoadGameScene(GameScene.OnAssetSceneLoaded callBack, bool hideScene, uint mapId)
    {
        if (Singleton<GameScene>.Instance.IsLoadedScene(mapId))
        {
            if (hideScene)
            {
                GameUI.ShowGameLoading(LanguageMgr.Get("正在进入游戏场景{0}%"), mapId);
            }
            else
            {
                GameUI.ShowWaitLoading("正在请求服务器数据");
            }
        }
        else
        {
            GameUI.ShowGameLoading(LanguageMgr.Get("正在进入游戏场景{0}%"), mapId);
        }

        BaseController<LoginController>.Instance.CloseLoginPanel();
        mRequestEnterGame = true;
        Singleton<GameScene>.Instance.Clear(hideScene);
        Singleton<GameScene>.Instance.LoadScene(mapId, callBack);
    }

    // 切换自身角色的职业
    public void RequestSwitchCarrer(byte carrer, bool fromChooseCharacter = true)
    {
        fromChooseCharacterPanel = fromChooseCharacter;
        m_vmap_switch_carrer_tos message = new m_vmap_switch_carrer_tos();
        message.carrer = carrer;
        SendSocketMessage(message);
    }

    /// <summary>
    /// Errors.ErrorTips is treated as returning false on success. On success with the flag set, the
    /// flag is reset and a tip shown; on error the flag stays as it was.
    /// </summary>
    private void OnResponseSwichCarrer(m_hdr hdr)
    {
        m_vmap_switch_carrer_toc message = hdr as m_vmap_switch_carrer_toc;
        if (!Errors.ErrorTips(message.errno, message.strerrno))
        {
            if (fromChooseCharacterPanel)
            {
                fromChooseCharacterPanel = false;
                TipsManager.Instance.Tip("更换成功");
            }
        }
    }

    public void RequestPickUp(List<uint> objects)
    {
        m_vmap_pickup_tos message = new m_vmap_pickup_tos();
        message.objects = objects;
        SendSocketMessage(message);
    }

    /// <summary>
    /// On success, if the picking role exists locally, each picked static object that still exists
    /// jumps toward that role. If the role is not present, the objects are released at once because
    /// there is nothing to animate toward. Ids with no matching object are skipped in both cases.
    /// </summary>
    private void OnResponsePickUp(m_hdr hdr)
    {
        m_vmap_pickup_toc message = hdr as m_vmap_pickup_toc;
        if (!Errors.ErrorTips(message.errno, message.strerrno))
        {
            BaseUnit role = UnitManager.ms_kSig.GetUnit((uint)UNIT_TYPE.ROLE, message.id);
            if (role != null)
            {
                for (int i = 0; i < message.objects.Count; i++)
                {
                    StaticObject staticObject = UnitManager.ms_kSig.GetUnit((uint)UNIT_TYPE.UNIT_STATIC, message.objects[i]) as StaticObject;
                    if (staticObject != null)
                    {
                        staticObject.JumpToPicker(message.id);
                    }
                }
            }
            else
            {
                for (int i = 0; i < message.objects.Count; i++)
                {
                    BaseUnit staticObject = UnitManager.ms_kSig.GetUnit((uint)UNIT_TYPE.UNIT_STATIC, message.objects[i]);
                    if (staticObject != null)
                    {
                        staticObject.Release(true);
                    }
                }
            }
        }
    }

    /////经验升级
    private void OnResponseLvXp(m_hdr hdr)
    {
        // Ignored when there is no main role; otherwise level, xp and the score fields are copied
        // to it and listeners are told through ROLE_FIGHT_LVXP_CHANGE.
        m_vmap_lvxp_toc message = hdr as m_vmap_lvxp_toc;

        if (Singleton<GameScene>.Instance.mainRole != null)
        {
            Singleton<GameScene>.Instance.mainRole.UpdateLVXP(message.lv, message.xp, message.score_lv, message.score);
            GameDispatcher.Dispatch("ROLE_FIGHT_LVXP_CHANGE");
        }
    }

    /// <summary>
    /// attr is narrowed to a byte in C#'s default unchecked context, so values outside 0 to 255
    /// wrap (256 becomes 0).
    /// </summary>
    public void RequestIntensify(int attr)
    {
        m_vmap_intensify_tos message = new m_vmap_intensify_tos();
        message.attr = (byte)attr;
        SendSocketMessage(message);
    }

    private void OnResponseIntensify(m_hdr hdr)
    {
        m_vmap_intensify_toc message = hdr as m_vmap_intensify_toc;

        // The error tip is shown, but the main role is still updated from the reply whatever errno
        // holds.
        Errors.ErrorTips(message.errno, message.strerrno);

        if (Singleton<GameScene>.Instance.mainRole != null)
        {
            Singleton<GameScene>.Instance.mainRole.UpdateIntensify(message.intensifys, message.ack_intensify, message.def_intensify, message.score_lv, message.score);
            GameDispatcher.Dispatch("ROLE_FIGHT_INTENSIFY_CHANGE");
        }
    }

    /////资源
    private void OnResponseMapRes(m_hdr hdr)
    {
        // The same reply object is passed to both the map fight controller and the minimap.
        m_vmap_res_toc message = hdr as m_vmap_res_toc;
        BaseController<MapFightController>.Instance.UpdateMapRes(message);
        UIMiniMap.Instance.UpdateRes(message);
    }

    ////匹配相关

    public void RequestMatchLeave()
    {
        m_match_leave_tos message = new m_match_leave_tos();
        SendSocketMessage(message);
    }

    /// <summary>
    /// Cleanup runs even when the reply carries an error. It hides match loading, returns to the
    /// login panel, clears match_map_id, and reopens the team panel if the player has a team. A tip
    /// is shown only when someone else left, with a generic text when that member is not in the
    /// team data.
    /// </summary>
    private void OnMatchLeave(m_hdr hdr)
    {
        m_match_leave_toc message = hdr as m_match_leave_toc;
        Errors.ErrorTips(message.errno, message.strerrno);
        GameUI.HideMatchMapLoading();
        BaseController<LoginController>.Instance.ShowLoginPanel();
        Global.Instance.role.match_map_id = 0;

        if(TeamDataMgr.Instance.HasTeam())
        {
            BaseController<TeamController>.Instance.ShowTeamPanel(TeamDataMgr.Instance.CurrentUITeamMap);
        }

        if (message.role_id != Global.Instance.role.id)
        {
            p_team_mb member = TeamDataMgr.Instance.GetTeamMb(message.role_id);
            if (member != null)
            {
                TipsManager.Instance.Tip(string.Format("你的队友 {0} 退出匹配", member.name));
            }
            else
            {
                TipsManager.Instance.Tip("你的队友退出匹配");
            }
        }
    }

    /// <summary>
    /// Always hides the scene while loading mapId. Once loaded, it sends a join request for roleId
    /// and marks an enter as in flight so a reconnect during the wait re-requests the map.
    /// </summary>
    public void RequestJoin(uint roleId, uint mapId)
    {
        mHideScene = true;
        LoadGameScene((() =>
        {
            GLogger.Log(Time.realtimeSinceStartup + "请求加入地图数据:m_vmap_join_tos");
            mRequestMapEnterMsg = true;
            m_vmap_join_tos message = new m_vmap_join_tos();
            message.id = roleId;
            SendSocketMessage(message);
        }), mHideScene, mapId);
    }

    /// <summary>
    /// Only failure is handled here: the loading screen is hidden and the login panel shown again.
    /// </summary>
    private void OnResponseJoin(m_hdr hdr)
    {
        m_vmap_join_toc message = hdr as m_vmap_join_toc;
        if (Errors.ErrorTips(message.errno, message.strerrno))
        {
            GameUI.HideGameLoading();
            BaseController<LoginController>.Instance.ShowLoginPanel();
        }
    }


    /// <summary>
    /// With matchMap true, only a match request is sent and no scene is loaded; OnMatchEnter later
    /// calls back with matchMap false. With matchMap false, the callback sends m_vmap_enter_tos
    /// after LoadGameScene finishes loading the map. The id is cast to UInt16, so ids above 65535
    /// wrap.
    /// </summary>
    public void RequestEnterGame(uint mapId, bool hideScene = true, bool matchMap = true)
    {
        GameScene.OnAssetSceneLoaded callBack = null;
        mHideScene = hideScene;

        if (matchMap)
        {
            RequestMatchEnter(mapId);
            return;
        }
        else
        {
            if (callBack == null)
            {
                callBack = (() =>
                {
                    GLogger.Log(Time.realtimeSinceStartup + "：请求地图数据");
                    mRequestMapEnterMsg = true;
                    m_vmap_enter_tos message = new m_vmap_enter_tos();
                    message.id = (UInt16)mapId;
                    SendSocketMessage(message);
                });
            }
        }
        LoadGameScene(callBack, mHideScene, mapId);
    }

    /// <summary>
    /// Team fight maps show the match loading screen, other maps a wait indicator. mapId is cast to
    /// a byte, so ids above 255 wrap (300 becomes 44).
    /// </summary>
    public void RequestMatchEnter(uint mapId)
    {
        if (Global.Instance.IsTeamFightMap(mapId))
        {
            GameUI.ShowMatchMapLoading();
        }
        else
        {
            GameUI.ShowWaitLoading("正在请求服务器数据");
        }
        m_match_enter_tos message = new m_match_enter_tos();
        message.id = (byte)mapId;
        SendSocketMessage(message);
    }

    private void OnMatchInfo(m_hdr hdr)
    {
        // Only match maps react: all UI is closed and the login panel and match loading screen are
        // shown.
        m_match_info_toc message = hdr as m_match_info_toc;
        if (Global.Instance.IsMatchMap(message.id))
        {
            UIManager.Instance.CloseAll();
            BaseController<LoginController>.Instance.ShowLoginPanel();
            GameUI.ShowMatchMapLoading();
        }
    }

    protected void OnMatchEnter(m_hdr hdr)
    {
        // Both indicators are hidden before the error check, so they also disappear when the match
        // fails.
        GameUI.HideWaitLoading();
        GameUI.HideMatchMapLoading();
        m_match_enter_toc message = hdr as m_match_enter_toc;
        if (!Errors.ErrorAlert(message.errno, message.strerrno, null))
        {
            // The second stage of a matched entry: message.id is loaded with the hide choice
            // stored by the first RequestEnterGame call.
            RequestEnterGame(message.id, mHideScene, false);
        }
    }

    private void OnResponseEnterScene(m_hdr hdr)
    {
        GLogger.Log(Time.realtimeSinceStartup + "：地图数据返回");
        GameUI.HideWaitLoading();
        GameUI.HideMatchMapLoading();
        m_vmap_enter_toc message = hdr as m_vmap_enter_toc;
        // Both in-flight flags are cleared before the error check, so a failed enter also ends the
        // pending state used by reconnect.
        mRequestEnterGame = false;
        mRequestMapEnterMsg = false;
        if (!Errors.ErrorAlert(message.errno, message.strerrno, null))
        {
            // If the server returned a map other than the loaded one, that map is loaded instead
            // with the scene hidden; its load callback sends a fresh enter request, and this reply
            // is dropped.
            if (!Singleton<GameScene>.Instance.IsLoadedScene(message.id))
            {
                RequestEnterGame(message.id, true, false);
                return;
            }
            Singleton<GameScene>.Instance.Clear(false);
            // The first role whose id matches the local role supplies camp and fight career; if
            // none matches, both keep their previous values.
            for (int i = 0; i < message.roles.Count; i++)
            {
                if (message.roles[i].id == Global.Instance.role.id)
                {
                    Singleton<GameScene>.Instance.camp = message.roles[i].camp;
                    Singleton<GameScene>.Instance.fightCarrer = message.roles[i].carrer;
                    break;
                }
            }
            // active is set here, which lets the incremental handlers below start applying unit
            // changes; the initial roles, monsters, statics, towers and traps are created from
            // this full snapshot after the game UI is shown.
            Singleton<GameScene>.Instance.active = true;
            Singleton<GameScene>.Instance.endTime = message.ends;
            Singleton<GameScene>.Instance.startTime = message.begs;
            SceneDataManager.Instance.sceneId = message.id;
            SceneDataManager.Instance.currentScene.InitGlassNodes();
            BaseController<GameController>.Instance.ShowGameUI();
            UnitManager.ms_kSig.CreateUpdateUnits<p_vmap_role>((uint)UNIT_TYPE.ROLE, message.roles);
            UnitManager.ms_kSig.CreateUpdateUnits<p_vmap_monster>((uint)UNIT_TYPE.MONSTER, message.monsters);
            UnitManager.ms_kSig.CreateUpdateUnits<p_vmap_static>((uint)UNIT_TYPE.UNIT_STATIC, message.statics);
            UnitManager.ms_kSig.CreateUpdateUnits<p_vmap_tower>((uint)UNIT_TYPE.TOWER, message.towers);
            UnitManager.ms_kSig.CreateUpdateUnits<p_vmap_trap>((uint)UNIT_TYPE.TRAP, message.traps);
            GameDispatcher.Dispatch("ENTER_GAME_SCENE");
            return;
        }
        // Failure path: the loading screen is hidden and the player is sent back to the login
        // panel.
        GameUI.HideGameLoading();
        BaseController<LoginController>.Instance.ShowLoginPanel();
    }

    public void RequestLeaveGame()
    {
        m_vmap_leave_tos message = new m_vmap_leave_tos();
        SendSocketMessage(message);
    }

    private void OnResponseLeaveGame(m_hdr hdr)
    {
        // Only a successful leave quits the game; on error the tip is shown and the player stays
        // in the map.
        m_vmap_leave_toc message = hdr as m_vmap_leave_toc;
        if (!Errors.ErrorTips(message.errno, message.strerrno))
        {
            BaseController<GameController>.Instance.QuitGame();
        }
    }

    public void RequestActorPositionAsync(uint id, uint type)
    {
        m_vmap_position_tos message = new m_vmap_position_tos();
        message.actor.id = id;
        message.actor.type = type;
        SendSocketMessage(message);
    }

    /// <summary>
    /// Units that are missing or deactivated are skipped. The server sends only x and z, so the
    /// height comes from GetHitGroundPoint.
    /// </summary>
    private void OnActorPositionAsync(m_base hdr)
    {
        m_vmap_position_toc message = hdr as m_vmap_position_toc;
        BaseUnit actor = UnitManager.ms_kSig.GetUnit(message.actor.type, message.actor.id);
        if (actor != null && !actor.IsDeActiveState())
        {
            Vector3 position = XPathUtil.GetHitGroundPoint(new Vector3(message.actor.pos.tx, 0, message.actor.pos.tz));
            actor.position = position;
            actor.angle = message.actor.pos.dir;
        }
    }

    /// <summary>
    /// Ignored until the scene is active. The dead panel is shown for the local role even when its
    /// unit is not present locally.
    /// </summary>
    private void OnResponseUnitDead(m_base hdr)
    {
        if (!Singleton<GameScene>.Instance.active)
        {
            return;
        }
        m_vmap_dead_toc message = hdr as m_vmap_dead_toc;
        BaseUnit actor = UnitManager.ms_kSig.GetUnit(message.actor.type, message.actor.id);
        if (actor != null)
        {
            actor.OnDead();
        }
        if (message.actor.id == Global.Instance.role.id)
        {
            UIPanelMgr.Instance.ShowDeadPeanl(message, null);
        }
    }

    private void OnResponseUnitDelete(m_base hdr)
    {
        if (!Singleton<GameScene>.Instance.active)
        {
            return;
        }
        m_vmap_del_toc message = hdr as m_vmap_del_toc;
        BaseUnit actor = UnitManager.ms_kSig.GetUnit(message.actor.type, message.actor.id);
        if (actor != null)
        {
            actor.OnDelete();
        }
    }

    private void OnResponseUnitRelive(m_base hdr)
    {
        if (!Singleton<GameScene>.Instance.active)
        {
            return;
        }
    }

    /// <summary>
    /// Sends only while the scene is active. The message and each path tile come from ObjectPool,
    /// and all of them are returned right after SendSocketMessage, so nothing may keep a reference
    /// to them after this method. Only x and z are sent; angle is wrapped but targetAngle is sent
    /// as given.
    /// </summary>
    public void RequestMove(Vector3 position, List<Vector3> path, float angle, float targetAngle, bool isManual)
    {
        if (!Singleton<GameScene>.Instance.active)
        {
            return;
        }
        m_vmap_move_tos message = ObjectPool.GetResetObject<m_vmap_move_tos>();
        message.time = Global.Instance.systemTime;
        message.dst_dir = targetAngle;
        message.pos.dir = GameUtility.WrapAngle(angle);
        message.pos.tx = position.x;
        message.pos.tz = position.z;
        message.is_manual = isManual;
        if (path != null)
        {
            p_tile tile;
            for (int i = 0; i < path.Count; i++)
            {
                tile = ObjectPool.GetResetObject<p_tile>();
                tile.tx = path[i].x;
                tile.tz = path[i].z;
                message.path.Add(tile);
            }
        }
        SendSocketMessage(message);
        for (int i = 0; i < message.path.Count; i++)
        {
            ObjectPool.DisposeObject(message.path[i]);
        }
        ObjectPool.DisposeObject(message);
    }

    public void RequestSpeedUp(bool isSpeedUp)
    {
        m_vmap_speedup_tos message = new m_vmap_speedup_tos();
        message.flag = isSpeedUp;
        SendSocketMessage(message);
        if (isSpeedUp)
        {
            mIsSpeedUpRequest = true;
        }
    }

    /// <summary>
    /// Any speed-up reply clears the pending flag; the reply contents are not read.
    /// </summary>
    private void OnResponseSpeedUp(m_base hdr)
    {
        mIsSpeedUpRequest = false;
    }

    public bool IsRequestSpeedUp()
    {
        return mIsSpeedUpRequest;
    }

    /// <summary>
    /// Applies a server path to a unit other than the local main role. With errno 0 and a known
    /// unit, the gap between its client position and the server position decides between a speed
    /// correction, a short walk, or a snap; see POS_ERROR_MIN and POS_ERROR_MAX.
    /// </summary>
    private void OnResponseCastPath(m_base hdr)
    {
        if (!Singleton<GameScene>.Instance.active)
        {
            return;
        }
        m_vmap_path_toc message = hdr as m_vmap_path_toc;
        if (message.errno == 0)
        {
            CombatUnit unit = UnitManager.ms_kSig.GetUnit(message.actor.type, message.actor.id) as CombatUnit;
            if (unit != null)
            {
                //主角色走路服务器返回格子坐标 - 暂时解决异常的问题
                if (unit == Singleton<GameScene>.Instance.mainRole)
                    return;

                // The server point is dropped to the ground, and the gap is measured from there to
                // the unit's current position.
                Vector3 serverHitPoint = XPathUtil.GetHitGroundPoint(new Vector3(message.pos.tx, 0, message.pos.tz));
                float disToServerPos = SkillUtils.Dist(serverHitPoint, unit.position);
                if (message.path.Count > 0)
                {
                    List<Vector3> paths = GetPathList(message.path);
                    //相同速度下的时间差
                    float timeDelay = 0;
                    // The catch-up speed is the speed needed to cover the path plus the gap in the
                    // time the path alone would take, minus the normal speed. For example, with
                    // moveSpeed 5, a path length of 10 (time 2) and a gap of 1, the result is 11 /
                    // 2 - 5 = 0.5.
                    if (disToServerPos >= SceneController.POS_ERROR_MIN)
                    {
                        Vector3 tempPos = serverHitPoint;
                        float dis = 0;
                        for (int i = 0; i < paths.Count; i++)
                        {
                            dis += SkillUtils.Dist(tempPos, paths[i]);
                            tempPos = paths[i];
                        }
                        float curMoveTime = dis / unit.moveSpeed;
                        dis += disToServerPos;
                        timeDelay = dis / curMoveTime - unit.moveSpeed;
                    }

                    // The first waypoint is dropped when the unit is already closer to the second
                    // one than the segment between them. For example, with waypoints at x 0 and x
                    // 4 and the unit at x 3, the distance 1 is less than 4, so the first waypoint
                    // is skipped.
                    if (paths.Count > 1 && SkillUtils.Dist(paths[1], unit.position) < SkillUtils.Dist(paths[0], paths[1]))
                    {
                        paths.RemoveAt(0);
                    }
                    unit.angle = message.pos.dir;
                    Vector3 direct = Quaternion.Euler(0, message.dst_dir, 0) * Vector3.forward;
                    bool serverControlAI = unit.IsServerControlAI();
                    // The third argument is whether the server controls the AI; the fourth is true
                    // for server-controlled units and otherwise follows is_manual.
                    unit.SetPath(paths, direct, serverControlAI, (serverControlAI?serverControlAI: message.is_manual), false);
                    unit.movePathControl.justSpeed = timeDelay;
                    // The list came from ListPool through GetPathList and goes back to it after
                    // SetPath.
                    ListPool<Vector3>.Release(paths);
                }
                else
                {
                    // With no path, a gap of 0.7 makes the unit walk a one-point path to the
                    // server point, while gaps of 0.2 or 1.5, or a unit that cannot move, snap the
                    // unit there and stop it.
                    if ((disToServerPos >= SceneController.POS_ERROR_MIN && disToServerPos <= SceneController.POS_ERROR_MAX) && unit.CanMove())
                    {
                        List<Vector3> paths = ListPool<Vector3>.Claim();
                        paths.Insert(0, serverHitPoint);
                        unit.angle = message.pos.dir;
                        Vector3 direct = Quaternion.Euler(0, message.dst_dir, 0) * Vector3.forward;
                        unit.SetPath(paths, direct, true, true, false);
                        ListPool<Vector3>.Release(paths);
                    }
                    else
                    {
                        unit.position = serverHitPoint;
                        unit.angle = message.pos.dir;
                        unit.StopWalk();
                    }
                }
                return;
            }
        }
        else
        {
            //寻路错误也发过来了，其它模块报空异常那就真报了。
            if (Singleton<GameScene>.Instance.mainRole != null)
            {
                // A path error only stops the main role, which is skipped when it does not exist.
                Singleton<GameScene>.Instance.mainRole.StopWalk();
            }
        }
    }

    private void OnResponseMove(m_base hdr)
    {
        if (!Singleton<GameScene>.Instance.active)
        {
            return;
        }
        // Only a rejected move is handled: the main role stops and is snapped to the server
        // position and angle.
        m_vmap_move_toc message = hdr as m_vmap_move_toc;
        if (message.errno != 0)
        {
            Singleton<GameScene>.Instance.mainRole.StopWalk();
            Singleton<GameScene>.Instance.mainRole.angle = message.pos.dir;
            Singleton<GameScene>.Instance.mainRole.position = XPathUtil.GetHitGroundPoint(new Vector3(message.pos.tx, 0, message.pos.tz));
        }
    }

    /// <summary>
    /// Sends a pooled message only while the scene is active; it goes back to the pool right after
    /// sending.
    /// </summary>
    public void RequestSyncPos(Vector3 keyPos, float angle)
    {
        if (!Singleton<GameScene>.Instance.active)
        {
            return;
        }
        m_vmap_sync_pos_tos message = ObjectPool.GetResetObject<m_vmap_sync_pos_tos>();
        message.pos.tx = keyPos.x;
        message.pos.tz = keyPos.z;
        message.pos.dir = GameUtility.WrapAngle(angle);
        SendSocketMessage(message);
        ObjectPool.DisposeObject(message);
    }

    private void OnResponseSyncPos(m_base hdr)
    {
        if (!Singleton<GameScene>.Instance.active)
        {
            return;
        }
        // On a nonzero errno the main role takes the server's position and angle.
        m_vmap_sync_pos_toc message = hdr as m_vmap_sync_pos_toc;
        if (message.errno != 0)
        {
            Singleton<GameScene>.Instance.mainRole.position = XPathUtil.GetHitGroundPoint(new Vector3(message.pos.tx, 0, message.pos.tz));
            Singleton<GameScene>.Instance.mainRole.angle = message.pos.dir;
        }
    }

    private void OnResponseSetRole(m_base hdr)
    {
        if (!Singleton<GameScene>.Instance.active)
        {
            return;
        }
        m_vmap_set_role_toc message = hdr as m_vmap_set_role_toc;

        // The level in the reply is compared with the stored role data before CreateUpdateUnit
        // overwrites it; doing the update first would hide the level-up.
        if (message.actor.id == Global.Instance.role.id && Singleton<GameScene>.Instance.mainRole != null && message.actor.lv > Singleton<GameScene>.Instance.mainRole.GetElementData<p_vmap_role>().lv)
        {
            // 主角升级
            Effect effect = Singleton<EffectManager>.Instance.CreateEffect();
            effect.removeParentOnExitScene = true;
            effect.Play("s107_01", 2f);
            effect.parent = Singleton<GameScene>.Instance.mainRole.transform;
            SoundManager.Instance.PlaySound(Singleton<SceneConfigMgr>.Instance.GetSoundName((int)GameEntry.AudioEnum.AudioRoleLevelUp));
        }

        UnitManager.ms_kSig.CreateUpdateUnit((uint)UNIT_TYPE.ROLE, message.actor);
    }

    private void OnResponseSetMonster(m_base hdr)
    {
        if (!Singleton<GameScene>.Instance.active)
        {
            return;
        }
        m_vmap_set_monster_toc message = hdr as m_vmap_set_monster_toc;
        UnitManager.ms_kSig.CreateUpdateUnit((uint)UNIT_TYPE.MONSTER, message.actor);
    }

    private void OnResponseSetStatic(m_base hdr)
    {
        if (!Singleton<GameScene>.Instance.active)
        {
            return;
        }
        m_vmap_set_static_toc message = hdr as m_vmap_set_static_toc;
        UnitManager.ms_kSig.CreateUpdateUnit((uint)UNIT_TYPE.UNIT_STATIC, message.actor);
    }

    private void OnResponseBall(m_base hdr)
    {
        // The cast happens before the active check, and the ball is only created or updated when
        // no error is reported.
        m_vmap_set_ball_toc message = hdr as m_vmap_set_ball_toc;
        if (!Singleton<GameScene>.Instance.active)
        {
            return;
        }
        if (!Errors.ErrorTips(message.errno, message.strerrno))
        {
            UnitManager.ms_kSig.CreateUpdateUnit((uint)UNIT_TYPE.BALL, message.actor);
        }
    }

    private void OnResponseSetStaticSrc(m_base hdr)
    {
        if (!Singleton<GameScene>.Instance.active)
        {
            return;
        }
        // The static object is created or updated first, then its creation effect is played with
        // the reply's src.
        m_vmap_set_static_src_toc message = hdr as m_vmap_set_static_src_toc;
        StaticObject unit = UnitManager.ms_kSig.CreateUpdateUnit((uint)UNIT_TYPE.UNIT_STATIC, message.actor) as StaticObject;
        unit.ShowCreateEffect(message.src);
    }

    private void OnResponseSetTower(m_base hdr)
    {
        if (!Singleton<GameScene>.Instance.active)
        {
            return;
        }
        m_vmap_set_tower_toc message = hdr as m_vmap_set_tower_toc;
        UnitManager.ms_kSig.CreateUpdateUnit((uint)UNIT_TYPE.TOWER, message.actor);
    }

    private void OnResponseSetTrap(m_base hdr)
    {
        if (!Singleton<GameScene>.Instance.active)
        {
            return;
        }
        m_vmap_set_trap_toc message = hdr as m_vmap_set_trap_toc;
        UnitManager.ms_kSig.CreateUpdateUnit((uint)UNIT_TYPE.TRAP, message.actor);
    }

    private void OnResponseUpdateSlice(m_base hdr)
    {
        if (!Singleton<GameScene>.Instance.active)
        {
            return;
        }
        // For each unit type, deletions run before additions, so an id found in both lists is
        // removed and then created again.
        m_vmap_upd_slice_toc message = hdr as m_vmap_upd_slice_toc;
        UnitManager.ms_kSig.DeleteUnits((uint)UNIT_TYPE.ROLE, message.del_roles);
        UnitManager.ms_kSig.DeleteUnits((uint)UNIT_TYPE.MONSTER, message.del_monsters);
        UnitManager.ms_kSig.DeleteUnits((uint)UNIT_TYPE.UNIT_STATIC, message.del_statics);
        UnitManager.ms_kSig.DeleteUnits((uint)UNIT_TYPE.TOWER, message.del_towers);
        UnitManager.ms_kSig.DeleteUnits((uint)UNIT_TYPE.TRAP, message.del_traps);
        UnitManager.ms_kSig.CreateUpdateUnits<p_vmap_role>((uint)UNIT_TYPE.ROLE, message.add_roles);
        UnitManager.ms_kSig.CreateUpdateUnits<p_vmap_monster>((uint)UNIT_TYPE.MONSTER, message.add_monsters);
        UnitManager.ms_kSig.CreateUpdateUnits<p_vmap_static>((uint)UNIT_TYPE.UNIT_STATIC, message.add_statics);
        UnitManager.ms_kSig.CreateUpdateUnits<p_vmap_tower>((uint)UNIT_TYPE.TOWER, message.add_towers);
        UnitManager.ms_kSig.CreateUpdateUnits<p_vmap_trap>((uint)UNIT_TYPE.TRAP, message.add_traps);
    }

    private void OnResponseFinish(m_base hdr)
    {
    }
    #endregion

    private void OnResponseTrace(m_base hdr)
    {
    }

    private void OnResponseScore(m_base hdr)
    {
    }

    #region Listener

    /// <summary>
    /// Acts only while in a game or while an enter request is pending. A map id of 0 after
    /// reconnecting quits the game; otherwise the saved map is re-entered without matching and
    /// without hiding the scene.
    /// </summary>
    private void OnReConnectSocket()
    {
        if (Singleton<GameScene>.Instance.IsGameing() || mRequestMapEnterMsg)
        {
            GLogger.Log("重新进入场景");
            if (Global.Instance.role != null)
            {
                if (Global.Instance.role.map_id == 0)
                {
                    //目前服务器400错误后，会短线重连且所在地图为0
                    BaseController<GameController>.Instance.QuitGame();
                    return;
                }
                RequestEnterGame(Global.Instance.role.map_id, false, false);
            }
        }
    }

    #endregion

    #region 匹配相关，被迫在今天完成

    /// <summary>
    /// Turns server tiles into ground-level points. The returned list comes from ListPool, so the
    /// caller has to release it, as OnResponseCastPath does.
    /// </summary>
    public List<Vector3> GetPathList(List<Game.p_tile> paths)
    {
        List<Vector3> paths1 = ListPool<Vector3>.Claim();
        Vector3 temp;
        for (int i = 0; i < paths.Count; i++)
        {
            temp = new Vector3();
            temp.x = paths[i].tx;
            temp.z = paths[i].tz;
            paths1.Add(XPathUtil.GetHitGroundPoint(temp));
        }

        return paths1;
    }
    #endregion

    /// <summary>
    /// The command is a comma-separated string with its type in the first field. The team cases
    /// read a uint id from field 1, display text from field 2 and a camp from field 3. Fewer fields
    /// make the indexing throw, and non-numeric ids make uint.Parse throw.
    /// </summary>
    private void OnReponseCmd(m_hdr hdr)
    {
        m_vmap_cmd_toc message = hdr as m_vmap_cmd_toc;
        if (string.IsNullOrEmpty(message.cmd))
        {
            return;
        }
        string[] cmd = message.cmd.Split(',');
        if (cmd == null || cmd.Length == 0)
        {
            return;
        }
        switch (cmd[0])
        {
            case "CMD_ACK":
                // The camp is compared as text, so the command is shown only to the camp it names.
                if (Singleton<GameScene>.Instance.camp.ToString() == cmd[3])
                {
                    UIRoot.Instance.uiGamePanel.UpdateCmdItem(string.Format("{0}：进攻！", cmd[2]), uint.Parse(cmd[1]));
                    UIMiniMap.Instance.ShowCmdEffect(uint.Parse(cmd[1]));
                }
                break;
            case "CMD_DEF":
                if (Singleton<GameScene>.Instance.camp.ToString() == cmd[3])
                {
                    UIRoot.Instance.uiGamePanel.UpdateCmdItem(string.Format("{0}：回防！", cmd[2]), uint.Parse(cmd[1]));
                    UIMiniMap.Instance.ShowCmdEffect(uint.Parse(cmd[1]));
                }
                break;
            case "CMD_RALLY":
                if (Singleton<GameScene>.Instance.camp.ToString() == cmd[3])
                {
                    UIRoot.Instance.uiGamePanel.UpdateCmdItem(string.Format("{0}：集合！", cmd[2]), uint.Parse(cmd[1]));
                    UIMiniMap.Instance.ShowCmdEffect(uint.Parse(cmd[1]));
                }
                break;
            case "CMD_PULLOUT":
                if (Singleton<GameScene>.Instance.camp.ToString() == cmd[3])
                {
                    UIRoot.Instance.uiGamePanel.UpdateCmdItem(string.Format("{0}：撤退！", cmd[2]), uint.Parse(cmd[1]));
                    UIMiniMap.Instance.ShowCmdEffect(uint.Parse(cmd[1]));
                }
                break;
            case "CMD_BOSS_REFRESH_DEAD":
                // Both camps see the kill, and ShowDragonEffect is given true only for the camp
                // named in the command.
                if (Singleton<GameScene>.Instance.camp.ToString() == cmd[3])
                {
                    UIRoot.Instance.uiGamePanel.UpdateCmdItem(string.Format("Boss已被我方击杀！"), uint.Parse(cmd[1]));
                    UIMiniMap.Instance.ShowDragonEffect(true);
                }
                else
                {
                    UIRoot.Instance.uiGamePanel.UpdateCmdItem(string.Format("Boss已被敌方击杀！"), uint.Parse(cmd[1]));
                    UIMiniMap.Instance.ShowDragonEffect(false);
                }
                break;
            case "CMD_BOSS_REFRESH":
                // Only the tip and sound are throttled. For example, with lastBossTip 97 and
                // systemTime 100, 100 > 102 is false, so no tip is shown; the minimap marker below
                // is still updated on every refresh.
                if (Global.Instance.systemTime > (lastBossTip + 5))
                {
                    UIRoot.Instance.uiGamePanel.ShowCmdEffect(AssetBundleURL.UIEFFECT_BOSS_BORN_TIP, 3f);
                    SoundManager.Instance.PlaySound(Singleton<SceneConfigMgr>.Instance.GetSoundName((int)GameEntry.AudioEnum.AudioBossBorn));
                    lastBossTip = (uint)Global.Instance.systemTime;
                }
                p_object_pos bossPos = new p_object_pos();
                bossPos.id = uint.Parse(cmd[1]);
                // In this command, fields 3 and 4 hold the boss's x and z rather than a camp.
                bossPos.pos.tx = float.Parse(cmd[3]);
                bossPos.pos.tz = float.Parse(cmd[4]);
                UIMiniMap.Instance.ShowObjEffect(bossPos);
                break;
            case "CMD_BOSS_REFRESH_BEFORE":
                UIRoot.Instance.uiGamePanel.ShowCmdEffect(AssetBundleURL.UIEFFECT_BOSS_REFRESH_TIP, 3f);
                SoundManager.Instance.PlaySound(Singleton<SceneConfigMgr>.Instance.GetSoundName((int)GameEntry.AudioEnum.AudioBossPre));
                break;
            default: break;
        }
    }
}

/*
 * Draws a minimap by turning each world position into a pixel offset: the distance from a
 * scene-dependent origin, divided by per-axis scales. Markers come from per-category pools of
 * cloned template objects. Entering a game scene, signalled by a dispatcher event, picks the map
 * sprite, origin and scales. UpdateRes then parks every pooled marker at resetPos and places only
 * those its message lists; UpdateEnemy supplies the traced positions that the next UpdateRes
 * draws. Update moves the local player's marker every sixth frame and turns off command highlights
 * once the cooldown started in ShowCmdEffect runs out. Team-fight maps draw towers and roles,
 * while other maps draw baddies, tops and traced targets plus the player's own marker.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;
using DG.Tweening;
using UnityEngine.UI;

public class UIMiniMap : SingletonMonoBehaviour<UIMiniMap>
{
    public readonly static float MINI_MAP_SCALE = 100;

    private GUIChangeSpriteImage image;
    public string targetName;
    private uint mTarget;
    private RectTransform mCarPoint;
    public Quaternion camQuat;

    /// <summary>
    /// Origin subtracted from world X and Z before scaling; set in OnEnterGameScene.
    /// </summary>
    private float offestX;
    private float offestY;

    /// <summary>
    /// World units per minimap pixel. If no XPathfinder instance exists when a scene is entered,
    /// these keep their previous value, which starts at 1.
    /// </summary>
    public float xScale = 1;
    public float yScale = 1;

    private GameObject targetPoint;
    private GameObject targetPoint_6;
    private RectTransform depth2;
    private RectTransform depth3;
    private GameObject myCamp;
    private GameObject otherCamp;

    /// <summary>
    /// Frame counter for UpdateMyPoint; starting at 30 makes the first Update refresh the marker at
    /// once.
    /// </summary>
    private int mStep = 30;

    /// <summary>
    /// True when the last UpdateRes found the local role among the tops. UpdateMyPoint then moves
    /// that top marker instead of mCarPoint, which is hidden.
    /// </summary>
    private bool isTop = false;

    /// <summary>
    /// Camp 2 markers get a Y scale of -1, so each icon is flipped vertically; other camps keep
    /// (1,1,1).
    /// </summary>
    private Vector3 redCampScale = new Vector3(1, -1, 1);

    private Vector3 blueCampScale = new Vector3(1,1,1);

    /// <summary>
    /// Applied to every marker each time it is fetched from a pool, so a camp change takes effect
    /// on the next UpdateRes.
    /// </summary>
    public Vector3 GetCampScale()
    {
        if (Singleton<GameScene>.Instance.camp == 2)
        {
            return redCampScale;
        }
        else
        {
            return blueCampScale;
        }
    }

    /// <summary>
    /// Looks up the template objects and the depth2/depth3 parent layers by name; CreatePoint
    /// clones the templates under these parents.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        PropsProxy proxy = gameObject.GetComponent<PropsProxy>();
        this.image = transform.GetComponent<GUIChangeSpriteImage>();
        mCarPoint = proxy.Get<RectTransform>("Point");
        targetPoint = proxy.GetGameObject("TargetPoint");
        targetPoint_6 = proxy.GetGameObject("TargetPoint_6");
        depth2 = proxy.Get<RectTransform>("depth2");
        depth3 = proxy.Get<RectTransform>("depth3");
        myCamp = proxy.GetGameObject("myCamp");
        otherCamp = proxy.GetGameObject("otherCamp");
    }

    private void OnEnable()
    {
        // Subscribed only while enabled; OnDisable removes the same handler, so a disabled minimap
        // ignores scene changes.
        GameDispatcher.AddEventListener("ENTER_GAME_SCENE", OnEnterGameScene);
    }

    private void OnDisable()
    {
        GameDispatcher.RemoveEventListener("ENTER_GAME_SCENE", OnEnterGameScene);
    }

    public void UpdateEnemy(m_vmap_trace_toc vo)
    {
        // Replaces the whole dictionary. It is read only by the next UpdateRes and by IsEnemy, so
        // traced markers do not move until then.
        targetPos = vo.poses;
    }

    //进入游戏地图
    void OnEnterGameScene()
    {
        // Clears traced positions from the previous scene and parks every marker, so nothing old
        // shows before the first UpdateRes.
        targetPos = new Dictionary<byte, p_object_pos>();
        ResetAllPos();
        if (Singleton<Global>.Instance.IsTeamFightMap())
        {
            image.SetSprite(Singleton<GameScene>.Instance.sceneID.ToString());
        }
        else
        {
            image.SetSprite(SceneDataManager.NORMAL_FIGHT_MAP.ToString());
        }
        // Must come before the scale computation, which divides by the sprite's native sizeDelta.
        image.SetNativeSize();

        XPathfinder pathFinder = XPathfinder.Instance;

        float realWidth = 149.91797f;
        float realHeight = 152.021f;

        offestX = 2075;
        offestY = 2076;

        if (pathFinder != null)
        {
            // Example: with a native width of 300, xScale = 149.91797 / 300 ≈ 0.49973, so a role
            // at world X 2000 lands at |2000 - 2075| / 0.49973 ≈ 150.1 pixels.
            xScale = realWidth / image.rectTransform.sizeDelta.x;
            yScale = realHeight / image.rectTransform.sizeDelta.y;
        }

        // Team-fight maps overwrite both scales and offsets. The added terms give offestX =
        // 2021.92 + 95.72302 * 0.02 ≈ 2023.834 and offestY = 2045.286 + 52.53601 * 0.02 ≈
        // 2046.337.
        if (Singleton<Global>.Instance.IsTeamFightMap())
        {
            realWidth = 95.72302f;
            realHeight = 52.53601f;
            if (pathFinder != null)
            {
                xScale = realWidth / image.rectTransform.sizeDelta.x + 0.02f;
                yScale = realHeight / image.rectTransform.sizeDelta.y + 0.02f;
            }
            offestX = 2021.92f + realWidth * 0.02f;
            offestY = 2045.286f + realHeight * 0.02f;
        }
        // The car marker is hidden on team-fight maps, where the local role is drawn through
        // roleList instead.
        GameUtility.SetActiveSelf(mCarPoint.gameObject, !Singleton<Global>.Instance.IsTeamFightMap());

        // Positions the car marker now rather than waiting up to six frames for Update.
        UpdateMyPoint();
    }

    void UpdateMyPoint()
    {
        // Team-fight maps never move mCarPoint here; their role markers move only when UpdateRes
        // runs.
        if (Singleton<Global>.Instance.IsTeamFightMap())
        {
            return;
        }
        if (mCarPoint != null)
        {
            if (Singleton<GameScene>.Instance.mainRole != null)
            {
                if (isTop)
                {
                    for (int j = 0; j < topList.Count; j++)
                    {
                        // Only the top marker with the local role's id is moved, and only while it
                        // is not parked at resetPos, so a marker that UpdateRes did not place
                        // stays hidden.
                        if (topList[j].id == Singleton<Global>.Instance.role.id && topList[j].rect.anchoredPosition != (Vector2)resetPos)
                        {
                            // Same mapping as UpdateRes: the distance of world X and Z from the
                            // offsets, divided by the scales. Mathf.Abs keeps both coordinates
                            // non-negative.
                            Vector3 v = new Vector3(
                            Mathf.Abs(Singleton<GameScene>.Instance.mainRole.position.x - offestX) / xScale,
                            Mathf.Abs(Singleton<GameScene>.Instance.mainRole.position.z - offestY) / yScale,
                            0
                            );
                            topList[j].rect.anchoredPosition = v;
                        }
                    }
                }
                else
                {
                    mCarPoint.anchoredPosition = new Vector3(
                    Mathf.Abs(Singleton<GameScene>.Instance.mainRole.position.x - offestX) / xScale,
                    Mathf.Abs(Singleton<GameScene>.Instance.mainRole.position.z - offestY) / yScale,
                    0
                    );
                }
            }
        }

    }

    //更新全图数据
    public void UpdateRes(m_vmap_res_toc vo)
    {
        // Parking every marker first leaves any pooled item not placed below at resetPos. Counts
        // can therefore shrink between messages without destroying objects.
        ResetAllPos();
        MapPointItem item;

        // Bosses, dragons and elites use the object's index in vo.objects as their pool index.
        // Each of the three passes scans the whole list and looks up the monster config for every
        // object.
        for (int i = 0; i < vo.objects.Count; i++)
        {
            ConfigMonsterData monsterConfig = Singleton<SceneConfigMgr>.Instance.GetMonsterConfig(vo.objects[i].typeid);
            if (monsterConfig.group == 1)//boos
            {
                item = GetPointItem(i, targetPoint, depth3, bossList);
                item.id = vo.objects[i].id;
                if (item.changeImg != null)
                {
                    item.changeImg.SetSprite("boss");
                    item.changeImg.SetNativeSize();
                }
                item.rect.anchoredPosition = new Vector3(
                  Mathf.Abs((float)vo.objects[i].pos.tx - offestX) / xScale,
                  Mathf.Abs((float)vo.objects[i].pos.tz - offestY) / yScale,
                  0
                  );
            }
        }

        for (int i = 0; i < vo.objects.Count; i++)
        {
            ConfigMonsterData monsterConfig = Singleton<SceneConfigMgr>.Instance.GetMonsterConfig(vo.objects[i].typeid);
            if (monsterConfig.group == 4)//dragon
            {
                item = GetPointItem(i, targetPoint, depth3, dragonList);
                item.id = vo.objects[i].id;
                if (item.changeImg != null)
                {
                    item.changeImg.SetSprite("dragon");
                    item.changeImg.SetNativeSize();
                }
                item.rect.anchoredPosition = new Vector3(
                  Mathf.Abs((float)vo.objects[i].pos.tx - offestX) / xScale,
                  Mathf.Abs((float)vo.objects[i].pos.tz - offestY) / yScale,
                  0
                  );
            }
        }

        for (int i = 0; i < vo.objects.Count; i++)
        {
            ConfigMonsterData monsterConfig = Singleton<SceneConfigMgr>.Instance.GetMonsterConfig(vo.objects[i].typeid);
            if (monsterConfig.group == 3)//elite
            {
                item = GetPointItem(i, targetPoint, depth3, eliteList);
                item.id = vo.objects[i].id;
                if (item.changeImg != null)
                {
                    item.changeImg.SetSprite("elite");
                    item.changeImg.SetNativeSize();
                }
                item.rect.anchoredPosition = new Vector3(
                  Mathf.Abs((float)vo.objects[i].pos.tx - offestX) / xScale,
                  Mathf.Abs((float)vo.objects[i].pos.tz - offestY) / yScale,
                  0
                  );
            }
        }

        // Towers and roles are drawn only on team-fight maps; the else branch handles baddies,
        // tops and traced targets.
        if (Singleton<Global>.Instance.IsTeamFightMap())
        {
            // Separate counters keep each camp's towers packed in its own pool. For example,
            // towers A (own), B (other) and C (own) take bTowerList[0], rTowerList[0] and
            // bTowerList[1].
            int w = 0;
            int r = 0;
            for (int i = 0; i < vo.towers.Count; i++)
            {
                // Towers with hp 0 or less, and those of type 6011, are skipped and take no pool
                // slot.
                if (vo.towers[i].hp > 0 && vo.towers[i].typeid != 6011)
                {
                    if (vo.towers[i].camp == Singleton<GameScene>.Instance.camp)
                    {
                        item = GetPointItem(w, targetPoint, depth3, bTowerList);
                        item.id = vo.towers[i].id;
                        if (item.changeImg != null)
                        {
                            item.changeImg.SetSprite("btower");
                            item.changeImg.SetNativeSize();
                        }
                        w++;
                    }
                    else
                    {
                        item = GetPointItem(r, targetPoint, depth3, rTowerList);
                        item.id = vo.towers[i].id;
                        if (item.changeImg != null)
                        {
                            item.changeImg.SetSprite("rtower");
                            item.changeImg.SetNativeSize();
                        }
                        r++;
                    }

                    // item is whichever of the two branches above just fetched.
                    item.rect.anchoredPosition = new Vector3(
                      Mathf.Abs((float)vo.towers[i].pos.tx - offestX) / xScale,
                      Mathf.Abs((float)vo.towers[i].pos.tz - offestY) / yScale,
                      0
                      );
                }
            }

            // roleIndex advances only for drawn roles, so skipped dead or hidden roles leave no
            // gaps in roleList.
            int roleIndex = 0;
            for (int i = 0; i < vo.roles.Count; i++)
            {
                if (vo.roles[i].hp > 0)
                {
                    if (vo.roles[i].camp != Singleton<GameScene>.Instance.camp)
                    {
                        // Other-camp roles are shown only when TeamFightDataMgr reports them
                        // visible; own-camp roles are drawn whenever alive.
                        if (!Singleton<TeamFightDataMgr>.Instance.IsEneryShow(vo.roles[i].id))
                        {
                            continue;
                        }
                    }
                    if (vo.roles[i].id == Singleton<Global>.Instance.role.id)
                    {
                        // The parent argument only matters when GetPointItem clones a new item; a
                        // reused roleList item keeps whichever layer it was created under. The
                        // local role gets camp sprite "3".
                        item = GetPointItem(roleIndex, targetPoint_6, depth2, roleList);
                        if (item.campIcon != null)
                        {
                            item.campIcon.SetSprite("3");
                        }
                    }
                    else
                    {
                        item = GetPointItem(roleIndex, targetPoint_6, depth3, roleList);
                        if (item.campIcon != null)
                        {
                            item.campIcon.SetSprite(vo.roles[i].camp == Singleton<GameScene>.Instance.camp ? "1" : "2");
                        }
                    }
                    roleIndex++;

                    if (item.icon != null)
                    {
                        item.icon.SetIcon((vo.roles[i].carrer).ToString());
                    }

                    item.rect.anchoredPosition = new Vector3(
                      Mathf.Abs((float)vo.roles[i].pos.tx - offestX) / xScale,
                      Mathf.Abs((float)vo.roles[i].pos.tz - offestY) / yScale,
                      0
                      );

                    // This id is what ShowCmdEffect matches when lighting a command highlight.
                    item.id = vo.roles[i].id;
                }
            }
        }
        else
        {
            // Uses i from vo.baddies as the pool index, so a skipped baddie leaves its pool slot
            // parked.
            for (int i = 0; i < vo.baddies.Count; i++)
            {
                // A baddie is drawn here only if no other list claims it: it is not a top, not the
                // ally, not a key 2 or 3 entry in targetPos, and not the local role.
                if (!InArray(vo.tops, vo.baddies[i].id) &&
                    !IsAlly(vo.baddies[i].id) &&
                      !IsEnemy(vo.baddies[i].id) && vo.baddies[i].id != Singleton<Global>.Instance.role.id)
                {
                    item = GetPointItem(i, targetPoint, depth3, badList);
                    if (item.changeImg != null)
                    {
                        item.changeImg.SetSprite("bad");
                        item.changeImg.SetNativeSize();
                    }

                    item.rect.anchoredPosition = new Vector3(
                       Mathf.Abs((float)vo.baddies[i].pos.tx - offestX) / xScale,
                       Mathf.Abs((float)vo.baddies[i].pos.tz - offestY) / yScale,
                       0
                       );
                }
            }

            // Reset before scanning tops so that isTop reflects only this message.
            isTop = false;

            for (int i = 0; i < vo.tops.Count; i++)
            {
                // The ally is skipped among the tops, leaving its slot at index i parked.
                if (!IsAlly(vo.tops[i].id))
                {
                    if (vo.tops[i].id == Singleton<Global>.Instance.role.id)
                    {
                        isTop = true;
                    }
                    item = GetPointItem(i, targetPoint, depth2, topList);
                    item.id = vo.tops[i].id;
                    if (item.changeImg != null)
                    {
                        // The sprite depends on the top's position in vo.tops, not on its id.
                        item.changeImg.SetSprite(GetTopGO(i));
                        item.changeImg.SetNativeSize();
                    }
                    item.rect.anchoredPosition = new Vector3(
                       Mathf.Abs((float)vo.tops[i].pos.tx - offestX) / xScale,
                       Mathf.Abs((float)vo.tops[i].pos.tz - offestY) / yScale,
                       0
                       );
                }
            }

            // These entries come from the last UpdateEnemy. Keys 2 and 3 are drawn as enemies and
            // key 1 as an ally; any other key keeps the sprite that pool item last had.
            var enemy = targetPos.GetEnumerator();

            int index = 0;
            while (enemy.MoveNext())
            {
                // Enemy entries that are already drawn as a top, or that are the ally or the local
                // role, are skipped so no one gets two markers.
                if ((enemy.Current.Key == 2 || enemy.Current.Key == 3) && (InArray(vo.tops, enemy.Current.Value.id)
                          || IsAlly(enemy.Current.Value.id)
                          || enemy.Current.Value.id == Singleton<Global>.Instance.role.id))
                {
                    continue;
                }

                item = GetPointItem(index, targetPoint, depth3, targetList);
                item.rect.anchoredPosition = new Vector3(
                        Mathf.Abs((float)enemy.Current.Value.pos.tx - offestX) / xScale,
                       Mathf.Abs((float)enemy.Current.Value.pos.tz - offestY) / yScale,
                       0
                       );
                if (item.changeImg != null)
                {
                    if (enemy.Current.Key == 2 || enemy.Current.Key == 3)
                    {
                        item.changeImg.SetSprite("enemy");
                    }
                    else if (enemy.Current.Key == 1)
                    {
                        item.changeImg.SetSprite("ally");
                    }
                    item.changeImg.SetNativeSize();
                }
                index++;
            }

            // When the local role is a top, its top marker stands in for the car marker.
            GameUtility.SetActiveSelf(mCarPoint.gameObject, !isTop);
        }
    }

    private bool InArray(List<p_object_pos> array, uint id)
    {
        for (int i = 0; i < array.Count; i++)
        {
            if (array[i].id == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True only for ids stored under key 2 or 3 in targetPos; returns false whenever the
    /// targetPoint template is missing.
    /// </summary>
    private bool IsEnemy(uint id)
    {
        if (targetPoint != null)
        {
            var enemy = targetPos.GetEnumerator();

            while (enemy.MoveNext())
            {
                if (enemy.Current.Key == 2 || enemy.Current.Key == 3)
                {
                    if (enemy.Current.Value.id == id)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    private bool IsAlly(uint id)
    {
        // Only one ally id is compared, so at most one id counts as an ally.
        uint aId = BaseController<AllyController>.Instance.GetAllyId();
        if (id == aId)
            return true;
        return false;
    }

    /// <summary>
    /// Indexes past 2 fall back to the first-rank sprite.
    /// </summary>
    private string GetTopGO(int index)
    {
        if (index == 0)
        {
            return "top";
        }
        else if (index == 1)
        {
            return "top2";
        }
        else if (index == 2)
        {
            return "top3";
        }
        else
        {
            return "top";
        }
    }

    /// <summary>
    /// Reuses list[index] when the pool is long enough; otherwise it clones go under parent and
    /// appends the clone. Either way the camp scale is reapplied.
    /// </summary>
    private MapPointItem GetPointItem(int index, GameObject go, RectTransform parent, List<MapPointItem> list)
    {
        if (list.Count > index)
        {
            MapPointItem item = list[index];
            item.gameObject.transform.localScale = GetCampScale();
            return item;
        }
        else
        {
            MapPointItem item = CreatePoint(go, parent);
            item.gameObject.transform.localScale = GetCampScale();
            list.Add(item);
            return list[list.Count - 1];
        }
    }

    private List<MapPointItem> bossList = new List<MapPointItem>();
    private List<MapPointItem> dragonList = new List<MapPointItem>();
    private List<MapPointItem> eliteList = new List<MapPointItem>();
    private List<MapPointItem> badList = new List<MapPointItem>();
    private List<MapPointItem> topList = new List<MapPointItem>();
    private List<MapPointItem> bTowerList = new List<MapPointItem>();
    private List<MapPointItem> rTowerList = new List<MapPointItem>();
    private List<MapPointItem> roleList = new List<MapPointItem>();
    private List<MapPointItem> targetList = new List<MapPointItem>();

    /// <summary>
    /// Parking position for unused markers. UpdateMyPoint also compares against it to tell placed
    /// items from parked ones.
    /// </summary>
    private Vector3 resetPos = new Vector3(-1000, -1000, 0);

    private MapPointItem CreatePoint(GameObject pos, RectTransform parent)
    {
        GameObject go = GameObject.Instantiate(pos);
        go.SetActive(true);
        GameUtility.AddChild(parent.gameObject, go, true);
        MapPointItem item = go.AddComponent<MapPointItem>();
        // rect is assigned here, after AddComponent, because MapPointItem.Awake does not set it.
        item.rect = go.GetComponent<RectTransform>() as RectTransform;
        return item;
    }


    /// <summary>
    /// Seconds that both the command highlight cooldown and the object cooldown last.
    /// </summary>
    public float cdTime = 5;

    /// <summary>
    /// Lights only the role marker whose id matches and turns every other one off. It then restarts
    /// the cooldown, so Update hides the highlight cdTime seconds later.
    /// </summary>
    public void ShowCmdEffect(uint id)
    {
        for (int i = 0; i < roleList.Count; i++)
        {
            if (roleList[i] != null)
            {
                if (roleList[i].id == id)
                {
                    if (roleList[i].anim != null)
                    {
                        GameUtility.SetActiveSelf(roleList[i].anim, true);
                    }
                }
                else
                {
                    if (roleList[i].anim != null)
                    {
                        GameUtility.SetActiveSelf(roleList[i].anim, false);
                    }
                }
            }
        }
        StartCMDCD();
    }

    private float cdStart = 0;

    private void StartCMDCD()
    {
        // Time.realtimeSinceStartup is used, so the countdown ignores Time.timeScale.
        cmdcdTimeTick = cdTime;
        cdStart = Time.realtimeSinceStartup;
    }
    private float objcdStart = 0;

    public void HideCmdEffect()
    {
        for (int i = 0; i < roleList.Count; i++)
        {
            if (roleList[i] != null && roleList[i].anim != null)
            {
                GameUtility.SetActiveSelf(roleList[i].anim, false);
            }
        }
    }

    /// <summary>
    /// Searches both tower pools; if the id appears more than once, the last match gets the effect.
    /// Nothing plays if no tower marker has this id.
    /// </summary>
    public void ShowTowerEffect(p_vmap_tower tower)
    {
        GameObject showP = null;
        for (int i = 0; i < bTowerList.Count; i++)
        {
            if (bTowerList[i].id == tower.id)
            {
                showP = bTowerList[i].gameObject;
            }
        }
        for (int i = 0; i < rTowerList.Count; i++)
        {
            if (rTowerList[i].id == tower.id)
            {
                showP = rTowerList[i].gameObject;
            }
        }
        if (showP != null)
        {
            Singleton<EffectManager>.Instance.PlayUIEffect(AssetBundleURL.UIEFFECT_BOSS_BORN, showP.transform, 2.5f, 0f);
        }
    }

    /// <summary>
    /// Which anchor gets the effect swaps with camp: for camp 2, isMy picks myCamp, and for any
    /// other camp, isMy picks otherCamp.
    /// </summary>
    public void ShowDragonEffect(bool isMy)
    {
        if (Singleton<GameScene>.Instance.camp == 2)
        {
            if (isMy)
            {
                Singleton<EffectManager>.Instance.PlayUIEffect(AssetBundleURL.UIEFFECT_DRAGON_BORN, myCamp.transform, 5, 0f);
            }
            else
            {
                Singleton<EffectManager>.Instance.PlayUIEffect(AssetBundleURL.UIEFFECT_DRAGON_BORN, otherCamp.transform, 5, 0f);
            }
        }
        else
        {
            if (!isMy)
            {
                Singleton<EffectManager>.Instance.PlayUIEffect(AssetBundleURL.UIEFFECT_DRAGON_BORN, myCamp.transform, 5, 0f);
            }
            else
            {
                Singleton<EffectManager>.Instance.PlayUIEffect(AssetBundleURL.UIEFFECT_DRAGON_BORN, otherCamp.transform, 5, 0f);
            }
        }

    }

    /// <summary>
    /// Reuses the boss marker with the same id, or creates and places a new one, so the effect
    /// always has a marker to play on.
    /// </summary>
    public void ShowObjEffect(p_object_pos obj)
    {
        bool showCreate = true;
        GameObject showP = null;
        for (int i = 0; i < bossList.Count; i++)
        {
            if (bossList[i].id == obj.id)
            {
                showP = bossList[i].gameObject;
                showCreate = false;
            }
        }
        if (showCreate)
        {
            // Passing bossList.Count always makes GetPointItem clone a new item.
            MapPointItem item = GetPointItem(bossList.Count, targetPoint, depth3, bossList);
            item.id = obj.id;
            if (item.changeImg != null)
            {
                item.changeImg.SetSprite("boss");
                item.changeImg.SetNativeSize();
            }
            item.rect.anchoredPosition = new Vector3(
              Mathf.Abs((float)obj.pos.tx - offestX) / xScale,
              Mathf.Abs((float)obj.pos.tz - offestY) / yScale,
              0
              );
            showP = item.gameObject;
        }
        if (showP != null)
        {
            Singleton<EffectManager>.Instance.PlayUIEffect(AssetBundleURL.UIEFFECT_BOSS_BORN, showP.transform, 2.5f, 0f);
        }
        StartOBJCD();
    }
    private void StartOBJCD()
    {
        objcdTimeTick = cdTime;
        objcdStart = Time.realtimeSinceStartup;
    }

    public void HideObjEffect()
    {
    }

    /// <summary>
    /// All nine pools are parked; items are never destroyed or deactivated here.
    /// </summary>
    private void ResetAllPos()
    {
        ResetPos(bossList);
        ResetPos(dragonList);
        ResetPos(badList);
        ResetPos(topList);
        ResetPos(bTowerList);
        ResetPos(rTowerList);
        ResetPos(roleList);
        ResetPos(targetList);
        ResetPos(eliteList);
    }

    private void ResetPos(List<MapPointItem> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].rect.anchoredPosition = resetPos;
        }
    }

    Dictionary<byte, p_object_pos> targetPos = new Dictionary<byte, p_object_pos>();

    private void Update()
    {
        // Together with the reset to 0, this runs UpdateMyPoint every sixth frame.
        mStep++;
        if (mStep > 5)
        {
            UpdateMyPoint();
            mStep = 0;
        }

        if (cmdcdTimeTick > 0)
        {
            // Recomputed from the start time each frame rather than decremented, so frame-time
            // errors do not accumulate.
            cmdcdTimeTick = cdTime - (Time.realtimeSinceStartup - cdStart);
            if (cmdcdTimeTick <= 0)
            {
                cmdcdTimeTick = 0;
                HideCmdEffect();
            }
        }

        if (objcdTimeTick > 0)
        {
            objcdTimeTick = cdTime - (Time.realtimeSinceStartup - objcdStart);
            if (objcdTimeTick <= 0)
            {
                objcdTimeTick = 0;
                HideObjEffect();
            }
        }
    }

    protected float cmdcdTimeTick = 0;
    protected float objcdTimeTick = 0;
}
/// <summary>
/// Marker component holding references to a cloned template's image parts, plus the id of what it
/// currently shows.
/// </summary>
public class MapPointItem : MonoBehaviour
{
    void Awake()
    {
        PropsProxy proxy = gameObject.GetComponent<PropsProxy>();
        if (proxy != null)
        {
            // Career icons load from CARRER_ICON_PATH; UpdateRes sets the icon name from the
            // role's carrer value.
            icon = base.gameObject.AddComponent<GUIAltasIcon>();
            icon.assetbundleUrl = AssetBundleURL.CARRER_ICON_PATH;
            campIcon = proxy.Get<GUIChangeSpriteImage>("CampImg");
            anim = proxy.GetGameObject("EffectImg");
        }
        // changeImg is read from the root object whether or not a PropsProxy exists. UpdateRes
        // checks each of these references for null before use.
        changeImg = this.GetComponent<GUIChangeSpriteImage>();
    }

    public GUIChangeSpriteImage changeImg;
    public GUIAltasIcon icon;
    public GUIChangeSpriteImage campIcon;
    public GameObject anim;
    public RectTransform rect;
    public uint type;
    /// <summary>
    /// Matched by ShowCmdEffect, ShowTowerEffect and ShowObjEffect to find the marker for a given
    /// object.
    /// </summary>
    public uint id;
}

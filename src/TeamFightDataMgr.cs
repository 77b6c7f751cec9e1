/*
 * Keeps the latest battle-map snapshot and works out what the local player's side may see.
 * UpdateRes splits the snapshot's roles into own-camp members and other-camp enemies, and compares
 * own-camp tower HP with the previous snapshot to show damage and destruction warnings. It then
 * marks an enemy visible when it is near any own-camp member or own tower and not on a grass tile.
 * IsEneryShow reads that result, and the game panel receives the list of teammates other than the
 * local role. CleanData resets the lists and the warning throttle.
 */
using Game;
using System.Collections.Generic;

public class TeamFightDataMgr : Singleton<TeamFightDataMgr>
{
    public const string CMD_3KILL = "3";
    public const string CMD_5KILL = "5";
    public const string CMD_GOD = "7";
    public const string CMD_ACK = "CMD_ACK";
    public const string CMD_DEF = "CMD_DEF";
    public const string CMD_RALLY = "CMD_RALLY";
    public const string CMD_PULLOUT = "CMD_PULLOUT";
    public const string CMD_BOSS_REFRESH = "CMD_BOSS_REFRESH";
    public const string CMD_BOSS_REFRESH_BEFORE = "CMD_BOSS_REFRESH_BEFORE";
    public const string CMD_BOSS_REFRESH_DEAD = "CMD_BOSS_REFRESH_DEAD";

    private List<p_vmap_role> roles = new List<p_vmap_role>();
    private List<p_vmap_role> members = new List<p_vmap_role>();
    private List<p_vmap_role> enemys = new List<p_vmap_role>();    

    private List<p_vmap_role> enemyShows = new List<p_vmap_role>();
	private List<p_vmap_role> membersShows = new List<p_vmap_role>();	
    private List<p_vmap_tower> towers = new List<p_vmap_tower>();
	/// <summary>
	/// Time of the last tower-damage warning; it limits that warning to one per 15 time units.
	/// </summary>
	private uint lastTowerHPTipTime;
	private uint lastTowerDeadTipTime;
	
    public p_vmap_role GetRole(uint id)
    {
        for (int i = 0; i < roles.Count; i++)
        {
            if (roles[i].id == id)
            {
                return roles[i];
            }
        }
        return null;
    }
	
	public void CleanData()
	{
		members.Clear();
        enemys.Clear();
        enemyShows.Clear();
		membersShows.Clear();
        towers.Clear();
		// Reset so the first tower damage in the next match warns at once.
		lastTowerHPTipTime = 0;
	}

    public void UpdateRes(m_vmap_res_toc vo)
    {
        members.Clear();
        enemys.Clear();
        enemyShows.Clear();
		membersShows.Clear();
		
		// Here towers still holds the previous snapshot, so this comparison must run before the
		// assignment below replaces it.
		for(int i=0; i<towers.Count; i++)
		{
			//敌方
			if(towers[i].camp == GameScene.Instance.camp)
			{
				bool isDead = true;
				for(int j=0; j<vo.towers.Count; j++)
				{
					if(vo.towers[j].id == towers[i].id)
					{
						// Warns when HP dropped and more than 15 units have passed since the last
						// warning; with the last warning at 100, it can fire at 116 but not at
						// 115.
						if(towers[i].hp > vo.towers[j].hp && Global.Instance.systemTime > lastTowerHPTipTime + 15)
						{
							SingletonMonoBehaviour<UIRoot>.Instance.uiGamePanel.ShowCmdEffect(AssetBundleURL.UIEFFECT_TWOER_HP_TIP, 4);
							SingletonMonoBehaviour<UIMiniMap>.Instance.ShowTowerEffect(vo.towers[j]);
							
							lastTowerHPTipTime = (uint)Global.Instance.systemTime;
						}
						isDead = false;
					}
				}
				// A previous own-camp tower missing from the new snapshot counts as destroyed;
				// this warning is not throttled.
				if(isDead)
				{
					SingletonMonoBehaviour<UIRoot>.Instance.uiGamePanel.ShowCmdEffect(AssetBundleURL.UIEFFECT_TWOER_DEAD_TIP, 4);
				}
			}
		}
		towers = vo.towers;
        for (int i = 0; i < vo.roles.Count; i++)
        {
            if (vo.roles[i].camp == GameScene.Instance.camp)
            {
                members.Add(vo.roles[i]);
            }
            else if (vo.roles[i].camp != GameScene.Instance.camp)
            {
                enemys.Add(vo.roles[i]);
            }
        }

        //把自己和已方防御塔当成瞭望者
        List<p_tile_dir> teamPos = new List<p_tile_dir>();
        for (int i = 0; i < members.Count; i++)
        {
            teamPos.Add(members[i].pos);
        }

        for (int i = 0; i < vo.towers.Count; i++)
        {
            if (vo.towers[i].camp == GameScene.Instance.camp)
            {
                teamPos.Add(vo.towers[i].pos);
            }
        }

        //添加显示
        for (int i = 0; i < enemys.Count; i++)
        {
            for (int j = 0; j < teamPos.Count; j++)
            {
                // The first viewer in range decides the enemy's visibility. If the enemy stands on
                // grass, the loop breaks without trying other viewers, because the grass test
                // depends only on the enemy's tile.
                if (CheckShowDist(enemys[i].pos, teamPos[j]))
                {
                    //判定草丛
                    if (!CheckShowGlass(enemys[i].pos))
                    {
                        break;
                    }

                    enemyShows.Add(enemys[i]);
                    break;
                }
            }
        }
		
		for(int i=0; i<members.Count; i++)
		{
			// The local role is left out of the teammate display list.
			if(members[i].id != Global.Instance.role.id)
			{
				membersShows.Add(members[i]);
			}
		}
		
		SingletonMonoBehaviour<UIRoot>.Instance.uiGamePanel.UpdateTeamMember(membersShows);
    }

    public bool IsEneryShow(uint id)
    {
        for (int i = 0; i < enemyShows.Count; i++)
        {
            if (enemyShows[i].id == id)
            {
                return true;
            }
        }

        return false;
    }

    //格子接近
    public bool CheckShowDist(p_tile_dir tileA, p_tile_dir tileB)
    {
        // In range means strictly less than 10 in SkillUtils.Dist units.
        return SkillUtils.Dist(tileA.tx, tileA.tz, tileB.tx, tileB.tz) < 10;
    }

    public bool CheckShowGlass(p_tile_dir tileA)
    {
        // A grass id above 0 marks grass, which hides an enemy.
        if (XPathUtil.GetGlassID(tileA.tx, tileA.tz) > 0)
        {
            return false;
        }
        return true;
    }
}

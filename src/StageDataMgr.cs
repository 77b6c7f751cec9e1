/*
 * Loads the stage config table once, on first use, and groups the stages by their group number.
 * Every public lookup calls InitDatas first, so callers never need to initialise the manager
 * themselves. Groups are kept in a list and searched in order. The level gate and the help text
 * for the current stage read the role from Global.Instance.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;

/// <summary>
/// Config row type for the stage table, keyed by the stage id through GetKey.
/// </summary>
public class ConfigStageData : Game.f_stage, IConfig<int>
{
    public int GetKey()
    {
        return this.id;
    }
}



/// <summary>
/// 段位组
/// </summary>
public class ConfigStageGroupData
{
    public int group;
    public string name;
    public string sub_name;

    public List<ConfigStageData> stages;
}

/// <summary>
/// Lazy-loaded cache of stage rows and stage groups; both collections are filled together on the
/// first InitDatas call.
/// </summary>
public class StageDataMgr : Singleton<StageDataMgr>
{
    /// <summary>
    /// 段位列表
    /// </summary>
    private Dictionary<int, ConfigStageData> stages;
    /// <summary>
    /// 段位组列表
    /// </summary>
    private List<ConfigStageGroupData> stageGroups;

    /// <summary>
    /// Runs the load only while stages is null, so later calls return at once. Each stage joins the
    /// first group with the same group number, or starts a new group. For example, stages in groups
    /// 1, 1, 2 give two groups, the first holding two stages. Groups and their stage lists follow
    /// the dictionary's enumeration order.
    /// </summary>
    public void InitDatas()
    {
        if (stages == null)
        {
            stages = XMLReader.ReadBinaryConfigs<int, ConfigStageData>("f_stage");
            stageGroups = new List<ConfigStageGroupData>();
            var e = stages.GetEnumerator();
            while (e.MoveNext())
            {
                int i;
                for (i = 0; i < stageGroups.Count; i++)
                {
                    if (stageGroups[i].group == e.Current.Value.group)
                    {
                        stageGroups[i].stages.Add(e.Current.Value);
                        break;
                    }
                }

                // The loop ran to the end without a break, so no group with this number exists
                // yet.
                if (i == stageGroups.Count)
                {
                    ConfigStageGroupData gdata = new ConfigStageGroupData();
                    gdata.group = e.Current.Value.group;
                    // The group's display name comes from group_name of the first stage seen for
                    // that group; sub_name is not filled here.
                    gdata.name = e.Current.Value.group_name;
                    gdata.stages = new List<ConfigStageData>();
                    gdata.stages.Add(e.Current.Value);
                    stageGroups.Add(gdata);
                }
            }
        }
    }

    /// <summary>
    /// 获取所有段位
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, ConfigStageData> GetStages()
    {
        this.InitDatas();
        return this.stages;
    }

    /// <summary>
    /// 获取id对应段位信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ConfigStageData GetStage(int id)
    {
        this.InitDatas();
        ConfigStageData data;
        // Returns null when the id is not in the table.
        this.stages.TryGetValue(id, out data);
        return data;
    }

    /// <summary>
    /// 获取段位组列表
    /// </summary>
    /// <returns></returns>
    public List<ConfigStageGroupData> GetStageGroupList()
    {
        this.InitDatas();

        return this.stageGroups;
    }

    /// <summary>
    /// 获取段位组配置信息
    /// </summary>
    /// <param name="id">段位组id</param>
    /// <returns></returns>
    public ConfigStageGroupData GetStageGroupConfig(int id)
    {
        this.InitDatas();

        // Linear search through the groups by group number; returns null when none matches.
        for (int i = 0; i < this.stageGroups.Count; i++)
        {
            if (this.stageGroups[i].group == id)
            {
                return this.stageGroups[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 获取当前段位在同组中的index
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetStageIndexInGroup(int id)
    {
        // Returns the stage's position within its own group's list, not its position overall. For
        // example, the second stage listed in group 2 gives 1. An unknown id also gives 0, the
        // same as the first position.
        this.InitDatas();

        for (int i = 0; i < this.stageGroups.Count; i++)
        {
            for (int j = 0; j < this.stageGroups[i].stages.Count; j++)
            {
                if (this.stageGroups[i].stages[j].id == id)
                {
                    return j;
                }
            }
        }

        return 0;
    }

    /// <summary>
    ///  等级是否足够开启段位模式
    /// </summary>
    /// <param name="lv"></param>
    /// <returns></returns>
    public bool CheckOpen(int lv)
    {
        // Stage mode opens from level 4 upward; CheckOpen() applies the same rule to the current
        // role.
        return lv >= 4;
    }

    /// <summary>
    /// 当前角色等级是否足够开启段位模式
    /// </summary>
    /// <returns></returns>
    public bool CheckOpen()
    {
        return Global.Instance.role.lv >= 4;
    }

    /// <summary>
    /// 获取展示说明文字
    /// </summary>
    /// <returns></returns>
    public string GetInfoTip()
    {
        string tip = "当前段位（{0}）升降星规则\n在个人模式中排名前{1}名，加{2}星";

        // Reads the current role's stage, then finds the entry for that stage in the individual
        // qualifying map's stage list. The loop does not break, so if several entries match, the
        // last one is used.
        ConfigStageData cStage = Singleton<StageDataMgr>.Instance.GetStage(Global.Instance.role.stage_lv);
        ConfigMapData mapConfig = Singleton<SceneConfigMgr>.Instance.GetMapConfig(SceneDataManager.INDIVIDUAL_QUALIFYING_MAP);
        f_vmap_stage vmapStage = null;
        for (int i = 0; i < mapConfig.stage.Count; i++)
        {
            if(Global.Instance.role.stage_lv == mapConfig.stage[i].id)
            {
                vmapStage = mapConfig.stage[i];
            }
        }

        tip = string.Format(tip, cStage.name, vmapStage.win_ranking, vmapStage.win_val);

        // The "lose stars" line is added only when win_ranking is anything other than 99.
        if (vmapStage.win_ranking != 99)
        {
            tip +=string.Format("\n在个人模式中排名未进{0}名，减{1}星",vmapStage.lose_ranking,vmapStage.lose_val);
        }

        // The score threshold in the last line comes from the current stage's score field.
        tip +=string.Format("\n在团战模式中胜利，加1星\n在团战模式中失败，减1星\nPs：积极对战，积分达到{0}，即使失败也不会减星\n团战挂机会受到严重惩罚哦",cStage.score);

        return tip;
    }
}

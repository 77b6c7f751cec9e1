#region 模块信息
/**************************************
* 模块名: SceneConfigMgr
* 通过此类来获取游戏中的配置
* 建议所有其他模块中对Parser的访问都使用此类
**************************************/

#endregion
using System.Collections.Generic;
using System;
using Game;

/// <summary>
/// 配置数据管理类
/// </summary>
public class SceneConfigMgr : Singleton<SceneConfigMgr>
{
    /// <summary>
    /// Tables loaded in InitDatas; towerConfigs and roleSkins stay null until first use, and
    /// carrerConfigList is built from carrerConfigs on demand.
    /// </summary>
    private Dictionary<uint, ConfigMapData> mapConfig;
    private Dictionary<int, ConfigMonsterData> monsterConfigs;
    private Dictionary<int, ConfigTrapData> trapConfigs;

    private Dictionary<int, ConfigTowerData> towerConfigs;
    private Dictionary<uint, ConfigCarrerData> carrerConfigs;
    /// <summary>
    /// Built once by GetCarrerConfigList and then returned as is; nothing in this class clears or
    /// rebuilds it.
    /// </summary>
    private List<ConfigCarrerData> carrerConfigList;
    private Dictionary<int, ConfigStaticData> staticConfigs;
    private Dictionary<int, ConfigSkillData> skillConfigs;
    private Dictionary<int, ConfigSounds> soundConfigs;

    /// <summary>
    /// Keyed by a career id and a level joined with an underscore, the form GetCarrerVolumeConfig
    /// builds.
    /// </summary>
    private Dictionary<string, ConfigCarrerVolumeData> carrerVolumeDatas;

    private Dictionary<int, ConfigRoleSkin> roleSkins;
    private Dictionary<int, ConfigFightMsg> fightMsgs;

    private Dictionary<int, ConfigBuffShow> buffShows;

    /// <summary>
    /// Loads every table except towers and skins, which load lazily, then subscribes to the
    /// skin-list and skin-fragment events. GetMonsterConfig, GetSkillConfig, GetFightMsg and other
    /// getters read their dictionaries without a null check, so this must run before they are
    /// called.
    /// </summary>
    public void InitDatas()
    {
        this.monsterConfigs = XMLReader.ReadBinaryConfigs<int, ConfigMonsterData>("f_monster");
        this.carrerConfigs = XMLReader.ReadBinaryConfigs<uint, ConfigCarrerData>("f_carrer");
       
        this.staticConfigs = XMLReader.ReadBinaryConfigs<int, ConfigStaticData>("f_static");
        this.mapConfig = XMLReader.ReadBinaryConfigs<uint, ConfigMapData>("f_vmap");
        this.skillConfigs = XMLReader.ReadBinaryConfigs<int, ConfigSkillData>("f_skill");
        this.soundConfigs = XMLReader.ReadBinaryConfigs<int, ConfigSounds>("f_sounds");
        this.trapConfigs = XMLReader.ReadBinaryConfigs<int, ConfigTrapData>("f_trap");
        this.carrerVolumeDatas = XMLReader.ReadBinaryConfigs<string, ConfigCarrerVolumeData>("f_carrer_volume");
        this.fightMsgs = XMLReader.ReadBinaryConfigs<int, ConfigFightMsg>("f_fight_msg");

        this.buffShows = XMLReader.ReadBinaryConfigs<int, ConfigBuffShow>("f_buffshow");

        // Both events run the same handler, which rescans the skin table and lights the skin hot
        // points.
        GameDispatcher.AddEventListener("MYSKIN_LIST_CHANGE", OnPackGoodsChange);
        GameDispatcher.AddEventListener("PACK_SKIN_FRAGS_UPDATE", OnPackGoodsChange);
    }

    /// <summary>
    /// A missing body id returns 0 without logging, unlike most lookups here.
    /// </summary>
    public int GetBuffShowID(int bodyID)
    {
        ConfigBuffShow config = null;
        if (buffShows.TryGetValue(bodyID, out config))
        {
            return config.buff_id;
        }

        return 0;
    }

    /// <summary>
    /// Logs the missing id and returns null, so callers must handle null.
    /// </summary>
    public ConfigMonsterData GetMonsterConfig(int monsterid)
    {
        ConfigMonsterData config;
        if (monsterConfigs.TryGetValue(monsterid, out config))
        {
            return config;
        }
        else
        {
            GLogger.LogError("不存在monster配置：" + monsterid);
            return null;
        }
    }


    public ConfigTowerData GetTowerConfig(int towerid)
    {
        // The tower table loads on the first call and is kept for later calls.
        if (towerConfigs == null)
            towerConfigs = XMLReader.ReadBinaryConfigs<int, ConfigTowerData>("f_tower");
        ConfigTowerData config;
        if (towerConfigs.TryGetValue(towerid, out config))
        {
            return config;
        }
        else
        {
            GLogger.LogError("不存在tower配置：" + towerid);
            return null;
        }
    }

    public ConfigSkillData GetSkillConfig(int skillid)
    {
        ConfigSkillData config;
        if (skillConfigs.TryGetValue(skillid, out config))
        {
            return config;
        }
        else
        {
            GLogger.LogError("不存在技能配置：" + skillid);
            return null;
        }
    }

    public ConfigMapData GetMapConfig(uint id)
    {
        ConfigMapData config;
        if (mapConfig.TryGetValue(id, out config))
        {
            return config;
        }
        else
        {
            // On a miss TryGetValue has set config to its default value, which is what is returned
            // after the log.
            GLogger.LogError("不存在f_carvmap配置 id：" + id);
            return config;
        }
    }
    public ConfigCarrerVolumeData GetCarrerVolumeConfig(int id, int lv)
    {
        ConfigCarrerVolumeData config;
        // Example: id 3 and lv 2 give the key "3_2"; the error below prints only id, so the level
        // does not appear in the log.
        string key = id + "_" + lv;
        if (carrerVolumeDatas.TryGetValue(key, out config))
        {
            return config;
        }
        else
        {
            GLogger.LogError("不存在f_carrer_volume配置 id：" + id);
            return config;
        }
    }
    public List<ConfigCarrerData> GetCarrerConfigList()
    {
        // Built on the first call: each key goes through GetCarrerConfig, which also fills that
        // row's parsed fields, and rows with extend set are left out. Later calls return the same
        // list instance, so a change one caller makes to it is seen by every later caller.
        if (carrerConfigList == null)
        {
            carrerConfigList = new List<ConfigCarrerData>();
            ConfigCarrerData config;
            foreach (var key in carrerConfigs.Keys)
            {
                config = this.GetCarrerConfig(key);
                if (!config.extend)
                    carrerConfigList.Add(config);
            }
        }

        return carrerConfigList;
    }

    /// <summary>
    /// Returns a new array per call with one entry per career whose extend flag is false, in
    /// dictionary order. The uint id is cast to byte, which keeps only the low 8 bits, e.g. 258
    /// becomes 2.
    /// </summary>
    public SystemHeadIconData[] GetSystemHeadIcons()
    {
        List<SystemHeadIconData> sysHeadIcons = new List<SystemHeadIconData>();
        foreach (var item in carrerConfigs)
        {
            if (!item.Value.extend)
            {
                sysHeadIcons.Add(new SystemHeadIconData { carrer = (byte)item.Value.id });
            }
        }

        return sysHeadIcons.ToArray();
    }
    /// <summary>
    /// Same filter as GetSystemHeadIcons, further dropping careers RoleDataMgr reports as locked.
    /// </summary>
    public SystemHeadIconData[] GetUnLockCharacters()
    {
        List<SystemHeadIconData> sysHeadIcons = new List<SystemHeadIconData>();
        foreach (var item in carrerConfigs)
        {
            if (!item.Value.extend)
            {
                if (!Singleton<RoleDataMgr>.Instance.IsLockCarrer(item.Value.id))
                    sysHeadIcons.Add(new SystemHeadIconData { carrer = (byte)item.Value.id });
            }
        }

        return sysHeadIcons.ToArray();
    }

    /// <summary>
    /// Parses the row's resource, skills and view_player strings into cached fields on first
    /// lookup; each field is checked on its own, so parsing happens once and the results stay on
    /// the stored row for every later caller.
    /// </summary>
    public ConfigCarrerData GetCarrerConfig(uint id)
    {
        ConfigCarrerData config;
        if (carrerConfigs.TryGetValue(id, out config))
        {
            if (config.resourceList == null)
            {
                config.resourceList = ConditionUtil.StringToStringArray(config.resource);
            }
            if (config.skillDic == null)
            {
                // Maps each skill entry's id to its parsed int array; if two entries share an id,
                // the later one wins.
                config.skillDic = new Dictionary<int, int[]>();
                for (int i = 0; i < config.skills.Count; i++)
                {
                    var skillCfg = config.skills[i];
                    config.skillDic[skillCfg.id] = ConditionUtil.StringToIntArray(skillCfg.skills);
                }
            }
            if (config.viewPlayeArg == null)
            {
                config.viewPlayeArg = ConditionUtil.StringToFloatArray(config.view_player);
            }
            return config;
        }
        else
        {
            GLogger.LogError("不存在f_carrer配置 id：" + id);
            return config;
        }
    }

    public ConfigStaticData GetStaticConfig(int id)
    {
        ConfigStaticData config;
        if (staticConfigs.TryGetValue(id, out config))
        {
            return config;
        }
        else
        {
            GLogger.LogError("不存在f_static配置 id：" + id);
            return config;
        }
    }

    public ConfigTrapData GetTrapConfig(int id)
    {
        ConfigTrapData config;
        if (trapConfigs.TryGetValue(id, out config))
        {
            return config;
        }
        else
        {
            GLogger.LogError("不存在f_trap配置 id：" + id);
            return config;
        }
    }


    /// <summary>
    /// A miss logs and returns string.Empty rather than null.
    /// </summary>
    public string GetSoundName(int id)
    {
        ConfigSounds config;
        if (soundConfigs.TryGetValue(id, out config))
        {
            return config.resource;
        }
        else
        {
            GLogger.LogError("不存在f_sounds配置 id：" + id);
            return string.Empty;
        }
    }

    //判断音效是否配置
    public bool HasSound(string path)
    {
        // If InitDatas has not run, the table is read straight from the bytes file under
        // Application.dataPath; the result is kept in soundConfigs, so GetSoundName uses it too.
        if (soundConfigs == null)
            soundConfigs = XMLReader.ReadBinaryConfigsByFile<int, ConfigSounds>(FileTools.FileToBytes(UnityEngine.Application.dataPath + "/_Assetbundles/Configs/ExcelToBytes/f_sounds.bytes"), "读取f_sounds.xml出错");
        foreach (var item in soundConfigs)
        {
            if (path == item.Value.resource)
                return true;
        }
        return false;
    }
    //判断特效是否配置
    public bool HasEffect(string path)
    {
        // Same fallback as HasSound: the static and trap tables load from their bytes files only
        // while still null.
        if (staticConfigs == null)
            staticConfigs = XMLReader.ReadBinaryConfigsByFile<int, ConfigStaticData>(FileTools.FileToBytes(UnityEngine.Application.dataPath + "/_Assetbundles/Configs/ExcelToBytes/f_static.bytes"), "读取f_static出错");
        if (trapConfigs == null)
            trapConfigs = XMLReader.ReadBinaryConfigsByFile<int, ConfigTrapData>(FileTools.FileToBytes(UnityEngine.Application.dataPath + "/_Assetbundles/Configs/ExcelToBytes/f_trap.bytes"), "读取f_trap出错");
        foreach (var item in staticConfigs)
        {
            // Static rows match when path equals pick_effect exactly or contains the row's
            // resource anywhere in it; trap rows below need an exact match on resource.
            if (path == item.Value.pick_effect || path.Contains(item.Value.resource))
            {
                return true;
            }
        }
        foreach (var item in trapConfigs)
        {
            if (path == item.Value.resource)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Builds a fresh skin object not taken from the skin table: group 0, the image GetResource
    /// returns for lv, and the given career and level.
    /// </summary>
    public ConfigRoleSkin GetCarrerDefaultSkin(int carrer, int lv)
    {
        ConfigCarrerData cCfg = Singleton<SceneConfigMgr>.Instance.GetCarrerConfig((uint)carrer);
        ConfigRoleSkin skin = new ConfigRoleSkin
        {
            group = 0,
            show_img = cCfg.GetResource(lv),
            carrer = carrer,
            lv = lv,
        };
        return skin;
    }
    public void GetRoleSkinsByCarrerLv(List<ConfigRoleSkin> skins, int carrer, int lv)
    {
        // The caller's list is cleared and reused as output; the default skin comes first,
        // followed by table skins with the same career and level in dictionary order.
        skins.Clear();
        if (roleSkins == null)
            roleSkins = XMLReader.ReadBinaryConfigs<int, ConfigRoleSkin>("f_skin");
        skins.Add(this.GetCarrerDefaultSkin(carrer, lv));
        foreach (var item in roleSkins)
        {
            if (item.Value.carrer == carrer && item.Value.lv == lv)
            {
                skins.Add(item.Value);
            }
        }
    }
    public void GetRoleSkinsByCarrerLv(List<ConfigRoleSkin> skins, int carrer, int lv, bool checkNotHas)
    {
        skins.Clear();
        if (roleSkins == null)
            roleSkins = XMLReader.ReadBinaryConfigs<int, ConfigRoleSkin>("f_skin");
        foreach (var item in roleSkins)
        {
            ConfigRoleSkin skinCfg = item.Value;
            // A value of -1 matches any career or level, e.g. carrer 2 with lv -1 keeps every skin
            // of career 2. Unlike the other overload, no default skin is added.
            if ((carrer == -1 || skinCfg.carrer == carrer) && (lv == -1 || skinCfg.lv == lv))
            {
                // With checkNotHas true, skins ShopDataMgr reports as owned are skipped; with
                // false, ownership is not checked.
                if (!checkNotHas || !Singleton<ShopDataMgr>.Instance.HasSkin(skinCfg.id))
                {
                    skins.Add(skinCfg);
                }
            }
        }
    }
    //处理背包碎片变化
    private void OnPackGoodsChange()
    {
        if (roleSkins == null)
            roleSkins = XMLReader.ReadBinaryConfigs<int, ConfigRoleSkin>("f_skin");
        foreach (var item in roleSkins)
        {
            ConfigRoleSkin skinCfg = item.Value;
            // A skin counts when its convert type is 2, its career is unlocked, it is not owned,
            // and PackDataMgr confirms goods of type getArgs[0] for amount getArgs[1]; because of
            // the && order, getArgs is read only after the first three checks pass.
            if (skinCfg.convert == 2
                && !Singleton<RoleDataMgr>.Instance.IsLockCarrer((uint)skinCfg.carrer)
                && !Singleton<ShopDataMgr>.Instance.HasSkin(skinCfg.id)
                && Singleton<PackDataMgr>.Instance.HasGoodsNumByTypeID((uint)skinCfg.getArgs[0], skinCfg.getArgs[1]))
            {
                // The loop does not stop at a match, so both hot points are activated again for
                // every qualifying skin.
                Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.ACTIVE_SKIN, HotPointMgr.ACTIVE_SKIN_PET_BUTTON);
                Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.ACTIVE_SKIN, HotPointMgr.ACTIVE_SKIN_SHOP_BUTTON);
            }
        }
    }
    public bool HasCanActiveSkin(int carrer, int lv = -1)
    {
        if (roleSkins == null)
            roleSkins = XMLReader.ReadBinaryConfigs<int, ConfigRoleSkin>("f_skin");
        foreach (var item in roleSkins)
        {
            ConfigRoleSkin skinCfg = item.Value;
            // lv -1 accepts any level; otherwise the checks match OnPackGoodsChange, limited to
            // one career, and the method returns at the first skin that passes.
            if (lv == -1 || lv == skinCfg.lv)
                if (skinCfg.convert == 2 
                    && skinCfg.carrer == carrer 
                    && !Singleton<RoleDataMgr>.Instance.IsLockCarrer((uint)skinCfg.carrer)
                    && !Singleton<ShopDataMgr>.Instance.HasSkin(skinCfg.id)
                    && Singleton<PackDataMgr>.Instance.HasGoodsNumByTypeID((uint)skinCfg.getArgs[0], skinCfg.getArgs[1]))
                {
                    return true;
                }
        }
        return false;
    }
    public ConfigRoleSkin GetRoleSkin(int skinID)
    {
        // Id 0 returns null before the table is loaded and without logging.
        if (skinID == 0)
        {
            return null;
        }
        if (roleSkins == null)
            roleSkins = XMLReader.ReadBinaryConfigs<int, ConfigRoleSkin>("f_skin");
        ConfigRoleSkin config;
        if (roleSkins.TryGetValue(skinID, out config))
        {
            return config;
        }
        else
        {
            GLogger.LogError("不存在f_skin配置 id：" + skinID);
            return config;
        }
    }

    /// <summary>
    /// A miss returns null silently, with no error logged.
    /// </summary>
    public ConfigFightMsg GetFightMsg(int id)
    {
        ConfigFightMsg config;
        if (fightMsgs.TryGetValue(id, out config))
        {
            return config;
        }
        else
        {
            return null;
        }
    }

    public List<ConfigFightMsg> GetFightMsgInfos()
    {
        // Only rows with sort above 0 are kept, then ordered ascending, e.g. sorts 3, 0, 1 yield
        // the rows with 1 then 3. List.Sort is unstable, so rows with equal sort have no fixed
        // order.
        List<ConfigFightMsg> infos = new List<ConfigFightMsg>();
        foreach (var item in fightMsgs)
        {
            if (item.Value.sort > 0)
            {
                infos.Add(item.Value);
            }
        }
        infos.Sort(FightMsgCompare);
        return infos;
    }

    /// <summary>
    /// Returns 1, -1 or 0 from comparing sort, which gives ascending order.
    /// </summary>
    static int FightMsgCompare(ConfigFightMsg configA, ConfigFightMsg configB)
    {
        int order = 0;
        if (configA.sort > configB.sort)
        {
            order = 1;
        }
        else if (configA.sort < configB.sort)
        {
            order = -1;
        }
        return order;
    }
}

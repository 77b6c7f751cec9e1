/*
 * Keeps the role level and score config tables, loaded once on first use, and the player's career
 * list as the server last sent it. ConfigRoleLv and ConfigRoleScore add an integer key, the row
 * id, to the f_lv and f_score rows. Career queries scan carrerList linearly by id. Skin lookups
 * take the skin id stored for a level slot and fall back to the career's default skin from
 * SceneConfigMgr when that id is 0. InitDatas also replaces the static eatDist with a value from
 * the global ETC settings.
 */
using System;
using Game;
using UnityEngine;
using System.Collections.Generic;

public class ConfigRoleLv : f_lv, IConfig<int>
{
	public int GetKey()
	{
		return id;
	}
}


public class ConfigRoleScore : f_score, IConfig<int>
{
	public int GetKey()
	{
		return id;
	}
}

/// <summary>
/// 驾照界面属性
/// </summary>
public class UIDrivingLicenseCarData
{
    public int carid = 0;
}

////////////////////////////////////////////////////////////////////////////////////
public class RoleDataMgr : Singleton<RoleDataMgr>
{
    private Dictionary<int, ConfigRoleLv> roleLvs;
    private Dictionary<int, ConfigRoleScore> roleScores;

    public void InitDatas()
    {
        // Only roleLvs is tested, so both tables and eatDist load together on the first call and
        // never again.
        if(roleLvs == null)
        {
            roleLvs = XMLReader.ReadBinaryConfigs<int, ConfigRoleLv>("f_lv");
            roleScores = XMLReader.ReadBinaryConfigs<int, ConfigRoleScore>("f_score");

			// InvariantCulture makes a setting such as 0.8 parse the same on devices whose locale
			// uses a decimal comma. Until this runs, eatDist keeps its 0.6 default.
			eatDist = float.Parse(Singleton<Global>.Instance.GetETC("vmap_eat_dist"), System.Globalization.CultureInfo.InvariantCulture);
        }
    }

	// 角色职业相关
    List<p_carrer> carrerList;

    public int GetCarrerListCount()
    {
        // Counts owned careers whose config has extend false; with three owned careers of which
        // one is extended, the result is 2. carrerList must already be set.
        int count = 0;
        ConfigCarrerData data;

        for(int i = 0;i<carrerList.Count;i++)
        {
            data = Singleton<SceneConfigMgr>.Instance.GetCarrerConfig(carrerList[i].id);
            if(data.extend == false)
            {
                ++count;
            }
        }

        return count;
    }

	public List<p_carrer> GetCarrerList() {
		return carrerList;
	}

	public void SetCarrerList(List<p_carrer> list)
    {
		// The list is stored by reference, not copied.
		carrerList = list;
	}

	/// <summary>
	/// 当前选择职业的外观数据
	/// </summary>
	public ConfigRoleSkin GetCurrentCarrerSkin() {
		if (Singleton<Global>.Instance.role != null) {
			// Uses the active career's level 1 skin slot; a 0 there means the career's default
			// level 1 skin is used.
			int skinid = Singleton<Global>.Instance.role.pcarrer.skin.lv1;
			ConfigRoleSkin skin = null;
			if (skinid != 0) {
				skin = Singleton<SceneConfigMgr>.Instance.GetRoleSkin(skinid);
			} else {
				skin = Singleton<SceneConfigMgr>.Instance.GetCarrerDefaultSkin(Singleton<Global>.Instance.role.carrer, 1);
			}
			return skin;
		} 

		return null;
	}

    public ConfigRoleSkin GetCurrentCarrerSkin(int carrer, int lv = 1)
    {
        int skinid = 0;
        // Each lv from 1 to 4 reads the matching skin slot. Any other lv, an unowned career or an
        // unloaded list leaves skinid at 0, so the default skin for that career and lv is
        // returned. The loop does not stop at a match, so the last entry with this id wins.
        if(carrerList != null)
        {
            for (int i = 0; i < carrerList.Count; i++)
            {
                if (carrerList[i].id == carrer)
                {
                    if(lv == 1)
                    {
                        skinid = carrerList[i].skin.lv1;
                    }
                    else if(lv == 2)
                    {
                        skinid = carrerList[i].skin.lv2;
                    }
                    else if (lv == 3)
                    {
                        skinid = carrerList[i].skin.lv3;
                    }
                    else if (lv == 4)
                    {
                        skinid = carrerList[i].skin.lv4;
                    }
                }
            }
        }

        ConfigRoleSkin skin = null;
        if (skinid != 0)
        {
            skin = Singleton<SceneConfigMgr>.Instance.GetRoleSkin(skinid);
        }
        else
        {
            skin = Singleton<SceneConfigMgr>.Instance.GetCarrerDefaultSkin(carrer, lv);
        }
        return skin;
    }
    
    public p_carrer GetPCarrer(int carrer)
    {
        // Returns the first entry with this id, or null when it is absent or the list is not
        // loaded yet.
        if(carrerList != null)
        {
            for(int i =0;i<carrerList.Count;i++)
            {
                if(carrerList[i].id == carrer)
                {
                    return carrerList[i];
                }
            }
        }

        return null;
    }

    public bool HasCarrerSkin(int carrer, int skinid, int lv)
    {
        // True when the owned career's slot for lv holds skinid. A career that is not owned counts
        // as having skin 0, so for it (carrer, 0, lv) returns true and any other skin returns
        // false.
        bool hasCarrer = false;
        for (int i = 0; i < carrerList.Count; i++)
        {
            if (carrerList[i].id == carrer)
            {
                hasCarrer = true;
                if (carrerList[i].skin.lv1 == skinid && lv == 1)
                    return true;

                if (carrerList[i].skin.lv2 == skinid && lv == 2)
                    return true;

                if (carrerList[i].skin.lv3 == skinid && lv == 3)
                    return true;

                if (carrerList[i].skin.lv4 == skinid && lv == 4)
                    return true;
            }
        }

        if(hasCarrer == false && skinid == 0)
        {
            return true;
        }

        return false;
    }

    public void UpdateCarrerList(p_carrer carrer)
    {
        // Before the first list reply nothing is stored. Otherwise every entry with the same id is
        // replaced, and the career is appended only when none matched.
        if(carrerList != null)
        {
            bool isNew = true;
            for (int i = 0; i < carrerList.Count; i++)
            {
                if (carrerList[i].id == carrer.id)
                {
                    carrerList[i] = carrer;
                    isNew = false;
                }
            }

            if(isNew)
            {
                carrerList.Add(carrer);
            }
        }
    }

    public bool IsLockCarrer(uint id)
    {
        // A loaded list marks any id it lacks as locked; with no list yet, nothing counts as
        // locked.
        if (carrerList != null)
        {
            for (int i = 0; i < carrerList.Count; i++)
            {
                if (carrerList[i].id == id)
                    return false;
            }

            return true;
        }
       
        return false;
    }

    public bool IsFightCarrer(uint id)
    {
        return Singleton<Global>.Instance.role.carrer == id;
    }

    public int GetLvExp(int lv)
    {
        // InitDatas loads the tables on demand, so these getters work without an explicit init
        // beforehand.
        InitDatas();
        ConfigRoleLv data;
        roleLvs.TryGetValue(lv, out data);

        return data.xp;
    }

	public int GetLvFightExp(int lv)
	{
		// The level is clamped into 1..count and then shifted to a zero-based index: lv 0 reads
		// entry 0, and a level past the end reads the last entry.
		lv = Mathf.Clamp(lv, 1, Singleton<GameScene>.Instance.mapData.lv.Count);
		return Singleton<GameScene>.Instance.mapData.lv[lv - 1].xp;
	}

    public int GetLvModel(int lv)
    {
        InitDatas();
        ConfigRoleLv data;
        roleLvs.TryGetValue(lv, out data);

        return data.image;
    }

    public ConfigRoleScore GetRoleScore(int scoreLv)
    {
        InitDatas();
        ConfigRoleScore data;
        roleScores.TryGetValue(scoreLv, out data);

        return data;
    }

	/// <summary>
	/// 角色体型与玩家碰撞距离
	/// </summary>
	public static float eatDist = 0.6f;

}

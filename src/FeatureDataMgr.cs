/*
 * Merges feature definitions from the "f_feature" binary config with the player's owned feature
 * list, which is handed in from outside. Configs load lazily on the first lookup that needs them.
 * Each lookup writes the matching owned entry, or null, into the shared config's serverData.
 * GetFeatureList filters by type, sorts owned entries first, then puts a cached id-0 default entry
 * at the front; HasFeature always counts id 0 as owned. Changes to the owned list raise
 * FEATURES_LIST_CHANGE, or FEATURES_IMTE_UPDATE with the affected config.
 */
using System.Collections.Generic;
using Game;

public class FeatureDataMgr : Singleton<FeatureDataMgr> {

    /// <summary>
    /// Config id to config. It is null until InitPayConfig runs, and each getter loads it on
    /// demand. The values are shared objects, so the serverData written by one lookup is what every
    /// holder of that config sees.
    /// </summary>
    private Dictionary<int, ConfigFeatureData> featureConfigs;
    /// <summary>
    /// Holds one synthetic default entry per type, created once and reused, so repeated calls
    /// return the same object.
    /// </summary>
    private Dictionary<int, ConfigFeatureData> defaultEmptyConfigs;
    /// <summary>
    /// The owned list is held by reference and is null until InitMyFeatureList runs. Delete and
    /// Update change the caller's list in place.
    /// </summary>
    private List<p_feature> featureList;

    void InitPayConfig() {
        featureConfigs = XMLReader.ReadBinaryConfigs<int, ConfigFeatureData>("f_feature");
    }

    public bool isInitFeatures() {
        return featureList != null;
    }

    /// <summary>
    /// Example: configs of this type have ids 5, 3 and 8, and only 8 is owned; the result is
    /// [default(0), 8, 3, 5].
    /// </summary>
    public List<ConfigFeatureData> GetFeatureList(int type) {
        if (featureConfigs == null) {
            InitPayConfig();
        }

        List<ConfigFeatureData> list = new List<ConfigFeatureData>();
        ConfigFeatureData feature = null;

        //-------手动排序，目前有多少数据就进行添加操作
        Dictionary<int, ConfigFeatureData>.Enumerator temp = featureConfigs.GetEnumerator();
        while(temp.MoveNext()) {
            feature = temp.Current.Value;
            if (type == feature.type) {
                // This is refreshed on every call, so a feature no longer owned has its serverData
                // reset to null.
                feature.serverData = GetMyFeature(feature.id);
                list.Add(feature);
            }
        }
        //排序
        list.Sort(CompareFeature);
        
        //增加图标为默认
        list.Insert(0, GetDefaultFeature(type));
        // The default is inserted after sorting, so it stays at index 0 whatever the comparer
        // does.
        return list;
    }

    public ConfigFeatureData GetDefaultFeature(int type) {
        if (defaultEmptyConfigs == null) {
            defaultEmptyConfigs = new Dictionary<int, ConfigFeatureData>();
        }
        ConfigFeatureData config = null;
        defaultEmptyConfigs.TryGetValue(type, out config);
        if (config == null) {
            config = new ConfigFeatureData();
            config.id = 0;
            config.desc = "默认使用";
            config.type = type;
            defaultEmptyConfigs[type] = config;
        }
        return config;
    }

    /// <summary>
    /// Owned entries come before unowned ones, and ties are broken by ascending id. Each comparison
    /// runs two linear scans of the owned list.
    /// </summary>
    private int CompareFeature(ConfigFeatureData a, ConfigFeatureData b) {
        bool hasa = HasFeature(a.id);
        bool hasb = HasFeature(b.id);
        if (hasa && !hasb) {
            return -1;
        } else if (hasb && !hasa) {
            return 1;
        }

        if (a.id > b.id) {
            return 1;
        } else if (a.id < b.id) {
            return -1;
        }
        return 0;
    }
    //获取当月的会员头像框
    public ConfigFeatureData GetMapperFeatureConfig(int type) {
        if (featureConfigs == null) {
            InitPayConfig();
        }
        // The config's mapped string is matched against the year-month of the global systemTime.
        // The first match in dictionary enumeration order is returned, or null if none matches.
        string curYearMonth = TimeFormat.ToYearMonth((uint)Singleton<Global>.Instance.systemTime);
        ConfigFeatureData feature = null;

        Dictionary<int, ConfigFeatureData>.Enumerator temp = featureConfigs.GetEnumerator();
        while(temp.MoveNext()) {
            feature = temp.Current.Value;
            if (type == feature.type && feature.mapped == curYearMonth) {
                feature.serverData = GetMyFeature(feature.id);
                return feature;
            }
        }
        return null;
    }

    public ConfigFeatureData GetFeatureConfigByID(int id) {
        if (featureConfigs == null) {
            InitPayConfig();
        }
        ConfigFeatureData config = null;
        // An unknown id logs an error and returns null.
        if (!featureConfigs.TryGetValue(id, out config)) {
            GLogger.LogError("不存在外观id:" + id);
        }

        return config;
    }
    public List<p_feature> GetFeatureList() {
        return featureList;
    }

	//判断是否为当前使用的
	public bool IsCurrentUseFeature(int id, int type) {
		// Type codes map to the role's equipped slots: 2 is border, 1 is chat_popup and 3 is ui.
		// Any other type returns false.
		if (type == 2) {
			return id == Singleton<Global>.Instance.role.feature.border;
		}
		else if (type == 1) {
			return id == Singleton<Global>.Instance.role.feature.chat_popup;
		}
		else if (type == 3) {
			return id == Singleton<Global>.Instance.role.feature.ui;
		}
		return false;
	}
    public bool HasFeature(int id) {
        // Id 0 is the synthetic default entry, so it counts as owned even before the list arrives.
        if (id == 0) {
            return true;
        }
        if (featureList != null) {
            for (int i = 0; i < featureList.Count; i++) {
                if (featureList[i].id == id) {
                    return true;
                }
            }
        }
        return false;
    }
    public void InitMyFeatureList(List<p_feature> _myFeatures) {
        // Passing null resets the manager to the not-initialised state without raising an event.
        featureList = _myFeatures;
        if (featureList != null) {
            GameDispatcher.Dispatch("FEATURES_LIST_CHANGE");
        }
    }
    public p_feature GetMyFeature(int id) {
        if (featureList != null) {
            for (int i = 0; i < featureList.Count; i++) {
                if (featureList[i].id == id) {
                    return featureList[i];
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Only the first entry with this id is removed. If no entry matches, no event is sent.
    /// </summary>
    public void DeleteMyFeature(int id) {
        if (featureList != null) {
            for (int i = 0; i < featureList.Count; i++) {
                if (featureList[i].id == id) {
                    featureList.RemoveAt(i);
                    GameDispatcher.Dispatch("FEATURES_LIST_CHANGE");
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Works as an upsert by id: a matching entry is replaced, otherwise the feature is appended.
    /// The config's serverData is then synced and the item event is sent. While featureList is null
    /// the update is dropped completely.
    /// </summary>
    public void UpdateMyFeature(p_feature feature) {
        if (featureList != null) {
            bool isAdd = true;
            int n;
            for (n = 0; n < featureList.Count; n++) {
                if (featureList[n].id == feature.id) {
                    featureList[n] = feature;
                    isAdd = false;
                    break;
                }
            }
            if (isAdd) {
                featureList.Add(feature);
            }
            //得到配置信息
            ConfigFeatureData config = GetFeatureConfigByID(feature.id);

            if (config != null) {
                config.serverData = feature;
                GameDispatcher.Dispatch("FEATURES_IMTE_UPDATE", config);
            }
        }
    }
}

/*
 * Holds the client copy of sline state: the sets with their badge slots e1 to e3, the used set,
 * and an intensify level per sline. It also answers queries about configs, badges and attribute
 * totals. SlineController writes into it from server responses. Each write dispatches
 * SLINE_LIST_UPDATE or SLINE_ITEM_UPDATE, and most also recompute hot points through
 * CheckSlineIntensifyItem. Config tables are loaded by InitConfig on first access. When a set
 * update fills a previously empty slot, needCheckNextSlot carries that sline id from
 * CheckBadgeListChange back into SlineSetUpdate. SlineSetUpdate then searches for the next empty
 * slot that a spare badge in the bag could fill.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;

public class SlineDataMgr : Singleton <SlineDataMgr>
{
    public const string SLINE_LIST_UPDATE = "SLINE_LIST_UPDATE";
    public const string SLINE_SET_UPDATE = "SLINE_SET_UPDATE";
    public const string SLINE_ITEM_UPDATE = "SLINE_ITEM_UPDATE";

    /// <summary>
    /// The config dictionaries and lists stay null until InitConfig runs. The lists hold the same
    /// objects as the dictionaries, in dictionary enumeration order.
    /// </summary>
    private Dictionary<int, ConfigSlineData> mSlineConfigs;
    //set
    private Dictionary<int, ConfigSetData> mSetConfigs;

    private List<ConfigSetData> mSetConfigList;
    private List<ConfigSlineData> mSlineConfigList;

    /// <summary>
    /// SetSlineSetList replaces this list wholesale, so a reference taken from Sets before a list
    /// response no longer tracks later changes.
    /// </summary>
    private List<Game.p_set> mSets = new List<p_set>();
    /// <summary>
    /// Intensify level keyed by sline id 1 to 3; a missing key reads as 0 through GetIntensifyLv.
    /// </summary>
    private Dictionary<int, int> mIntensify = new Dictionary<int, int>();
    private int mCurrentSet;

	/// <summary>
	/// Sline id (1 to 3) whose empty slot was just filled; 0 means no follow-up check is pending.
	/// </summary>
	private int needCheckNextSlot = 0;

    public int CurrentSet
    {
        get { return mCurrentSet; }
    }

    public List<ConfigSetData> SetConfigList
    {
        get
        {
            InitConfig();
            return mSetConfigList; 
        }
    }

    public List<ConfigSlineData> SlineConfigList
    {
        get
        {
            InitConfig();
            return mSlineConfigList;
        }
    }

    public List<p_set> Sets
    {
        get { return mSets; }
    }

    /// <summary>
    /// Loads both tables once, guarded by mSlineConfigs being null. ParseBadge is called on each
    /// sline config as it is added to the list.
    /// </summary>
    private void InitConfig()
    {
        if (mSlineConfigs == null)
        {
            mSlineConfigs = XMLReader.ReadBinaryConfigs<int, ConfigSlineData>("f_sline");
            mSetConfigs = XMLReader.ReadBinaryConfigs<int, ConfigSetData>("f_set");
            Dictionary<int, ConfigSlineData>.Enumerator iter = mSlineConfigs.GetEnumerator();
            mSlineConfigList = new List<ConfigSlineData>();
            while (iter.MoveNext())
            {
                KeyValuePair<int, ConfigSlineData> item = iter.Current;
                item.Value.ParseBadge();
                mSlineConfigList.Add(iter.Current.Value);
            }

            Dictionary<int, ConfigSetData>.Enumerator iter2 = mSetConfigs.GetEnumerator();
            mSetConfigList = new List<ConfigSetData>();
            while (iter2.MoveNext())
            {
                mSetConfigList.Add(iter2.Current.Value);
            }
        }
    }

    /// <summary>
    /// Logs an error and returns null when the id has no entry.
    /// </summary>
    public ConfigSlineData GetSlineConfig(int id)
    {
        InitConfig();
        ConfigSlineData data;
        if (mSlineConfigs.TryGetValue(id, out data) == false)
        {
            GLogger.LogError("f_sline不存在id{0}配置", id);
        }
        return data;
    }

    public ConfigSetData GetSetConfig(int id)
    {
        InitConfig();
        ConfigSetData data;
        if (mSetConfigs.TryGetValue(id, out data) == false)
        {
            GLogger.LogError("f_set不存在id{0}配置", id);
        }
        return data;
    }

    /// <summary>
    /// use is the used set id, and int1 to int3 are the intensify levels of slines 1 to 3. Hot
    /// points are recomputed before the list event is dispatched.
    /// </summary>
    public void SetSlineSetList(List<p_set> list, int use, int int1, int int2, int int3)
    {
        mSets = list;
        mCurrentSet = use;
        mIntensify[1] = int1;
        mIntensify[2] = int2;
        mIntensify[3] = int3;
        CheckSlineIntensifyItem();

        GameDispatcher.Dispatch(SLINE_LIST_UPDATE);
    }

    public p_set GetSlineSet(int id)
    {
        for (int i = 0; i < mSets.Count; i++)
        {
            if (mSets[i].id == id)
            {
                return mSets[i];
            }
        }
        return null;
    }

    /// <summary>
    /// CheckBadgeChange must see the old set before it is overwritten; it also shows the fit or
    /// removal tip and may set needCheckNextSlot. SLINE_LIST_UPDATE is added only when a badge
    /// differs. A set id not yet known is appended with only SLINE_ITEM_UPDATE, with no tip and no
    /// hot-point refresh.
    /// </summary>
    public void SlineSetUpdate(p_set set)
    {
        for (int i = 0; i < mSets.Count; i++)
        {
            if (mSets[i].id == set.id)
            {
				bool val = CheckBadgeChange(mSets[i], set);

				mSets[i] = set;
                GameDispatcher.Dispatch(SLINE_ITEM_UPDATE);
                if (val)
                {
                    GameDispatcher.Dispatch(SLINE_LIST_UPDATE);
                }

				// The flag is consumed once and reset, so the next update starts with no pending
				// check.
				if(needCheckNextSlot != 0)
				{
					CheckNextSlot (needCheckNextSlot);
					needCheckNextSlot = 0;
				}

                CheckSlineIntensifyItem();
                return;
            }
        }

        mSets.Add(set);

        GameDispatcher.Dispatch(SLINE_ITEM_UPDATE);
    }

	/// <summary>
	/// The parameter shadows the field. The sline that was just filled is tried first. If none of
	/// its open, empty slots can take a spare badge, every sline config is scanned in list order
	/// and the first match is selected. Nothing is dispatched when no slot qualifies.
	/// </summary>
	void CheckNextSlot(int needCheckNextSlot)
	{
		p_set selSet = GetSlineSet(CurrentSet);

		ConfigSlineData slineConfig =Singleton<SlineDataMgr>.Instance.GetSlineConfig(needCheckNextSlot);

		if (!CheckNextSlotSline(slineConfig)) {
			for (int j = 0; j < mSlineConfigList.Count; j++) {
				ConfigSlineData conSline = mSlineConfigList[j];

				int slineIntesifyLv = Singleton<SlineDataMgr>.Instance.GetIntensifyLv (conSline.id);

				for (int i = 0; i < conSline.badges.Count; i++) {
					// A slot is open when the sline's intensify level reaches the slot's
					// requirement; for example, level 2 opens slots that need 0, 1 or 2.
					if (slineIntesifyLv >= conSline.badges [i].slot.intensify) {
						uint badgeId = Singleton<SlineDataMgr>.Instance.GetBadgeInSolt (Singleton<SlineDataMgr>.Instance.CurrentSet, conSline.id, conSline.badges [i].slot.id);

						if (badgeId == 0) {
							if (HasSlineBadgeInBag (Singleton<SlineDataMgr>.Instance.CurrentSet, conSline.badge)) {
								GameDispatcher.Dispatch<int, int>("SLINE_BADGE_ITEM_SELECT", conSline.id, conSline.badges [i].slot.id);
								return;
							}

						}
					}
				}
			}



		}

	}

	/// <summary>
	/// Finds the first open, empty slot of this sline in the current set for which the bag holds an
	/// unused badge of the sline's badge subgroup. It dispatches SLINE_BADGE_ITEM_SELECT for that
	/// slot and returns true, or returns false if no slot qualifies.
	/// </summary>
	bool CheckNextSlotSline(ConfigSlineData slineData)
	{
		int slineIntesifyLv = Singleton<SlineDataMgr>.Instance.GetIntensifyLv (slineData.id);

		for (int i = 0; i < slineData.badges.Count; i++) {
			if (slineIntesifyLv >= slineData.badges [i].slot.intensify) {
				uint badgeId = Singleton<SlineDataMgr>.Instance.GetBadgeInSolt (Singleton<SlineDataMgr>.Instance.CurrentSet, slineData.id, slineData.badges [i].slot.id);

				if (badgeId == 0) {
					if (HasSlineBadgeInBag (Singleton<SlineDataMgr>.Instance.CurrentSet, slineData.badge)) {
						GameDispatcher.Dispatch<int, int> ("SLINE_BADGE_ITEM_SELECT", slineData.id, slineData.badges [i].slot.id);
						return true;
					}

				}
			}
		}

		return false;
	}

	/// <summary>
	/// Checks e1, e2 and e3 in that order and stops at the first list that differs, so at most one
	/// tip is shown per update.
	/// </summary>
	bool CheckBadgeChange(p_set setA, p_set setB)
	{
		if (CheckBadgeListChange (setA.e1, setB.e1, 1)) {
			return true;
		}

		if (CheckBadgeListChange (setA.e2, setB.e2, 2)) {
			return true;
		}

		if (CheckBadgeListChange (setA.e3, setB.e3, 3)) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Compares listA's positions against the same positions in listB. Slot values are pack item
	/// ids looked up through PackDataMgr. A nonzero new value is shown as a fit, and a zero new
	/// value as a removal of the old badge.
	/// </summary>
	bool CheckBadgeListChange(List<ushort> listA, List<ushort> listB, int sline)
	{
		for (int i = 0; i < listA.Count; i++) {
			if (listA [i] != listB [i]) {
				GoodsData goodData;
				string desc;
				if (listB [i] != 0) {
					goodData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById (Singleton<PackDataMgr>.Instance.GetGoodsById(listB[i]).typeid);
					desc = string.Format ("<color='#09FF00FF'>镶嵌 {0}</color>\n{1}", goodData.name, goodData.attrDesc);
					// Only an empty-to-filled change requests the follow-up search; swapping one
					// badge for another does not.
					if (listA [i] == 0) {
						needCheckNextSlot = sline;
					}
					desc = desc.Replace ("03B519", "ffffff");
				} else {
					goodData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById (Singleton<PackDataMgr>.Instance.GetGoodsById(listA[i]).typeid);
					desc = string.Format ("<color='#FF2929FF'>卸下 {0}</color>\n{1}", goodData.name, goodData.attrDesc);
					// Every + in the removal text becomes -, so the listed attributes read as
					// losses; for example, +50 shows as -50.
					desc = desc.Replace ("+", "-").Replace ("03B519", "ffffff");
				}

				TipsManager.Instance.Tip (desc);
				return true;
			}
		}
		return false;
	}

    public void IntensifyUpdate(int id, int value)
    {
        // id is the sline id 1 to 3, and value is its new level.
        mIntensify[id] = value;
        CheckSlineIntensifyItem();
        GameDispatcher.Dispatch(SLINE_ITEM_UPDATE);
    }

    public void UseSetUpdate(int set)
    {
        mCurrentSet = set;
        GameDispatcher.Dispatch(SLINE_LIST_UPDATE);
    }

    /// <summary>
    /// Each line is an attribute name followed by its total. When valuecount is 3, the name is a
    /// format string filled with valueMiddle. Percent attributes are stored in hundredths: 1500
    /// prints +15%, and 1550 prints +15.5% with one decimal.
    /// </summary>
    public string GetSlineAttrDesc(Game.p_set sline)
    {
        Dictionary<int, AttrValues> attrDict = GetSlineAttr(sline);
        Dictionary<int, AttrValues>.Enumerator iter = attrDict.GetEnumerator();

        bool colorVal, percentVal;
        int attr;

        string valueDesc = "";
        while (iter.MoveNext())
        {
            var item = iter.Current;
            AttrValues value = item.Value;

            ConditionUtil.GetAttrResult(iter.Current.Key, out colorVal, out percentVal, out attr);
            string name = Singleton<Global>.Instance.GetAttrName(attr);

            if (value.valuecount == 3)
            {
                name = string.Format(name, value.valueMiddle);
            }

            if (percentVal)
            {
                if (value.value % 100f == 0f)
                {
                    valueDesc += string.Format("{0} +{1}%\n", name, value.value / 100f);
                }
                else
                {
                    valueDesc += string.Format("{0} +{1}%\n", name, (value.value / 100f).ToString("f1"));
                }
            }
            else
            {
                valueDesc += string.Format("{0} +{1}\n", name, value.value);
            }
        }

        return valueDesc;
    }

    /// <summary>
    /// Totals come from two sources. The first is the config intensify entry at the current level
    /// for each sline whose open level the role has reached. The second is the goods attrs of every
    /// nonzero badge in e1 to e3, skipping badges not found in the pack. The intensify list is
    /// indexed by level, so level 0 reads its first entry.
    /// </summary>
    public Dictionary<int, AttrValues> GetSlineAttr(Game.p_set sline)
    {
        Dictionary<int, ConfigSlineData>.Enumerator iter = mSlineConfigs.GetEnumerator();
        Dictionary<int, AttrValues> attrDict = new Dictionary<int, AttrValues>();
        while (iter.MoveNext())
        {
            int intensifyLv = GetIntensifyLv(iter.Current.Key);
            if (IsSlineOpen(iter.Current.Key))
            {
                // AddAttr merges into the freshly parsed dictionary and returns it, so attrDict is
                // reassigned each time.
                attrDict = AddAttr(attrDict, ConditionUtil.ParseAttrs(iter.Current.Value.intensify[intensifyLv].attrs));
            }
        }

        GoodsData data = null;
        for (int i = 0; i < sline.e1.Count; i++)
        {
            if (sline.e1[i] != 0)
            {
                data = GetBadgeGoodData(sline.e1[i]);
                if (data != null)
                {
                    attrDict = AddAttr(attrDict, ConditionUtil.ParseAttrs(data.attrs));
                }
            }
        }
        for (int i = 0; i < sline.e2.Count; i++)
        {
            if (sline.e2[i] != 0)
            {
                data = GetBadgeGoodData(sline.e2[i]);
                if (data != null)
                {
                    attrDict = AddAttr(attrDict, ConditionUtil.ParseAttrs(data.attrs));
                }
            }
        }
        for (int i = 0; i < sline.e3.Count; i++)
        {
            if (sline.e3[i] != 0)
            {
                data = GetBadgeGoodData(sline.e3[i]);
                if (data != null)
                {
                    attrDict = AddAttr(attrDict, ConditionUtil.ParseAttrs(data.attrs));
                }
            }
        }

        return attrDict;
    }


	/// <summary>
	/// True when any item of the subgroup has more copies than this set already uses; for example,
	/// cnt 2 with one copy slotted leaves a spare.
	/// </summary>
	private bool HasSlineBadgeInBag(int set, int subgroup)
	{

		List<p_item> items = Singleton<PackDataMgr>.Instance.GetGoodsListBySubGroup (subgroup);
		for (int i = 0; i < items.Count; i++) {
			if (BadgeUesdInSetCount (set, items [i].id) < items [i].cnt) {
				return true;
			}
		}
		return false;
	}

    /// <summary>
    /// Applies the same filter as HasSlineBadgeInBag but returns every spare item, sorted by
    /// BadgeSort.
    /// </summary>
    public List<p_item> GetSlineBadgeInBag(int set, int subgroup)
    {
        List<p_item> list = new List<p_item>();
        List<p_item> items = Singleton<PackDataMgr>.Instance.GetGoodsListBySubGroup(subgroup);
        for (int i = 0; i < items.Count; i++)
        {
            if (BadgeUesdInSetCount(set, items[i].id) < items[i].cnt)
            {
                list.Add(items[i]);
            }
        }
        list.Sort(BadgeSort);
        return list;
    }

    /// <summary>
    /// Orders by higher goods level first, then by higher goods id; equal level and id compare as
    /// 0.
    /// </summary>
    private int BadgeSort(p_item BadgeA, p_item BadgeB)
    {
        int sortVal = 0;
        GoodsData dataA = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(BadgeA.typeid);
        GoodsData dataB = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(BadgeB.typeid);
        if (dataA.lv > dataB.lv)
        {
            sortVal = -1;
        }
        else if (dataA.lv < dataB.lv)
        {
            sortVal = 1;
        }
        else if (dataA.id > dataB.id)
        {
            sortVal = -1;
        }
        else if (dataA.id  < dataB.id)  
        {
            sortVal = 1;
        }
        return sortVal;
    }

    /// <summary>
    /// Takes the largest per-set usage, not the sum: a badge used twice in one set and once in
    /// another gives 2.
    /// </summary>
    public uint BadgeUesdInAllSetCount(uint id)
    {
        uint count = 0;
        for (int i = 0; i < mSets.Count; i++)
        {
            count = (uint)Mathf.Max(BadgeUesdInSetCount(mSets[i].id, id), count);
        }
        return count;
    }

    /// <summary>
    /// id is narrowed to ushort to match the slot lists, and every occurrence in e1, e2 and e3
    /// counts. An unknown set gives 0.
    /// </summary>
    public uint BadgeUesdInSetCount(int set, uint id)
    {
        p_set pset = GetSlineSet(set);
        ushort value = (ushort)id;
        uint count = 0;
        if (pset != null)
        {
            for (int i = 0; i < pset.e1.Count; i++)
            {
                if (pset.e1[i] == value)
                {
                    count++;
                }
            }

            for (int i = 0; i < pset.e2.Count; i++)
            {
                if (pset.e2[i] == value)
                {
                    count++;
                }
            }

            for (int i = 0; i < pset.e3.Count; i++)
            {
                if (pset.e3[i] == value)
                {
                    count++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Refreshes the hot point of each of the three slines, then sets the ALL hot point from the
    /// group state. The ALL update has to come after the per-sline updates.
    /// </summary>
    public void CheckSlineIntensifyItem()
    {
        if (CheckCanSline(1))
        {
            Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.SLINE, HotPointMgr.SLINE_GROUP_E1);
        }
        else
        {
            Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.SLINE, HotPointMgr.SLINE_GROUP_E1);
        }

        if (CheckCanSline(2))
        {
            Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.SLINE, HotPointMgr.SLINE_GROUP_E2);
        }
        else
        {
            Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.SLINE, HotPointMgr.SLINE_GROUP_E2);
        }

        if (CheckCanSline(3))
        {
            Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.SLINE, HotPointMgr.SLINE_GROUP_E3);
        }
        else
        {
            Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.SLINE, HotPointMgr.SLINE_GROUP_E3);
        }

        if (Singleton<HotPointMgr>.Instance.HasGroupHot(HotPointMgr.SLINE))
        {
            Singleton<HotPointMgr>.Instance.ActiveHotPoint(HotPointMgr.SLINE, HotPointMgr.ALL);
        }
        else
        {
            Singleton<HotPointMgr>.Instance.DeActiveHotPoint(HotPointMgr.SLINE, HotPointMgr.ALL);
        }
    }

    /// <summary>
    /// Returns true only when three conditions hold. The sline is below its top level, the
    /// intensify list's last index. It is either already past level 0 or its open level has been
    /// reached. And the pack holds at least the amount in the first condition of the next level's
    /// coins. For example, level 2 reads intensify[3], where conditions[0][1] is parsed as a goods
    /// type id and conditions[0][2] as the required count.
    /// </summary>
    private bool CheckCanSline(int sline)
    {
        int intensifyLv = GetIntensifyLv(sline);

        ConfigSlineData config = Singleton<SlineDataMgr>.Instance.GetSlineConfig(sline);
        if (intensifyLv != config.intensify.Count - 1)
        {
            if (intensifyLv != 0 || config.lv <= Singleton<Global>.Instance.role.lv)
            {
                List<string[]> conditions = ConditionUtil.ParseCondition(config.intensify[intensifyLv + 1].coins);
                uint curValue = Singleton<PackDataMgr>.Instance.GetGoodsNumByTypeID(uint.Parse(conditions[0][1]));
                if (curValue >= uint.Parse(conditions[0][2]))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// True if the badge id, narrowed to ushort, sits in any slot of the set; an unknown set also
    /// gives false.
    /// </summary>
    public bool IsBadgeUsedInSet(int set, uint id)
    {
        p_set pset = GetSlineSet(set);
        ushort value = (ushort)id;
        if (pset != null && (pset.e1.Contains(value) || pset.e2.Contains(value) || pset.e3.Contains(value)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the ids, in mSets order, of every set that holds the badge.
    /// </summary>
    public List<int> GetBadgeUsedInSetIDs(uint id)
    {
        List<int> list = new List<int>();
        ushort value = (ushort)id;

        for (int i = 0; i < mSets.Count; i++)
        {
            if (mSets[i].e1.Contains(value) || mSets[i].e2.Contains(value) || mSets[i].e3.Contains(value))
            {
                list.Add((int)mSets[i].id);
            }
        }
        return list;
    }

    public List<string> GetBadgeUsedInSetNames(uint id)
    {
        List<string> list = new List<string>();
        ushort value = (ushort)id;

        for (int i = 0; i < mSets.Count; i++)
        {
            if (mSets[i].e1.Contains(value) || mSets[i].e2.Contains(value) || mSets[i].e3.Contains(value))
            {
                // The name lookup goes through GetSlineSet by id, which returns the first set with
                // that id.
                list.Add(GetSlineSet(mSets[i].id).name);
            }
        }
        return list;
    }

    /// <summary>
    /// Returns 0 for a sline with no recorded level.
    /// </summary>
    public int GetIntensifyLv(int id)
    {
        int lv;
        mIntensify.TryGetValue(id, out lv);
        return lv;
    }

    /// <summary>
    /// A sline is open once the role's level reaches the config's lv.
    /// </summary>
    public bool IsSlineOpen(int id)
    {
        ConfigSlineData data = GetSlineConfig(id);
        return Singleton<Global>.Instance.role.lv >= data.lv;
    }

    /// <summary>
    /// Returns the id of the first slot, in config order, whose intensify requirement exceeds the
    /// current level. Returns 0 when every slot is open.
    /// </summary>
    public int GetNextOpenSlot(int id)
    {
        int intensifyLv = GetIntensifyLv(id);
        ConfigSlineData data = GetSlineConfig(id);
        for (int i = 0; i < data.slots.Count; i++)
        {
            if (data.slots[i].intensify > intensifyLv)
            {
                return data.slots[i].id;
            }
        }
        return 0;
    }

    /// <summary>
    /// Maps sline id 1, 2 and 3 to e1, e2 and e3; any other value gives null.
    /// </summary>
    private List<ushort> GetSlineBadgeListInSet(p_set set, int sline)
    {
        if (sline == 1)
        {
            return set.e1;
        }
        else if (sline == 2)
        {
            return set.e2;
        }
        else if (sline == 3)
        {
            return set.e3;
        }
        return null;
    }

    /// <summary>
    /// Slot ids are 1-based, so id 1 reads index 0. Returns 0 for a sline outside 1 to 3, and a
    /// stored 0 likewise marks an empty slot.
    /// </summary>
    public uint GetBadgeInSolt(int set, int sline, int id)
    {
        p_set pset = GetSlineSet(set);
        List<ushort> list = GetSlineBadgeListInSet(pset, sline);

        if (list == null)
        {
            return 0;
        }
        return list[id - 1];
    }

    public p_item GetBadgeData(uint id)
    {
        return Singleton<PackDataMgr>.Instance.GetGoodsById(id);
    }

    public GoodsData GetBadgeGoodData(uint id)
    {
        GoodsData data = null;
        p_item item = Singleton<PackDataMgr>.Instance.GetGoodsById(id);
        if (item != null)
        {
            data = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(item.typeid);
        }
        return data;
    }

    /// <summary>
    /// Merges attrA into attrB and returns attrB. Shared keys Append attrA's value onto attrB's
    /// entry, and other keys take attrA's object as is. attrB is modified, while attrA keeps its
    /// keys.
    /// </summary>
    public Dictionary<int, AttrValues> AddAttr(Dictionary<int, AttrValues> attrA, Dictionary<int, AttrValues> attrB)
    {
        Dictionary<int, AttrValues>.Enumerator iter = attrA.GetEnumerator();
        while (iter.MoveNext())
        {
            if (attrB.ContainsKey(iter.Current.Key))
            {
                attrB[iter.Current.Key].Append(iter.Current.Value);
            }
            else
            {
                attrB[iter.Current.Key] = iter.Current.Value;
            }
        }
        return attrB;
    }

    /// <summary>
    /// True only when no sline has an intensify level above 0 and every slot of the given set is
    /// empty. Intensify levels are global rather than per set.
    /// </summary>
    public bool ShowNoInfo(int set)
    {
        p_set info = GetSlineSet(set);

        Dictionary<int, int>.Enumerator iter = mIntensify.GetEnumerator();
        while (iter.MoveNext())
        {
            if (iter.Current.Value > 0)
            {
                return false;
            }
        }

        for (int i = 0; i < info.e1.Count; i++)
        {
            if (info.e1[i] != 0)
            {
                return false;
            }
        }
        for (int i = 0; i < info.e2.Count; i++)
        {
            if (info.e2[i] != 0)
            {
                return false;
            }
        }
        for (int i = 0; i < info.e3.Count; i++)
        {
            if (info.e3[i] != 0)
            {
                return false;
            }
        }
        return true; ;
    }
}

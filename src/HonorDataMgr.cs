/*
 * Holds honor configs and the player's medal list. Every config lookup calls InitData first, so
 * all three tables load together on first use. Medal state comes from HonorController: a full list
 * replaces and sorts the current one, single updates replace an entry in place, and each change is
 * dispatched as an event. CreateInfo fills placeholders in medal descriptions and evaluates them
 * as arithmetic.
 */
using Game;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class HonorDataMgr : Singleton<HonorDataMgr>
{
    //成就信息

   /// <summary>
    /// 成就问道奖励
    /// </summary>
    private Dictionary<int, HonorMedalGroupConfig> honorMedalGroups;
    private Dictionary<int, HonorConfig> honors;
    
    #region
    /// <summary>
    /// Starts empty, so counts and updates work before the server list arrives; it is later
    /// replaced by the received list object itself.
    /// </summary>
    private List<Game.p_honor_medal> _currentHonorMedals = new List<p_honor_medal>();
    public List<Game.p_honor_medal> currentHonorMedals
    {
        get { return _currentHonorMedals; }
    }

    private List<HonorMedalConfig> honorMedals; 
    #endregion

    #region 初始化
    public void InitData()
    {
        // Only honors is checked, so the three tables are loaded in one pass and never reloaded.
        if (honors == null)
        {
            honors = XMLReader.ReadBinaryConfigs<int, HonorConfig>("f_honor");
            honorMedals = XMLReader.ReadBinaryConfigs<HonorMedalConfig>("f_honor_medal");
            honorMedalGroups = XMLReader.ReadBinaryConfigs<int, HonorMedalGroupConfig>("f_honor_medal_group");
        
        } 
    }
    #endregion

    #region 找配置
    public HonorConfig GetHonor(int id)
    {
        InitData();
        HonorConfig config;
        // TryGetValue leaves config null for a missing id, so callers get null after the error is
        // logged.
        honors.TryGetValue(id, out config);

        if (config == null)
        {
            GLogger.LogError("不存在成就等级：" + id);
        }

        return config;
    }

    public HonorMedalConfig GetHonorMedal(int id, int lv)
    {
        InitData();
        // Linear scan over the list; a match needs both id and lv, and the first match wins.
        for (int i = 0, max = honorMedals.Count; i < max; i++)
        { 
            if ((honorMedals[i].id) == id && honorMedals[i].lv == lv)
            {
                return honorMedals[i];
            }
        }
        GLogger.LogError("不存在成就：" + id + "lv:" + lv);
        return null;
    }

    public HonorConfig GetNextExtraReward(int lv)
    {
        InitData();
        // Returns the first honor with id above lv and non-empty extra_coins, in dictionary
        // enumeration order; returns null when none qualifies.
        var tempEnum = honors.GetEnumerator();
        while (tempEnum.MoveNext())
        {
            if (tempEnum.Current.Value.id > lv)
            {
                if (!string.IsNullOrEmpty(tempEnum.Current.Value.extra_coins))
                {
                    return tempEnum.Current.Value;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 获取成就问道奖励配置
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public HonorMedalGroupConfig GetHonorGroup(int id)
    {
        InitData();
        HonorMedalGroupConfig config;
        honorMedalGroups.TryGetValue(id, out config);

        if (config == null)
        {
            GLogger.LogError("不存在成就分组：" + id);
        }

        return config;
    }

    #endregion

    #region CurrentHonorMedals
    public void UpdateCurrentHonorMedals(List<p_honor_medal> value)
    {
        _currentHonorMedals = value;
        // Sorts the received list in place by ascending id, so the caller's list is reordered too.
        _currentHonorMedals.Sort(HonorCompare);
        GameDispatcher.Dispatch("HONOR_LIST_CHANGE");
    }

    /// <summary>
    /// Example: ids 5 and 3 give 1, so 3 sorts first; equal ids give 0.
    /// </summary>
    static int HonorCompare(p_honor_medal honorA, p_honor_medal honorB)
    {
        int compare = 0;
        if (honorA.id > honorB.id)
        {
            compare = 1;
        }
        else if (honorA.id < honorB.id)
        {
            compare = (-1);
        }
        return compare;
    }

    public void UpdateHonorMedal(p_honor_medal value)
    {
        // Only an entry with the same id is replaced; an unknown id is ignored and no event fires.
        for (int i = 0; i < _currentHonorMedals.Count; i++)
        {
            if (_currentHonorMedals[i].id == value.id)
            {
                _currentHonorMedals[i] = value;
                GameDispatcher.Dispatch("HONOR_MEDAL_UPDATE");
                break;
            }
        }
    }

    #endregion

    #region 分组数量
    //获得问道榜数量
    public int GetHonorGroupCount()
    {
        InitData();
        return honorMedalGroups.Count;
    }

    //获得问道榜激活的数量
    public int GetHonorGroupActiveCounit()
    {
        // Counts medals with lv above 0 in the server list; no config load is needed.
        int count = 0;
        for (int i = 0; i < _currentHonorMedals.Count; i++)
        {
            if (_currentHonorMedals[i].lv > 0)
            {
                count++;
            }
        }
        return count;
    } 
    #endregion

    #region 工具
    /// <summary>
    /// Matches each brace-delimited span without nested braces, such as {#lv*10}.
    /// </summary>
    private static readonly string SPEC_CONDTION_REGEX ="\\{[^}]+\\}";
    public string CreateInfo(HonorMedalConfig honor)
    {
        string info = honor.desc;
        MatchCollection ms = Regex.Matches(info, SPEC_CONDTION_REGEX);
        for (int i = 0; i < ms.Count; i++)
        {
            Match m = ms[i];
            string val = m.Value;
            // Each placeholder in the span becomes a number, then every copy of the span is
            // replaced by its evaluated value. Example: desc "Reach {#lv*10}" with medal.lv 3
            // becomes "3*10", which evaluates to 30, giving "Reach 30".
            val = val.Replace("#xp", honor.xp.ToString());
            val = val.Replace("#exp", honor.medal.xp.ToString());
            val = val.Replace("#lv", honor.medal.lv.ToString());
            val = val.Replace("#point", honor.point.ToString());
            info = info.Replace(m.Value, GetOperaValue(val).ToString());
        }
        return info;
    }
    
    /// <summary>
    /// Splits at the last + or -, or if there is none at the last * or /, and recurses on both
    /// sides. This makes + and - bind looser than * and /, and equal operators group left to right.
    /// Example: "2+3*4" splits at + into 2 and "3*4"=12, giving 14. Division rounds the quotient to
    /// the nearest integer. There are no parentheses, and an empty operand makes float.Parse throw.
    /// </summary>
    public float GetOperaValue(string value)
    {
        value = value.Replace("{", "");
        value = value.Replace("}", "");
        int idx = value.LastIndexOfAny(new char[] { '+', '-' });
        if (idx == -1)
        {
            idx = value.LastIndexOfAny(new char[] { '*', '/' });
        }
        if (idx != -1 && value[idx] == '*')//乘法
        {
            return GetOperaValue(value.Substring(0, idx)) * GetOperaValue(value.Substring(idx + 1));
        }
        else if (idx != -1 && value[idx] == '/')//除法
        {
            return Mathf.RoundToInt(GetOperaValue(value.Substring(0, idx)) / GetOperaValue(value.Substring(idx + 1)));
        }
        else if (idx != -1 && value[idx] == '+')//加法
        {
            return GetOperaValue(value.Substring(0, idx)) + GetOperaValue(value.Substring(idx + 1));
        }
        else if (idx != -1 && value[idx] == '-')//减法
        {
            return GetOperaValue(value.Substring(0, idx)) - GetOperaValue(value.Substring(idx + 1));
        }

        return float.Parse(value);
    } 
    #endregion
}

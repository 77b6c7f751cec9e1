using System.Collections.Generic;
using Game;

public class ConfigCarrerData : f_carrer, IConfig<uint>
{
    public string[] resourceList;
    public Dictionary<int, int[]> skillDic;
    public float[] viewPlayeArg;
    public uint GetKey()
    {
        return this.id;
    }
    private int[] _skillList; //临时储存职业 默认装备的 技能数据
    /// <summary>
    /// 获取 职业 默认装备的 技能信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int[] GetSkillListByAvater(int id)
    {
        if (!skillDic.TryGetValue(id, out this._skillList))
        {
            GLogger.LogError("不存在：" + id + "形象的技能组");
        }
        return this._skillList;
    }
    /// <summary>
    /// 获取 职业头像
    /// </summary>
    /// <param name="imgIndex"></param>
    /// <returns></returns>
    public string GetResource(int imgIndex)
    {
        if (imgIndex >= 0 && imgIndex < resourceList.Length)
        {
            return resourceList[imgIndex];//resourceList[0]	要使用
        }
        return resourceList[resourceList.Length - 1];
    }
};

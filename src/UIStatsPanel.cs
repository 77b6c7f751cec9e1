/*
 * Rebuilds a debug readout every frame from live engine and game statistics and writes it to
 * mText. The text has five headed sections: device hardware, frame rate and network traffic, scene
 * unit counts, per-type unit pool sizes, and general object pool sizes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Collections.Generic;
using Game;

public class UIStatsPanel : MonoBehaviour {

    public Text mText;

    void Update()
    {
        StringBuilder statsInfo = new StringBuilder();

        statsInfo.AppendLine("******************设备参数********************");
        statsInfo.AppendLine("设备名称：" + SystemInfo.deviceName);
        statsInfo.AppendLine("CPU 类型：" + SystemInfo.processorType);
        statsInfo.AppendLine("CPU COUNT：" + SystemInfo.processorCount);
        statsInfo.AppendLine("GPU名称：" + SystemInfo.graphicsDeviceName);
        statsInfo.AppendLine("GPU显存：" + SystemInfo.graphicsMemorySize);


        statsInfo.AppendLine("******************游戏基本参数********************");
        // Shows the current FPS against the target frame rate.
        statsInfo.AppendLine("FPS：" + FPSCounter.m_CurrentFps + "/" + Application.targetFrameRate);
        statsInfo.AppendLine("网络延时：" + Singleton<Global>.Instance.ping.pingTime);
        statsInfo.AppendLine("网络平均延时：" + Singleton<Global>.Instance.ping.avergeTime);
        statsInfo.AppendLine("网络断开次数：" + Singleton<StatsManager>.Instance.disNetCount);
        statsInfo.AppendLine("是否BGP连接：" + Singleton<StatsManager>.Instance.useBGP);
        statsInfo.AppendLine("发送流量(KB/S)：" + Singleton<StatsManager>.Instance.sendBytes);
        // Totals are divided by 1024 for the KB figure, while the per-second rates are printed as
        // stored.
        statsInfo.AppendLine("发送总流量(KB)：" + Singleton<StatsManager>.Instance.sendTotalBytes / 1024f);
        statsInfo.AppendLine("接收流量(KB/S)：" + Singleton<StatsManager>.Instance.revBytes);
        statsInfo.AppendLine("接收总流量(KB)：" + Singleton<StatsManager>.Instance.revTotalBytes / 1024f);
        // The location line reads country and city, then longitude and latitude in parentheses.
        statsInfo.AppendLine("地理位置：" + Singleton<StatsManager>.Instance.country + " " + Singleton<StatsManager>.Instance.city + "(" + Singleton<StatsManager>.Instance.longitude + "," + Singleton<StatsManager>.Instance.latitude + ")");


        statsInfo.AppendLine("******************场景单位统计********************");
        statsInfo.AppendLine("场景角色：" + Singleton<StatsManager>.Instance.roleCount);
        statsInfo.AppendLine("场景怪物：" + Singleton<StatsManager>.Instance.monsterCount);
        statsInfo.AppendLine("场景食物：" + Singleton<StatsManager>.Instance.staticObjectCount);
        statsInfo.AppendLine("场景特效：" + Singleton<EffectManager>.Instance.GetEffectCount());
        statsInfo.AppendLine("场景弹道数：" + IzTrajectoryManager.ms_kSig.GetTrajectoryCount());
        statsInfo.AppendLine("当前执行技能数：" + Singleton<SkillManager>.Instance.GetSkillCount());
        statsInfo.AppendLine("当前BUFF数：" + Singleton<BuffManager>.Instance.GetBuffCount());

        statsInfo.AppendLine("******************场景对象池********************");
        // Writes one line per unit type key, with the number of units cached for it.
        Dictionary<uint, List<BaseUnit>> cacheList = UnitManager.ms_kSig.GetCacheList();
        var enumerator = cacheList.GetEnumerator();
        while (enumerator.MoveNext())
        {
            statsInfo.AppendLine("单位类型：" + enumerator.Current.Key.ToString() + "在池中存在数量：" + enumerator.Current.Value.Count);
        }

        statsInfo.AppendLine("******************游戏对象池********************");
        var dictEnum = ObjectPool.GetPools().GetEnumerator();
        while (dictEnum.MoveNext())
        {
            KeyValuePair<System.Type, List<object>> item = dictEnum.Current;
            // Only pools holding more than five cached objects are listed, which keeps the readout
            // short.
            if (item.Value.Count > 5)
            {
                statsInfo.AppendLine(dictEnum.Current.Key.ToString() + "缓存数量：" + dictEnum.Current.Value.Count);
            }
        }

        // The text is rebuilt from scratch each frame, so it changes only while the panel's Update
        // runs.
        mText.text = statsInfo.ToString();
    }
}

/*
 * Enums that tag how a temporary character effect plays: which animator parameter fires it,
 * whether repeated animations or visuals stack or replace, how visuals follow their host, whether
 * an action runs at start or end, and what kind of output it drives.
 */
using UnityEngine;
using UnityEngine.Rendering;

public enum AnimatorParamter
{
    Trigger,//动作触发条件类型
    Skill_Trigger,//动作触发条件类型
}

public enum BuffAnimationTriggerType
{
    AUTO,//创建多少动作Buff动作就创建多少，不会替换前面的
    ON_ATTACH_CHANGE,//动态改变顶层的动作，顶层动作被自动替换，效果看上去就是动作改变了

}

public enum BuffEffectTriggerType
{
    AUTO,//添加多少特效就创建多少，不会替换前面的
    EVENT,//效果事件触发（等同于技能特效事件）

}


/// <summary>
/// The named values start at 1; default(BuffEffectLocationType), 0, is None, as is UnKnown for
/// BuffActionType, whose named values run 1 to 9.
/// </summary>
public enum BuffEffectLocationType
{
    None = 0,
    LOCAL = 1,//将特效挂载到本地空间中会被父节点的位置旋转等影响
    WORLD = 2,//在Buff实例化时返回一个空节点，每一帧都将当前宿主父节点变化计算到节点上，让节点的位置旋转时刻于父节点匹配，但本身不受影响
    SELF_TOP = 3, //将特效挂载到本地空间中（父节点是当前Buff的顶层节点位置旋转大小等正常初始化），但不受缩放等影响
}

public enum BuffActionExecuteTiming
{
    ON_BEGIN,
    ON_END
}

public enum BuffActionType
{
    UnKnown = 0,
    ANIMATION = 1,//动作播放类型
    EFFECT = 2,//特效播放类型
    SOUND = 3,//声音播放类型
    STATE_CHANGE = 4,//状态改变类型
    KEY_EVENT = 5,//按键按下类型
    SCREEN_COLOR = 6,//屏幕颜色
    EVO_UPDATE_MATERIAL = 7,//EVO形象更新材质球
    CAMERA = 8,//相机Buff
    MOTION_EFFECT = 9,
}

/*
 * Run-speed levels, from 0 for standing up to 1 for full speed.
 */
using UnityEngine;

public class ANIM_RUN_STATE
{
    //站立
    public const float STAND = 0;
    //普通速度
    public const float RUN_NORMAL = 0.5f;
    //部分速度
    public const float RUN_PART = 0.75f;
    //全速速度
    public const float RUN_FULL = 1f;
}

/*
 * Numeric codes that tell unit kinds apart; each value is distinct, and unknown is 100.
 */
using UnityEngine;

public class UNIT_TYPE
{
    public const uint UNKNOW = 100;
    public const uint ROLE = 2;
    public const uint MONSTER = 3;
    public const uint UNIT_STATIC = 4;
    public const uint TOWER = 5;
    public const uint TRAP = 6;
    public const uint BALL = 7;
    public const uint PET = 8; //宠物，由服务器控制，没有创建函数
    public const uint UI_UNIT_VIEWER = 50; //ui中使用的缩略图，主要用于时装预览
}

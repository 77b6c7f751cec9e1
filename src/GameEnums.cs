/// <summary>
/// Enums for game settings: gear deactivation conditions, HUD text kinds, languages, bundle loading
/// modes, unit kinds, point kinds, quality, scene areas, camps, scene kinds, triggers and unit
/// states.
/// </summary>
public enum GearDeactiveConditionType
{
    KILL_MONSTER_COUNT = 0,
    KILL_MONSTER_BY_SPECAIL = 1,
    GEAR_BE_ATTACK_COUNT = 2,
    ENTER_SCENE_TIME = 3,
}

public enum HUDTextType
{
    NameText = 0,
    BloodText = 1,
}

public enum LanguageType
{
    zh = 0,
    en = 1,
    kr = 2,
    jp = 3,
}

public enum LoadAssetBundleType
{
    WWW = 0,
    LoadFromFile = 1,
}

/// <summary>
/// XLoadAssetBundleType repeats LoadAssetBundleType's members and values, but as a separate type a
/// value of one needs an explicit cast to be used as the other.
/// </summary>
public enum XLoadAssetBundleType
{
    WWW = 0,
    LoadFromFile = 1,
}

public enum MonsterType
{
    MONSTER = 0,
    NPC = 1,
    COLLECTION = 2,
    TOWER = 3,
}

public enum MotionEffectType
{
    /// <summary>
    /// CIRCLE is 1, so the enum's default value 0 names no member.
    /// </summary>
    CIRCLE = 1,
}

public enum PointType
{
    BORN_POINT = 0,
    POSITION_POINT = 1,
    FRIEND_BORN_POINT = 2,
    ENEMY_BORN_POINT = 3,
}

public enum QualityLevel
{
    Low = 0,
    Medium = 1,
    High = 2,
}

public enum SceneAreaType
{
    DEFAULT = 0,
    GLASS = 1,
}

public enum SceneCampType
{
    KCAMP_NONE = 0,
    KCAMP_BLUE = 1,
    KCAMP_RED = 2,
}

public enum SceneType
{
    WORLD_MAP = 0,
    FIGHT_MAP = 1,
    FB_MAP = 2,
}

public enum TrajectoryType
{
    STRIGHT_LINE = 1,
    ARROW = 2,
    MISSILE = 3,
    CHAIN = 4,
}

public enum TriggerType
{
    NONE = 0,
    SERVER = 1,
    ENTER_AREA = 2,
    ENTER_SCENE = 3,
    ENTER_SCENE_LAZY = 4,
    KILL_MONSTER = 5,
    KILL_CUR_SCENE_MONSTERS = 6,
    ENTER_QUIT_AREA = 7,
    MONSTER_ACTIVE_GRUDGE = 8,
    KILL_SPECAIL_MONSTERS = 9,
    PARAMS_TRIGGER = 10,
    PARAMS_VIEW_TRIGGER = 11,
}

public enum UNIT_STATE
{
    /// <summary>
    /// NONE is 100 and DEAD and RELEASE sit at 20 and 21, apart from the states numbered 0 to 3.
    /// </summary>
    NONE = 100,
    IDLE = 0,
    MOVE = 1,
    ATTACK = 2,
    EVOLUTION = 3,
    DEAD = 20,
    RELEASE = 21,
}

[System.Serializable]
public enum UTTPlaceH
{
    Left = 0,
    Right = 1,
}

[System.Serializable]
public enum UTTPlaceV
{
    Top = 0,
    Bottom = 1,
}

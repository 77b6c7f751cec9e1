/// <summary>
/// Enums for skills: action timing, conditions, states and kinds, cast and damage modes, effect
/// rotation, scale and location, motion, range, shake, sound, skill state, skill type and warning
/// shape.
/// </summary>
public enum SkillActionBeginTiming
{
    AUTO = 0,
    ON_SKILL_BEGIN = 1,
    ON_DEMAGE_TARGETS = 2,
    ON_EVENT = 3,
    ON_SKILL_END = 4,
    ON_BULLET_HIT_OR_END = 5,
}

public enum SkillActionConditionType
{
    HAS_TARGET = 0,
    CHECK_AP = 1,
    CHECK_NOTWALKABLE = 2,
}

public enum SkillActionState
{
    READY = 0,
    BEGINING = 1,
    EXECUTING = 2,
    FINISHED = 3,
}

public enum SkillActionType
{
    /// <summary>
    /// NONE is 0, so a default SkillActionType means no action; the other members run from 1 to 18
    /// without gaps.
    /// </summary>
    NONE = 0,
    ATTACK_ANIMATION = 1,
    ATTACK_EFFECT = 2,
    ATTACK_SOUND = 3,
    DEMAGE_ANIMATION = 4,
    DEMAGE_EFFECT = 5,
    DEMAGE_SOUND = 6,
    STATE_CHANGE = 7,
    DEMAGE_TARGETS = 8,
    BULLET_EFFECT = 9,
    ATTACK_RUSH = 10,
    CAMERA = 11,
    SKILL_WARNING = 12,
    MOTION = 13,
    KEY_EVENT = 14,
    BUFF = 15,
    CONDITION = 16,
    MOVE_PATH = 17,
    SKILL_PROGRESS_BAR = 18,
}

public enum SkillCastType
{
    /// <summary>
    /// None is -1 so that 0 stays FACE_DIRECTION; default(SkillCastType) is therefore
    /// FACE_DIRECTION, not None.
    /// </summary>
    None = -1,
    FACE_DIRECTION = 0,
    TARGET = 1,
    TARGET_POINT = 2,
    SELF_PERSONAL = 3,
}

public enum SkillConditionEffectType
{
    ACTION = 0,
    END_SKILL = 1,
}

public enum SkillDemageTriggerType
{
    AUTO = 0,
    EVENT = 1,
}

public enum SkillDemageType
{
    SINGLE = 0,
    MULTI = 1,
}

public enum SkillEffectRoationRelative
{
    CASTER = 0,
    SELF = 1,
}

public enum SkillEffectScaleMode
{
    MATCH_PARENT = 0,
    MATCH_ATTACK_RANGE = 1,
}

public enum SkillExecutorType
{
    CASTER = 0,
    TARGET = 1,
}

public enum SkillLocationType
{
    NONE = 0,
    LOCAL = 1,
    WORLD = 2,
}

public enum SkillMotionDirType
{
    FACE = 0,
    FIXED_POS = 1,
    TARGET = 2,
    BACK_TARGET = 3,
    TARGET_FACE = 4,
}

public enum SkillMotionDistType
{
    SELF_TO_TARGET = 0,
    SRC_TO_TARGET = 1,
}

public enum SkillRangeType
{
    CIRCLE = 0,
    SECTOR = 1,
    RECT = 2,
}

/// <summary>
/// Same members and values as BuffShakeType, but a distinct type, so converting between them needs
/// a cast.
/// </summary>
public enum SkillShakeType
{
    SHAKE_V = 0,
    SHAKE_H = 1,
    OFFSET_MOTION = 2,
}

public enum SkillSoundType
{
    ATTACK_SOUND = 0,
    BE_HIT_SOUND = 1,
}

public enum SkillState
{
    READY = 0,
    /// <summary>
    /// Declaration order differs from numeric order: DELAY_RELEASE is 1 and WAITING_RELEASE is 2,
    /// so comparisons by value put delay before waiting.
    /// </summary>
    WAITING_RELEASE = 2,
    DELAY_RELEASE = 1,
    RELEASE = 3,
}

public enum SkillType
{
    Continuous = 0,
    Immediately = 1,
}

public enum SkillWarningType
{
    RECT = 0,
    SECTOR = 1,
}

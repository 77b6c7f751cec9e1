/// <summary>
/// Enums classifying a buff's effect placement, shake style, sound trigger and lifecycle state,
/// each numbered from zero.
/// </summary>
public enum BuffEffectType
{
    SCENE = 0,
    UI = 1,
}

public enum BuffShakeType
{
    SHAKE_V = 0,
    SHAKE_H = 1,
    OFFSET_MOTION = 2,
}

public enum BuffSoundTriggerType
{
    AUTO = 0,
    EVENT = 1,
}

public enum BuffState
{
    READY = 0,
    RELEASE = 1,
}

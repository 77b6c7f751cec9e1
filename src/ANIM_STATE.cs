/// <summary>
/// Holds the numeric codes for character animation states as compile-time constants. Attacks and
/// skills each use their own tens group (11–13, 21–23), and later stages add a digit to their base
/// code (21 → 212, 213; 37 → 372). The run variants sit apart at 9990–9992.
/// </summary>
public class ANIM_STATE
{
    public const int DIE = 30;
    public const int ATTACK_1 = 11;
    public const int ATTACK_2 = 12;
    public const int ATTACK_3 = 13;
    public const int SKILL_1 = 21;
    public const int SKILL_1_2 = 212;
    public const int SKILL_1_3 = 213;
    public const int SKILL_2 = 22;
    public const int SKILL_2_2 = 222;
    public const int SKILL_2_3 = 223;
    public const int DIZZY = 32;
    public const int MOVE_STOP = 33;
    public const int MOVE_SPRINT_START = 34;
    public const int HIT = 31;
    public const int READY = 1;
    public const int RUN = 9990;
    public const int EVO_MOVE = 36;
    public const int EVO_STAND = 35;
    public const int RUN_PART = 9991;
    public const int RUN_FULL = 9992;
    public const int SHOW1 = 41;
    public const int HIT_DOWN = 37;
    public const int LOADING = 38;
    public const int DOWN_UP = 372;
    public const int SKILL_3 = 23;
    public const int SKILL_3_1 = 231;
    public const int SKILL_3_2 = 232;
}

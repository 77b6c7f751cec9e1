/// <summary>
/// Distinct power-of-two constants, so several can be combined in one int as flags.
/// </summary>
public class SkillInteractType
{
    public const int SELF = 1;
    public const int FRIENDLY = 2;
    public const int ENEMY = 4;
    public const int INCLUDE_SELF_HAS_ENEMY = 8;
}

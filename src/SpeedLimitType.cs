/*
 * Skill kinds of f_skill.type that decide how attack speed applies, the server's
 * k_fight.KSKILL_TYPE_* numbers: FIXED is the normal attack, whose speed follows the attacker's
 * attack frequency, LIMITED an active skill, played at its own speed.
 */
public class SpeedLimitType
{
    public const int FIXED = Game.k_fight.KSKILL_TYPE_STRIKE;
    public const int LIMITED = Game.k_fight.KSKILL_TYPE_CAST;
}

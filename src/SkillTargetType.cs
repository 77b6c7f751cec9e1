/*
 * Bits of a skill's findTargetType, which UnitManager.FindUnits tests one by one: the caster
 * itself, its own camp, the enemy, and a dead-caster entry. Target_Foe is the 4 that the callers
 * of FindUnit pass to find the nearest enemy.
 */
public class SkillTargetType
{
    public const int Target_Self = 1;
    public const int Target_Team = 2;
    public const int Target_Foe = 4;
    public const int Target_Dead = 8;
}

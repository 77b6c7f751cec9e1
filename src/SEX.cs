/*
 * A role's sex as the protocol carries it, the server's k_role.KSEX_* numbers.
 */
public enum SEX
{
    TYPE_UNKNOWN = Game.k_role.KSEX_NONE,
    TYPE_MALE = Game.k_role.KSEX_BOY,
}

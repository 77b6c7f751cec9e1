/// <summary>
/// Three UI show modes numbered 0 to 2, with ONLY as the default value.
/// </summary>
public enum UI_SHOW_TYPE
{
    ONLY = 0,
    POP_MULTI = 1,
    POP_ONLY = 2,
}

/// <summary>
/// Chat input states, where NONE is 100, set apart from INPUT and CD.
/// </summary>
public enum CHAT_INPUT_STATE
{
    NONE = 100,
    INPUT = 1,
    CD = 2,
}

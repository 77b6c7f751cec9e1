/*
 * Direction in which HUDTextManager moves a floating blood text each frame.
 */
public enum Guidance
{
    Up,
    Down,
    Left,
    Right,
    RightUp,
    RightDown,
    LeftUp,
    LeftDown,
}

/*
 * The project's ScrollRect; it names the two directions a scroll view runs in (DirectionType), which
 * GUIScrollRectCenter chooses between.
 */
namespace UnityEngine.UI
{
    public class GUIScrollRect : ScrollRect
    {
        public enum DirectionType
        {
            Horizontal,
            Vertical
        }
    }
}

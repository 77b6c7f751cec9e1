// Engine stand-in: the canvas that UI graphics belong to and the renderer each graphic has; nothing is drawn.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        float m_ScaleFactor = 1f;
        int m_SortingOrder, m_SortingLayerID;
        string m_SortingLayerName = "Default";

        public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public int sortingLayerID { get { return m_SortingLayerID; } set { m_SortingLayerID = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }

        public static void ForceUpdateCanvases() { }
    }

    /// <summary>Keeps the colour and alpha a graphic is drawn with (CrossFadeAlpha sets the alpha here).</summary>
    public sealed class CanvasRenderer : Component
    {
        Color m_Color = Color.white;

        public void SetColor(Color color) { m_Color = color; }
        public Color GetColor() { return m_Color; }
        public void SetAlpha(float alpha) { m_Color.a = alpha; }
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point in the rect's local space; the camera is not used (screen and world units are taken as one).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (rect == null) return false;
            Vector3 p = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            localPoint = new Vector2(p.x, p.y);
            return true;
        }
    }
}

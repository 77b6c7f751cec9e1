// Engine stand-in: immediate-mode GUI layout; nothing is drawn and no button is ever pressed.
namespace UnityEngine
{
    public static class GUILayout
    {
        public static bool Button(string text) { return false; }
        public static string TextField(string text) { return text; }
    }
}

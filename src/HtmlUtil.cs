/*
 * Rich-text colour helpers for UI texts. Color wraps a text in a <color> tag with the colour
 * given ("#RRGGBB", "#RRGGBBAA" or a colour name). The constants are the colours the screens use
 * for VIP names and highlighted values; TEXT_EX_VIP_COLOR_WORLD is written without '#' because it
 * goes to TextExRichUtil, which takes bare hex digits like its other colours ("91F7A7").
 */
public class HtmlUtil
{
    public const string VIP_COLOR = "#FF5A5A";
    public const string CHAT_VIP_COLOR = "#FF5A5A";
    public const string TEXT_EX_VIP_COLOR_WORLD = "FF5A5A";
    public const string GREEN = "#4CA559";
    public const string YELLOW = "#FFD200";

    public static string Color(string text, string color)
    {
        return "<color=" + color + ">" + text + "</color>";
    }
}

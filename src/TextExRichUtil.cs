/*
 * Rich-text markup for TextEx. Color takes the colour as bare hex digits ("91F7A7") and wraps the
 * text in a colour tag: Color("Tom", "00ff00") is "<color=#00ff00>Tom</color>".
 */
public static class TextExRichUtil
{
    public static string Color(string text, string color)
    {
        return "<color=#" + color + ">" + text + "</color>";
    }
}

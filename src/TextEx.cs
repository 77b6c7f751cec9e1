/*
 * The chat's rich text: a Text whose string may carry colour tags (see TextExRichUtil) and emoji
 * codes ("#" and a number); the emoji are drawn by the TextExEmoji graphic under it. Nothing is
 * drawn in the stand-in, so the text keeps its codes as written.
 */
using UnityEngine.UI;

public class TextEx : Text
{
}

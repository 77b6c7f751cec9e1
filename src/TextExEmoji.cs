/*
 * The graphic under a TextEx that draws the emoji images of its text with its own material (the
 * chat items refresh that material's shader). Nothing is drawn in the stand-in.
 */
using UnityEngine.UI;

public class TextExEmoji : MaskableGraphic
{
}

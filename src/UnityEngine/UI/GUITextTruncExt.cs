/*
 * A Text component that shortens its text and ends it with "..." when the text is wider than its
 * rect. The shorter string is applied from Update, not during mesh generation.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class GUITextTruncExt : Text
    {
        private string updatedText = string.Empty;

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            Vector2 extents = rectTransform.rect.size;

            var settings = GetGenerationSettings(extents);
            cachedTextGenerator.Populate(text, settings);

            // A value below 1 means the text is too wide: a 100-wide rect with a preferred width
            // of 150 gives 0.67.
            float over = (extents.x / this.preferredWidth);

            if (over < 1)
            {
                // Keeps the generator's character count minus four characters, then appends three
                // dots.
                updatedText = text.Substring(0, Mathf.Max(0, cachedTextGenerator.characterCount - 4));
                updatedText += "...";
            }
            else
            {
                updatedText = string.Empty;
            }

            base.OnPopulateMesh(toFill);
        }

        private void Update()
        {
            // Comparing with the current text stops the same assignment every frame. The
            // assignment itself causes a new mesh rebuild.
            if (updatedText != string.Empty && updatedText != text)
            {
                text = updatedText;
            }
        }
    }
}

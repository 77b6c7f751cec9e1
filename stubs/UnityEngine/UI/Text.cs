// Engine stand-in: Text keeps its string and settings; its preferred size is an estimate (see TextGenerator).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic, IHostView
    {
        [SerializeField] protected string m_Text = "";
        [SerializeField] Font m_Font;
        [SerializeField] int m_FontSize = 14;
        [SerializeField] float m_LineSpacing = 1f;
        [SerializeField] bool m_RichText = true;
        [SerializeField] HorizontalWrapMode m_HorizontalOverflow;
        [SerializeField] VerticalWrapMode m_VerticalOverflow;
        TextGenerator m_Generator;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (string.IsNullOrEmpty(value)) value = "";
                m_Text = value;
            }
        }
        public Font font { get { return m_Font; } set { m_Font = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }

        public TextGenerator cachedTextGenerator { get { return m_Generator ?? (m_Generator = new TextGenerator()); } }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            // Only size, spacing, rich text, overflow and extents go in; Unity's settings also
            // carry the font, colour, alignment, pivot and scale factor.
            return new TextGenerationSettings
            {
                fontSize = m_FontSize, lineSpacing = m_LineSpacing, richText = m_RichText,
                horizontalOverflow = m_HorizontalOverflow, verticalOverflow = m_VerticalOverflow, generationExtents = extents,
            };
        }

        /// <summary>An estimate: the longest line's characters * fontSize * 0.6.</summary>
        public virtual float preferredWidth { get { return cachedTextGenerator.GetPreferredWidth(m_Text, GetGenerationSettings(Vector2.zero)); } }

        /// <summary>The text as shown, without rich text tags, on one line; nothing when empty.</summary>
        string IHostView.Describe()
        {
            string shown = m_RichText ? TextGenerator.StripTags(m_Text) : m_Text;
            if (string.IsNullOrEmpty(shown)) return null;
            return "\"" + shown.Replace("\r", "").Replace("\n", "\\n") + "\"";
        }
    }
}

// Engine stand-in: fonts and text layout. There are no glyphs; sizes come from an estimate of
// 0.6 * fontSize per character and 1.15 * fontSize * lineSpacing per line.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Each wrap enum has a single value here; Unity's also has Overflow, so Populate below always
    /// wraps and truncates.
    /// </summary>
    public enum HorizontalWrapMode { Wrap }
    public enum VerticalWrapMode { Truncate }

    public sealed class Font : Object { }

    public struct TextGenerationSettings
    {
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
        public Vector2 generationExtents;
    }

    public sealed class TextGenerator
    {
        int m_CharacterCount;

        public int characterCount { get { return m_CharacterCount; } }

        internal static float CharWidth(int fontSize) { return fontSize * 0.6f; }
        internal static float LineHeight(int fontSize, float lineSpacing) { return fontSize * 1.15f * lineSpacing; }

        /// <summary>The text without rich text tags (b, i, size, color, material, quad).</summary>
        internal static string StripTags(string text)
        {
            if (string.IsNullOrEmpty(text) || text.IndexOf('<') < 0) return text ?? "";
            var b = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '<')
                {
                    int end = text.IndexOf('>', i);
                    if (end > i)
                    {
                        string tag = text.Substring(i + 1, end - i - 1).TrimStart('/').ToLowerInvariant();
                        if (tag == "b" || tag == "i" || tag.StartsWith("size") || tag.StartsWith("color") || tag.StartsWith("material") || tag.StartsWith("quad"))
                        {
                            i = end;
                            continue;
                        }
                    }
                }
                b.Append(text[i]);
            }
            return b.ToString();
        }

        /// <summary>Splits the text into lines, wrapping at the width when asked (at spaces where it can).</summary>
        static List<string> Lines(string text, float width, bool wrap, int fontSize)
        {
            var lines = new List<string>();
            int perLine = wrap && width > 0 ? Mathf.Max(1, Mathf.FloorToInt(width / CharWidth(fontSize))) : int.MaxValue;
            foreach (string raw in text.Split('\n'))
            {
                string rest = raw;
                while (rest.Length > perLine)
                {
                    int cut = rest.LastIndexOf(' ', perLine);
                    if (cut <= 0) cut = perLine;
                    lines.Add(rest.Substring(0, cut));
                    rest = rest.Substring(cut).TrimStart(' ');
                }
                lines.Add(rest);
            }
            return lines;
        }

        /// <summary>Counts the characters and lines that fit the settings' extents.</summary>
        public bool Populate(string str, TextGenerationSettings settings)
        {
            string text = settings.richText ? StripTags(str) : (str ?? "");
            int size = settings.fontSize > 0 ? settings.fontSize : 14;
            var lines = Lines(text, settings.generationExtents.x, settings.horizontalOverflow == HorizontalWrapMode.Wrap, size);
            int keep = lines.Count;
            if (settings.verticalOverflow == VerticalWrapMode.Truncate)
                keep = Mathf.Min(keep, Mathf.Max(0, Mathf.FloorToInt(settings.generationExtents.y / LineHeight(size, settings.lineSpacing > 0 ? settings.lineSpacing : 1f))));
            int count = 0;
            for (int i = 0; i < keep; i++) count += lines[i].Length + (i < lines.Count - 1 ? 1 : 0);
            m_CharacterCount = Mathf.Min(count, text.Length);
            // This stub always returns true; Unity's Populate returns false when text generation
            // fails.
            return true;
        }

        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            string text = settings.richText ? StripTags(str) : (str ?? "");
            int size = settings.fontSize > 0 ? settings.fontSize : 14;
            int longest = 0;
            foreach (string line in text.Split('\n')) longest = Mathf.Max(longest, line.Length);
            return longest * CharWidth(size);
        }
    }
}

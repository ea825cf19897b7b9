// Stand-in for the Unity engine: text layout by a simple measure (char width fontSize*0.5, line height fontSize*1.2), and its enums.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    public partial struct TextGenerationSettings
    {
        public Font font;
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public TextAnchor textAnchor;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
        public Vector2 generationExtents;
        public Vector2 pivot;
    }

    public partial struct UILineInfo
    {
        public int startCharIdx;
        public int height;
    }

    public partial struct UICharInfo
    {
        public Vector2 cursorPos;
        public float charWidth;
    }

    public sealed partial class TextGenerator
    {
        readonly List<UILineInfo> m_Lines = new List<UILineInfo>();
        readonly List<UICharInfo> m_Chars = new List<UICharInfo>();
        float m_Width, m_Height;

        public TextGenerator() { }
        public TextGenerator(int initialCapacity) { }
        public IList<UILineInfo> lines { get { return m_Lines; } }
        public IList<UICharInfo> characters { get { return m_Chars; } }
        public int lineCount { get { return m_Lines.Count; } }
        public int characterCount { get { return m_Chars.Count; } }

        /// <summary>
        /// Wraps by character count, not at word boundaries, and never drops lines under
        /// VerticalWrapMode.Truncate, while Unity breaks at words and drops lines that do not fit;
        /// font, richText and scaleFactor are ignored here.
        /// </summary>
        public bool Populate(string str, TextGenerationSettings settings)
        {
            str = str ?? "";
            m_Lines.Clear();
            m_Chars.Clear();
            float cw = settings.fontSize * 0.5f;
            float lh = settings.fontSize * 1.2f * (settings.lineSpacing > 0f ? settings.lineSpacing : 1f);
            int perLine = settings.horizontalOverflow == HorizontalWrapMode.Wrap && settings.generationExtents.x > 0f && cw > 0f
                ? System.Math.Max(1, (int)(settings.generationExtents.x / cw)) : int.MaxValue;
            float x0 = -settings.generationExtents.x * settings.pivot.x;
            float y0 = settings.generationExtents.y * (1f - settings.pivot.y);
            int col = 0, widest = 0;
            m_Lines.Add(new UILineInfo { startCharIdx = 0, height = (int)lh });
            for (int i = 0; i <= str.Length; i++)
            {
                bool newline = i < str.Length && str[i] == '\n';
                if (i < str.Length && !newline && col >= perLine)
                {
                    m_Lines.Add(new UILineInfo { startCharIdx = i, height = (int)lh });
                    col = 0;
                }
                m_Chars.Add(new UICharInfo { cursorPos = new Vector2(x0 + col * cw, y0 - (m_Lines.Count - 1) * lh), charWidth = newline || i == str.Length ? 0f : cw });
                if (newline)
                {
                    m_Lines.Add(new UILineInfo { startCharIdx = i + 1, height = (int)lh });
                    col = 0;
                }
                else if (i < str.Length)
                {
                    col++;
                    if (col > widest) widest = col;
                }
            }
            m_Width = widest * cw;
            m_Height = m_Lines.Count * lh;
            return true;
        }

        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            settings.horizontalOverflow = HorizontalWrapMode.Overflow;
            settings.verticalOverflow = VerticalWrapMode.Overflow;
            Populate(str, settings);
            return m_Width;
        }

        public float GetPreferredHeight(string str, TextGenerationSettings settings)
        {
            settings.verticalOverflow = VerticalWrapMode.Overflow;
            Populate(str, settings);
            return m_Height;
        }
    }
}

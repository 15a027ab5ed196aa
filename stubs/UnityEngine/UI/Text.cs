// Stand-in for UnityEngine.UI.Text: holds its string and font settings; sizes and the glyph quads come from a plain metric (each character half the font size wide, one font size high per line). Nothing is drawn.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic, ILayoutElement
    {
        /// <summary>Width of one character, as a part of the font size.</summary>
        private const float k_CharacterWidth = 0.5f;

        private static readonly Regex s_RichTextTag = new Regex(@"</?(b|i|color|size|material|quad)(=[^>]*)?>", RegexOptions.Compiled);

        [SerializeField]
        protected string m_Text = string.Empty;

        [SerializeField]
        private Font m_Font;

        [SerializeField]
        private int m_FontSize = 14;

        [SerializeField]
        private FontStyle m_FontStyle = FontStyle.Normal;

        [SerializeField]
        private float m_LineSpacing = 1f;

        [SerializeField]
        private bool m_RichText = true;

        [SerializeField]
        private TextAnchor m_Alignment = TextAnchor.UpperLeft;

        [SerializeField]
        private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;

        [SerializeField]
        private VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;

        [SerializeField]
        private bool m_BestFit;

        [SerializeField]
        private int m_MinSize = 10;

        [SerializeField]
        private int m_MaxSize = 40;

        protected Text()
        {
        }

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    if (string.IsNullOrEmpty(m_Text))
                    {
                        return;
                    }
                    m_Text = string.Empty;
                    SetVerticesDirty();
                }
                else if (m_Text != value)
                {
                    m_Text = value;
                    SetVerticesDirty();
                    SetLayoutDirty();
                }
            }
        }

        public Font font
        {
            get { return m_Font; }
            set
            {
                if (m_Font == value)
                {
                    return;
                }
                // Unity also registers the text for rebuilds when the font's texture changes; this
                // setter only marks it dirty.
                m_Font = value;
                SetAllDirty();
            }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set
            {
                if (m_FontSize == value)
                {
                    return;
                }
                m_FontSize = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public FontStyle fontStyle
        {
            get { return m_FontStyle; }
            set
            {
                if (m_FontStyle == value)
                {
                    return;
                }
                m_FontStyle = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public float lineSpacing
        {
            get { return m_LineSpacing; }
            set
            {
                if (m_LineSpacing == value)
                {
                    return;
                }
                m_LineSpacing = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        /// <summary>The text as shown: rich text tags removed when rich text is on.</summary>
        private string VisibleText
        {
            get
            {
                string s = m_Text ?? string.Empty;
                return m_RichText ? s_RichTextTag.Replace(s, string.Empty) : s;
            }
        }

        /// <summary>
        /// The font size used: with best fit, the largest size between the min and max sizes
        /// at which the text fits the rect.
        /// </summary>
        private int UsedFontSize
        {
            get
            {
                if (!m_BestFit)
                {
                    return m_FontSize;
                }
                Rect r = rectTransform.rect;
                // Unlike Unity's glyph-based best fit, sizes are tried one by one from the max
                // down, and the min size is returned untested when none above it fits.
                for (int size = m_MaxSize; size > m_MinSize; size--)
                {
                    List<string> lines = BreakLines(VisibleText, size, m_HorizontalOverflow == HorizontalWrapMode.Wrap ? r.width : float.PositiveInfinity);
                    if (lines.Count * size * m_LineSpacing <= r.height && MaxLineWidth(lines, size) <= r.width)
                    {
                        return size;
                    }
                }
                return m_MinSize;
            }
        }

        private static float LineWidth(string line, int size)
        {
            return line.Length * size * k_CharacterWidth;
        }

        private static float MaxLineWidth(List<string> lines, int size)
        {
            float max = 0f;
            foreach (string line in lines)
            {
                max = Mathf.Max(max, LineWidth(line, size));
            }
            return max;
        }

        /// <summary>Splits at line breaks, then wraps words greedily so no line is wider than maxWidth.</summary>
        private static List<string> BreakLines(string s, int size, float maxWidth)
        {
            List<string> lines = new List<string>();
            foreach (string paragraph in s.Split('\n'))
            {
                if (float.IsInfinity(maxWidth) || maxWidth <= 0f || LineWidth(paragraph, size) <= maxWidth)
                {
                    lines.Add(paragraph);
                    continue;
                }
                string current = string.Empty;
                foreach (string word in paragraph.Split(' '))
                {
                    string candidate = current.Length == 0 ? word : current + " " + word;
                    if (current.Length > 0 && LineWidth(candidate, size) > maxWidth)
                    {
                        lines.Add(current);
                        current = word;
                    }
                    else
                    {
                        current = candidate;
                    }
                }
                lines.Add(current);
            }
            return lines;
        }

        /// <summary>One quad per visible character, the lines placed in the rect by the alignment.</summary>
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            // Unity returns before building any mesh when the font is null; here quads are made
            // with no font at all.
            toFill.Clear();
            string visible = VisibleText;
            if (visible.Length == 0)
            {
                return;
            }
            Rect r = GetPixelAdjustedRect();
            int size = UsedFontSize;
            List<string> lines = BreakLines(visible, size, m_HorizontalOverflow == HorizontalWrapMode.Wrap ? r.width : float.PositiveInfinity);
            float lineHeight = size * m_LineSpacing;
            if (m_VerticalOverflow == VerticalWrapMode.Truncate && lineHeight > 0f)
            {
                int fit = Mathf.Max(0, Mathf.FloorToInt(r.height / lineHeight + 0.001f));
                if (lines.Count > fit)
                {
                    lines.RemoveRange(fit, lines.Count - fit);
                }
            }
            float alignX = ((int)m_Alignment % 3) * 0.5f;
            float alignY = ((int)m_Alignment / 3) * 0.5f;
            float blockHeight = lines.Count * lineHeight;
            float top = r.yMax - (r.height - blockHeight) * alignY;
            float advance = size * k_CharacterWidth;
            Color32 color32 = color;

            for (int l = 0; l < lines.Count; l++)
            {
                string line = lines[l];
                float x = r.xMin + (r.width - LineWidth(line, size)) * alignX;
                float yMax = top - l * lineHeight;
                float yMin = yMax - size;
                foreach (char ch in line)
                {
                    if (!char.IsWhiteSpace(ch))
                    {
                        int start = toFill.currentVertCount;
                        toFill.AddVert(new Vector3(x, yMin), color32, new Vector2(0f, 0f));
                        toFill.AddVert(new Vector3(x, yMax), color32, new Vector2(0f, 1f));
                        toFill.AddVert(new Vector3(x + advance, yMax), color32, new Vector2(1f, 1f));
                        toFill.AddVert(new Vector3(x + advance, yMin), color32, new Vector2(1f, 0f));
                        toFill.AddTriangle(start, start + 1, start + 2);
                        toFill.AddTriangle(start + 2, start + 3, start);
                    }
                    x += advance;
                }
            }
        }

        public virtual void CalculateLayoutInputHorizontal()
        {
        }

        public virtual void CalculateLayoutInputVertical()
        {
        }

        public virtual float minWidth
        {
            get { return 0f; }
        }

        /// <summary>Width of the longest line, unwrapped.</summary>
        public virtual float preferredWidth
        {
            // Unity divides preferred sizes by the canvas's pixels per unit; these are not scaled.
            get { return MaxLineWidth(BreakLines(VisibleText, m_FontSize, float.PositiveInfinity), m_FontSize); }
        }

        public virtual float flexibleWidth
        {
            get { return -1f; }
        }

        public virtual float minHeight
        {
            get { return 0f; }
        }

        /// <summary>Height of the lines, wrapped at the rect's width when wrapping is on.</summary>
        public virtual float preferredHeight
        {
            get
            {
                float width = m_HorizontalOverflow == HorizontalWrapMode.Wrap ? rectTransform.rect.width : float.PositiveInfinity;
                string visible = VisibleText;
                if (visible.Length == 0)
                {
                    return 0f;
                }
                return BreakLines(visible, m_FontSize, width).Count * m_FontSize * m_LineSpacing;
            }
        }

        public virtual float flexibleHeight
        {
            get { return -1f; }
        }

        public virtual int layoutPriority
        {
            get { return 0; }
        }
    }
}

// Stand-in for UnityEngine's Font and TextMesh: a font is a named handle (glyph requests are remembered, nothing is rasterised); a TextMesh holds its text and settings. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

    public sealed class Font : Object
    {
        [SerializeField] private bool m_Dynamic = true;
        [SerializeField] private int m_FontSize = 16;
        [NonSerialized] private readonly HashSet<(char, int, FontStyle)> m_Requested = new HashSet<(char, int, FontStyle)>();

        public Font()
        {
            EngineLoop.RegisterAsset(this);
        }

        public Font(string name) : this()
        {
            this.name = name;
        }

        /// <summary>True for fonts whose glyphs are made on request (the stand-in's fonts all are).</summary>
        public bool dynamic
        {
            get { return m_Dynamic; }
        }

        /// <summary>The size the font was imported at.</summary>
        public int fontSize
        {
            get { return m_FontSize; }
        }

        public static event Action<Font> textureRebuilt;

        /// <summary>Makes the glyphs of the characters at that size and style; the stand-in only remembers them.</summary>
        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal)
        {
            if (characters == null) return;
            bool added = false;
            foreach (char c in characters) added |= m_Requested.Add((c, size == 0 ? m_FontSize : size, style));
            if (added) textureRebuilt?.Invoke(this);
        }

        public bool HasCharacter(char c)
        {
            return m_Dynamic || m_Requested.Contains((c, m_FontSize, FontStyle.Normal));
        }
    }

    public sealed class TextMesh : Component
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize;
        [SerializeField] private FontStyle m_FontStyle = FontStyle.Normal;
        [SerializeField] private float m_OffsetZ;
        [SerializeField] private float m_CharacterSize = 1f;
        [SerializeField] private float m_LineSpacing = 1f;
        [SerializeField] private TextAnchor m_Anchor = TextAnchor.UpperLeft;
        [SerializeField] private TextAlignment m_Alignment = TextAlignment.Left;
        [SerializeField] private float m_TabSize = 4f;
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private Color m_Color = Color.white;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        public FontStyle fontStyle
        {
            get { return m_FontStyle; }
            set { m_FontStyle = value; }
        }

        public float offsetZ
        {
            get { return m_OffsetZ; }
            set { m_OffsetZ = value; }
        }

        public float characterSize
        {
            get { return m_CharacterSize; }
            set { m_CharacterSize = value; }
        }

        public float lineSpacing
        {
            get { return m_LineSpacing; }
            set { m_LineSpacing = value; }
        }

        public TextAnchor anchor
        {
            get { return m_Anchor; }
            set { m_Anchor = value; }
        }

        public TextAlignment alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }

        public float tabSize
        {
            get { return m_TabSize; }
            set { m_TabSize = value; }
        }

        public bool richText
        {
            get { return m_RichText; }
            set { m_RichText = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }
}

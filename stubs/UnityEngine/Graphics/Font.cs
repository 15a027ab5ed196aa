// Stand-in for UnityEngine's Font and TextMesh: a font is a named handle (nothing is rasterised); a TextMesh holds its text and settings. Nothing is drawn.
namespace UnityEngine
{

    public sealed class Font : Object
    {

        public Font()
        {
            EngineLoop.RegisterAsset(this);
        }

        public Font(string name) : this()
        {
            this.name = name;
        }

        /// <summary>Makes the glyphs of the characters at that size and style in Unity; nothing is rasterised here.</summary>
        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal)
        {
        }

    }

    public sealed class TextMesh : Component
    {
        [SerializeField] private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }
}

/*
 * Warms up font glyph textures before text is shown. In the editor, Reset gathers every Text under
 * this object, including inactive ones, into distinct font, size and style entries, sorted by font
 * name, then style, then size. At runtime, Start launches one coroutine per entry, one second
 * apart. Each coroutine asks its font to rasterize a fixed character set, one character per frame,
 * so the cost is spread across frames.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Кеширует все шрифты, которые используются в тексте. Сделан для того, чтобы сильно не лагало при показе текста
/// </summary>
public class FontPrecache : MonoBehaviour
{
    [SerializeField]
    CacheFont[] fontsUsed;

    static readonly string kPrecacheFontGlyphsString = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZабвгдеёжзийклмнопрстуфхцчшщъыьэюяАБВГДЕЁЖЗИЙКЛМНОПРСТУФХЦЧШЩЪЫЬЭЮЯ0123456789!@#$%^&*()-_+=~`[]{}|\\:;\"'<>,.?/ ";
    /// <summary>
    /// Unity calls Reset when the component is added or reset in the inspector, so the list is only
    /// rebuilt then.
    /// </summary>
    void Reset()
    {
        List<CacheFont> fonts = new List<CacheFont>();
        Text[] references = GetComponentsInChildren<Text>(true);
        foreach(var text in references)
        {
            // The lambda uses the CacheFont-to-Text operator, so Texts with the same font, size
            // and style share one entry, and each Text is recorded in its entry's References.
            CacheFont cache = fonts.Find(t => t == text);
            if(cache == (CacheFont)null)
            {
                cache = new CacheFont(text);
                fonts.AddOnce(cache);
            }

            cache.References.Add(text);
        }

        fonts.Sort(Comparison);

        fontsUsed = fonts.ToArray();
    }

    /// <summary>
    /// Null fonts sort first, then entries are ordered by font name, style enum value and size. For
    /// sizes 14 and 20, Sign(-6) gives -1, so 14 comes first.
    /// </summary>
    int Comparison(CacheFont _l, CacheFont _r)
    {
        if(_l.theFont == null) return _r.theFont == null ? 0 : -1;
        if(_r.theFont == null) return 1;

        if(_l.theFont != _r.theFont) return string.Compare(_l.theFont.name, _r.theFont.name);
        if(_l.style != _r.style) return (int)_l.style - (int)_r.style;

        return System.Math.Sign(_l.size - _r.size);
    }

    /// <summary>
    /// Начать кеширование шрифтов
    /// </summary>
    IEnumerator Start()
    {
        // Entries start one second apart, but each coroutine runs on its own, so they overlap if a
        // glyph pass takes longer than a second.
        for(int fontIndex = 0; fontIndex < fontsUsed.Length; ++fontIndex)
        {
            StartCoroutine(PrecacheFontGlyphs(fontsUsed[fontIndex].theFont, fontsUsed[fontIndex].size, fontsUsed[fontIndex].style, kPrecacheFontGlyphsString));
            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Собственно кеширование
    /// </summary>
    /// <param name="theFont">Шрифт</param>
    /// <param name="fontSize">Его размер</param>
    /// <param name="style">И вид</param>
    /// <param name="glyphs">Символы, которые должен переварить шрифт</param>
	IEnumerator PrecacheFontGlyphs(Font theFont, int fontSize, FontStyle style, string glyphs)
    {
        // Requesting one character per frame keeps the per-frame cost small; an empty glyph string
        // requests nothing.
        for(int index = 0; index < glyphs.Length; ++index)
        {
            theFont.RequestCharactersInTexture(glyphs[index].ToString(), fontSize, style);
            yield return null;
        }
    }

    /// <summary>
    /// Serializable so the list built by Reset is saved with the component. Equality compares font,
    /// size and style.
    /// </summary>
    [System.Serializable]
    private class CacheFont
    {
        public Font theFont;
        public int size;
        public FontStyle style;
        public List<Text> References = new List<Text>();

        public CacheFont(Text _text)
        {
            theFont = _text.font;
            size = _text.fontSize;
            style = _text.fontStyle;
        }

        /// <summary>
        /// Same snapshot as the Text constructor, but with the font size replaced by _size.
        /// </summary>
        public CacheFont(Text _text, int _size)
            : this(_text)
        {
            size = _size;
        }

        public static bool operator ==(CacheFont _l, CacheFont _r)
        {
            if(ReferenceEquals(_l, _r))
                return true;

            if(ReferenceEquals(_l, null) || ReferenceEquals(_r, null))
                return false;

            return _l.theFont == _r.theFont && _l.size == _r.size && _l.style == _r.style;
        }

        public static bool operator !=(CacheFont _l, CacheFont _r)
        {
            return !(_l == _r);
        }

        /// <summary>
        /// A null on either side compares unequal, even when both are null.
        /// </summary>
        public static bool operator ==(CacheFont _l, Text _r)
        {
            if(ReferenceEquals(_l, null) || ReferenceEquals(_r, null))
                return false;

            return _l.theFont == _r.font && _l.size == _r.fontSize && _l.style == _r.fontStyle;
        }

        public static bool operator !=(CacheFont _l, Text _r)
        {
            return !(_l == _r);
        }

        /// <summary>
        /// Another CacheFont goes through the value operator; any other object falls back to
        /// reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(obj is CacheFont)
                return this == (CacheFont)obj;
            else
                return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

    }
}

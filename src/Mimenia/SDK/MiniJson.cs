/*
 * Deserialize runs a recursive-descent Parser over the text. ParseValue looks at the next
 * non-whitespace character and hands off to the object, array, string, number or literal reader.
 * These readers advance one shared position and throw FormatException on bad input. Deserialize
 * turns that exception, and any text left after the value, into null. Serialize walks a value with
 * WriteValue, which dispatches on the runtime type and recurses through dictionaries and lists
 * into a single StringBuilder.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace Mimenia.SDK
{
    /// <summary>
    /// Небольшой JSON: разбор в JsonObject / JsonArray и запись обратно.
    /// Deserialize gives JsonObject for objects, JsonArray for arrays, long for integers, double
    /// for reals, string, bool and null; invalid text gives null.
    /// Serialize writes IDictionary as an object, IList (arrays too) as an array, numbers in the
    /// invariant culture (float and double with the round-trip "R" format, NaN and Infinity as
    /// null), enums as their integer value and anything else as its ToString() string.
    /// </summary>
    public static class MiniJson
    {
        public static object Deserialize(string _json)
        {
            // Null text gives null without building a parser.
            if (_json == null)
                return null;
            try
            {
                Parser parser = new Parser(_json);
                object result = parser.ParseValue();
                // Only whitespace may follow the value, so "[1] 2" and "{}x" give null.
                return parser.AtEnd() ? result : null;
            }
            catch (FormatException)
            {
                // Every parse error surfaces as FormatException, so whitespace-only text, "[1,]"
                // or a bad escape all come back as null here.
                return null;
            }
        }

        public static string Serialize(object _obj)
        {
            StringBuilder builder = new StringBuilder();
            WriteValue(builder, _obj);
            return builder.ToString();
        }

        #region Writing

        private static void WriteValue(StringBuilder _builder, object _value)
        {
            // The checks run in order: a value that is both IDictionary and IList is written as an
            // object. A type with no case of its own, such as char, falls to its ToString() text,
            // so 'a' becomes "a". A float is formatted as a float before WriteReal widens it for
            // the NaN check, so 0.1f writes 0.1 rather than the longer digits of the widened
            // double.
            if (_value == null)
                _builder.Append("null");
            else if (_value is string)
                WriteString(_builder, (string) _value);
            else if (_value is bool)
                _builder.Append((bool) _value ? "true" : "false");
            else if (_value is IDictionary)
                WriteObject(_builder, (IDictionary) _value);
            else if (_value is IList)
                WriteArray(_builder, (IList) _value);
            else if (_value is Enum)
                _builder.Append(Convert.ToInt64(_value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            else if (_value is float)
                WriteReal(_builder, (float) _value, ((float) _value).ToString("R", CultureInfo.InvariantCulture));
            else if (_value is double)
                WriteReal(_builder, (double) _value, ((double) _value).ToString("R", CultureInfo.InvariantCulture));
            else if (_value is int || _value is long || _value is short || _value is sbyte || _value is byte
                     || _value is uint || _value is ulong || _value is ushort || _value is decimal)
                _builder.Append(((IFormattable) _value).ToString(null, CultureInfo.InvariantCulture));
            else
                WriteString(_builder, _value.ToString());
        }

        private static void WriteReal(StringBuilder _builder, double _value, string _text)
        {
            // JSON has no form for NaN or the infinities, so they are written as null.
            _builder.Append(double.IsNaN(_value) || double.IsInfinity(_value) ? "null" : _text);
        }

        private static void WriteObject(StringBuilder _builder, IDictionary _dictionary)
        {
            _builder.Append('{');
            // A comma goes before every entry but the first.
            bool first = true;
            foreach (DictionaryEntry entry in _dictionary)
            {
                if (!first)
                    _builder.Append(',');
                first = false;
                // Keys are turned into text in the invariant culture, so an integer key 5 becomes
                // "5".
                WriteString(_builder, Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                _builder.Append(':');
                WriteValue(_builder, entry.Value);
            }
            _builder.Append('}');
        }

        private static void WriteArray(StringBuilder _builder, IList _list)
        {
            _builder.Append('[');
            for (int i = 0; i < _list.Count; i++)
            {
                if (i > 0)
                    _builder.Append(',');
                WriteValue(_builder, _list[i]);
            }
            _builder.Append(']');
        }

        private static void WriteString(StringBuilder _builder, string _text)
        {
            _builder.Append('"');
            foreach (char c in _text)
            {
                switch (c)
                {
                    case '"': _builder.Append("\\\""); break;
                    case '\\': _builder.Append("\\\\"); break;
                    case '\b': _builder.Append("\\b"); break;
                    case '\f': _builder.Append("\\f"); break;
                    case '\n': _builder.Append("\\n"); break;
                    case '\r': _builder.Append("\\r"); break;
                    case '\t': _builder.Append("\\t"); break;
                    default:
                        if (c < ' ')
                            _builder.Append("\\u").Append(((int) c).ToString("x4"));
                        else
                            _builder.Append(c);
                        break;
                }
            }
            _builder.Append('"');
        }

        #endregion

        #region Parsing

        private class Parser
        {
            private readonly string json;
            /// <summary>
            /// Index of the next unread character, shared and advanced by every reader below.
            /// </summary>
            private int pos;

            public Parser(string _json)
            {
                json = _json;
            }

            public bool AtEnd()
            {
                SkipWhitespace();
                return pos == json.Length;
            }

            public object ParseValue()
            {
                SkipWhitespace();
                // Reached when a value is expected but only whitespace remains, as for "[" or
                // "{"a":".
                if (pos >= json.Length)
                    throw new FormatException("unexpected end");
                char c = json[pos];
                if (c == '{')
                    return ParseObject();
                if (c == '[')
                    return ParseArray();
                if (c == '"')
                    return ParseString();
                // A number must start with '-' or a digit; "+1" and ".5" fall through to the error
                // below.
                if (c == '-' || char.IsDigit(c))
                    return ParseNumber();
                // Literals match case-sensitively, so "True" is an error.
                if (Literal("true"))
                    return true;
                if (Literal("false"))
                    return false;
                if (Literal("null"))
                    return null;
                throw new FormatException("unexpected '" + c + "'");
            }

            private JsonObject ParseObject()
            {
                JsonObject result = new JsonObject();
                // Steps over the '{' that ParseValue already saw; the array and string readers do
                // the same with their opening character.
                pos++;
                // Accept skips whitespace, so "{ }" is an empty object.
                if (Accept('}'))
                    return result;
                do
                {
                    SkipWhitespace();
                    // Keys must be quoted strings: "{a:1}" fails here, and so does a trailing
                    // comma as in "{"a":1,}".
                    if (pos >= json.Length || json[pos] != '"')
                        throw new FormatException("key expected");
                    string key = ParseString();
                    Expect(':');
                    result[key] = ParseValue();
                }
                while (Accept(','));
                Expect('}');
                return result;
            }

            private JsonArray ParseArray()
            {
                JsonArray result = new JsonArray();
                pos++;
                if (Accept(']'))
                    return result;
                do
                {
                    // A trailing comma as in "[1,]" makes ParseValue meet ']' and throw.
                    result.Add(ParseValue());
                }
                while (Accept(','));
                Expect(']');
                return result;
            }

            private string ParseString()
            {
                StringBuilder builder = new StringBuilder();
                pos++;
                while (true)
                {
                    if (pos >= json.Length)
                        throw new FormatException("unterminated string");
                    // Unescaped characters, control characters included, are taken as they are.
                    char c = json[pos++];
                    if (c == '"')
                        return builder.ToString();
                    if (c != '\\')
                    {
                        builder.Append(c);
                        continue;
                    }
                    if (pos >= json.Length)
                        throw new FormatException("unterminated string");
                    char e = json[pos++];
                    switch (e)
                    {
                        // \/ is read as '/', which WriteString never writes but JSON allows.
                        case '"': case '\\': case '/': builder.Append(e); break;
                        case 'b': builder.Append('\b'); break;
                        case 'f': builder.Append('\f'); break;
                        case 'n': builder.Append('\n'); break;
                        case 'r': builder.Append('\r'); break;
                        case 't': builder.Append('\t'); break;
                        case 'u':
                            int code;
                            if (pos + 4 > json.Length || !int.TryParse(json.Substring(pos, 4), NumberStyles.AllowHexSpecifier,
                                    CultureInfo.InvariantCulture, out code))
                                throw new FormatException("bad \\u escape");
                            builder.Append((char) code);
                            pos += 4;
                            break;
                        default:
                            throw new FormatException("bad escape '\\" + e + "'");
                    }
                }
            }

            private object ParseNumber()
            {
                int start = pos;
                bool real = false;
                // Collects any run of sign, digit, point and exponent characters and leaves their
                // validity to TryParse, so "1-2" is taken whole and then fails both parses.
                while (pos < json.Length && "+-0123456789.eE".IndexOf(json[pos]) >= 0)
                {
                    // A point or exponent marks the text as real, so "1e3" becomes the double 1000
                    // even though its value is whole.
                    real |= json[pos] == '.' || json[pos] == 'e' || json[pos] == 'E';
                    pos++;
                }
                string text = json.Substring(start, pos - start);
                long integer;
                // An integer too big for long, such as 9223372036854775808, fails here and falls
                // through to double.
                if (!real && long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out integer))
                    return integer;
                double number;
                if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                    return number;
                throw new FormatException("bad number '" + text + "'");
            }

            private bool Literal(string _word)
            {
                // Compares at most the word's length. Near the end of the text "tru" is shorter
                // and compares unequal, so the check never reads past the end.
                if (string.CompareOrdinal(json, pos, _word, 0, _word.Length) != 0)
                    return false;
                pos += _word.Length;
                return true;
            }

            private bool Accept(char _c)
            {
                // Skips whitespace first, so separators may have whitespace around them.
                SkipWhitespace();
                if (pos >= json.Length || json[pos] != _c)
                    return false;
                pos++;
                return true;
            }

            private void Expect(char _c)
            {
                if (!Accept(_c))
                    throw new FormatException("'" + _c + "' expected");
            }

            private void SkipWhitespace()
            {
                // char.IsWhiteSpace takes any Unicode whitespace, not only space, tab, CR and LF.
                while (pos < json.Length && char.IsWhiteSpace(json[pos]))
                    pos++;
            }
        }

        #endregion
    }
}

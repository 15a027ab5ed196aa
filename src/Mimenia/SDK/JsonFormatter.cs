using System.Text;

namespace Mimenia.SDK
{
    /// <summary>
    /// Форматирует JSON для чтения человеком.
    /// </summary>
    public static class JsonFormatter
    {
        private const string Indent = "    ";

        /// <summary>
        /// Indents JSON text by four spaces per level: a new line after '{', '[' and ',' and
        /// before '}' and ']', a space after ':'. Strings, escaped quotes included, are copied as
        /// they are; whitespace outside strings is dropped first, so formatted text may be passed
        /// again. Empty objects and arrays stay "{}" and "[]". Null gives null.
        /// </summary>
        public static string prettyPrint(string _json)
        {
            if (_json == null)
                return null;

            StringBuilder builder = new StringBuilder(_json.Length * 2);
            int depth = 0;
            bool inString = false;
            for (int i = 0; i < _json.Length; i++)
            {
                char c = _json[i];
                if (inString)
                {
                    builder.Append(c);
                    if (c == '\\' && i + 1 < _json.Length)
                        builder.Append(_json[++i]);
                    else if (c == '"')
                        inString = false;
                    continue;
                }
                switch (c)
                {
                    case '"':
                        inString = true;
                        builder.Append(c);
                        break;
                    case '{':
                    case '[':
                        builder.Append(c);
                        int next = NextSignificant(_json, i + 1);
                        if (next < _json.Length && (_json[next] == '}' || _json[next] == ']'))
                        {
                            builder.Append(_json[next]);
                            i = next;
                        }
                        else
                        {
                            NewLine(builder, ++depth);
                        }
                        break;
                    case '}':
                    case ']':
                        NewLine(builder, --depth);
                        builder.Append(c);
                        break;
                    case ',':
                        builder.Append(c);
                        NewLine(builder, depth);
                        break;
                    case ':':
                        builder.Append(": ");
                        break;
                    default:
                        if (!char.IsWhiteSpace(c))
                            builder.Append(c);
                        break;
                }
            }
            return builder.ToString();
        }

        private static int NextSignificant(string _json, int _from)
        {
            while (_from < _json.Length && char.IsWhiteSpace(_json[_from]))
                _from++;
            return _from;
        }

        private static void NewLine(StringBuilder _builder, int _depth)
        {
            _builder.Append('\n');
            for (int i = 0; i < _depth; i++)
                _builder.Append(Indent);
        }
    }
}

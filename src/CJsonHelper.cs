/*
 * Converts between JSON text and plain runtime values in both directions. Load wraps the text in a
 * Reader, whose ReadValue looks at the first non-space character and hands off to the object,
 * array, string, word or number reader. Each of these advances the one shared pos cursor past what
 * it consumed, and Load then insists that nothing but whitespace remains. Save walks a value
 * recursively through Write, which picks the JSON form from the runtime type in a fixed order of
 * tests. Read errors carry the cursor position where they were found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// JSON text to and from plain values: objects load as CDict, arrays as object[] (what CDict.Ary
/// reads), numbers as int where they fit, else long, else double; Save writes compact text, so an
/// object always starts with {" as NetLayer's JSON check expects.
/// </summary>
public static class CJsonHelper
{
    /// <summary>
    /// Empty or blank text gives null; malformed text throws FormatException.
    /// </summary>
    public static object Load(string text)
    {
        // Blankness is judged on the trimmed text, but the reader scans the original text and
        // skips whitespace itself.
        if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
        {
            return null;
        }
        var reader = new Reader(text);
        object value = reader.ReadValue();
        reader.SkipSpace();
        // ReadValue stops after one complete value, so text like "1 2" or "{}x" would otherwise
        // load without complaint; anything left after trailing whitespace throws here.
        if (reader.pos < text.Length)
        {
            throw reader.Error("unexpected text after the value");
        }
        return value;
    }

    public static string Save(object value)
    {
        var sb = new StringBuilder();
        Write(sb, value);
        return sb.ToString();
    }

    /// <summary>
    /// The order of tests matters: a string and a dictionary are both IEnumerable, so both are
    /// caught before the general enumerable branch, which would write a string as an array of
    /// chars.
    /// </summary>
    static void Write(StringBuilder sb, object value)
    {
        if (value == null)
        {
            sb.Append("null");
        }
        else if (value is string || value is char)
        {
            WriteString(sb, value.ToString());
        }
        else if (value is bool)
        {
            sb.Append((bool)value ? "true" : "false");
        }
        else if (value is Enum)
        {
            // Enums go out as their number, e.g. a member with value 3 becomes 3, and so load back
            // as int.
            sb.Append(Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
        }
        else if (value is float || value is double)
        {
            double d = Convert.ToDouble(value);
            // JSON has no literal for NaN or infinity, so such values become null and load back as
            // null.
            if (double.IsNaN(d) || double.IsInfinity(d))
            {
                sb.Append("null");
            }
            else
            {
                // The round-trip format keeps every bit; a whole value such as 2.0 prints as 2 and
                // so loads back as int.
                sb.Append(((IFormattable)value).ToString("R", CultureInfo.InvariantCulture));
            }
        }
        else if (value is IConvertible && IsNumber((IConvertible)value))
        {
            sb.Append(((IConvertible)value).ToString(CultureInfo.InvariantCulture));
        }
        else if (value is IDictionary)
        {
            var dict = (IDictionary)value;
            sb.Append('{');
            bool first = true;
            foreach (DictionaryEntry entry in dict)
            {
                if (!first) sb.Append(',');
                first = false;
                // Keys are always written as strings, so a numeric key 5 loads back as the key
                // "5".
                WriteString(sb, Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                sb.Append(':');
                Write(sb, entry.Value);
            }
            sb.Append('}');
        }
        else if (value is IEnumerable)
        {
            sb.Append('[');
            bool first = true;
            foreach (object item in (IEnumerable)value)
            {
                if (!first) sb.Append(',');
                first = false;
                Write(sb, item);
            }
            sb.Append(']');
        }
        else
        {
            WriteString(sb, value.ToString());
        }
    }

    static bool IsNumber(IConvertible value)
    {
        switch (value.GetTypeCode())
        {
            case TypeCode.SByte:
            case TypeCode.Byte:
            case TypeCode.Int16:
            case TypeCode.UInt16:
            case TypeCode.Int32:
            case TypeCode.UInt32:
            case TypeCode.Int64:
            case TypeCode.UInt64:
            case TypeCode.Decimal:
                return true;
        }
        return false;
    }

    static void WriteString(StringBuilder sb, string s)
    {
        sb.Append('"');
        foreach (char c in s)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                case '\b': sb.Append("\\b"); break;
                case '\f': sb.Append("\\f"); break;
                default:
                    if (c < ' ')
                    {
                        sb.Append("\\u").Append(((int)c).ToString("x4"));
                    }
                    else
                    {
                        sb.Append(c);
                    }
                    break;
            }
        }
        sb.Append('"');
    }

    /// <summary>
    /// pos is public so that Load can look for leftovers after the top value; Error reports it as
    /// the failure position.
    /// </summary>
    class Reader
    {
        readonly string text;
        public int pos;

        public Reader(string text)
        {
            this.text = text;
        }

        public FormatException Error(string what)
        {
            return new FormatException(string.Format("json: {0} at {1}", what, pos));
        }

        public void SkipSpace()
        {
            while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++;
        }

        /// <summary>
        /// Peeks without consuming; callers advance pos themselves once they accept the character.
        /// </summary>
        char Next()
        {
            SkipSpace();
            if (pos >= text.Length) throw Error("unexpected end");
            return text[pos];
        }

        void Expect(char c)
        {
            if (Next() != c) throw Error("expected '" + c + "'");
            pos++;
        }

        public object ReadValue()
        {
            char c = Next();
            switch (c)
            {
                case '{': return ReadObject();
                case '[': return ReadArray();
                case '"': return ReadString();
                case 't': return ReadWord("true", true);
                case 'f': return ReadWord("false", false);
                case 'n': return ReadWord("null", null);
            }
            if (c == '-' || (c >= '0' && c <= '9')) return ReadNumber();
            throw Error("unexpected '" + c + "'");
        }

        object ReadWord(string word, object value)
        {
            // The whole word must match at pos, so "nope" throws rather than reading as null.
            if (string.CompareOrdinal(text, pos, word, 0, word.Length) != 0) throw Error("unknown word");
            pos += word.Length;
            return value;
        }

        CDict ReadObject()
        {
            var dict = new CDict();
            pos++;
            // {} returns at once; in any other object a trailing comma, as in {"a":1,}, fails at
            // the key check.
            if (Next() == '}')
            {
                pos++;
                return dict;
            }
            while (true)
            {
                if (Next() != '"') throw Error("expected a key");
                string key = ReadString();
                Expect(':');
                dict[key] = ReadValue();
                char c = Next();
                // The separator is consumed before it is tested, so an error's position points
                // just past the bad character.
                pos++;
                if (c == '}') return dict;
                if (c != ',') throw Error("expected ',' or '}'");
            }
        }

        object[] ReadArray()
        {
            var list = new List<object>();
            pos++;
            if (Next() == ']')
            {
                pos++;
                return list.ToArray();
            }
            while (true)
            {
                list.Add(ReadValue());
                char c = Next();
                pos++;
                if (c == ']') return list.ToArray();
                if (c != ',') throw Error("expected ',' or ']'");
            }
        }

        string ReadString()
        {
            pos++;
            var sb = new StringBuilder();
            while (true)
            {
                if (pos >= text.Length) throw Error("unterminated string");
                char c = text[pos++];
                if (c == '"') return sb.ToString();
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                if (pos >= text.Length) throw Error("unterminated string");
                char e = text[pos++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        if (pos + 4 > text.Length) throw Error("short \\u escape");
                        // Exactly four hex digits form one UTF-16 char; non-hex digits make
                        // int.Parse throw FormatException.
                        sb.Append((char)int.Parse(text.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                        pos += 4;
                        break;
                    // Covers an escaped quote, backslash and slash, and passes any other escaped
                    // character through unchanged.
                    default: sb.Append(e); break;
                }
            }
        }

        /// <summary>
        /// Takes the longest run of digits, signs, '.', 'e' and 'E', then parses it: a run with no
        /// '.' or exponent tries int, then long, and only then double.
        /// </summary>
        object ReadNumber()
        {
            int start = pos;
            bool real = false;
            while (pos < text.Length)
            {
                char c = text[pos];
                if (c == '.' || c == 'e' || c == 'E') real = true;
                else if (!(c == '-' || c == '+' || (c >= '0' && c <= '9'))) break;
                pos++;
            }
            string s = text.Substring(start, pos - start);
            if (!real)
            {
                int i;
                // e.g. 42 gives int 42, 3000000000 exceeds int and gives long, and 1e3 counts as
                // real and gives double 1000.
                if (int.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out i)) return i;
                long l;
                if (long.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l)) return l;
            }
            double d;
            // An integer too big for long, e.g. one of twenty digits, still parses here as a
            // double and loses precision.
            if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) throw Error("bad number");
            return d;
        }
    }
}

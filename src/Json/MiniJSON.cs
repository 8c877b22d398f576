/*
 * Reads and writes JSON text. Reading gives a Hash for every object, a List<object> for every
 * array, strings, booleans, null, and numbers as long when they are whole numbers that fit,
 * otherwise double. Text that is not valid JSON gives null. Writing accepts dictionaries, lists
 * and other enumerables, strings, characters, booleans, numbers (written with the invariant
 * culture), enums (as their number) and null; any other value is written as its string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Vellatix.Json
{
    public static class MiniJSON
    {
        #region Decode

        /// <summary>
        /// Parses exactly one value: whitespace around it is allowed, but any other text after it
        /// makes the whole result null, so [1] x gives null. Since a JSON null also decodes to
        /// null, the result alone cannot tell it from invalid text.
        /// </summary>
        public static object jsonDecode(string json)
        {
            if (json == null)
            {
                return null;
            }

            var parser = new Parser(json);
            object value;
            if (!parser.TryParseValue(out value))
            {
                return null;
            }

            parser.SkipWhitespace();
            return parser.atEnd ? value : null;
        }

        /// <summary>
        /// A forward-only cursor over the text. Each TryParse method starts with _index on the
        /// value's first character and, on success, leaves it just past the value; after a failure
        /// jsonDecode gives up, so the position no longer matters.
        /// </summary>
        private class Parser
        {
            private readonly string _json;
            private int _index;

            public Parser(string json)
            {
                _json = json;
            }

            /// <summary>
            /// True once the cursor has passed the last character; reads of the current character
            /// check it first.
            /// </summary>
            public bool atEnd { get { return _index >= _json.Length; } }

            public void SkipWhitespace()
            {
                while (_index < _json.Length && char.IsWhiteSpace(_json[_index]))
                {
                    _index++;
                }
            }

            /// <summary>
            /// Picks the parser from the first character after whitespace. For the literals, value
            /// is set before the word is checked, so on failure it may hold true or false; callers
            /// stop on false and ignore it.
            /// </summary>
            public bool TryParseValue(out object value)
            {
                value = null;
                SkipWhitespace();
                if (atEnd)
                {
                    return false;
                }

                char c = _json[_index];
                switch (c)
                {
                    case '{':
                        return TryParseObject(out value);
                    case '[':
                        return TryParseArray(out value);
                    case '"':
                        string str;
                        var result = TryParseString(out str);
                        value = str;
                        return result;
                    case 't':
                        value = true;
                        return TryReadWord("true");
                    case 'f':
                        value = false;
                        return TryReadWord("false");
                    case 'n':
                        value = null;
                        return TryReadWord("null");
                    default:
                        // A number must start with a minus or a digit, so +1 or .5 is rejected
                        // here.
                        if (c == '-' || char.IsDigit(c))
                        {
                            return TryParseNumber(out value);
                        }
                        return false;
                }
            }

            /// <summary>
            /// Compares the text at the cursor with word; text shorter than the word, as a trailing
            /// tru, differs and fails. What follows is not checked here: in truex the x is left to
            /// the caller, which rejects it as a bad separator or trailing text.
            /// </summary>
            private bool TryReadWord(string word)
            {
                if (string.CompareOrdinal(_json, _index, word, 0, word.Length) != 0)
                {
                    return false;
                }
                _index += word.Length;
                return true;
            }

            /// <summary>
            /// Called with the cursor on the opening brace. Keys must be quoted strings, and after
            /// each value only a comma or the closing brace may follow.
            /// </summary>
            private bool TryParseObject(out object value)
            {
                var hash = new Hash();
                value = hash;
                _index++; // {

                SkipWhitespace();
                // An empty object is handled apart because the loop expects a key first; this is
                // also why {"a":1,} fails, as after the comma the loop finds } where a quote must
                // be.
                if (!atEnd && _json[_index] == '}')
                {
                    _index++;
                    return true;
                }

                while (true)
                {
                    SkipWhitespace();
                    if (atEnd || _json[_index] != '"')
                    {
                        return false;
                    }

                    string key;
                    if (!TryParseString(out key))
                    {
                        return false;
                    }

                    SkipWhitespace();
                    if (atEnd || _json[_index] != ':')
                    {
                        return false;
                    }
                    _index++;

                    object item;
                    if (!TryParseValue(out item))
                    {
                        return false;
                    }
                    hash[key] = item;

                    SkipWhitespace();
                    if (atEnd)
                    {
                        return false;
                    }

                    // Reads and consumes the separator in one step, so after a comma the loop
                    // resumes just past it.
                    char c = _json[_index++];
                    if (c == '}')
                    {
                        return true;
                    }
                    if (c != ',')
                    {
                        return false;
                    }
                }
            }

            /// <summary>
            /// Same scheme as TryParseObject with plain values instead of key and value pairs; [1,]
            /// fails because TryParseValue finds ] where a value must start.
            /// </summary>
            private bool TryParseArray(out object value)
            {
                var list = new List<object>();
                value = list;
                _index++; // [

                SkipWhitespace();
                if (!atEnd && _json[_index] == ']')
                {
                    _index++;
                    return true;
                }

                while (true)
                {
                    object item;
                    if (!TryParseValue(out item))
                    {
                        return false;
                    }
                    list.Add(item);

                    SkipWhitespace();
                    if (atEnd)
                    {
                        return false;
                    }

                    char c = _json[_index++];
                    if (c == ']')
                    {
                        return true;
                    }
                    if (c != ',')
                    {
                        return false;
                    }
                }
            }

            /// <summary>
            /// Called with the cursor on the opening quote; returns the text up to the first
            /// unescaped quote with escapes resolved, and fails if the text ends first. Characters
            /// other than a backslash, control characters included, are copied as they are.
            /// </summary>
            private bool TryParseString(out string value)
            {
                value = null;
                _index++; // opening quote

                var builder = new StringBuilder();
                while (!atEnd)
                {
                    char c = _json[_index++];
                    if (c == '"')
                    {
                        value = builder.ToString();
                        return true;
                    }

                    if (c != '\\')
                    {
                        builder.Append(c);
                        continue;
                    }

                    // A backslash as the last character of the text has nothing to escape.
                    if (atEnd)
                    {
                        return false;
                    }

                    c = _json[_index++];
                    switch (c)
                    {
                        case '"':
                        case '\\':
                        case '/':
                            builder.Append(c);
                            break;
                        case 'b':
                            builder.Append('\b');
                            break;
                        case 'f':
                            builder.Append('\f');
                            break;
                        case 'n':
                            builder.Append('\n');
                            break;
                        case 'r':
                            builder.Append('\r');
                            break;
                        case 't':
                            builder.Append('\t');
                            break;
                        // Takes exactly the four characters after u as a hex code, e.g. u0041
                        // gives A. A character above U+FFFF arrives as two such escapes, each
                        // appended as one UTF-16 unit, which together form the surrogate pair.
                        case 'u':
                            int code;
                            if (_index + 4 > _json.Length ||
                                !int.TryParse(_json.Substring(_index, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                            {
                                return false;
                            }
                            builder.Append((char) code);
                            _index += 4;
                            break;
                        // Any other escaped character, such as x, makes the string invalid.
                        default:
                            return false;
                    }
                }

                return false;
            }

            /// <summary>
            /// Scans the longest run of digits, signs, dots and exponent letters without checking
            /// their order, then lets the framework parsers decide. A run without dot or exponent
            /// is tried as a long first: 12 gives 12L, while 99999999999999999999, too large for a
            /// long, falls through to the double 1e20. 1.5 and 1e3 go straight to double; a run
            /// such as 1-2 or a lone minus fails both parsers.
            /// </summary>
            private bool TryParseNumber(out object value)
            {
                value = null;
                int start = _index;
                bool isWhole = true;

                while (!atEnd)
                {
                    char c = _json[_index];
                    if (char.IsDigit(c) || c == '-' || c == '+')
                    {
                        _index++;
                    }
                    else if (c == '.' || c == 'e' || c == 'E')
                    {
                        isWhole = false;
                        _index++;
                    }
                    else
                    {
                        break;
                    }
                }

                var text = _json.Substring(start, _index - start);

                long whole;
                if (isWhole && long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out whole))
                {
                    value = whole;
                    return true;
                }

                double number;
                if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    value = number;
                    return true;
                }

                return false;
            }
        }

        #endregion

        #region Encode

        /// <summary>
        /// Writes compact JSON with no whitespace between tokens.
        /// </summary>
        public static string jsonEncode(object json)
        {
            var builder = new StringBuilder();
            WriteValue(builder, json);
            return builder.ToString();
        }

        /// <summary>
        /// Another name for jsonEncode, with the same output.
        /// </summary>
        public static string Serialize(object obj)
        {
            return jsonEncode(obj);
        }

        /// <summary>
        /// The order of the tests matters: strings are enumerables of char and dictionaries are
        /// enumerable too, so both are caught before the IEnumerable case, which would write them
        /// as arrays. Anything unrecognized is written as the quoted result of its ToString, so
        /// decoding gives back a string, not the original type.
        /// </summary>
        private static void WriteValue(StringBuilder builder, object value)
        {
            if (value == null)
            {
                builder.Append("null");
            }
            else if (value is string)
            {
                WriteString(builder, (string) value);
            }
            else if (value is bool)
            {
                builder.Append((bool) value ? "true" : "false");
            }
            else if (value is char)
            {
                WriteString(builder, value.ToString());
            }
            else if (value is Enum)
            {
                // An enum member with value 2 is written as 2 and decodes back as a long, not as
                // the enum.
                builder.Append(Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            }
            else if (value is float)
            {
                // The round-trip format keeps enough digits to parse back to the same value, e.g.
                // 0.1f is written as 0.1.
                builder.Append(((float) value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is double)
            {
                builder.Append(((double) value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is int || value is long || value is short || value is byte || value is sbyte ||
                     value is uint || value is ulong || value is ushort || value is decimal)
            {
                // The remaining integer types and decimal format with the invariant culture, so
                // 1.5m is written as 1.5 even where the current culture uses a decimal comma.
                builder.Append(((IFormattable) value).ToString(null, CultureInfo.InvariantCulture));
            }
            else if (value is IDictionary<string, object>)
            {
                // A string-keyed generic dictionary is taken before the non-generic test, so its
                // keys are written without conversion.
                WriteObject(builder, (IDictionary<string, object>) value);
            }
            else if (value is IDictionary)
            {
                WriteObject(builder, (IDictionary) value);
            }
            else if (value is IEnumerable)
            {
                WriteArray(builder, (IEnumerable) value);
            }
            else
            {
                WriteString(builder, value.ToString());
            }
        }

        /// <summary>
        /// The first flag puts a comma before every pair but the first; each value goes back
        /// through WriteValue, so nested containers recurse.
        /// </summary>
        private static void WriteObject(StringBuilder builder, IDictionary<string, object> dictionary)
        {
            builder.Append('{');
            bool first = true;
            foreach (var pair in dictionary)
            {
                if (!first)
                {
                    builder.Append(',');
                }
                first = false;
                WriteString(builder, pair.Key);
                builder.Append(':');
                WriteValue(builder, pair.Value);
            }
            builder.Append('}');
        }

        /// <summary>
        /// Keys of any type become strings with the invariant culture, e.g. an int key 3 is written
        /// as "3" and decodes as the string key "3".
        /// </summary>
        private static void WriteObject(StringBuilder builder, IDictionary dictionary)
        {
            builder.Append('{');
            bool first = true;
            foreach (DictionaryEntry entry in dictionary)
            {
                if (!first)
                {
                    builder.Append(',');
                }
                first = false;
                WriteString(builder, Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                builder.Append(':');
                WriteValue(builder, entry.Value);
            }
            builder.Append('}');
        }

        /// <summary>
        /// Writes the elements in enumeration order, comma separated, each through WriteValue.
        /// </summary>
        private static void WriteArray(StringBuilder builder, IEnumerable array)
        {
            builder.Append('[');
            bool first = true;
            foreach (var item in array)
            {
                if (!first)
                {
                    builder.Append(',');
                }
                first = false;
                WriteValue(builder, item);
            }
            builder.Append(']');
        }

        /// <summary>
        /// Escapes the quote, the backslash and the named control characters, and writes every
        /// other character below a space as u with four lowercase hex digits, e.g. character 1 as
        /// u0001. The slash and non-ASCII characters are written unchanged; the parser accepts
        /// both.
        /// </summary>
        private static void WriteString(StringBuilder builder, string str)
        {
            builder.Append('"');
            foreach (char c in str)
            {
                switch (c)
                {
                    case '"':
                        builder.Append("\\\"");
                        break;
                    case '\\':
                        builder.Append("\\\\");
                        break;
                    case '\b':
                        builder.Append("\\b");
                        break;
                    case '\f':
                        builder.Append("\\f");
                        break;
                    case '\n':
                        builder.Append("\\n");
                        break;
                    case '\r':
                        builder.Append("\\r");
                        break;
                    case '\t':
                        builder.Append("\\t");
                        break;
                    default:
                        if (c < ' ')
                        {
                            builder.Append("\\u");
                            builder.Append(((int) c).ToString("x4", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            builder.Append(c);
                        }
                        break;
                }
            }
            builder.Append('"');
        }

        #endregion
    }
}

/*
 * Lays out JSON text for reading: one value per line, nested objects and arrays indented by a tab
 * per level, and a space after each colon. Text inside strings is kept as it is.
 */
using System.Text;

namespace Vellatix.Json
{
    public class JsonFormatter
    {
        private readonly string _json;

        public JsonFormatter(string json)
        {
            _json = json;
        }

        /// <summary>
        /// Builds the output one line at a time: characters collect in line, and each opener, comma
        /// or closer flushes it through the writer at the current indent. For {"a":[1,2]} the lines
        /// are {, "a": [, 1,, 2, ], } with 1, and 2 two tabs deep.
        /// </summary>
        public string Format()
        {
            var walker = new StringWalker(_json ?? string.Empty);
            var writer = new IndentWriter();
            var line = new StringBuilder();
            // True between an opening quote and its closing quote; while set, every character,
            // whitespace and brackets included, is copied unchanged.
            var quoted = false;

            while (walker.MoveNext())
            {
                var c = walker.CurrentChar;

                // A quote the walker marks as escaped neither opens nor closes a string. A closing
                // quote clears quoted and falls through to the default case, which appends it.
                if (c == '"' && !walker.IsEscaped)
                {
                    quoted = !quoted;
                    if (quoted)
                    {
                        line.Append(c);
                        continue;
                    }
                }

                if (quoted)
                {
                    line.Append(c);
                    continue;
                }

                switch (c)
                {
                    case '{':
                    case '[':
                        line.Append(c);
                        writer.WriteLine(line.ToString());
                        line.Length = 0;
                        writer.Indent();
                        break;
                    case '}':
                    case ']':
                        // Flushes the last value before the closer, e.g. 2 in [1,2]. After a comma
                        // or opener the buffer is empty, so {} gives just a { line and a } line.
                        if (line.Length > 0)
                        {
                            writer.WriteLine(line.ToString());
                            line.Length = 0;
                        }
                        writer.UnIndent();
                        // The closer stays in the buffer, so a following comma joins it as }, on
                        // one line at the outer level.
                        line.Append(c);
                        break;
                    case ',':
                        line.Append(c);
                        writer.WriteLine(line.ToString());
                        line.Length = 0;
                        break;
                    case ':':
                        line.Append(": ");
                        break;
                    default:
                        // Whitespace outside strings is dropped, so the input's own layout never
                        // mixes with the new one.
                        if (!char.IsWhiteSpace(c))
                        {
                            line.Append(c);
                        }
                        break;
                }
            }

            if (line.Length > 0)
            {
                writer.WriteLine(line.ToString());
            }

            return writer.ToString();
        }
    }
}

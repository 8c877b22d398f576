/*
 * StringWalker steps through a string one character at a time and reports whether the current
 * character follows an unescaped backslash. IndentWriter builds text line by line, prefixing each
 * line with one tab per indent level.
 */
using System.Text;

namespace Vellatix.Json
{
    public class StringWalker
    {
        private readonly string _s;

        public StringWalker(string s)
        {
            _s = s;
            // Starting at -1 makes the first MoveNext land on index 0; an empty string returns
            // false at once because the length minus one is also -1.
            Index = -1;
        }

        public int Index { get; private set; }
        public bool IsEscaped { get; private set; }
        public char CurrentChar { get; private set; }

        public bool MoveNext()
        {
            if (Index == _s.Length - 1)
            {
                return false;
            }

            // The flag comes from the previous character. In the input with two backslashes then a
            // quote, the second backslash is escaped and the quote is not, because an escaped
            // character cannot escape the next one.
            if (!IsEscaped)
            {
                IsEscaped = (CurrentChar == '\\');
            }
            else
            {
                IsEscaped = false;
            }

            ++Index;

            CurrentChar = _s[Index];

            return true;
        }
    }

    public class IndentWriter
    {
        private readonly StringBuilder _result = new StringBuilder();
        private int _indentLevel;

        public void Indent()
        {
            ++_indentLevel;
        }

        /// <summary>
        /// The level never drops below zero, so an extra UnIndent call is ignored.
        /// </summary>
        public void UnIndent()
        {
            if (_indentLevel > 0)
            {
                --_indentLevel;
            }
        }

        public void WriteLine(string line)
        {
            _result.AppendLine(CreateIndent() + line);
        }

        private string CreateIndent()
        {
            var indent = new StringBuilder();

            for (var i = 0; i < _indentLevel; ++i)
            {
                indent.Append("\t");
            }

            return indent.ToString();
        }

        public override string ToString()
        {
            return _result.ToString();
        }
    }
}

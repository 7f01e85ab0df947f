using System.Text;
using System.Text.RegularExpressions;

namespace PelvatraCommon
{
    public static partial class Utilities
    {
        private const string RegexReserved = "\\*+?|{}[]()^$.#";

        /// <summary>
        /// A pattern that matches the whole of a name like the wildcard does ('*' any run of
        /// characters, '?' one character), without regard to case.
        /// </summary>
        public static Regex IsLikeRegEx(string wildcard)
        {
            var pattern = new StringBuilder("^");
            foreach (char c in wildcard ?? string.Empty)
            {
                if (c == '*')
                    pattern.Append(".*");
                else if (c == '?')
                    pattern.Append('.');
                else
                    pattern.Append(EscapeRegexReserved(c.ToString()));
            }
            return new Regex(pattern.Append('$').ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        /// <summary>
        /// The text with each character that a regular expression reserves escaped by a
        /// backslash; white space is left as it is.
        /// </summary>
        public static string EscapeRegexReserved(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            var escaped = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (RegexReserved.IndexOf(c) >= 0)
                    escaped.Append('\\');
                escaped.Append(c);
            }
            return escaped.ToString();
        }
    }
}

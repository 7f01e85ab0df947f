using System.Linq;

namespace PelvatraOmegaCommon
{
    public static class StringExtensions
    {
        /// <summary>
        /// The lines of a text (CR LF, LF or CR), each trimmed when trim is set; with
        /// removeEmptyEntries the empty ones are left out.
        /// </summary>
        public static string[] ParseStringByNewLine(this string text, bool removeEmptyEntries = true, bool trim = false)
        {
            var lines = text.Split(new[] { "\r\n", "\n", "\r" }, System.StringSplitOptions.None).Select(l => trim ? l.Trim() : l);
            return (removeEmptyEntries ? lines.Where(l => l.Length > 0) : lines).ToArray();
        }
    }
}

using System;
using System.Text;

namespace PelvatraCommon
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The messages of the exception and of its inner exceptions, each after a separator line,
        /// without stack traces.
        /// </summary>
        public static string ExceptionToString(this Exception ex)
        {
            var text = new StringBuilder();
            text.AppendLine(ex.Message);
            if (ex.InnerException != null)
            {
                text.AppendLine("------------------------- Inner Exception: ----------------------------");
                text.AppendLine(ExceptionToString(ex.InnerException));
            }
            return text.ToString();
        }

        /// <summary>
        /// The messages of the exception and of its inner exceptions on one line.
        /// </summary>
        public static string ExceptionSimpleToString(this Exception ex)
        {
            var text = new StringBuilder(ex.Message);
            for (Exception inner = ex.InnerException; inner != null; inner = inner.InnerException)
                text.Append(" --> ").Append(inner.Message);
            return text.ToString();
        }
    }
}

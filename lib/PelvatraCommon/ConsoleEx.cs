using System;

namespace PelvatraCommon
{
    public static class ConsoleEx
    {
        /// <summary>
        /// Whether standard input comes from a file or a pipe instead of the console.
        /// </summary>
        public static bool IsInputRedirected
        {
            get
            {
                return Console.IsInputRedirected;
            }
        }
    }
}

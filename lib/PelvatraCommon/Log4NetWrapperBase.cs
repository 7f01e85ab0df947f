using System;
using System.IO;
using System.Reflection;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Filter;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace PelvatraCommon
{
    /// <summary>
    /// Sets up log4net for a program: a log file named after the program in the LOGS folder
    /// beside it, optionally the console, and optionally a file of warnings and errors only (the
    /// important file). Each program names its product and version.
    /// </summary>
    public abstract class Log4NetWrapperBase
    {
        private const string Pattern = "%date [%thread] %-5level %logger - %message%newline";

        public abstract string GetProductName();

        public abstract string GetProductVersion();

        /// <summary>
        /// Whether a log file starts without the product and version lines.
        /// </summary>
        public virtual bool SkipHeader(string fileName)
        {
            return false;
        }

        /// <summary>
        /// The LOGS folder beside the program.
        /// </summary>
        public string GetLogFilePath()
        {
            return Path.Combine(Utilities.GetCurrentAssemblyDirectory(), "LOGS");
        }

        /// <param name="bRemote">whether the program is driven remotely (logs the same way)</param>
        /// <param name="importantFile">a file, under the LOGS folder, that receives the warnings and errors; null for none</param>
        /// <param name="bConsole">also log to the console</param>
        /// <param name="bFile">log to the program's log file</param>
        /// <param name="bWatch">whether to watch a log4net configuration for changes; no caller asks it, and none is watched</param>
        /// <param name="applyHierarchyReport">write the product and version at the head of the log file</param>
        /// <param name="applyImportantReport">write the product and version at the head of the important file</param>
        public bool ConfigureLog4Net(bool bRemote = false, string importantFile = null, bool bConsole = false, bool bFile = true, bool bWatch = false,
            bool applyHierarchyReport = true, bool applyImportantReport = false)
        {
            string folder = GetLogFilePath();
            Directory.CreateDirectory(folder);

            var hierarchy = (Hierarchy)LogManager.GetRepository(Assembly.GetCallingAssembly());
            hierarchy.Root.RemoveAllAppenders();
            hierarchy.Root.Level = Level.All;

            string program = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly()?.Location ?? GetProductName());
            if (bFile)
                hierarchy.Root.AddAppender(MakeFileAppender(Path.Combine(folder, program + ".log"), null, applyHierarchyReport));
            if (!string.IsNullOrEmpty(importantFile))
                hierarchy.Root.AddAppender(MakeFileAppender(Path.Combine(folder, importantFile.Replace('\\', Path.DirectorySeparatorChar)), Level.Warn, applyImportantReport));
            if (bConsole)
            {
                var console = new ConsoleAppender { Layout = new PatternLayout(Pattern) };
                console.ActivateOptions();
                hierarchy.Root.AddAppender(console);
            }

            hierarchy.Configured = true;
            return true;
        }

        private IAppender MakeFileAppender(string file, Level threshold, bool header)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            var layout = new PatternLayout(Pattern);
            if (header && !SkipHeader(file))
                layout.Header = string.Format("{0} {1}{2}", GetProductName(), GetProductVersion(), Environment.NewLine);
            layout.ActivateOptions();

            var appender = new RollingFileAppender
            {
                File = file,
                AppendToFile = true,
                RollingStyle = RollingFileAppender.RollingMode.Size,
                MaxSizeRollBackups = 5,
                MaximumFileSize = "10MB",
                StaticLogFileName = true,
                Layout = layout,
                LockingModel = new FileAppender.MinimalLock(),
            };
            if (threshold != null)
                appender.AddFilter(new LevelRangeFilter { LevelMin = threshold });
            appender.ActivateOptions();
            return appender;
        }
    }
}

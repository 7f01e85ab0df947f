using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using log4net;
using log4net.Appender;

namespace PelvatraCommon
{
    public static partial class Utilities
    {
        /// <summary>
        /// The process that started this one; null when it cannot be found or has ended.
        /// </summary>
        public static Process GetParentProcess()
        {
            try
            {
                int parentId;
                if (File.Exists("/proc/self/stat"))
                {
                    // "pid (name) state ppid ...": the name may hold spaces, so count from its ')'.
                    string stat = File.ReadAllText("/proc/self/stat");
                    parentId = int.Parse(stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1]);
                }
                else
                {
                    var info = new ProcessBasicInformation();
                    using (Process self = Process.GetCurrentProcess())
                        if (NtQueryInformationProcess(self.Handle, 0, ref info, Marshal.SizeOf(info), out int _) != 0)
                            return null;
                    parentId = info.InheritedFromUniqueProcessId.ToInt32();
                }
                return Process.GetProcessById(parentId);
            }
            catch (Exception)
            {
                return null;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct ProcessBasicInformation
        {
            public IntPtr Reserved1;
            public IntPtr PebBaseAddress;
            public IntPtr Reserved2_0;
            public IntPtr Reserved2_1;
            public IntPtr UniqueProcessId;
            public IntPtr InheritedFromUniqueProcessId;
        }

        [DllImport("ntdll.dll")]
        private static extern int NtQueryInformationProcess(IntPtr processHandle, int processInformationClass, ref ProcessBasicInformation processInformation, int processInformationLength, out int returnLength);

        /// <summary>
        /// Writes an entry to the Application event log under the source (created when missing). A log
        /// that cannot be written is passed over.
        /// </summary>
        public static void WriteOmegaEventLog(string message, EventLogEntryType type, int eventId, string source)
        {
            try
            {
                if (!EventLog.SourceExists(source))
                    EventLog.CreateEventSource(source, "Application");
                EventLog.WriteEntry(source, message, type, eventId);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes out whatever the logger's appenders still buffer.
        /// </summary>
        public static void FlushLogger(ILog log)
        {
            foreach (IAppender appender in log.Logger.Repository.GetAppenders())
                (appender as IFlushable)?.Flush(5000);
        }

        public static void XmlSerializeToFile<T>(string file, T value)
        {
            using (var stream = new FileStream(file, FileMode.Create, FileAccess.Write))
                new XmlSerializer(typeof(T)).Serialize(stream, value);
        }

        /// <summary>
        /// Creates the directory and any missing parents.
        /// </summary>
        public static void MyCreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }
    }
}

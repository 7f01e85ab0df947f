using System.Diagnostics;
using log4net;

namespace PelvatraCommon
{
    /// <summary>
    /// Watches the process's private memory and handle count against fixed limits, so a long-running
    /// service can recycle itself before it exhausts the machine.
    /// </summary>
    public class ResourceLimit
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ResourceLimit));

        public const double MemoryLimitMB = 1024;
        public const double HandleLimit = 10000;

        private readonly bool bCheckMemory;
        private readonly bool bCheckHandle;

        public ResourceLimit(bool bCheckMemory, bool bCheckHandle)
        {
            this.bCheckMemory = bCheckMemory;
            this.bCheckHandle = bCheckHandle;
        }

        /// <summary>
        /// Reads the usage now into dMem (MB) and dHandle, after the previous reading they held; true
        /// when a checked limit is exceeded.
        /// </summary>
        public bool CheckMemoryHandleUsage(ref double? dMem, ref double? dHandle)
        {
            double? previousMem = dMem;
            using (Process process = Process.GetCurrentProcess())
            {
                dMem = process.PrivateMemorySize64 / 1048576.0;
                dHandle = process.HandleCount;
            }
            log.DebugFormat("Memory usage {0:n1} MB (before {1:n1} MB), handles {2:n0}", dMem, previousMem, dHandle);

            if (bCheckMemory && dMem > MemoryLimitMB)
            {
                log.WarnFormat("Memory usage {0:n1} MB is over the limit of {1:n0} MB", dMem, MemoryLimitMB);
                return true;
            }
            if (bCheckHandle && dHandle > HandleLimit)
            {
                log.WarnFormat("Handle count {0:n0} is over the limit of {1:n0}", dHandle, HandleLimit);
                return true;
            }
            return false;
        }
    }
}

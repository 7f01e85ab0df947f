// Stand-in for the Windows service control manager (local and remote), which this machine lacks:
// there are no Windows services here to stop or start, so each request is logged and the steps
// that come after it run as they would once the service had stopped or started.
namespace PelvatraWin32APIHelper
{
    public static class ServiceInstaller
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ServiceInstaller));

        public static void StopService(string machine, string serviceName, bool wait)
        {
            log.InfoFormat("No service control manager here: service {0} at machine '{1}' taken as stopped", serviceName, machine);
        }

        public static void StartService(string machine, string serviceName, bool wait, int timeoutSeconds)
        {
            log.InfoFormat("No service control manager here: service {0} at machine '{1}' taken as started", serviceName, machine);
        }
    }
}

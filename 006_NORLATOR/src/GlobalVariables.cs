using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Threading;
using ArgentMail;
using PelvatraCommon;

namespace NORLATOR
{
    static class GlobalVariables
    {
        /// <summary>
        /// log4net logger
        /// </summary>
        static private readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public static string g_EngineAlias = String.Empty;

        public static string g_DebugLevel = String.Empty;

        /// <summary>
        /// Set when started in the console mode (/ACL): the worker then ends when its parent process does.
        /// </summary>
        public static bool g_bRunACL = false;

        public static bool g_bNormalShutdown = false;

        public static int g_iSendDelay;
        public static int g_iSendRetry;
        public static int g_iLoopInterval;
        public static int g_BadMailRetainHours;
        public static int g_BadMailRetryMinutes;
        public static int g_iLongQueueLimit;

        /// <summary>
        /// Seconds between inbox polls; null leaves the inbox unread.
        /// </summary>
        public static int? g_iPollInterval = null;

        public static ExchangeServerVersion g_ExchangeVersion;
        public static bool g_bExchangeAcceptExpiredCertificate;
        public static bool g_bInboxShareMode;

        public static string g_EWSAccessToken = String.Empty;
        public static DateTime? g_EWSAccessToken_Acquired_Time = null;
        public static int g_EWSAccessToken_Keep_Minutes;

        public static string g_WOInputPath = String.Empty;

        public static string g_MailConfigXml = String.Empty;
        public static MyFileInfo g_MailConfigXmlInfo = null;
        public static MailConfig g_MailConfig = null;

        public static MailType[] g_ProtocolOrders = null;
        public static object g_lckProtocolOrders = new object();

        public static ResourceLimit g_ResourceLimit;

        /// <summary>
        /// Set to stop the service; g_eventStopInternal is set by the worker once it has left its loop.
        /// </summary>
        public static EventWaitHandle g_eventStop;
        public static EventWaitHandle g_eventStopInternal = new EventWaitHandle(false, EventResetMode.ManualReset);
        public static EventWaitHandle g_eventLongQueue;

        public static string EngineName
        {
            get
            {
                // Null or empty alias falls back to the machine name.
                if (String.IsNullOrEmpty(g_EngineAlias)) return System.Environment.MachineName;
                else return g_EngineAlias;
            }
        }

        /// <summary>
        /// Asks the worker (and RunACL's wait) to end; code tells in the log where the request came from.
        /// </summary>
        public static void SignalShutDown(int code)
        {
            log.InfoFormat("Shutdown requested ({0})", code);
            g_eventStop?.Set();
        }

        /// <summary>
        /// The settings of the alert mechanism's service installed in the folder; null when it has none.
        /// </summary>
        public static Configuration GetAAMSvcConfiguration(string dir)
        {
            string file = Path.Combine(dir, "PelvatraAAMSvc.exe.config");
            if (!File.Exists(file))
                return null;
            return ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = file }, ConfigurationUserLevel.None);
        }

        public static string OmegaServiceName
        {
            get { return String.IsNullOrEmpty(g_EngineAlias) ? "PelvatraMailGenerator" : "PelvatraMailGenerator$" + g_EngineAlias; }
        }

        public static string OmegaServiceDisplayName
        {
            get { return String.IsNullOrEmpty(g_EngineAlias) ? "Pelvatra Mail Generator" : "Pelvatra Mail Generator (" + g_EngineAlias + ")"; }
        }

        public static string OmegaServiceDescription
        {
            get { return "Sends the alert mechanism's mail requests and reads its inbox"; }
        }

        public static string ProductName
        {
            get
            {
                return ((AssemblyProductAttribute)Attribute.GetCustomAttribute(System.Reflection.Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute), false)).Product;
            }
        }

        public static string ProductVersion
        {
            get
            {
                return System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();
            }
        }

        public static string ProductDisplayVersion
        {
            get
            {
                return "2.2A-2610-A";
            }
        }
    }
}

/*
 * Holds process-wide, publicly writable settings: two database configuration objects, an engine
 * alias and an export path, plus read-only properties that derive the engine name, the home
 * directory and the product identity. EngineName and GetACUHomeDir both read g_EngineAlias, so the
 * alias should be assigned before either is called.
 */
using System;
using Microsoft.Win32;
using System.Reflection;

using PelvatraCommon;
using PelvatraOmega_DAL;
using PelvatraAtlas_DAL;
using PelvatraSIEM_DAL;
using PelvatraGSO_DAL;
using PelvatraOmega_DATA;
using PelvatraGSO_DATA;
using PelvatraSIEM_DATA;
using PelvatraAtlas_DATA;
using PelvatraOmegaDataLink;
using PelvatraOmegaDataLink.RealtimeData_Client;

using Pelvatra.LogWrappers;

namespace TalvaNo
{
    static class GlobalVariables
    {
        /// <summary>
        /// log4net logger
        /// </summary>
        static private readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public static SQLDbCfgInfo g_SQLDbCfgInfo = new SQLDbCfgInfo();

        /// <summary>
        /// A separate instance from g_SQLDbCfgInfo, so changes to one never affect the other.
        /// </summary>
        public static SQLDbCfgInfo g_ACU_SQLDbCfgInfo = new SQLDbCfgInfo();

        public static string g_EngineAlias = String.Empty;

        public static string g_ExportPath = String.Empty;

        public static string EngineName
        {
            get
            {
                // A null or empty alias falls back to the host name, e.g. alias "" on host "SRV1"
                // yields "SRV1".
                if (String.IsNullOrEmpty(g_EngineAlias)) return System.Environment.MachineName;
                else return g_EngineAlias;
            }
        }

        public static string GetACUHomeDir()
        {
            string homeDir = String.Empty;
            // Looks up the registry path by alias and throws MyUserException instead of returning
            // an empty path when the lookup fails.
            if (!Utilities.GetHomePathByReg(@"Software\Pelvatra\PELVATRA_ALERT_MECHANISM", GlobalVariables.g_EngineAlias, out homeDir))
                throw new MyUserException("Could not find Pelvatra Alert Mechanism home directory");

            return homeDir;
        }

        public static string ProductName
        {
            get
            {
                // Reads the product attribute from the assembly containing this code, not from the
                // entry assembly used for ProductVersion.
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
                // A fixed display string, independent of the assembly version reported by
                // ProductVersion.
                return "2.2A-2610-A";
            }
        }

    }
}

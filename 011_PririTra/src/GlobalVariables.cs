using System;
using System.Collections.Generic;
using PelvatraAtlasWebApiData;
using PelvatraCommon;
using PelvatraOmegaCommon;

namespace PririTra
{
    /// <summary>
    /// The run's settings (from the arguments) and what the steps hand on to each other.
    /// </summary>
    internal static class GlobalVariables
    {
        public static SQLDbCfgInfo g_SQLDbCfgInfo = new SQLDbCfgInfo();
        public static SQLDbCfgInfo g_Shared_SQLDbCfgInfo = new SQLDbCfgInfo();
        public static SQLDbCfgInfo g_AOF_SQLDbCfgInfo = new SQLDbCfgInfo();
        public static SQLDbCfgInfo g_SIEM_SQLDbCfgInfo = new SQLDbCfgInfo();
        public static bool g_bSqlLog = false;

        public static string g_EngineAlias = string.Empty;
        // /json: the test rules' file; null for the built-in ones
        public static string g_TDGJson = null;
        // /load: passes of servers in the CMDB-X; null for one
        public static int? g_TDGLoad = null;
        // /lookback: days of history; none by default
        public static int g_Lookback = 0;
        // /interval: minutes between two points of history
        public static int g_Interval = 15;

        public static List<string> g_Departments = new List<string>();
        public static Dictionary<string, OmegaCMDBXEntity> g_cmdbx = new Dictionary<string, OmegaCMDBXEntity>();
        public static Dictionary<string, OneTestRule> g_dictLogic = new Dictionary<string, OneTestRule>();
        public static List<MotorInfo> g_motors = new List<MotorInfo>();
        public static List<RelatorInfo> g_relators = new List<RelatorInfo>();
        public static List<OmegaProduct> g_Vendors = new List<OmegaProduct>();
        public static Dictionary<string, OmegaRuleBase> g_rules = new Dictionary<string, OmegaRuleBase>();

        /// <summary>
        /// A null or empty g_EngineAlias falls back to the local machine name.
        /// </summary>
        public static string EngineName
        {
            get
            {
                return string.IsNullOrEmpty(g_EngineAlias) ? Environment.MachineName : g_EngineAlias;
            }
        }

        public static string GetAAMHomeDir()
        {
            return Utilities.GetProductHomePath(Environment.MachineName, "PelvatraAlertMechanism", "Software\\Pelvatra\\PELVATRA_ALERT_MECHANISM", EngineName);
        }

        public static string GetAOFHomeDir()
        {
            return Utilities.GetProductHomePath(Environment.MachineName, "PelvatraOmegaForecaster", "Software\\Pelvatra\\PELVATRA_OMEGA_FORECASTER", EngineName);
        }
    }
}

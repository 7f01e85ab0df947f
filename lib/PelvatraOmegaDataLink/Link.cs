using System;
using AAM_DAL;
using AOF_DAL;
using CAL_DAL;
using PelvatraAtlas_DAL;
using PelvatraCommon;
using PelvatraDataCommon;
using PelvatraGSO_DAL;
using PelvatraOmega_DAL;
using PelvatraSIEM_DAL;

namespace PelvatraOmegaDataLink
{
    /// <summary>
    /// Reads a site's SQL settings from the registry (see SQLConfigInfo for the values) and
    /// initialises the data libraries of the databases they name:
    /// - Omega (HKLM\Software\Pelvatra\PELVATRA_OMEGA): the Omega database, with its security
    ///   objects, locations, contacts and common settings (GSO);
    /// - the alert mechanism (HKLM\Software\Pelvatra\PELVATRA_ALERT_MECHANISM), the database
    ///   the products share: alerts and macros (AAM), calendars (CAL), the CMDB-X (Atlas);
    /// - the forecaster (HKLM\Software\Pelvatra\PELVATRA_OMEGA_FORECASTER): AOF;
    /// - SIEM (HKLM\Software\Pelvatra\PELVATRA_SIEM).
    /// A daughter engine reads the Omega and SIEM keys with "@DAUGHTER" appended. A relative
    /// SQLite or SQL Server Compact database is taken from the home directory given. Each method
    /// throws MyUserException when the settings cannot be read or a database not initialised.
    /// </summary>
    public static class Link
    {
        public const string OmegaRegKey = "Software\\Pelvatra\\PELVATRA_OMEGA";
        public const string AAMRegKey = "Software\\Pelvatra\\PELVATRA_ALERT_MECHANISM";
        public const string AOFRegKey = "Software\\Pelvatra\\PELVATRA_OMEGA_FORECASTER";
        public const string SIEMRegKey = "Software\\Pelvatra\\PELVATRA_SIEM";
        private const string DaughterSuffix = "@DAUGHTER";

        public static void GetOmegaSqlSettings(bool bDaughter, ref SQLDbCfgInfo cfg, bool sqlLog, string homeDir)
        {
            cfg = ReadSettings("Pelvatra Omega", OmegaRegKey + (bDaughter ? DaughterSuffix : string.Empty), homeDir);
            string json = GetJson(cfg, sqlLog, out CopiaDbType type);
            Check("Pelvatra Omega", PelvatraOmega_COPIA.Initialize(type, json));
            Check("Pelvatra GSO", PelvatraGSO_COPIA.Initialize(type, json));
        }

        public static void GetAAMSqlSettings(ref SQLDbCfgInfo cfg, bool sqlLog, string homeDir)
        {
            cfg = ReadSettings("Pelvatra Alert Mechanism", AAMRegKey, homeDir);
            string json = GetJson(cfg, sqlLog, out CopiaDbType type);
            Check("Pelvatra Alert Mechanism", AAM_COPIA.Initialize(type, json));
            Check("Pelvatra Calendar", CAL_COPIA.Initialize(type, json));
            Check("Pelvatra Atlas", PelvatraAtlas_COPIA.Initialize((PelvatraAtlas_DBType)type, json, null));
        }

        public static void GetAOFSqlSettings(ref SQLDbCfgInfo cfg, bool sqlLog, string homeDir)
        {
            cfg = ReadSettings("Pelvatra Omega Forecaster", AOFRegKey, homeDir);
            string json = GetJson(cfg, sqlLog, out CopiaDbType type);
            Check("Pelvatra Omega Forecaster", AOF_COPIA.Initialize(type, json));
        }

        public static void GetSIEMSqlSettings(bool bDaughter, ref SQLDbCfgInfo cfg, bool sqlLog, string homeDir)
        {
            cfg = ReadSettings("Pelvatra SIEM", SIEMRegKey + (bDaughter ? DaughterSuffix : string.Empty), homeDir);
            string json = GetJson(cfg, sqlLog, out CopiaDbType type);
            Check("Pelvatra SIEM", PelvatraSIEM_COPIA.Initialize(type, json));
        }

        /// <summary>
        /// The SQL settings under the key, read with SQLConfigInfo.
        /// </summary>
        public static SQLDbCfgInfo ReadSettings(string product, string regKey, string homeDir)
        {
            SQLType type = SQLType.SQLTYPE_UNKNOWN;
            string server = null, database = null, logon = null, password = null, extra = null;
            SQLMILogonOption? logonOption = null;
            bool trust = false, encrypt = false;
            if (!SQLConfigInfo.GetSqlSettings(ref type, ref server, ref database, ref logonOption, ref logon, ref password, ref trust, ref encrypt, ref extra, regKey, homeDir, null))
                throw new MyUserException("Could not read the SQL settings of {0} (HKLM\\{1})", product, regKey);

            return new SQLDbCfgInfo
            {
                SqlType = type,
                SqlServer = server,
                SqlDatabase = database,
                LogonOption = logonOption,
                SqlLogon = logon,
                SqlPassword = password,
                TrustServerCertificate = trust,
                Encrypt = encrypt,
            };
        }

        /// <summary>
        /// The settings as the data libraries take them.
        /// </summary>
        public static string GetJson(SQLDbCfgInfo cfg, bool sqlLog, out CopiaDbType type)
        {
            switch (cfg.SqlType)
            {
                case SQLType.SQLite:
                    type = CopiaDbType.SQLite;
                    return CopiaSettings.SqliteJson(cfg.SqlDatabase, sqlLog);
                case SQLType.SqlServerCompact:
                    type = CopiaDbType.SqlServerCompact;
                    return CopiaSettings.SqlServerCompactJson(cfg.SqlDatabase, sqlLog);
                case SQLType.SqlServer:
                    type = CopiaDbType.SqlServer;
                    return CopiaSettings.SqlServerJson(cfg.SqlServer, cfg.SqlDatabase, cfg.LogonOption.HasValue ? Utilities.GetEnumDescription(cfg.LogonOption.Value) : null,
                        cfg.SqlLogon, cfg.SqlPassword, cfg.TrustServerCertificate, cfg.Encrypt, sqlLog);
                default:
                    throw new MyUserException("SQL type {0} is not supported", cfg.SqlType);
            }
        }

        private static void Check(string product, bool initialized)
        {
            if (!initialized)
                throw new MyUserException("Failed to initialize the {0} database", product);
        }
    }
}

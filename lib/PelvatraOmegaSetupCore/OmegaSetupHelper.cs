using PelvatraCommon;
using PelvatraSetupCommon;

namespace PelvatraOmegaSetupCore
{
    public static class OmegaSetupHelper
    {
        /// <summary>
        /// Reads the SQL settings that a product installed on this machine keeps under its
        /// registry key (HKEY_LOCAL_MACHINE), or under its subkey named after the alias when one is
        /// given, into the shared setup globals. A relative database file is taken from the
        /// product's home directory.
        /// Returns false, leaving the globals as they were, when the key holds no settings.
        /// </summary>
        public static bool GetSqlSettings(string regKey, string alias)
        {
            string homeDir;
            Utilities.GetHomePathByReg(regKey, alias, out homeDir);

            SQLType sqlType = default(SQLType);
            string server = null, database = null, logon = null, password = null, extra = null;
            SQLMILogonOption? logonOption = null;
            bool trustServerCertificate = false, encrypt = false;
            if (!SQLConfigInfo.GetSqlSettings(ref sqlType, ref server, ref database, ref logonOption, ref logon, ref password,
                ref trustServerCertificate, ref encrypt, ref extra, string.IsNullOrEmpty(alias) ? regKey : regKey + "\\" + alias, homeDir, null))
            {
                return false;
            }

            PelvatraSetupCommon.GlobalVariables.g_SqlType = sqlType == SQLType.SqlServer
                ? (logonOption == null ? MySQLType.SQLServer : MySQLType.SQLInstance)
                : ((int)sqlType).Int2Enum(MySQLType.SQLServer);
            PelvatraSetupCommon.GlobalVariables.g_SqlServer = server;
            PelvatraSetupCommon.GlobalVariables.g_SqlDatabase = database;
            PelvatraSetupCommon.GlobalVariables.g_SMILogonOption = logonOption;
            PelvatraSetupCommon.GlobalVariables.g_SqlLogon = logon;
            PelvatraSetupCommon.GlobalVariables.g_SqlPassword = password;
            PelvatraSetupCommon.GlobalVariables.g_TrustServerCertificate = trustServerCertificate;
            PelvatraSetupCommon.GlobalVariables.g_Encrypt = encrypt;
            PelvatraSetupCommon.GlobalVariables.g_ConnectionStringExtra = extra;
            return true;
        }
    }
}

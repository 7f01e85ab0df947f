using System;
using System.IO;
using Microsoft.Win32;

namespace PelvatraCommon
{
    /// <summary>
    /// Reads the SQL settings that a product keeps in its registry key under
    /// HKEY_LOCAL_MACHINE: SQL_TYPE (SqlServer, SqlServerCompact, SQLite or MySQL, or the
    /// number), SQL_SERVER, SQL_DATABASE (for SQLite and SQL Server Compact the database file, a
    /// relative one taken from the product's home directory), SQL_MI_LOGON_OPTION, SQL_LOGON,
    /// SQL_PASSWORD (encoded with Utilities.EncryptOrDecryptPassword, keyed by the logon),
    /// SQL_TRUST_SERVER_CERTIFICATE and SQL_ENCRYPT (0 or 1), SQL_CONNECTION_STRING_EXTRA and
    /// SQL_ENCRYPTION_HASH.
    /// </summary>
    public static class SQLConfigInfo
    {
        /// <summary>
        /// The settings of the local machine's product. The password comes back as stored, with
        /// useEncryptedPassword set when it is encoded; no logon means a trusted connection.
        /// Returns false when the key holds no settings.
        /// </summary>
        public static bool GetSqlSettings(ref SQLType sqlType, ref string server, ref string database, ref SQLMILogonOption? logonOption,
            ref string userName, ref string password, ref bool useEncryptedPassword, ref bool trustedConnection, ref string slamEncrHash,
            string regKey, string homeDir)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(regKey))
            {
                if (!Read(key, homeDir, ref sqlType, ref server, ref database, ref logonOption, ref userName))
                    return false;

                password = key.GetValue("SQL_PASSWORD") as string;
                useEncryptedPassword = !string.IsNullOrEmpty(password) && Utilities.EncryptOrDecryptPassword(userName, password, false) != password;
                trustedConnection = string.IsNullOrEmpty(userName);
                slamEncrHash = key.GetValue("SQL_ENCRYPTION_HASH") as string;
                return true;
            }
        }

        /// <summary>
        /// The settings of the product of a generator on a machine (the local one when node is
        /// empty or names it), with the password decoded. Returns false when they cannot be read.
        /// </summary>
        public static bool GetSqlSettings(ref SQLType sqlType, ref string server, ref string database, ref SQLMILogonOption? logonOption,
            ref string logon, ref string password, ref bool trustServerCertificate, ref bool encrypt, ref string connectionStringExtra,
            string regKey, string homeDir, string node)
        {
            RegistryKey hive = Registry.LocalMachine;
            try
            {
                if (!string.IsNullOrEmpty(node) && !string.Equals(node, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
                    hive = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, node);

                using (RegistryKey key = hive.OpenSubKey(regKey))
                {
                    if (!Read(key, homeDir, ref sqlType, ref server, ref database, ref logonOption, ref logon))
                        return false;

                    password = Utilities.EncryptOrDecryptPassword(logon, key.GetValue("SQL_PASSWORD") as string, false);
                    trustServerCertificate = ReadFlag(key, "SQL_TRUST_SERVER_CERTIFICATE");
                    encrypt = ReadFlag(key, "SQL_ENCRYPT");
                    connectionStringExtra = key.GetValue("SQL_CONNECTION_STRING_EXTRA") as string;
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (hive != Registry.LocalMachine)
                    hive.Dispose();
            }
        }

        private static bool Read(RegistryKey key, string homeDir, ref SQLType sqlType, ref string server, ref string database, ref SQLMILogonOption? logonOption, ref string logon)
        {
            string type = key?.GetValue("SQL_TYPE")?.ToString();
            if (string.IsNullOrEmpty(type) || !Enum.TryParse(type, true, out SQLType parsed) || parsed == SQLType.SQLTYPE_UNKNOWN)
                return false;

            sqlType = parsed;
            server = key.GetValue("SQL_SERVER") as string;
            database = key.GetValue("SQL_DATABASE") as string;
            if ((sqlType == SQLType.SQLite || sqlType == SQLType.SqlServerCompact) && !string.IsNullOrEmpty(database) && !Path.IsPathRooted(database) && !string.IsNullOrEmpty(homeDir))
                database = Path.Combine(homeDir, database);

            string option = key.GetValue("SQL_MI_LOGON_OPTION")?.ToString();
            logonOption = !string.IsNullOrEmpty(option) && Enum.TryParse(option, true, out SQLMILogonOption mi) ? mi : (SQLMILogonOption?)null;
            logon = key.GetValue("SQL_LOGON") as string;
            return true;
        }

        private static bool ReadFlag(RegistryKey key, string name)
        {
            object value = key.GetValue(name);
            return value != null && (value.ToString() == "1" || string.Equals(value.ToString(), "true", StringComparison.OrdinalIgnoreCase));
        }
    }
}

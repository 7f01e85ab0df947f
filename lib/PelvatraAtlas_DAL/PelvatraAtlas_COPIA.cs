/*
 * Gives access to the Atlas database through one shared Copia, whose factory builds each
 * PelvatraAtlas_DataContext on a given connection. The three Get...Json helpers build a back end's
 * settings through CopiaSettings. Initialize passes the chosen type and settings to Copia, and
 * GetDbContext then hands out contexts. PrepareTables is handed to Copia to check the Atlas tables
 * in a fixed order.
 */
using FenleRo.ADO;
using PelvatraAtlas_DATA;
using PelvatraCommon;
using PelvatraDataCommon;

namespace PelvatraAtlas_DAL
{
    /// <summary>
    /// The data access of the Atlas (CMDB-X) database.
    /// </summary>
    public static class PelvatraAtlas_COPIA
    {
        private static readonly Copia<PelvatraAtlas_DataContext> copia = new Copia<PelvatraAtlas_DataContext>(
            connection => new PelvatraAtlas_DataContext(connection, true, true), PrepareTables);

        /// <summary>
        /// The settings of a SQL Server database. A stored (encoded) password is decoded; a trusted
        /// connection logs on as the program's own account.
        /// </summary>
        public static string GetSqlServerJson(string server, string database, string miLogonOption, string logon, string password,
            bool useEncryptedPassword, bool trustedConnection, bool sqlLog = false)
        {
            // The stored password is decoded by EncryptOrDecryptPassword with its false flag,
            // which is also given the logon. The decoded text replaces password for the rest of
            // the method.
            if (useEncryptedPassword)
                password = Utilities.EncryptOrDecryptPassword(logon, password, false);
            // For a trusted connection only the logon is replaced by null; the password still goes
            // in as given or decoded. The two following flags are always false here, and sqlLog
            // passes through.
            return CopiaSettings.SqlServerJson(server, database, miLogonOption, trustedConnection ? null : logon, password, false, false, sqlLog);
        }

        /// <summary>
        /// Unlike the SQL Server helper, this and the SQLite helper take only a database and the
        /// logging flag.
        /// </summary>
        public static string GetSqlServerCompactJson(string database, bool sqlLog = false)
        {
            return CopiaSettings.SqlServerCompactJson(database, sqlLog);
        }

        public static string GetSqliteJson(string database, bool sqlLog = false)
        {
            return CopiaSettings.SqliteJson(database, sqlLog);
        }

        /// <summary>
        /// Takes the settings of the back end; a SQLite database gets its missing tables. The
        /// site's SQL encryption hash is taken as given: nothing in the Atlas data is encoded with it.
        /// </summary>
        public static bool Initialize(PelvatraAtlas_DBType type, string json, string hash)
        {
            // The cast converts by underlying number, so every PelvatraAtlas_DBType member must
            // share its value with the matching CopiaDbType member.
            return copia.Initialize((CopiaDbType)type, json);
        }

        public static PelvatraAtlas_DataContext GetDbContext(string connectionString = null)
        {
            return copia.GetDbContext(connectionString);
        }

        private static bool PrepareTables(string connectionString, UpdateProgressMessage progress)
        {
            // && short-circuits: the first check returning false ends the chain, and the method
            // returns false with every later table unchecked. Example: if the entity table check
            // fails, none of the child tables after it are tested. All checks share the one
            // connection string and report to the same progress callback.
            return new PrepareEntityTable(connectionString).TestSqlTable(progress)
                && new PrepareEntityLicensedProductTable(connectionString).TestSqlTable(progress)
                && new PrepareEntityExtendedPropertyTable(connectionString).TestSqlTable(progress)
                && new PrepareEntityRoleTable(connectionString).TestSqlTable(progress)
                && new PrepareEntityApplicationTable(connectionString).TestSqlTable(progress)
                && new PrepareEntityDependencyTable(connectionString).TestSqlTable(progress)
                && new PrepareEntityPreferredEngineTable(connectionString).TestSqlTable(progress)
                && new PrepareEntityAzureTable(connectionString).TestSqlTable(progress)
                && new PrepareEntitySnmpTable(connectionString).TestSqlTable(progress)
                && new PrepareEntitySQLTable(connectionString).TestSqlTable(progress)
                && new PrepareEntitySQLOtherInstanceTable(connectionString).TestSqlTable(progress)
                && new PrepareEntityExchangeTable(connectionString).TestSqlTable(progress)
                && new PrepareEntityOracleTable(connectionString).TestSqlTable(progress)
                && new PrepareEntityOracleOtherInstanceTable(connectionString).TestSqlTable(progress)
                && new PrepareIpDevicePortTable(connectionString).TestSqlTable(progress)
                && new PrepareIpDeviceNeighborTable(connectionString).TestSqlTable(progress)
                && new PrepareIpDeviceConsoleTable(connectionString).TestSqlTable(progress)
                && new PrepareIpDeviceBackupTable(connectionString).TestSqlTable(progress)
                && new PrepareInternetObjectUrlsTable(connectionString).TestSqlTable(progress)
                && new PrepareEAPObjectTable(connectionString).TestSqlTable(progress)
                && new PrepareEAPObjectRuleTable(connectionString).TestSqlTable(progress)
                && new PrepareNetworkGroupTable(connectionString).TestSqlTable(progress)
                && new PrepareNetworkGroupPreferredEngineTable(connectionString).TestSqlTable(progress)
                && new PrepareNetworkGroupExtendedPropertyTable(connectionString).TestSqlTable(progress)
                && new PrepareMonitoringGroupTable(connectionString).TestSqlTable(progress)
                && new PrepareOmegaCredentialTable(connectionString).TestSqlTable(progress)
                && new PrepareOmegaKnownApplicationTable(connectionString).TestSqlTable(progress)
                && new PrepareDeviceConfigurationTable(connectionString).TestSqlTable(progress);
        }
    }
}

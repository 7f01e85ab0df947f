/*
 * Is the static entry point to the Web Defender database through one shared Copia. It can format
 * settings JSON for SQL Server, SQL Server Compact or SQLite, takes its own database-type enum,
 * and its table check covers only the rule table.
 */
using PelvatraDataCommon;
using PelvatraOmegaWebDefender_DAL.ADO;
using PelvatraOmegaWebDefender_DATA;

namespace PelvatraOmegaWebDefender_DAL
{
    /// <summary>
    /// The data access of the Web Defender database.
    /// </summary>
    public static class PelvatraOmegaWebDefender_COPIA
    {
        /// <summary>
        /// Each context gets true for contextOwnsConnection and false for lazyLoading, matching the
        /// parameter order of the context's connection constructor.
        /// </summary>
        private static readonly Copia<PelvatraOmegaWebDefender_DataContext> copia = new Copia<PelvatraOmegaWebDefender_DataContext>(
            connection => new PelvatraOmegaWebDefender_DataContext(connection, true, false), PrepareTables);

        public static string GetSqlServerJson(string server, string database, string miLogonOption, string logon, string password, bool trustServerCertificate, bool encrypt, bool sqlLog = false)
        {
            return CopiaSettings.SqlServerJson(server, database, miLogonOption, logon, password, trustServerCertificate, encrypt, sqlLog);
        }

        public static string GetSqlServerCompactJson(string database, bool sqlLog = false)
        {
            return CopiaSettings.SqlServerCompactJson(database, sqlLog);
        }

        public static string GetSqliteJson(string database, bool sqlLog = false)
        {
            return CopiaSettings.SqliteJson(database, sqlLog);
        }

        public static bool Initialize(PelvatraOmegaWebDefender_DBType type, string json)
        {
            // The cast keeps the underlying number, so each PelvatraOmegaWebDefender_DBType member
            // must share its value with the CopiaDbType member it stands for.
            return copia.Initialize((CopiaDbType)type, json);
        }

        public static PelvatraOmegaWebDefender_DataContext GetDbContext(string connectionString = null)
        {
            return copia.GetDbContext(connectionString);
        }

        private static bool PrepareTables(string connectionString, UpdateProgressMessage progress)
        {
            return new PrepareOmegaSDKRuleTable(connectionString).TestSqlTable(progress);
        }
    }
}

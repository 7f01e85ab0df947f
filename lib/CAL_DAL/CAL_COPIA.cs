using CAL_DATA;
using CAL_DB_SQLITE.ADO;
using PelvatraDataCommon;

namespace CAL_DAL
{
    /// <summary>
    /// The data access of the calendar database.
    /// </summary>
    public static class CAL_COPIA
    {
        private static readonly Copia<CAL_DataContext> copia = new Copia<CAL_DataContext>(
            connection => new CAL_DataContext(connection, true, false), PrepareTables);

        public static string GetSqlServerJson(string server, string database, string miLogonOption, string logon, string password, bool trustServerCertificate, bool encrypt, bool sqlLog = false)
            => CopiaSettings.SqlServerJson(server, database, miLogonOption, logon, password, trustServerCertificate, encrypt, sqlLog);

        public static string GetSqliteJson(string database, bool sqlLog = false) => CopiaSettings.SqliteJson(database, sqlLog);

        public static bool Initialize(CopiaDbType type, string json) => copia.Initialize(type, json);

        public static CAL_DataContext GetDbContext(string connectionString = null) => copia.GetDbContext(connectionString);

        public static string GetConnectionString() => copia.GetConnectionString();

        private static bool PrepareTables(string connectionString, UpdateProgressMessage progress)
        {
            return new PrepareCalendarTable(connectionString).TestSqlTable(progress)
                && new PrepareHolidayTable(connectionString).TestSqlTable(progress);
        }
    }
}

/*
 * Gives access to the calendar database through one shared Copia instance. Its factory builds each
 * CAL_DataContext on a connection that the context owns, with lazy loading off. Initialize and
 * GetDbContext pass straight through to that instance.
 */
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

        public static bool Initialize(CopiaDbType type, string json)
        {
            return copia.Initialize(type, json);
        }

        public static CAL_DataContext GetDbContext(string connectionString = null)
        {
            return copia.GetDbContext(connectionString);
        }

        private static bool PrepareTables(string connectionString, UpdateProgressMessage progress)
        {
            // && stops at the first check that returns false, so when the calendar table check
            // fails the holiday table is never checked.
            return new PrepareCalendarTable(connectionString).TestSqlTable(progress)
                && new PrepareHolidayTable(connectionString).TestSqlTable(progress);
        }
    }
}

/*
 * Gives the rest of the program one shared entry point to the AAM database, built on a single
 * static Copia instance. That instance hands out AAM_DataContext objects and is given
 * PrepareTables as its table-preparation routine. Callers pass Initialize a database type and JSON
 * settings and ask GetDbContext for contexts, and both calls go through the same instance.
 */
using System.Linq;
using AAM_DATA;
using AAM_DB_SQLITE.ADO;
using AAM_DB_SQLITE.Common;
using PelvatraDataCommon;

namespace AAM_DAL
{
    /// <summary>
    /// The data access of the AAM database.
    /// </summary>
    public static class AAM_COPIA
    {
        /// <summary>
        /// Built once for the whole process. The factory wraps the connection that copia supplies
        /// in a new context, passing true for both flags. PrepareTables is handed over as a method
        /// group for copia to call.
        /// </summary>
        private static readonly Copia<AAM_DataContext> copia = new Copia<AAM_DataContext>(
            connection => new AAM_DataContext(connection, true, true), PrepareTables);

        public static string GetSqliteJson(string database, bool sqlLog = false)
        {
            return CopiaSettings.SqliteJson(database, sqlLog);
        }

        public static bool Initialize(CopiaDbType type, string json)
        {
            return copia.Initialize(type, json);
        }

        /// <summary>
        /// A null connectionString is passed through as is, which leaves the choice of connection
        /// to copia.
        /// </summary>
        public static AAM_DataContext GetDbContext(string connectionString = null)
        {
            return copia.GetDbContext(connectionString);
        }

        /// <summary>
        /// Creates and checks the tables, parents before their children.
        /// </summary>
        private static bool PrepareTables(string connectionString, UpdateProgressMessage progress)
        {
            // The order follows the mother and child links in AAM_DataContext: each table comes
            // before the tables whose mother_uuid points at it. For example, EventConsole comes
            // before EventInstance, which comes before the escalation and memo tables. A new child
            // table belongs after its parent.
            PrepareSqlTables[] tables =
            {
                new PrepareAAMRuntimeStatTable(connectionString),
                new PrepareAlertTable(connectionString),
                new PrepareConfigTable(connectionString),
                new PrepareEventArchiveTable(connectionString),
                new PrepareEventFiredTable(connectionString),
                new PrepareEventOccurTable(connectionString),
                new PrepareKBTable(connectionString),
                new PrepareEventConsoleTable(connectionString),
                new PrepareEventKeywordTable(connectionString),
                new PrepareEventUserMemoTable(connectionString),
                new PrepareEventInstanceTable(connectionString),
                new PrepareEscalationAlertTable(connectionString),
                new PrepareEscalationEnvironmentTable(connectionString),
                new PrepareEscalationUserTable(connectionString),
                new PrepareEventAlertMemoTable(connectionString),
                new PrepareEventDelayAlertTable(connectionString),
                new PrepareEventEAPMemoTable(connectionString),
                new PrepareMacroAccountTable(connectionString),
                new PrepareMacroAccountItemTable(connectionString),
                new PrepareMacroAlertTable(connectionString),
                new PrepareMacroAlertItemTable(connectionString),
                new PrepareMacroEmailTable(connectionString),
                new PrepareMacroEmailItemTable(connectionString),
                new PrepareMacroEventIDTable(connectionString),
                new PrepareMacroProgramTable(connectionString),
                new PrepareMacroProgramItemTable(connectionString),
                new PrepareMacroSMSTable(connectionString),
                new PrepareMacroSMSItemTable(connectionString),
                new PrepareMacroServiceTable(connectionString),
                new PrepareMacroServiceItemTable(connectionString),
                new PrepareMacroUserTable(connectionString),
                new PrepareMapTable(connectionString),
                new PrepareMapDotTable(connectionString),
                new PrepareMapDotRuleTable(connectionString),
                new PrepareMapLinkTable(connectionString),
                new PrepareMapStickerTable(connectionString)
            };
            // All stops at the first TestSqlTable that returns false. The tables after it never
            // get their call, and the whole result is false.
            return tables.All(t => t.TestSqlTable(progress));
        }
    }
}

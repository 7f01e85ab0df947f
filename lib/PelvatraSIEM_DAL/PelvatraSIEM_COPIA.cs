/*
 * Exposes the SIEM database through one static Copia instance, built from a context factory and a
 * table preparation callback. GetSqliteJson forwards to CopiaSettings, and Initialize and
 * GetDbContext forward to that instance, so every caller in the process shares its state.
 * PrepareTables hands Copia an ordered list of preparation objects and reports success only when
 * each one passes.
 */
using System.Linq;
using PelvatraSIEM_DATA;
using SolvaTia.ADO;
using SolvaTia.Common;
using PelvatraDataCommon;

namespace PelvatraSIEM_DAL
{
    /// <summary>
    /// The data access of the SIEM database.
    /// </summary>
    public static class PelvatraSIEM_COPIA
    {
        /// <summary>
        /// The factory passes the same two fixed bool arguments to the context for every
        /// connection. PrepareTables is passed as a method group, so Copia decides when the tables
        /// are prepared.
        /// </summary>
        private static readonly Copia<PelvatraSIEM_DataContext> copia = new Copia<PelvatraSIEM_DataContext>(
            connection => new PelvatraSIEM_DataContext(connection, true, false), PrepareTables);

        public static string GetSqliteJson(string database, bool sqlLog = false)
        {
            return CopiaSettings.SqliteJson(database, sqlLog);
        }

        public static bool Initialize(CopiaDbType type, string json)
        {
            return copia.Initialize(type, json);
        }

        /// <summary>
        /// Passes connectionString straight through to the shared instance, null included.
        /// </summary>
        public static PelvatraSIEM_DataContext GetDbContext(string connectionString = null)
        {
            return copia.GetDbContext(connectionString);
        }

        /// <summary>
        /// Creates and checks the tables, parents before their children.
        /// </summary>
        private static bool PrepareTables(string connectionString, UpdateProgressMessage progress)
        {
            // The array initializer constructs every preparation object before any test runs, and
            // each constructor receives only the connection string.
            PrepareSqlTables[] tables =
            {
                new PrepareArchiveRepositoryTable(connectionString),
                new PrepareConfigTable(connectionString),
                new PrepareComplianceLogArchiveTable(connectionString),
                new PrepareComplianceFileSystemTable(connectionString),
                new PrepareComplianceGroupManagementTable(connectionString),
                new PrepareComplianceHostSessionTable(connectionString),
                new PrepareComplianceKerberosAuthTable(connectionString),
                new PrepareComplianceLogonLogoffTable(connectionString),
                new PrepareComplianceNPSOperationTable(connectionString),
                new PrepareCompliancePolicyChangeTable(connectionString),
                new PrepareComplianceProcessEventTable(connectionString),
                new PrepareComplianceSystemEventTable(connectionString),
                new PrepareComplianceTaskEventTable(connectionString),
                new PrepareComplianceHotfixTable(connectionString),
                new PrepareComplianceMSITable(connectionString),
                new PrepareComplianceShareAccessTable(connectionString),
                new PrepareComplianceShareTable(connectionString),
                new PrepareShareDACLTable(connectionString),
                new PrepareComplianceAccountManagementTable(connectionString),
                new PrepareComplianceComputerManagementTable(connectionString),
                new PrepareComplianceDSObjectTable(connectionString),
                new PreparePolicyTable(connectionString),
                new PreparePolicyParamTable(connectionString),
                new PreparePerfValueTable(connectionString),
                new PreparePerfDayValueTable(connectionString),
                new PrepareWaterMarkTable(connectionString),
                new PrepareSIEMCompleteRuntimeTable(connectionString)
            };
            // All stops at the first TestSqlTable that returns false. For example, if
            // PreparePolicyTable fails, then PreparePolicyParamTable and every later entry are
            // never tested, and the method returns false.
            return tables.All(t => t.TestSqlTable(progress));
        }
    }
}

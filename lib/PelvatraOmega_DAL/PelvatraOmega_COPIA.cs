/*
 * Is the static entry point to the main Omega database through one shared Copia whose context
 * factory, unlike the GSO and Web Defender ones, passes true as its third argument. Besides
 * settings JSON, initialization, context creation and the one-shot Query, it exposes the Copia's
 * current connection string and a backend test. PrepareTables is the table check handed to Copia:
 * it runs the preparer of every Omega table in one fixed order, first relators, then workflows,
 * then agents, configuration and licences, then audits, and last the baseline rules and their
 * subrules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ElreRen.ADO;
using PelvatraOmega_DAL.ADO;
using PelvatraDataCommon;
using PelvatraOmega_DATA;

namespace PelvatraOmega_DAL
{
    /// <summary>
    /// The data access of the Omega database. Its contexts load child rows on first use
    /// (a relator's rules, groups and alerts, a baseline rule's counters, services, ...).
    /// </summary>
    public static class PelvatraOmega_COPIA
    {
        /// <summary>
        /// In the Web Defender context that third position is lazyLoading; here it is true, which
        /// is what lets the contexts load child rows on first use.
        /// </summary>
        private static readonly Copia<PelvatraOmega_DataContext> copia = new Copia<PelvatraOmega_DataContext>(
            connection => new PelvatraOmega_DataContext(connection, true, true), PrepareTables);

        public static string GetSqliteJson(string database, bool sqlLog = false)
        {
            return CopiaSettings.SqliteJson(database, sqlLog);
        }

        public static bool Initialize(CopiaDbType type, string json)
        {
            return copia.Initialize(type, json);
        }

        public static PelvatraOmega_DataContext GetDbContext(string connectionString = null)
        {
            return copia.GetDbContext(connectionString);
        }

        /// <summary>
        /// Returns the Copia's connection string as is, with no check of its own.
        /// </summary>
        public static string GetConnectionString()
        {
            return copia.GetConnectionString();
        }

        /// <summary>
        /// C# requires Copia to assign connectionString before any normal return, so callers
        /// receive a value whether the test passes or fails; only an exception leaves it unset.
        /// </summary>
        public static bool TestSqlBackend(out string connectionString)
        {
            return copia.TestSqlBackend(out connectionString);
        }

        /// <summary>
        /// The rows of one table that match the predicate (all of them without one), read at once.
        /// </summary>
        public static IEnumerable<T> Query<T>(Expression<Func<T, bool>> predicate = null) where T : class
        {
            return copia.Query(predicate);
        }

        private static bool PrepareTables(string connectionString, UpdateProgressMessage progress)
        {
            // The array order is the checking order: each mother table comes before its children,
            // for example the relator before its rules, groups, alerts, escalations, notifications
            // and schedules, and the baseline rule before its counter, process, service, parameter
            // and down subrules.
            var tables = new ElreRen.Common.PrepareSqlTables[]
            {
                new PrepareOmegaRelatorTable(connectionString),
                new PrepareOmegaRelatorRuleTable(connectionString),
                new PrepareOmegaRelatorMGroupTable(connectionString),
                new PrepareOmegaRelatorAlertTable(connectionString),
                new PrepareOmegaRelatorEscalationTable(connectionString),
                new PrepareOmegaRelatorNotificationTable(connectionString),
                new PrepareOmegaRelatorScheduleTable(connectionString),
                new PrepareOmegaRelatorScheduleExcludeTable(connectionString),
                new PrepareOmegaWorkflowTable(connectionString),
                new PrepareOmegaWorkflowStepTable(connectionString),
                new PrepareOmegaWorkflowAlertTable(connectionString),
                new PrepareOmegaWorkflowEscalationTable(connectionString),
                new PrepareOmegaWorkflowNotificationTable(connectionString),
                new PrepareOmegaWorkflowScheduleTable(connectionString),
                new PrepareOmegaWorkflowScheduleExcludeTable(connectionString),
                new PrepareOmegaPerfLastValueTable(connectionString),
                new PrepareOmegaAgentTable(connectionString),
                new PrepareOmegaConfigTable(connectionString),
                new PrepareOmegaDaughterTable(connectionString),
                new PrepareOmegaExcessiveAuditFailureTable(connectionString),
                new PrepareOmegaJobWatermarkTable(connectionString),
                new PrepareOmegaExecJobTable(connectionString),
                new PrepareOmegaLicenseTable(connectionString),
                new PrepareOmegaLicenseProductTable(connectionString),
                new PrepareOmegaRebootTimeTable(connectionString),
                new PrepareOmegaRuleExecutionTable(connectionString),
                new PrepareOmegaSLAStatusTable(connectionString),
                new PrepareOmegaTaskStateTable(connectionString),
                new PreparePendingUpdateTable(connectionString),
                new PrepareWindowsUpdateManagerTable(connectionString),
                new PrepareWorkflowAuditTable(connectionString),
                new PrepareWorkflowStepAuditTable(connectionString),
                new PrepareWorkflowStepMachineAuditTable(connectionString),
                new PrepareWorkflowStepMachineUpdateAuditTable(connectionString),
                new PrepareDeviceConfigurationExecJobTable(connectionString),
                new PrepareOmegaBaselineRuleTable(connectionString),
                new PrepareOmegaRuleOneCounterTable(connectionString),
                new PrepareOmegaRuleOneProcTable(connectionString),
                new PrepareOmegaRuleOneServiceTable(connectionString),
                new PrepareOmegaRulePSParamTable(connectionString),
                new PrepareOmegaRuleDownCascadeLogicTable(connectionString),
                new PrepareOmegaRuleDownScriptTable(connectionString),
            };
            // All walks the 42 preparers in order and stops at the first false; for example, if
            // the sixteenth, PrepareOmegaPerfLastValueTable, fails, the 26 after it are never
            // tested and the method returns false.
            return tables.All(table => table.TestSqlTable(progress));
        }
    }
}

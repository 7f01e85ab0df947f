using System.Collections.Generic;
using System.Linq;
using PelvatraComplianceAutomator_DATA;
using PelvatraDataCommon;
using PelvatraDbAudit;
using SydaLin.ADO;

namespace PelvatraComplianceAutomator_DAL
{
    /// <summary>
    /// The data access of the Compliance Automator rule database. Its contexts load child rows
    /// lazily.
    /// </summary>
    public static class PelvatraComplianceAutomator_COPIA
    {
        private static readonly Copia<PelvatraComplianceAutomator_DataContext> copia = new Copia<PelvatraComplianceAutomator_DataContext>(
            connection => new PelvatraComplianceAutomator_DataContext(connection, true, true), PrepareTables);

        public static bool Initialize(CopiaDbType type, string json)
        {
            return copia.Initialize(type, json);
        }

        /// <summary>
        /// A context for the changes of a user (the callers stamp the record headers with it).
        /// </summary>
        public static PelvatraComplianceAutomator_DataContext GetDbContext(DbAuditUser auditUser)
        {
            return copia.GetDbContext();
        }

        /// <summary>
        /// Every row of a table.
        /// </summary>
        public static List<T> Query<T>() where T : class
        {
            return copia.Query<T>();
        }

        /// <summary>
        /// The rows of one kind of a table's hierarchy.
        /// </summary>
        public static List<T> Query<T, TBase>() where T : TBase where TBase : class
        {
            using (var context = GetDbContext(null))
                return context.Set<TBase>().OfType<T>().ToList();
        }

        private static bool PrepareTables(string connectionString, UpdateProgressMessage progress)
        {
            return new PrepareOmegaSDKRuleTable(connectionString).TestSqlTable(progress)
                && new PrepareOmegaSDKRulePSParamTable(connectionString).TestSqlTable(progress)
                && new PrepareOmegaSDKRuleWindowsEventLogCommentTable(connectionString).TestSqlTable(progress);
        }
    }
}

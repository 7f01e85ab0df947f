using PelvatraDataCommon;
using PelvatraOmegaforSQLServer_DATA;
using System.Data.Entity;

namespace SolroZa.Common
{
    /// <summary>
    /// Base class for preparing the OMEGA tables.
    /// 
    /// Extends PelvatraDataCommon.SQLITE.PrepareSqlTables with a check of the table structure
    /// against the OMEGA data context.
    /// </summary>
    public abstract class PrepareSqlTables : PelvatraDataCommon.SQLITE.PrepareSqlTables
    {
        /// <summary>
        /// Initializes a new instance of the PrepareSqlTables class.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="schema">The schema name.</param>
        /// <param name="sqlTable">SQL table name.</param>
        public PrepareSqlTables(string connectionString, string schema, string sqlTable) :
            base(connectionString, schema, sqlTable) { }

        /// <summary>
        /// Prepares the SQL table and checks its structure against the OMEGA data context.
        /// 
        /// @return False if the table could not be prepared, otherwise the result of the structure check.
        /// </summary>
        public bool TestSqlTable(UpdateProgressMessage updateProgressMessage)
        {
            // The callback is optional, and the message is sent before any work, even if
            // preparation later fails.
            updateProgressMessage?.Invoke("Prepared SQL table: " + FullSqlTable);

            // A failed preparation returns false without any structure check.
            if (!CreateTable(out var columns, false, false))
                return false;

            // If no column list comes back, the structure check is skipped and the table is
            // reported as prepared.
            if (columns != null)
                using (var db = new PelvatraOmegaforSQLServer_DataContext(connectionString, false))
                    return CheckTableStructure(db, columns);

            return true;
        }
    }
}

/*
 * Adds a test step to the SQLite preparation base. The step calls CreateTable, and when that call
 * hands back a column list, it checks the table structure through a data context opened just for
 * that check.
 */
using System.Collections.Generic;

using System.Data.SQLite;

using PelvatraDataCommon;
using CAL_DATA;

namespace CAL_DB_SQLITE.Common
{
    public abstract class PrepareSqlTables : PelvatraDataCommon.SQLITE.PrepareSqlTables
    {
        public PrepareSqlTables(string connectionString, string schema, string sqlTable)
            : base(connectionString, schema, sqlTable)
        {
        }
        public bool TestSqlTable(UpdateProgressMessage updateProgressMessage)
        {
            List<PelvatraDataCommon.ColumnInfo> addColumns;
            bool isOk;

            // The progress callback is optional; when it is null, no message is sent.
            if (updateProgressMessage != null)
                updateProgressMessage("Prepared SQL table: " + FullSqlTable);

            isOk = CreateTable(out addColumns, false, false);
            if (!isOk) return false;

            // A null column list skips the structure check and counts as success.
            if (addColumns != null)
            {
                // The context is disposed as soon as the check returns.
                using (CAL_DataContext context = new CAL_DataContext(connectionString, false))
                {
                    isOk = CheckTableStructure(context, addColumns);
                }
            }
            else
            {
                isOk = true;
            }

            return isOk;
        }
    }
}

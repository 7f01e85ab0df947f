/*
 * Adds a table test to the library base class: it reports progress, calls the inherited
 * CreateTable, and checks the table structure against the returned column list.
 */
using System.Collections.Generic;
using System.Data.Entity;
using PelvatraDataCommon;
using PelvatraComplianceAutomator_DATA;

namespace SydaLin.Common
{
    public abstract class PrepareSqlTables : PelvatraDataCommon.SQLITE.PrepareSqlTables
    {
        public PrepareSqlTables(string connectionString, string schema, string sqlTable)
            : base(connectionString, schema, sqlTable)
        { }

        public bool TestSqlTable(UpdateProgressMessage updateProgressMessage)
        {
            // The callback is optional; a null callback skips the progress message.
            if (updateProgressMessage != null)
                updateProgressMessage("Prepared SQL table: " + FullSqlTable);

            List<ColumnInfo> emptyColumnInfoList;
            if (!CreateTable(out emptyColumnInfoList, false, false))
                return false;

            // A null list means there is nothing to check, so success is returned without opening
            // a context.
            if (emptyColumnInfoList == null)
                return true;

            // The context is disposed once CheckTableStructure returns its result.
            using (PelvatraComplianceAutomator_DataContext db = new PelvatraComplianceAutomator_DataContext(connectionString, false))
                return CheckTableStructure(db, emptyColumnInfoList);
        }
    }
}

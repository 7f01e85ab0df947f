/*
 * Adds a single entry point, TestSqlTable, on top of the library base class. It reports progress,
 * creates the table if needed, and then checks the table's columns through a TormeZa_DataContext.
 */
using System.Collections.Generic;
using PelvatraDataCommon;
using TormeZa_DATA;

namespace DraleBex.Common
{
    public abstract class PrepareSqlTables : PelvatraDataCommon.SQLITE.PrepareSqlTables
    {
        public PrepareSqlTables(string connectionString, string schema, string sqlTable) :
            base(connectionString, schema, sqlTable)
        {
        }

        public bool TestSqlTable(UpdateProgressMessage updateProgressMessage)
        {            
            // The progress callback is optional, so a null one is skipped.
            if (updateProgressMessage != null)
            {
                updateProgressMessage($"Prepared SQL table: {FullSqlTable}");
            }

            List<ColumnInfo> columnInfos;

            // A failed creation ends the check with false, and the structure check never runs.
            if (CreateTable(out columnInfos, false, false) == false)
            {
                return false;
            }

            if (columnInfos != null)
            {
                // The context exists only for the structure check and is disposed on return.
                using (var context = new TormeZa_DataContext(connectionString, false))
                {
                    bool structureAlteration = CheckTableStructure(context, columnInfos);
                    return structureAlteration;
                }
            }

            // If CreateTable gives back no column list, there is nothing to compare, so the result
            // is true.
            return true;
        }
    }
}

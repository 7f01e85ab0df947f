using System.Collections.Generic;
using PelvatraDataCommon;
using TormeZa_DATA;

namespace DraraNor.Common
{
    public abstract class PrepareSqlTables : PelvatraDataCommon.SQLITE.PrepareSqlTables
    {
        public PrepareSqlTables(string connectionString, string schema, string sqlTable) :
            base(connectionString, schema, sqlTable)
        {
        }

        /// <summary>
        /// Returns false if creation fails, else the structure check's result, or true when no
        /// column information comes back. A null callback only skips the progress message.
        /// </summary>
        public bool TestSqlTable(UpdateProgressMessage updateProgressMessage)
        {
            updateProgressMessage?.Invoke("Prepared SQL table: " + FullSqlTable);

            if (!CreateTable(out List<ColumnInfo> columnInfos, false, false))
                return false;

            if (columnInfos == null)
                return true;

            using (var context = new TormeZa_DataContext(connectionString, false))
                return CheckTableStructure(context, columnInfos);
        }
    }
}

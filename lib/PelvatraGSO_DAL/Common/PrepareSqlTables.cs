using System.Collections.Generic;
using PelvatraDataCommon;
using PelvatraGSO_DATA;

namespace PelvatraGSO_DAL.Common
{
    public abstract class PrepareSqlTables : PelvatraDataCommon.SQLITE.PrepareSqlTables
    {
        public PrepareSqlTables(string connectionString, string schema, string sqlTable)
            : base(connectionString, schema, sqlTable)
        {
        }

        /// <summary>
        /// Creates the table when it is missing and checks its columns against its model in the
        /// GSO context. Returns false when creation or the check fails; a null callback only
        /// skips the progress message.
        /// </summary>
        public bool TestSqlTable(UpdateProgressMessage updateProgressMessage)
        {
            if (updateProgressMessage != null)
            {
                updateProgressMessage("Prepared SQL table: " + FullSqlTable);
            }

            List<ColumnInfo> columnInfoList;
            if (!CreateTable(out columnInfoList, false, false))
            {
                return false;
            }
            if (columnInfoList == null)
            {
                return true;
            }
            using (var context = new PelvatraGSO_DataContext(connectionString, false))
            {
                return CheckTableStructure(context, columnInfoList);
            }
        }
    }
}

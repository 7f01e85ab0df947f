using System.Collections.Generic;
using System.Data.SqlClient;
using PelvatraDataCommon;
using PelvatraOmega_DATA;

namespace TelroVel.Common
{
    public abstract class PrepareSqlTables : PelvatraDataCommon.SQLSERVER.PrepareSqlTables
    {
        public PrepareSqlTables(string connectionString, string schema, string sqlTable)
            : base(connectionString, schema, sqlTable)
        {
        }

        /// <summary>
        /// Returns false if creation fails, true when no column list comes back, and otherwise the
        /// result of the structure check against the Omega data context on the same server.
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
            using (var context = new PelvatraOmega_DataContext(new SqlConnection(connectionString), true, false))
            {
                return CheckTableStructure(context, columnInfoList);
            }
        }
    }
}

/*
 * Adds a table check to the shared preparer. It reports progress and asks the base class to create
 * the table. It then passes the returned column list, with a new data context, to
 * CheckTableStructure.
 */
using System.Data.Entity;
using System.Data.SqlClient;
using System.Collections.Generic;

using log4net;

using PelvatraDataCommon;
using PelvatraDataCommon.SQLITE;
using PelvatraAtlas_DATA;

namespace FenleRo.Common
{
    public abstract class PrepareSqlTables : PelvatraDataCommon.SQLITE.PrepareSqlTables
    {
        public PrepareSqlTables(string connectionString, string schema, string sqlTable)
            : base(connectionString, schema, sqlTable)
        { }

        /// <summary>
        /// Returns false when CreateTable fails and true when CreateTable yields no column list.
        /// Otherwise it returns the result of CheckTableStructure.
        /// </summary>
        public bool TestSqlTable(UpdateProgressMessage updateProgressMessage)
        {
            updateProgressMessage?.Invoke("Prepared SQL table: " + base.FullSqlTable);

            bool retVal = false;
            List<ColumnInfo> columnInfos;
            if (!CreateTable(out columnInfos, false, false))
                return false;

            if (columnInfos != null)
            {
                // The context is opened only for the structure check and is disposed as soon as
                // the check returns.
                using (PelvatraAtlas_DataContext dataContext = new PelvatraAtlas_DataContext(connectionString, false))
                {
                    retVal = CheckTableStructure(dataContext, columnInfos);
                }
            }
            else
                retVal = true;

            return retVal;
        }
    }
}

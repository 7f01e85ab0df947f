using System;
using System.Collections.Generic;
using System.Data.Entity;

namespace PelvatraDataCommon.SQLITE
{
    /// <summary>
    /// Builds one table of a SQLite database whose data context is TContext, for the data
    /// libraries that ship their own tables.
    /// </summary>
    public abstract class PrepareSqlTables<TContext> : PrepareSqlTables where TContext : DbContext
    {
        protected PrepareSqlTables(string connectionString, string schema, string sqlTable) : base(connectionString, schema, sqlTable)
        {
        }

        /// <summary>
        /// Creates the table when it is missing and checks its columns against its model in the
        /// context. Returns false when creation or the check fails; a null callback only skips the
        /// progress message.
        /// </summary>
        public bool TestSqlTable(UpdateProgressMessage updateProgressMessage)
        {
            updateProgressMessage?.Invoke("Prepared SQL table: " + FullSqlTable);

            if (!CreateTable(out List<ColumnInfo> columnInfoList, false, false))
                return false;
            if (columnInfoList == null)
                return true;

            using (var context = (TContext)Activator.CreateInstance(typeof(TContext), connectionString, false))
                return CheckTableStructure(context, columnInfoList);
        }
    }
}

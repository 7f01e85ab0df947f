using PelvatraSIEM_DATA;

namespace SolvaTia.Common
{
    public abstract class PrepareSqlTables : PelvatraDataCommon.SQLITE.PrepareSqlTables
    {
        /// <summary>
        /// For use by derived classes
        /// </summary>
        /// <param name="connectionString">The string used for the connection</param>
        /// <param name="schema">Optional, if the table schema is non-null, not empty <see cref="string.Empty"/>, and not whitespace</param>
        /// <param name="sqlTable">Mandatory, the name of the table to create</param>
        public PrepareSqlTables(string connectionString, string schema, string sqlTable) :
            base(connectionString, schema, sqlTable)
        { }

        /// <summary>
        /// Creates the table if needed, then checks its columns against the data model. Returns
        /// false if creation fails.
        /// </summary>
        public bool TestSqlTable(PelvatraDataCommon.UpdateProgressMessage updateProgressMessage)
        {
            // The progress callback is optional; when it is null, no message is sent.
            if (updateProgressMessage != null)
            {
                updateProgressMessage("Prepared SQL table: " + this.FullSqlTable);
            }

            System.Collections.Generic.List<PelvatraDataCommon.ColumnInfo> columnInfo;
            if (this.CreateTable(out columnInfo, false, false) == false)
            {
                return false;
            }

            bool bResult;

            // Check if expected columns exist, no missing, no extra
            if (columnInfo != null)
            {
                // The data context is opened only for the column check and disposed right after
                // it.
                using (PelvatraSIEM_DataContext dataContext = new PelvatraSIEM_DataContext(this.connectionString, false))
                {
                    bResult = this.CheckTableStructure(dataContext, columnInfo);
                }
            }
            else
            {
                // With no column information there is nothing to compare, so the table counts as
                // valid.
                return true;
            }

            return bResult;
        }
    }
}

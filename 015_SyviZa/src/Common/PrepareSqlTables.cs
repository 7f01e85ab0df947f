namespace SyviZa.Common
{
    using System.Collections.Generic;

    using PelvatraDataCommon;

    using PelvatraOmegaforMicrosoft365_DATA;

    /// <summary>
    /// All SQL table implementation must inherit this class
    /// </summary>
    public abstract class PrepareSqlTables : PelvatraDataCommon.SQLITE.PrepareSqlTables
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrepareSqlTables"/> class.
        /// </summary>
        /// <param name="connectionString">Connection string</param>
        /// <param name="schema">Database schema</param>
        /// <param name="sqlTable">Database table</param>
        public PrepareSqlTables(string connectionString, string schema, string sqlTable)
            : base(connectionString, schema, sqlTable)
        {
        }

        #region implementation of ISQLiteSchemaCheck

        /// <summary>
        /// Create the SQL table if needed and check its structure against the creation script
        /// </summary>
        /// <param name="updateProgressMessage">
        /// Information displayed during the process
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool TestSqlTable(UpdateProgressMessage updateProgressMessage)
        {
            // A null callback is allowed, and the table is then prepared without progress
            // messages.
            if (updateProgressMessage != null)
            {
                updateProgressMessage("Prepared SQL table: " + FullSqlTable);
            }

            List<ColumnInfo> listScriptColumns;
            var createTable = CreateTable(out listScriptColumns, false, false);

            // If creation fails, the structure check is skipped and false is returned.
            if (createTable == false)
            {
                return false;
            }

            // With no column list there is nothing to compare, so the table counts as ready.
            if (listScriptColumns != null)
            {
                // find out what is difference in the table
                bool updated;

                // The context is disposed as soon as the comparison ends, and the result of the
                // check becomes the return value.
                using (var context = new PelvatraOmegaforMicrosoft365_DataContext(connectionString, false))
                {
                    updated = CheckTableStructure(context, listScriptColumns);
                }

                return updated;
            }

            return true;
        }

        #endregion
    }
}

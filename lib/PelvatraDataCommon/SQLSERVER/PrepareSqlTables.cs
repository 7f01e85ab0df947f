/*
 * Gives the shared base class its SQL Server pieces: a SqlConnection, a schema-qualified
 * bracket-quoted name and two INFORMATION_SCHEMA queries that tell whether the table exists and
 * list its columns. Schema and table name are both bound as parameters, and because every one of
 * these members reads SchemaName, the quoted name, the existence check and the column list always
 * agree on one schema.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;

namespace PelvatraDataCommon.SQLSERVER
{
    /// <summary>
    /// Builds one table of a SQL Server database, in its schema.
    /// </summary>
    public abstract class PrepareSqlTables : PrepareSqlTablesCore
    {
        protected PrepareSqlTables(string connectionString, string schema, string sqlTable) : base(connectionString, schema, sqlTable)
        {
        }

        /// <summary>
        /// A null schema falls back to dbo; for example, a table created with no schema and named
        /// VALNEVO_OMEGA_GSO is quoted as [dbo].[VALNEVO_OMEGA_GSO] and looked up under
        /// TABLE_SCHEMA dbo.
        /// </summary>
        private string SchemaName
        {
            get
            {
                return schema ?? "dbo";
            }
        }

        protected override DbConnection CreateConnection()
        {
            return new SqlConnection(connectionString);
        }

        protected override string QuotedTable
        {
            get
            {
                return "[" + SchemaName + "].[" + sqlTable + "]";
            }
        }

        protected override bool TableExists(DbConnection connection)
        {
            // Matching on schema as well as name keeps a same-named table in another schema from
            // counting as this one.
            using (DbCommand command = Command(connection, null, "SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = @schema AND TABLE_NAME = @name",
                new KeyValuePair<string, object>("@schema", SchemaName), new KeyValuePair<string, object>("@name", sqlTable)))
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
        }

        protected override List<ColumnInfo> ReadColumns(DbConnection connection)
        {
            var columns = new List<ColumnInfo>();
            // ORDINAL_POSITION ordering returns the columns in the order CREATE TABLE declared
            // them; an absent table gives an empty list.
            using (DbCommand command = Command(connection, null, "SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_SCHEMA = @schema AND TABLE_NAME = @name ORDER BY ORDINAL_POSITION",
                new KeyValuePair<string, object>("@schema", SchemaName), new KeyValuePair<string, object>("@name", sqlTable)))
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                    columns.Add(new ColumnInfo { Name = reader.GetString(0) });
            }
            return columns;
        }
    }
}

using System;
using System.Collections.Generic;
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

        private string SchemaName => schema ?? "dbo";

        protected override bool CreateTable(out List<ColumnInfo> columns, bool testExists, bool dropAndRecreate)
        {
            columns = null;
            try
            {
                using (var connection = new SqlConnection(connectionString))
                {
                    connection.Open();
                    bool exists = TableExists(connection);
                    if (exists && dropAndRecreate)
                    {
                        Execute(connection, null, "DROP TABLE [" + SchemaName + "].[" + sqlTable + "]");
                        exists = false;
                    }

                    if (!exists)
                    {
                        if (testExists)
                        {
                            log.ErrorFormat("Table {0} does not exist", FullSqlTable);
                            return false;
                        }

                        using (SqlTransaction transaction = connection.BeginTransaction())
                        {
                            foreach (string statement in GetCreationScript())
                                Execute(connection, transaction, statement);
                            transaction.Commit();
                        }
                        log.InfoFormat("Created table {0}", FullSqlTable);
                    }

                    columns = ReadColumns(connection);
                    return true;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("Failed to create table {0}: {1}", FullSqlTable, e.Message);
                return false;
            }
        }

        private bool TableExists(SqlConnection connection)
        {
            using (var command = new SqlCommand("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = @schema AND TABLE_NAME = @name", connection))
            {
                command.Parameters.AddWithValue("@schema", SchemaName);
                command.Parameters.AddWithValue("@name", sqlTable);
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
        }

        private List<ColumnInfo> ReadColumns(SqlConnection connection)
        {
            var columns = new List<ColumnInfo>();
            using (var command = new SqlCommand("SELECT COLUMN_NAME, DATA_TYPE, IS_NULLABLE FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_SCHEMA = @schema AND TABLE_NAME = @name ORDER BY ORDINAL_POSITION", connection))
            {
                command.Parameters.AddWithValue("@schema", SchemaName);
                command.Parameters.AddWithValue("@name", sqlTable);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        columns.Add(new ColumnInfo { Name = reader.GetString(0), Type = reader.GetString(1), NotNull = reader.GetString(2) == "NO" });
                }
            }
            return columns;
        }

        private static void Execute(SqlConnection connection, SqlTransaction transaction, string statement)
        {
            using (var command = new SqlCommand(statement, connection, transaction))
                command.ExecuteNonQuery();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace PelvatraDataCommon.SQLITE
{
    /// <summary>
    /// Builds one table of a SQLite database.
    /// </summary>
    public abstract class PrepareSqlTables : PrepareSqlTablesCore
    {
        protected PrepareSqlTables(string connectionString, string schema, string sqlTable) : base(connectionString, schema, sqlTable)
        {
        }

        protected override bool CreateTable(out List<ColumnInfo> columns, bool testExists, bool dropAndRecreate)
        {
            columns = null;
            try
            {
                using (var connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();
                    bool exists = TableExists(connection);
                    if (exists && dropAndRecreate)
                    {
                        Execute(connection, null, "DROP TABLE [" + sqlTable + "]");
                        exists = false;
                    }

                    if (!exists)
                    {
                        if (testExists)
                        {
                            log.ErrorFormat("Table {0} does not exist", FullSqlTable);
                            return false;
                        }

                        using (SQLiteTransaction transaction = connection.BeginTransaction())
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

        private bool TableExists(SQLiteConnection connection)
        {
            using (var command = new SQLiteCommand("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = @name COLLATE NOCASE", connection))
            {
                command.Parameters.AddWithValue("@name", sqlTable);
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
        }

        private List<ColumnInfo> ReadColumns(SQLiteConnection connection)
        {
            var columns = new List<ColumnInfo>();
            using (var command = new SQLiteCommand("SELECT name, type, \"notnull\", pk FROM pragma_table_info(@name)", connection))
            {
                command.Parameters.AddWithValue("@name", sqlTable);
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        columns.Add(new ColumnInfo { Name = reader.GetString(0), Type = reader.GetString(1), NotNull = reader.GetInt64(2) != 0, PrimaryKey = reader.GetInt64(3) != 0 });
                }
            }
            return columns;
        }

        private static void Execute(SQLiteConnection connection, SQLiteTransaction transaction, string statement)
        {
            using (var command = new SQLiteCommand(statement, connection, transaction))
                command.ExecuteNonQuery();
        }
    }
}

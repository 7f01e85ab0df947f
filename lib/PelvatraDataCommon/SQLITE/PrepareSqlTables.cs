/*
 * Gives the shared base class its SQLite pieces: a SQLiteConnection, a bracket-quoted table name
 * and two catalogue queries, one asking whether the table exists and one listing its columns. The
 * table name is always bound as a parameter, never spliced into the SQL, and the schema passed to
 * the constructor is used by none of these overrides.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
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

        protected override DbConnection CreateConnection()
        {
            return new SQLiteConnection(connectionString);
        }

        protected override string QuotedTable
        {
            get
            {
                // SQLite accepts square brackets as identifier quotes, so names that clash with
                // keywords still work.
                return "[" + sqlTable + "]";
            }
        }

        protected override bool TableExists(DbConnection connection)
        {
            // COLLATE NOCASE lets a table created as Valnevo_X match a request for VALNEVO_X,
            // because sqlite_master keeps the name as it was written in CREATE TABLE.
            using (DbCommand command = Command(connection, null, "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = @name COLLATE NOCASE",
                new KeyValuePair<string, object>("@name", sqlTable)))
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
        }

        protected override List<ColumnInfo> ReadColumns(DbConnection connection)
        {
            var columns = new List<ColumnInfo>();
            using (DbCommand command = Command(connection, null, "SELECT name FROM pragma_table_info(@name)",
                new KeyValuePair<string, object>("@name", sqlTable)))
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                    columns.Add(new ColumnInfo { Name = reader.GetString(0) });
            }
            return columns;
        }
    }
}

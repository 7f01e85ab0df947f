/*
 * Gives each test its own SQLite file in the temp folder, with helpers that open a new connection
 * for every statement, and deletes the file on disposal.
 */
using System;
using System.Data.SQLite;
using System.IO;

namespace Tables.Tests
{
    /// <summary>
    /// A fresh SQLite file for one test, removed afterwards.
    /// </summary>
    public sealed class SqliteFile : IDisposable
    {
        /// <summary>
        /// A GUID in N format keeps the names unique; SQLite creates the file when the first
        /// connection opens it.
        /// </summary>
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "tables_" + Guid.NewGuid().ToString("N") + ".db");

        public string ConnectionString => "Data Source=" + Path;

        public object Scalar(string sql)
        {
            using (var connection = new SQLiteConnection(ConnectionString))
            {
                connection.Open();
                using (var command = new SQLiteCommand(sql, connection))
                    return command.ExecuteScalar();
            }
        }

        public void Execute(string sql)
        {
            using (var connection = new SQLiteConnection(ConnectionString))
            {
                connection.Open();
                using (var command = new SQLiteCommand(sql, connection))
                    command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// COUNT(*) comes back boxed as a long, hence the cast here and the 42L and 27L that the
        /// tests compare with.
        /// </summary>
        public long TableCount() => (long)Scalar("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table'");

        public void Dispose()
        {
            // Pooled or unfinalised connections can keep the file open, so pools are cleared and
            // finalisers run before the delete.
            SQLiteConnection.ClearAllPools();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            if (File.Exists(Path)) File.Delete(Path);
        }
    }
}

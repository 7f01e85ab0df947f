// Stand-in for SQL Server Compact's command (System.Data.SqlServerCe), which no registry serves
// and which does not run here: it keeps its text and connection so that the code's SQL Server
// Compact branch builds; running it reports that the engine is not available.
using System;

namespace System.Data.SqlServerCe
{
    public class SqlCeCommand : IDisposable
    {
        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }
        public SqlCeConnection Connection { get; set; }

        public int ExecuteNonQuery()
        {
            throw new NotSupportedException("SQL Server Compact is not available on this machine");
        }

        public void Dispose()
        {
        }
    }
}

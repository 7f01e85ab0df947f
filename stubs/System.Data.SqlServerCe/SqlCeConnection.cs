// Stand-in for SQL Server Compact's connection (System.Data.SqlServerCe), which no registry
// serves and which does not run here. It keeps its connection string so that the code's SQL
// Server Compact branch builds; opening it reports that the engine is not available.
using System;
using System.Data;
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : DbConnection
    {
        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString { get; set; }
        public override string Database
        {
            get
            {
                return string.Empty;
            }
        }
        public override string DataSource
        {
            get
            {
                return ConnectionString;
            }
        }
        public override string ServerVersion
        {
            get
            {
                return string.Empty;
            }
        }
        public override ConnectionState State
        {
            get
            {
                return ConnectionState.Closed;
            }
        }

        public override void Open()
        {
            throw new NotSupportedException("SQL Server Compact is not available on this machine");
        }

        public override void Close()
        {
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("SQL Server Compact is not available on this machine");
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new NotSupportedException("SQL Server Compact is not available on this machine");
        }

        protected override DbCommand CreateDbCommand()
        {
            throw new NotSupportedException("SQL Server Compact is not available on this machine");
        }
    }
}

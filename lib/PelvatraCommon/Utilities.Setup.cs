using System;
using System.Data.SqlClient;

namespace PelvatraCommon
{
    public static partial class Utilities
    {
        /// <summary>
        /// The separator between a machine and a generator's alias: "SRV01@East" is the generator
        /// with alias East on machine SRV01.
        /// </summary>
        public const char MotherAliasSeparator = '@';

        /// <summary>
        /// The connection string of a database. SQL Server: no logon means a trusted connection, an
        /// empty database the server's default one, and a managed-instance logon option becomes the
        /// Authentication keyword. SQL Server Compact and SQLite: the database file. The extra text
        /// is appended as it is.
        /// </summary>
        public static string MakeConnectionString(SQLType sqlType, string server, string database, SQLMILogonOption? logonOption,
            string logon, string password, bool trustServerCertificate, bool encrypt, string connectionStringExtra)
        {
            string connectionString = sqlType == SQLType.SqlServer
                ? MakeSqlServerConnectionString(server, database, logonOption != null ? GetEnumDescription(logonOption.Value) : null, logon, password, trustServerCertificate, encrypt)
                : "Data Source=" + database;

            if (!string.IsNullOrEmpty(connectionStringExtra))
                connectionString = connectionString + ";" + connectionStringExtra.TrimStart(';');
            return connectionString;
        }

        /// <summary>
        /// The connection string of a SQL Server database: no logon means a trusted connection, an
        /// empty database the server's default one, and authentication (a managed-instance logon
        /// option's description) the Authentication keyword.
        /// </summary>
        public static string MakeSqlServerConnectionString(string server, string database, string authentication, string logon, string password,
            bool trustServerCertificate, bool encrypt)
        {
            var builder = new SqlConnectionStringBuilder { DataSource = server ?? string.Empty, TrustServerCertificate = trustServerCertificate, Encrypt = encrypt };
            if (!string.IsNullOrEmpty(database))
                builder.InitialCatalog = database;
            if (!string.IsNullOrEmpty(authentication))
                builder["Authentication"] = authentication;
            if (string.IsNullOrEmpty(logon))
                builder.IntegratedSecurity = true;
            else
            {
                builder.UserID = logon;
                builder.Password = password ?? string.Empty;
            }
            return builder.ConnectionString;
        }

        /// <summary>
        /// The machine of "machine@alias" (or of a plain machine name), with the alias, or an empty
        /// one, in alias.
        /// </summary>
        public static string ParseMotherAlias(string motherAlias, out string alias)
        {
            string text = (motherAlias ?? string.Empty).Trim();
            int index = text.IndexOf(MotherAliasSeparator);
            if (index < 0)
            {
                alias = string.Empty;
                return text;
            }

            alias = text.Substring(index + 1).Trim();
            return text.Substring(0, index).Trim();
        }

        /// <summary>
        /// "machine@alias", or the machine alone when the alias is empty or is the machine's name.
        /// </summary>
        public static string ComposeMotherAlias(string node, string alias)
        {
            if (string.IsNullOrEmpty(alias) || string.Equals(node, alias, StringComparison.OrdinalIgnoreCase))
                return node;
            return node + MotherAliasSeparator + alias;
        }
    }
}

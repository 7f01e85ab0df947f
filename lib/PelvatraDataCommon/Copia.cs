using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using Newtonsoft.Json;
using PelvatraCommon;

namespace PelvatraDataCommon
{
    /// <summary>
    /// The back ends that a database can live on.
    /// </summary>
    public enum CopiaDbType
    {
        SqlServer,
        SqlServerCompact,
        SQLite
    }

    /// <summary>
    /// The settings of a database as the data libraries hand them on: a JSON text that names the
    /// back end and its connection string.
    /// </summary>
    public class CopiaSettings
    {
        public CopiaDbType type { get; set; }
        public string connection_string { get; set; }
        public bool sql_log { get; set; }

        public static string SqlServerJson(string server, string database, string miLogonOption, string logon, string password,
            bool trustServerCertificate, bool encrypt, bool sqlLog)
        {
            return ToJson(CopiaDbType.SqlServer, Utilities.MakeSqlServerConnectionString(server, database, miLogonOption, logon, password, trustServerCertificate, encrypt), sqlLog);
        }

        public static string SqlServerCompactJson(string database, bool sqlLog)
        {
            return ToJson(CopiaDbType.SqlServerCompact, "Data Source=" + database, sqlLog);
        }

        public static string SqliteJson(string database, bool sqlLog)
        {
            var builder = new SQLiteConnectionStringBuilder { DataSource = database, ForeignKeys = true, BinaryGUID = false };
            return ToJson(CopiaDbType.SQLite, builder.ConnectionString, sqlLog);
        }

        private static string ToJson(CopiaDbType type, string connectionString, bool sqlLog)
        {
            return JsonConvert.SerializeObject(new CopiaSettings { type = type, connection_string = connectionString, sql_log = sqlLog });
        }
    }

    /// <summary>
    /// The data access of one database: initialised once from its settings, it opens contexts
    /// over the back end they name. A SQLite database gets its tables, through its table
    /// builders, when it is initialised.
    /// </summary>
    public class Copia<TContext> where TContext : DbContext
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(Copia<TContext>));

        private readonly Func<DbConnection, TContext> createContext;
        private readonly Func<string, UpdateProgressMessage, bool> prepareSqlite;
        private CopiaSettings settings;

        /// <param name="createContext">opens a context over a connection that it then owns</param>
        /// <param name="prepareSqlite">creates and checks the tables of a SQLite database, parents first</param>
        public Copia(Func<DbConnection, TContext> createContext, Func<string, UpdateProgressMessage, bool> prepareSqlite)
        {
            this.createContext = createContext;
            this.prepareSqlite = prepareSqlite;
        }

        public CopiaDbType DbType
        {
            get
            {
                return Settings.type;
            }
        }

        private CopiaSettings Settings
        {
            get
            {
                if (settings == null)
                {
                    throw new InvalidOperationException(typeof(TContext).Name + ": the data library is not initialized");
                }
                return settings;
            }
        }

        /// <summary>
        /// Takes the settings (JSON) of the back end. For SQLite, creates the database's missing
        /// tables and checks the others. Returns false when the settings are unreadable, do not
        /// name this back end, or the tables cannot be prepared.
        /// </summary>
        public bool Initialize(CopiaDbType type, string json)
        {
            try
            {
                CopiaSettings read = JsonConvert.DeserializeObject<CopiaSettings>(json);
                if (read == null || read.type != type || string.IsNullOrEmpty(read.connection_string))
                {
                    log.ErrorFormat("{0}: the settings do not name a {1} database", typeof(TContext).Name, type);
                    return false;
                }

                if (type == CopiaDbType.SQLite)
                {
                    string file = new SQLiteConnectionStringBuilder(read.connection_string).DataSource;
                    string folder = Path.GetDirectoryName(Path.GetFullPath(file));
                    Directory.CreateDirectory(folder);
                    if (prepareSqlite != null && !prepareSqlite(read.connection_string, message => log.Debug(message)))
                    {
                        log.ErrorFormat("{0}: failed to prepare the tables of {1}", typeof(TContext).Name, file);
                        return false;
                    }
                }

                settings = read;
                return true;
            }
            catch (Exception e)
            {
                log.ErrorFormat("{0}: failed to initialize: {1}", typeof(TContext).Name, e.ExceptionToString());
                return false;
            }
        }

        public string GetConnectionString()
        {
            return Settings.connection_string;
        }

        /// <summary>
        /// A context over the database, or over the connection string given.
        /// </summary>
        public TContext GetDbContext(string connectionString = null)
        {
            TContext context = createContext(CreateConnection(connectionString ?? Settings.connection_string));
            if (Settings.sql_log)
                context.Database.Log = text => log.Debug(text);
            return context;
        }

        /// <summary>
        /// The rows of one table that match the predicate (all of them without one), read at once.
        /// </summary>
        public List<T> Query<T>(Expression<Func<T, bool>> predicate = null) where T : class
        {
            using (TContext context = GetDbContext())
            {
                IQueryable<T> rows = context.Set<T>();
                return (predicate == null ? rows : rows.Where(predicate)).ToList();
            }
        }

        /// <summary>
        /// Opens a connection to the back end. Returns false, with the connection string, when it
        /// cannot be reached.
        /// </summary>
        public bool TestSqlBackend(out string connectionString)
        {
            connectionString = settings?.connection_string;
            try
            {
                using (DbConnection connection = CreateConnection(Settings.connection_string))
                    connection.Open();
                return true;
            }
            catch (Exception e)
            {
                log.ErrorFormat("{0}: cannot reach the database: {1}", typeof(TContext).Name, e.Message);
                return false;
            }
        }

        private DbConnection CreateConnection(string connectionString)
        {
            switch (Settings.type)
            {
                case CopiaDbType.SQLite:
                    return new SQLiteConnection(connectionString);
                case CopiaDbType.SqlServerCompact:
                    return new SqlCeConnection(connectionString);
                default:
                    return new SqlConnection(connectionString);
            }
        }
    }
}

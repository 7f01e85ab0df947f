/*
 * Wraps one shared Copia instance for the AOF_DataContext database, so callers use static methods
 * for setup, contexts, connection string and back-end type. The instance is built with a factory
 * that opens a context per connection and with PrepareTables as its table check. GetDBType turns
 * the stored CopiaDbType into the PelvatraAOFEnum numbering that callers compare against.
 */
using System.Linq;
using AOF_DATA;
using AOF_DB_SQLITE.ADO;
using AOF_DB_SQLITE.Common;
using PelvatraDataCommon;

namespace AOF_DAL
{
    /// <summary>
    /// The back ends of the forecaster database, as GetDBType numbers them.
    /// </summary>
    public enum PelvatraAOFEnum
    {
        /// <summary>
        /// Values follow C# default numbering: SQLServer 0, SQLite 1, SQLCE 2; reordering the
        /// members changes what GetDBType returns.
        /// </summary>
        SQLServer,
        SQLite,
        SQLCE
    }

    /// <summary>
    /// The data access of the forecaster database.
    /// </summary>
    public static class AOF_COPIA
    {
        /// <summary>
        /// Static readonly, so every caller in the process shares this one instance; each context
        /// is created with the fixed true and false arguments given here.
        /// </summary>
        private static readonly Copia<AOF_DataContext> copia = new Copia<AOF_DataContext>(
            connection => new AOF_DataContext(connection, true, false), PrepareTables);

        /// <summary>
        /// Delegates to CopiaSettings.SqliteJson, passing the database and sqlLog flag through
        /// unchanged.
        /// </summary>
        public static string GetSqliteJson(string database, bool sqlLog = false)
        {
            return CopiaSettings.SqliteJson(database, sqlLog);
        }

        /// <summary>
        /// Returns whatever copia.Initialize reports; the type and json are handed over as given.
        /// </summary>
        public static bool Initialize(CopiaDbType type, string json)
        {
            return copia.Initialize(type, json);
        }

        public static AOF_DataContext GetDbContext(string connectionString = null)
        {
            return copia.GetDbContext(connectionString);
        }

        public static string GetConnectionString()
        {
            return copia.GetConnectionString();
        }

        /// <summary>
        /// The back end, as a PelvatraAOFEnum value.
        /// </summary>
        public static int GetDBType()
        {
            // Any CopiaDbType other than SQLite and SqlServerCompact falls to SQLServer. For
            // example, SQLite yields 1, SqlServerCompact yields 2, and every other type yields 0.
            switch (copia.DbType)
            {
                case CopiaDbType.SQLite:
                    return (int)PelvatraAOFEnum.SQLite;
                case CopiaDbType.SqlServerCompact:
                    return (int)PelvatraAOFEnum.SQLCE;
                default:
                    return (int)PelvatraAOFEnum.SQLServer;
            }
        }

        /// <summary>
        /// Creates and checks the tables, parents before their children.
        /// </summary>
        private static bool PrepareTables(string connectionString, UpdateProgressMessage progress)
        {
            // The array order sets the test order, because All stops at the first failure.
            PrepareSqlTables[] tables =
            {
                new PrepareBookmarkTable(connectionString),
                new PrepareBookmarkLogViewerOtherTable(connectionString),
                new PrepareBookmarkWidgetTable(connectionString),
                new PrepareConfigTable(connectionString),
                new PrepareDataStoreTable(connectionString),
                new PrepareDataStoreCustomIntervalTable(connectionString),
                new PreparePerfDataMotherTable(connectionString),
                new PreparePerfDataDaughterRawTable(connectionString),
                new PreparePerfDataSLAIntervalTable(connectionString),
                new PreparePerfAggrDataTable(connectionString),
                new PreparePerfAggrDataIntervalTable(connectionString),
                new PreparePerfDataAdhocTable(connectionString),
                new PreparePerfViewLayoutTable(connectionString)
            };
            // All stops at the first table whose TestSqlTable returns false. For example, if the
            // fifth table (data store) fails, the remaining eight are never tested and the method
            // returns false.
            return tables.All(t => t.TestSqlTable(progress));
        }
    }
}

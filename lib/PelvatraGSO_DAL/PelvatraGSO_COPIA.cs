/*
 * Is the static entry point to the GSO database: each public method hands straight to one shared
 * Copia, which builds GSO data contexts from a connection and is given PrepareTables as its table
 * check. GetSqliteJson only formats SQLite settings JSON for Initialize, while Query and
 * GetDbContext pass their optional filter or connection string through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using PelvatraDataCommon;
using PelvatraGSO_DAL.ADO;
using PelvatraGSO_DATA;

namespace PelvatraGSO_DAL
{
    /// <summary>
    /// The data access of the GSO database.
    /// </summary>
    public static class PelvatraGSO_COPIA
    {
        /// <summary>
        /// Static and readonly, so every caller in the process shares this one Copia; its context
        /// factory passes true and false, where the Omega data access passes true and true.
        /// </summary>
        private static readonly Copia<PelvatraGSO_DataContext> copia = new Copia<PelvatraGSO_DataContext>(
            connection => new PelvatraGSO_DataContext(connection, true, false), PrepareTables);

        public static string GetSqliteJson(string database, bool sqlLog = false)
        {
            return CopiaSettings.SqliteJson(database, sqlLog);
        }

        public static bool Initialize(CopiaDbType type, string json)
        {
            return copia.Initialize(type, json);
        }

        public static PelvatraGSO_DataContext GetDbContext(string connectionString = null)
        {
            return copia.GetDbContext(connectionString);
        }

        /// <summary>
        /// The rows of one table that match the predicate (all of them without one), read at once.
        /// </summary>
        public static IEnumerable<T> Query<T>(Expression<Func<T, bool>> predicate = null) where T : class
        {
            return copia.Query(predicate);
        }

        /// <summary>
        /// Checks the six tables in array order; All stops at the first TestSqlTable that returns
        /// false, so the later tables go unchecked and the result is false.
        /// </summary>
        private static bool PrepareTables(string connectionString, UpdateProgressMessage progress)
        {
            var tables = new Common.PrepareSqlTables[]
            {
                new PrepareOmegaGSOTable(connectionString),
                new PrepareOmegaSecurityTable(connectionString),
                new PrepareOmegaLocationTable(connectionString),
                new PrepareOmegaContactTable(connectionString),
                new PrepareOmegaMotorTable(connectionString),
                new PrepareOmegaCommonSettingTable(connectionString),
            };
            return tables.All(table => table.TestSqlTable(progress));
        }
    }
}

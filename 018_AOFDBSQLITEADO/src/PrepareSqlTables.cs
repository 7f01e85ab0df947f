/*
 * Declares the SQL text for five SQLite tables: raw and SLA-interval rows under a mother table,
 * aggregated data with per-interval children, and ad-hoc column/value rows. Each concrete class
 * gives the shared base three things: the table name (connection string and a null schema are
 * passed with it), a model type name from GetSchemaCheckObjectName, and an ordered list of
 * statements from GetCreationScript. TestSqlTable in the common base reports progress and calls
 * the inherited CreateTable. If that yields column information, it opens a data context and checks
 * the existing table's structure against it.
 */
using System.Collections.Generic;
using System.Linq;

using PelvatraDataCommon;
using PelvatraDataCommon.SQLITE;
using AOF_DATA;
using AOF_DATA.Models;

namespace AOF_DB_SQLITE.ADO
{    
    /// <summary>
    /// Raw metric samples, each tied to a row of the mother table by MOTHER_UUID.
    /// </summary>
    public class PreparePerfDataDaughterRawTable : AOF_DB_SQLITE.Common.PrepareSqlTables
    {
        /// <summary>
        /// The table name passed here is written out again literally in GetCreationScript, so a
        /// rename must change both places.
        /// </summary>
        public PreparePerfDataDaughterRawTable(string connectionString) : base(connectionString, null, "PELVATRA_FORECASTER_PRD_DAUGHTER_RAW")
        {
        }

        /// <summary>
        /// Returns the model class name, "PerfDataDaughterRawTable", not the SQL table name given
        /// to the base constructor.
        /// </summary>
        public override string GetSchemaCheckObjectName()
        {
            return typeof(PerfDataDaughterRawTable).Name;
        }

        /// <summary>
        /// Statements are listed in run order: CREATE TABLE comes first because the CREATE INDEX
        /// statements after it name that table.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            List<string> ret = new List<string>();

            // ON DELETE CASCADE removes these rows when their mother row is deleted, but SQLite
            // applies it only when foreign key enforcement is on for the connection.
            ret.Add("\r\n" +
"CREATE TABLE [PELVATRA_FORECASTER_PRD_DAUGHTER_RAW](\r\n" +
"    [ID] [integer] PRIMARY KEY NOT NULL,\r\n" +
"\t[MOTHER_UUID] [uniqueidentifier] NOT NULL,\r\n" +
"\t[METRIC] [float] NOT NULL,\r\n" +
"\t[SNAP_TIME_UTC] [datetime] NOT NULL,\r\n" +
"\r\n" +
"\tCONSTRAINT [FK_AOF_PERFDATADAUGHTERRAW_PERFDATAMOTHER_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])\r\n" +
"\tREFERENCES [PELVATRA_FORECASTER_PRD_MOTHER] ([UUID])\r\n" +
"\tON DELETE CASCADE\r\n" +
")\r\n");

            // Index names share one namespace across the whole SQLite database, so each index in
            // this file has its own name.
            ret.Add("\r\n" +
"CREATE INDEX [MOTHER_UUID_CB7F7963-55EE-46A5-A45E-D38BC290C658] ON [PELVATRA_FORECASTER_PRD_DAUGHTER_RAW] ([MOTHER_UUID] ASC)\r\n");

            ret.Add("\r\n" +
"CREATE INDEX [IX_SNAP_TIME_29032BA1-9E88-48FD-8D16-6598E4CE8DB4] ON [PELVATRA_FORECASTER_PRD_DAUGHTER_RAW] ([SNAP_TIME_UTC] ASC)\r\n");

            return ret.ToArray();
        }
    }

    /// <summary>
    /// Down/up intervals per mother row; a NULL UP_TIME_UTC can mark an interval that has not ended
    /// yet, since only that column is nullable.
    /// </summary>
    public class PreparePerfDataSLAIntervalTable : AOF_DB_SQLITE.Common.PrepareSqlTables
    {
        public PreparePerfDataSLAIntervalTable(string connectionString) : base(connectionString, null, "PELVATRA_FORECASTER_PRD_SLA_INTERVAL")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(PerfDataSLAIntervalTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            List<string> ret = new List<string>();

            // Same layout and cascade rule as the raw table, with DOWN_TIME_UTC as the required
            // start time.
            ret.Add("\r\n" +
"CREATE TABLE [PELVATRA_FORECASTER_PRD_SLA_INTERVAL](\r\n" +
"    [ID] [integer] PRIMARY KEY NOT NULL,\r\n" +
"\t[MOTHER_UUID] [uniqueidentifier] NOT NULL,\r\n" +
"\t[DOWN_TIME_UTC] [datetime] NOT NULL,\r\n" +
"\t[UP_TIME_UTC] [datetime] NULL,\r\n" +
"\t[LONG_DOWN_TIME] [bit] NOT NULL,\r\n" +
"\r\n" +
"\tCONSTRAINT [FK_AOF_PERFDATASLAINTERVAL_PERFDATAMOTHER_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])\r\n" +
"\tREFERENCES [PELVATRA_FORECASTER_PRD_MOTHER] ([UUID])\r\n" +
"\tON DELETE CASCADE\r\n" +
")\r\n");

            ret.Add("\r\n" +
"CREATE INDEX [MOTHER_UUID_E6DC9ADD-493A-4271-96C4-D08BE6D90AAC] ON [PELVATRA_FORECASTER_PRD_SLA_INTERVAL] ([MOTHER_UUID] ASC)\r\n");

            // The index named for snapshot time covers DOWN_TIME_UTC, the only required time
            // column in this table.
            ret.Add("\r\n" +
"CREATE INDEX [IX_SNAP_TIME_A7ACFFDC-166C-476F-BBE0-B0CE54EF6433] ON [PELVATRA_FORECASTER_PRD_SLA_INTERVAL] ([DOWN_TIME_UTC] ASC)\r\n");

            return ret.ToArray();
        }
    }

    /// <summary>
    /// Parent rows for aggregated data, keyed by UUID; the interval table below references this
    /// UUID.
    /// </summary>
    public class PreparePerfAggrDataTable : AOF_DB_SQLITE.Common.PrepareSqlTables
    {
        public PreparePerfAggrDataTable(string connectionString) : base(connectionString, null, "PELVATRA_FORECASTER_PRD_AGGR_DATA")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(PerfAggrDataTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            List<string> ret = new List<string>();

            // MOTHER_UUID here has no foreign key constraint, unlike the raw and SLA tables, so
            // deleting a mother row does not cascade into this table.
            ret.Add("\r\n" +
"CREATE TABLE [PELVATRA_FORECASTER_PRD_AGGR_DATA](\r\n" +
"    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,\r\n" +
"\t[MACHINE] [nvarchar](256) NOT NULL,\r\n" +
"\t[OBJECT] [nvarchar](256) NOT NULL,\r\n" +
"\t[COUNTER] [nvarchar](256) NOT NULL,\r\n" +
"\t[INSTANCE] [nvarchar](256) NULL,\r\n" +
"\t[ASSIGN_TO] [nvarchar](256) NULL,\r\n" +
"\t[DATASTORE] [nvarchar](256) NULL,\r\n" +
"\t[SHARDING] [int] NOT NULL,\r\n" +
"\t[SHARDING_UNIT] [int] NOT NULL,\r\n" +
"\t[MOTHER_UUID] [uniqueidentifier] NOT NULL,\r\n" +
"\t[TOTAL] [int] NOT NULL,\r\n" +
"\t[AVERVAL] [float] NOT NULL,\r\n" +
"\t[MAXVAL] [float] NOT NULL,\r\n" +
"\t[MINVAL] [float] NOT NULL,\r\n" +
"\t[LASTVAL] [float] NOT NULL,\r\n" +
"\t[LAST_DATA_POINT_UTC] [datetime] NOT NULL,\r\n" +
"\t[FIRST_SAVED_DATA_POINT_UTC] [datetime] NOT NULL,\r\n" +
"\t[LAST_SAVED_DATA_POINT_UTC] [datetime] NOT NULL,\r\n" +
"\t[LAST_UPDATE_UTC] [datetime] NOT NULL\r\n" +
")\r\n");

            // INSTANCE is nullable, and SQLite treats NULLs as distinct in a unique index, so two
            // rows with the same MACHINE, OBJECT and COUNTER and a NULL INSTANCE do not conflict.
            ret.Add("\r\n" +
"CREATE UNIQUE INDEX [IX_MACHINE_992A0D72-B1DB-43A6-B92C-7BAC78E31C0C] ON [PELVATRA_FORECASTER_PRD_AGGR_DATA] ([MACHINE] ASC, [OBJECT] ASC, [COUNTER] ASC, [INSTANCE] ASC)\r\n");

            ret.Add("\r\n" +
"CREATE INDEX [IX_ASSIGN_TO_A2B43174-E840-4486-9A57-3074BFB8FB41] ON [PELVATRA_FORECASTER_PRD_AGGR_DATA] ([ASSIGN_TO] ASC)\r\n");

            return ret.ToArray();
        }
    }

    /// <summary>
    /// Per-interval aggregates, each row owned by one aggregated-data row.
    /// </summary>
    public class PreparePerfAggrDataIntervalTable : AOF_DB_SQLITE.Common.PrepareSqlTables
    {
        public PreparePerfAggrDataIntervalTable(string connectionString) : base(connectionString, null, "PELVATRA_FORECASTER_PRD_AGGR_DATA_INTERVAL")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(PerfAggrDataIntervalTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            List<string> ret = new List<string>();

            // Deleting an aggregated-data row cascades to its interval rows, under the same
            // enforcement condition as the other foreign keys.
            ret.Add("\r\n" +
"CREATE TABLE [PELVATRA_FORECASTER_PRD_AGGR_DATA_INTERVAL](\r\n" +
"    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,\r\n" +
"\t[MOTHER_UUID] [uniqueidentifier] NOT NULL,\r\n" +
"\t[INTERVAL] [int] NOT NULL,\r\n" +
"\t[INTERVAL_UNIT] [int] NOT NULL,\r\n" +
"\t[TOTAL] [int] NOT NULL,\r\n" +
"\t[AVERVAL] [float] NOT NULL,\r\n" +
"\t[MAXVAL] [float] NOT NULL,\r\n" +
"\t[MINVAL] [float] NOT NULL,\r\n" +
"\t[LASTVAL] [float] NOT NULL,\r\n" +
"\t[FIRST_DATA_POINT_UTC] [datetime] NOT NULL,\r\n" +
"\t[UPDATE_UTC] [datetime] NOT NULL,\r\n" +
"\r\n" +
"\tCONSTRAINT [FK_AOF_PERFAGGRDATAINTERVAL_PERFAGGRDATA_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])\r\n" +
"\tREFERENCES [PELVATRA_FORECASTER_PRD_AGGR_DATA] ([UUID])\r\n" +
"\tON DELETE CASCADE\r\n" +
")\r\n");

            ret.Add("\r\n" +
"CREATE INDEX [MOTHER_UUID_C4B6BC92-D924-430D-BE24-1DC2DC93CD39] ON [PELVATRA_FORECASTER_PRD_AGGR_DATA_INTERVAL] ([MOTHER_UUID] ASC)\r\n");

            return ret.ToArray();
        }
    }

    /// <summary>
    /// Ad-hoc values stored one column per row, grouped by TABLE_UUID and ROW_UUID and ordered by
    /// RANK.
    /// </summary>
    public class PreparePerfDataAdhocTable : AOF_DB_SQLITE.Common.PrepareSqlTables
    {
        public PreparePerfDataAdhocTable(string connectionString) : base(connectionString, null, "PELVATRA_FORECASTER_ADHOC_DATA")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(PerfDataAdhocTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            List<string> ret = new List<string>();

            ret.Add("\r\n" +
"CREATE TABLE [PELVATRA_FORECASTER_ADHOC_DATA](\r\n" +
"    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,\r\n" +
"\t[TABLE_UUID] [uniqueidentifier] NOT NULL,\r\n" +
"\t[ROW_UUID] [uniqueidentifier] NOT NULL,\r\n" +
"\t[WRITE_TIME_UTC] [datetime] NOT NULL,\r\n" +
"\t[RANK] [int] NOT NULL,\r\n" +
"\t[COLUMN_NAME] [nvarchar](256) NOT NULL,\r\n" +
"\t[COLUMN_VALUE] [nvarchar](256) NOT NULL,\r\n" +
"\t[COLUMN_HINT] [nvarchar](256) NULL\r\n" +
")\r\n");

            // Only TABLE_UUID is indexed; lookups by ROW_UUID alone scan the table.
            ret.Add("\r\n" +
"CREATE INDEX [IX_TABLE_UUID_6876651B-2267-40FE-A5FC-41492C61359C] ON [PELVATRA_FORECASTER_ADHOC_DATA] ([TABLE_UUID] ASC)\r\n");

            return ret.ToArray();
        }
    }
}

namespace AOF_DB_SQLITE.Common
{
    /// <summary>
    /// Shared base for the tables above; it adds a create-and-verify step on top of the library's
    /// table preparation.
    /// </summary>
    public abstract class PrepareSqlTables : PelvatraDataCommon.SQLITE.PrepareSqlTables
    {
        public PrepareSqlTables(string connectionString, string schema, string sqlTable) : base(connectionString, schema, sqlTable)
        {
        }

        /// <summary>
        /// Returns false only when CreateTable fails or the structure check fails; a null callback
        /// skips the progress message.
        /// </summary>
        public bool TestSqlTable(UpdateProgressMessage updateProgressMessage)
        {
            if (updateProgressMessage != null)
            {
                updateProgressMessage("Prepared SQL table: " + this.FullSqlTable);
            }

            List<ColumnInfo> tableColumnInfos;
            // Both flags are passed as false; the resulting column list decides whether a
            // structure check follows.
            if (!this.CreateTable(out tableColumnInfos, false, false))
                return false;

            // A null column list skips the check and counts as success.
            if (tableColumnInfos != null)
            {
                /* Check the column structure */
                using (AOF_DataContext _dbcontext = new AOF_DataContext(this.connectionString, false))
                {
                    return this.CheckTableStructure(_dbcontext, tableColumnInfos);
                }
            }
            
            return true;
        }
    }
}

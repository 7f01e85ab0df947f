/*
 * Defines the database setup for five tables: policies, policy parameters, performance counter
 * series, daily performance values and watermarks. Each class passes its connection string, a null
 * schema and a fixed table name to the shared PrepareSqlTables base. Each class also overrides two
 * hooks: one names a model type for the schema check, and the other returns the table's SQL
 * statements in order. The parameter table and the daily value table have foreign keys to the
 * policy table and the counter series table. Those parent tables must exist before the child
 * scripts run.
 */
using System.Collections.Generic;
using PelvatraSIEM_DATA.Models;
using PelvatraDataCommon;
using SolvaTia.Common;


namespace SolvaTia.ADO
{
    /// <summary>
    /// Prepares the policy table, which is the parent of the policy parameter rows.
    /// </summary>
    public class PreparePolicyTable : PrepareSqlTables
    {
        /// <summary>
        /// A null schema leaves the optional schema unset, so the table is addressed by its name
        /// alone.
        /// </summary>
        public PreparePolicyTable(string connectionString)
            : base(connectionString, null, "VALNEVO_SIEM_POLICY")
        { }


        /// <summary>
        /// Returns the model class's simple name (here "PolicyTable"), not the SQL table name.
        /// Renaming the model class changes this string.
        /// </summary>
        public override string GetSchemaCheckObjectName()
        {
            return typeof(PolicyTable).Name;
        }


        protected override string[] GetCreationScript()
        {
            List<string> sqlScript = new List<string>();
            // Every NOT NULL column without a default, such as NAME, LOGIC_UUID and the flag bits,
            // must be given a value on each insert, or the insert fails.
            sqlScript.Add(
@"
CREATE TABLE [VALNEVO_SIEM_POLICY](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CREATE_TIME_UTC] [datetime] NOT NULL,
	[CREATE_USER] [nvarchar](256) NULL,
	[CREATE_MACHINE] [nvarchar](256) NULL,
	[CREATE_DOMAIN] [nvarchar](256) NULL,
	[MODIFY_TIME_UTC] [datetime] NOT NULL,
	[MODIFY_USER] [nvarchar](256) NULL,
	[MODIFY_MACHINE] [nvarchar](256) NULL,
	[MODIFY_DOMAIN] [nvarchar](256) NULL,
	[MD5_CHECKSUM] [nvarchar](32) NOT NULL,
	[ROWVERSION] [timestamp] NULL,
	[NAME] [nvarchar](256) NOT NULL,
	[LOGIC_UUID] [uniqueidentifier] NOT NULL,
	[IGNORE_PAST] [int] NOT NULL,
	[PAST_UNIT] [int] NOT NULL,
	[REPOSITORY] [ntext] NULL,
	[THRESHOLD] [int] NULL,
	[WORK_HOUR_THRESHOLD] [int] NULL,
	[OFF_HOUR_THRESHOLD] [int] NULL,
	[USE_PAST_AVERAGE] [bit] NOT NULL,
	[INSTANCES] [ntext] NULL,
	[INSTANCE_CONDITION] [int] NULL,
	[INSTANCE_MATCH_CASE] [bit] NOT NULL,
	[INSTANCE_MATCH_WHOLE_WORD] [bit] NOT NULL,
	[SAVE_ALL_INSTANCE] [bit] NOT NULL,
	[MONITORING_GROUPS] [ntext] NULL,
	[GROUP_ACCESS] [int] NULL,
	[OTHER_ACCESS] [int] NULL,
	[BUNDLED] [bit] NOT NULL,
	[DESCRIPTION] [ntext] NULL,
	[FOLDER_PATH] [nvarchar](512) NULL,
	[CONSOLE_COMMENT] [nvarchar](256) NULL,
	[SAVE_TO_APU] [bit] NOT NULL,
	[DATA_STORE] [nvarchar](256) NULL,
	[LOGEACH] [bit] NOT NULL,
	[LOGEACH_AFTER] [int] NULL,
	[CHECK_OCCURRENCE] [bit] NOT NULL,
	[OCCURRENCE] [int] NULL,
	[RESET_AFTER] [int] NULL,
	[IGNORE_SAME_EVENT_LOOKBACK] [int] NULL,
	[URL] [nvarchar](256) NULL,
	[RUNBOOK] [ntext] NULL,
	[APPLICATION] [nvarchar](256) NULL,
	[CALENDAR] [nvarchar](256) NULL,
	[START_TIME] [nvarchar](8) NULL,
	[REPEAT_EVERY] [int] NULL,
	[REPEAT_EVERY_UNIT] [int] NOT NULL,
	[REPEAT_UNTIL] [nvarchar](8) NULL,
	[ALERT] [nvarchar](256) NULL,
	[TESTMODE] [bit] NOT NULL,
	[TRACE_FLAG] [int] NOT NULL,
	[SERVICENOW_EXTRA] [ntext] NULL,
	[CATEGORY] [nvarchar](256) NULL,
	[SUBCATEGORY] [nvarchar](256) NULL
)
");
            // The unique index makes policy names distinct. Inserting a second policy with an
            // existing NAME fails. The index can only be created after the CREATE TABLE above,
            // which is why it comes second.
            sqlScript.Add(
@"
CREATE UNIQUE INDEX [IX_NAME_21ACB5E9-8E61-4606-AB69-B03781BD1334] ON [VALNEVO_SIEM_POLICY] ([NAME] ASC)
");


           // The statements come back in the order they were added: the table first, then its
           // index.
           return sqlScript.ToArray();
        }
    }


    /// <summary>
    /// Prepares the name/value parameter rows that belong to a policy.
    /// </summary>
    public class PreparePolicyParamTable : PrepareSqlTables
    {
        public PreparePolicyParamTable(string connectionString)
            : base(connectionString, null, "VALNEVO_SIEM_POLICY_PARAM")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(PolicyParamTable).Name;
        }


        protected override string[] GetCreationScript()
        {
            List<string> sqlScript = new List<string>();
            // The foreign key needs the policy table to exist already. ON DELETE CASCADE removes a
            // policy's parameters when the policy row is deleted.
            sqlScript.Add(
@"
CREATE TABLE [VALNEVO_SIEM_POLICY_PARAM](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[NAME] [nvarchar](256) NULL,
	[VALUE] [nvarchar](256) NULL,

	CONSTRAINT [FK_ARGENTSIEM_POLICYPARAM_POLICY_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_SIEM_POLICY] ([UUID])
	ON DELETE CASCADE
)
");
            // A non-unique index on MOTHER_UUID lets one policy own many parameter rows and speeds
            // the search for them.
            sqlScript.Add(
@"
CREATE INDEX [MOTHER_UUID_38770C9A-711B-4035-9FAC-D609CA645E9D] ON [VALNEVO_SIEM_POLICY_PARAM] ([MOTHER_UUID] ASC)
");


            return sqlScript.ToArray();
        }
    }


    /// <summary>
    /// Prepares the counter series rows that the daily value table refers to. A series is described
    /// by machine, object, counter and an optional instance.
    /// </summary>
    public class PreparePerfValueTable : PrepareSqlTables
    {
        public PreparePerfValueTable(string connectionString)
            : base(connectionString, null, "VALNEVO_SIEM_PERF_VALUE_MOTHER")
        { }


        public override string GetSchemaCheckObjectName()
        {
            return typeof(PerfValueTable).Name;
        }


        protected override string[] GetCreationScript()
        {
            List<string> sqlScript = new List<string>();
            sqlScript.Add(
@"
CREATE TABLE [VALNEVO_SIEM_PERF_VALUE_MOTHER](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MACHINE] [nvarchar](256) NOT NULL,
	[OBJECT] [nvarchar](256) NOT NULL,
	[COUNTER] [nvarchar](256) NOT NULL,
	[INSTANCE] [nvarchar](256) NULL
)
");
            // The MACHINE index is not unique, so many series may share one machine. Nothing here
            // prevents the same machine, object and counter from being stored twice.
            sqlScript.Add(
@"
CREATE INDEX [IX_NAME_D03A82D2-13B3-4467-8DFD-C948909C51B9] ON [VALNEVO_SIEM_PERF_VALUE_MOTHER] ([MACHINE] ASC)
");


            return sqlScript.ToArray();
        }
    }


    /// <summary>
    /// Prepares the per-day summaries, split into all-hours, work-hours and off-hours figures.
    /// </summary>
    public class PreparePerfDayValueTable : PrepareSqlTables
    {
        public PreparePerfDayValueTable(string connectionString) :
            base(connectionString, null, "VALNEVO_SIEM_PERF_DAY_VALUE")
        { }

        
        public override string GetSchemaCheckObjectName()
        {
            return typeof(PerfDayValueTable).Name;
        }


        protected override string[] GetCreationScript()
        {
            List<string> sqlScript = new List<string>();
            // Each daily row belongs to one counter series in VALNEVO_SIEM_PERF_VALUE_MOTHER, and
            // deleting the series deletes its daily rows.
            sqlScript.Add(
@"
CREATE TABLE [VALNEVO_SIEM_PERF_DAY_VALUE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[DATE_UTC] [datetime] NOT NULL,
	[TOTAL] [int] NOT NULL,
	[AVERVAL] [float] NOT NULL,
	[MAXVAL] [float] NOT NULL,
	[MINVAL] [float] NOT NULL,
	[LASTVAL] [float] NOT NULL,
	[WORKHOURS_TOTAL] [int] NOT NULL,
	[WORKHOURS_AVERVAL] [float] NOT NULL,
	[WORKHOURS_MAXVAL] [float] NOT NULL,
	[WORKHOURS_MINVAL] [float] NOT NULL,
	[WORKHOURS_LASTVAL] [float] NOT NULL,
	[OFFHOURS_TOTAL] [int] NOT NULL,
	[OFFHOURS_AVERVAL] [float] NOT NULL,
	[OFFHOURS_MAXVAL] [float] NOT NULL,
	[OFFHOURS_MINVAL] [float] NOT NULL,
	[OFFHOURS_LASTVAL] [float] NOT NULL,
	[LAST_DATA_POINT_UTC] [datetime] NOT NULL,

	CONSTRAINT [FK_ARGENTSIEM_PERFDAYVALUE_PERFVALUE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_SIEM_PERF_VALUE_MOTHER] ([UUID])
	ON DELETE CASCADE
)
");
            // The index on MOTHER_UUID supports fetching one series' days and the cascade delete
            // from the parent table.
            sqlScript.Add(
@"
CREATE INDEX [MOTHER_UUID_ABCE1EC3-FEAD-4657-B61A-B66CA03126AE] ON [VALNEVO_SIEM_PERF_DAY_VALUE] ([MOTHER_UUID] ASC)
");


            return sqlScript.ToArray();
        }
    }


    /// <summary>
    /// Prepares one progress record per policy, holding its last data point as free text.
    /// </summary>
    public class PrepareWaterMarkTable : PrepareSqlTables
    {
        public PrepareWaterMarkTable(string connectionString) :
            base(connectionString, null, "VALNEVO_SIEM_WATERMARK")
        { }


        public override string GetSchemaCheckObjectName()
        {
            return typeof(WaterMarkTable).Name;
        }


        protected override string[] GetCreationScript()
        {
            List<string> sqlScript = new List<string>();
            sqlScript.Add(
@"
CREATE TABLE [VALNEVO_SIEM_WATERMARK](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[POLICY_UUID] [uniqueidentifier] NOT NULL,
	[LAST_DATA_POINT] [ntext] NULL
)
");
            // The unique index on POLICY_UUID allows at most one watermark row per policy. A
            // second insert for the same policy fails, so an existing row has to be updated
            // instead.
            sqlScript.Add(
@"
CREATE UNIQUE INDEX [IX_POLICY_B381AA3F-0CD0-446F-9618-89623BF970B7] ON [VALNEVO_SIEM_WATERMARK] ([POLICY_UUID] ASC)
");


            return sqlScript.ToArray();
        }
    }
}

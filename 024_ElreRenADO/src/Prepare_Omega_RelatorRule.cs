/*
 * Defines one table-preparation class per SQL Server table, each deriving from
 * Common.PrepareSqlTables, for the relator child tables, the workflow table and its child tables,
 * and a table of last performance values. Each constructor hands the connection string and the
 * table's name to the base class. GetSchemaCheckObjectName gives the simple name of a matching
 * model type from PelvatraOmega_DATA.Models. GetCreationScript returns two T-SQL statements in
 * order: a CREATE TABLE, then a CREATE INDEX on that table. Every table except
 * VALNEVO_OMEGA_WORKFLOW and VALNEVO_OMEGA_PERF_LASTVAL carries a MOTHER_UUID foreign key with ON
 * DELETE CASCADE, so parent scripts must run before child scripts.
 */
using System.Collections.Generic;
using System.Linq;
using PelvatraOmega_DATA.Models;

namespace ElreRen.ADO
{
    /// <summary>
    /// Rows here belong to a row of VALNEVO_OMEGA_RELATOR through MOTHER_UUID. Deleting that parent
    /// deletes these rows through ON DELETE CASCADE. The parent table must already exist when this
    /// script runs.
    /// </summary>
    public class PrepareOmegaRelatorRuleTable : Common.PrepareSqlTables
    {
        /// <summary>
        /// The table name given to the base must match the name used inside both statements of
        /// GetCreationScript; nothing here checks that the three spellings agree.
        /// </summary>
        public PrepareOmegaRelatorRuleTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_RELATOR_RULE") {}

        /// <summary>
        /// Built from the model type rather than written as a literal, so renaming
        /// OmegaRelatorRuleTable changes the returned string too.
        /// </summary>
        public override string GetSchemaCheckObjectName()
        {
            // Type.Name gives the class name without its namespace, here "OmegaRelatorRuleTable".
            return typeof(OmegaRelatorRuleTable).Name;
        }

        /// <summary>
        /// The CREATE TABLE must come before the CREATE INDEX, because the index refers to the
        /// table. SQL Server does not index a foreign key column by itself, so the MOTHER_UUID
        /// index is what serves lookups by parent and the cascading delete.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // A new list is built and turned into an array on every call, so each caller gets its
            // own array. The three bit columns are NOT NULL with no DEFAULT, so every insert must
            // supply FIRE_EVENT_ALWAYS, ACTION_OUTPUT_AS_RCA and PREREQUISITE.
            return new List<string> { 

@"
CREATE TABLE [VALNEVO_OMEGA_RELATOR_RULE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[RULE] [nvarchar](256) NOT NULL,
	[ASSEMBLY_PREFIX] [nvarchar](256) NULL,
	[PARAMETERS] [ntext] NULL,
	[ACTION] [nvarchar](256) NULL,
	[FIRE_EVENT_ALWAYS] [bit] NOT NULL,
	[ACTION_OUTPUT_AS_RCA] [bit] NOT NULL,
	[PREREQUISITE] [bit] NOT NULL,

	CONSTRAINT [FK_BRIBELIA_OMEGARELATORRULE_OMEGARELATOR_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_RELATOR] ([UUID])
	ON DELETE CASCADE
)
"         ,               
@"
CREATE INDEX [MOTHER_UUID_40E5B907-65E5-4F90-A740-5058757EBF17] ON [VALNEVO_OMEGA_RELATOR_RULE] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }

    /// <summary>
    /// This table is a child of VALNEVO_OMEGA_RELATOR and is removed with its parent through ON
    /// DELETE CASCADE. The parent table must exist first.
    /// </summary>
    public class PrepareOmegaRelatorMGroupTable : Common.PrepareSqlTables
    {
        /// <summary>
        /// Passes the same table name that the script below creates.
        /// </summary>
        public PrepareOmegaRelatorMGroupTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_RELATOR_MGROUP") {}

        public override string GetSchemaCheckObjectName()
        {
            // Yields "OmegaRelatorMGroupTable".
            return typeof(OmegaRelatorMGroupTable).Name;
        }

        /// <summary>
        /// MGROUP and ENGINE are required, while BACKUP_ENGINES and EXCLUDE_NODES are nullable
        /// ntext. USE_LOCAL_ENGINE has no default, so inserts must set it.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string> { 

@"
CREATE TABLE [VALNEVO_OMEGA_RELATOR_MGROUP](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[MGROUP] [nvarchar](256) NOT NULL,
	[ENGINE] [nvarchar](256) NOT NULL,
	[BACKUP_ENGINES] [ntext] NULL,
	[USE_LOCAL_ENGINE] [bit] NOT NULL,
	[EXCLUDE_NODES] [ntext] NULL,

	CONSTRAINT [FK_BRIBELIA_OMEGARELATORMGROUP_OMEGARELATOR_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_RELATOR] ([UUID])
	ON DELETE CASCADE
)
"         ,               
@"
CREATE INDEX [MOTHER_UUID_BCF43E54-2211-4BD5-AF8B-742E05C696F2] ON [VALNEVO_OMEGA_RELATOR_MGROUP] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }

    /// <summary>
    /// Child of VALNEVO_OMEGA_RELATOR through MOTHER_UUID with ON DELETE CASCADE. Unlike the
    /// workflow alert table, it also stores MONITORING_GROUP and a time window: WITHIN_TIME_RANGE,
    /// START_TIME and END_TIME as datetime, plus FIRE_LATER, CALENDAR and USE_UTC.
    /// </summary>
    public class PrepareOmegaRelatorAlertTable : Common.PrepareSqlTables
    {
        /// <summary>
        /// Passes the same table name that the script below creates.
        /// </summary>
        public PrepareOmegaRelatorAlertTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_RELATOR_ALERT") {}

        public override string GetSchemaCheckObjectName()
        {
            // Yields "OmegaRelatorAlertTable".
            return typeof(OmegaRelatorAlertTable).Name;
        }

        /// <summary>
        /// RANK is required but not unique, so two alerts of one relator may share a rank.
        /// WITHIN_TIME_RANGE is nullable, while FIRE_LATER and USE_UTC are NOT NULL without
        /// defaults.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string> { 

@"
CREATE TABLE [VALNEVO_OMEGA_RELATOR_ALERT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[ALERT] [nvarchar](256) NOT NULL,
	[RANK] [int] NOT NULL,
	[MONITORING_GROUP] [nvarchar](256) NULL,
	[PARAM_1] [nvarchar](256) NULL,
	[PARAM_2] [nvarchar](256) NULL,
	[WITHIN_TIME_RANGE] [bit] NULL,
	[START_TIME] [datetime] NULL,
	[END_TIME] [datetime] NULL,
	[FIRE_LATER] [bit] NOT NULL,
	[CALENDAR] [nvarchar](256) NULL,
	[USE_UTC] [bit] NOT NULL,

	CONSTRAINT [FK_BRIBELIA_OMEGARELATORALERT_OMEGARELATOR_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_RELATOR] ([UUID])
	ON DELETE CASCADE
)
"         ,               
@"
CREATE INDEX [MOTHER_UUID_0D723408-0745-48D9-B948-4625081CB2BD] ON [VALNEVO_OMEGA_RELATOR_ALERT] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }

    /// <summary>
    /// This table cascades from VALNEVO_OMEGA_RELATOR like the other relator child tables.
    /// </summary>
    public class PrepareOmegaRelatorEscalationTable : Common.PrepareSqlTables
    {
        /// <summary>
        /// Passes the same table name that the script below creates.
        /// </summary>
        public PrepareOmegaRelatorEscalationTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_RELATOR_ESCALATION") {}

        public override string GetSchemaCheckObjectName()
        {
            // Yields "OmegaRelatorEscalationTable".
            return typeof(OmegaRelatorEscalationTable).Name;
        }

        /// <summary>
        /// FIRE_AFTER_MINUTES is required and REPEAT_EVERY_MINUTES may be NULL. Otherwise the
        /// columns match the relator alert table, except that MONITORING_GROUP is absent.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string> { 

@"
CREATE TABLE [VALNEVO_OMEGA_RELATOR_ESCALATION](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[ALERT] [nvarchar](256) NOT NULL,
	[RANK] [int] NOT NULL,
	[PARAM_1] [nvarchar](256) NULL,
	[PARAM_2] [nvarchar](256) NULL,
	[FIRE_AFTER_MINUTES] [int] NOT NULL,
	[REPEAT_EVERY_MINUTES] [int] NULL,
	[WITHIN_TIME_RANGE] [bit] NULL,
	[START_TIME] [datetime] NULL,
	[END_TIME] [datetime] NULL,
	[FIRE_LATER] [bit] NOT NULL,
	[CALENDAR] [nvarchar](256) NULL,
	[USE_UTC] [bit] NOT NULL,

	CONSTRAINT [FK_BRIBELIA_OMEGARELATORESCALATION_OMEGARELATOR_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_RELATOR] ([UUID])
	ON DELETE CASCADE
)
"         ,               
@"
CREATE INDEX [MOTHER_UUID_880261D6-F514-4E5A-B46E-71D8ED1BB3E4] ON [VALNEVO_OMEGA_RELATOR_ESCALATION] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }

    /// <summary>
    /// Its columns equal those of VALNEVO_OMEGA_RELATOR_ALERT without MONITORING_GROUP, and it has
    /// the same MOTHER_UUID cascade to VALNEVO_OMEGA_RELATOR.
    /// </summary>
    public class PrepareOmegaRelatorNotificationTable : Common.PrepareSqlTables
    {
        /// <summary>
        /// The class is named Notification, but the table it creates is
        /// VALNEVO_OMEGA_RELATOR_RESOLUTE_NOTIFICATION.
        /// </summary>
        public PrepareOmegaRelatorNotificationTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_RELATOR_RESOLUTE_NOTIFICATION") {}

        public override string GetSchemaCheckObjectName()
        {
            // Yields "OmegaRelatorNotificationTable", which follows the model class and not the
            // RESOLUTE_NOTIFICATION table name.
            return typeof(OmegaRelatorNotificationTable).Name;
        }

        /// <summary>
        /// The foreign key constraint name differs from every other one in this file. SQL Server
        /// requires constraint names to be unique within a schema, so a copied script needs a new
        /// name.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string> { 

@"
CREATE TABLE [VALNEVO_OMEGA_RELATOR_RESOLUTE_NOTIFICATION](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[ALERT] [nvarchar](256) NOT NULL,
	[RANK] [int] NOT NULL,
	[PARAM_1] [nvarchar](256) NULL,
	[PARAM_2] [nvarchar](256) NULL,
	[WITHIN_TIME_RANGE] [bit] NULL,
	[START_TIME] [datetime] NULL,
	[END_TIME] [datetime] NULL,
	[FIRE_LATER] [bit] NOT NULL,
	[CALENDAR] [nvarchar](256) NULL,
	[USE_UTC] [bit] NOT NULL,

	CONSTRAINT [FK_BRIBELIA_OMEGARELATORNOTIFICATION_OMEGARELATOR_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_RELATOR] ([UUID])
	ON DELETE CASCADE
)
"         ,               
@"
CREATE INDEX [MOTHER_UUID_A70BC186-64ED-4C3A-9872-4BB2E02B6F9F] ON [VALNEVO_OMEGA_RELATOR_RESOLUTE_NOTIFICATION] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }

    /// <summary>
    /// Child of VALNEVO_OMEGA_RELATOR with ON DELETE CASCADE. Its column set is identical to
    /// VALNEVO_OMEGA_WORKFLOW_SCHEDULE.
    /// </summary>
    public class PrepareOmegaRelatorScheduleTable : Common.PrepareSqlTables
    {
        /// <summary>
        /// Passes the same table name that the script below creates.
        /// </summary>
        public PrepareOmegaRelatorScheduleTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_RELATOR_SCHEDULE") {}

        public override string GetSchemaCheckObjectName()
        {
            // Yields "OmegaRelatorScheduleTable".
            return typeof(OmegaRelatorScheduleTable).Name;
        }

        /// <summary>
        /// START_TIME and REPEAT_UNTIL are text of at most eight characters rather than datetime.
        /// REPEAT_EVERY may be NULL, but REPEAT_EVERY_UNIT and DYNAMIC are required with no
        /// defaults.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string> { 

@"
CREATE TABLE [VALNEVO_OMEGA_RELATOR_SCHEDULE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[CALENDAR] [nvarchar](256) NULL,
	[RANK] [int] NOT NULL,
	[DYNAMIC] [bit] NOT NULL,
	[START_TIME] [nvarchar](8) NULL,
	[REPEAT_EVERY] [int] NULL,
	[REPEAT_EVERY_UNIT] [int] NOT NULL,
	[REPEAT_UNTIL] [nvarchar](8) NULL,

	CONSTRAINT [FK_BRIBELIA_OMEGARELATORSCHEDULE_OMEGARELATOR_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_RELATOR] ([UUID])
	ON DELETE CASCADE
)
"         ,               
@"
CREATE INDEX [MOTHER_UUID_AF176EFD-0476-4E35-813C-621307CF50C4] ON [VALNEVO_OMEGA_RELATOR_SCHEDULE] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }

    /// <summary>
    /// Child of VALNEVO_OMEGA_RELATOR with ON DELETE CASCADE, holding ranked exclusion windows.
    /// </summary>
    public class PrepareOmegaRelatorScheduleExcludeTable : Common.PrepareSqlTables
    {
        /// <summary>
        /// Passes the same table name that the script below creates.
        /// </summary>
        public PrepareOmegaRelatorScheduleExcludeTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_RELATOR_SCHEDULE_EXCLUDE") {}

        public override string GetSchemaCheckObjectName()
        {
            // Yields "OmegaRelatorScheduleExcludeTable".
            return typeof(OmegaRelatorScheduleExcludeTable).Name;
        }

        /// <summary>
        /// START_TIME and END_TIME are nullable text of at most eight characters. No constraint
        /// relates them to each other, so the table accepts any pair, including one with only one
        /// end set.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string> { 

@"
CREATE TABLE [VALNEVO_OMEGA_RELATOR_SCHEDULE_EXCLUDE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[CALENDAR] [nvarchar](256) NULL,
	[RANK] [int] NOT NULL,
	[START_TIME] [nvarchar](8) NULL,
	[END_TIME] [nvarchar](8) NULL,

	CONSTRAINT [FK_BRIBELIA_OMEGARELATORSCHEDULEEXCLUDE_OMEGARELATOR_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_RELATOR] ([UUID])
	ON DELETE CASCADE
)
"         ,               
@"
CREATE INDEX [MOTHER_UUID_15B19502-E581-4FBA-ABA1-C04666E4E6C5] ON [VALNEVO_OMEGA_RELATOR_SCHEDULE_EXCLUDE] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }

    // Omega Workflow

    public class PrepareOmegaWorkflowTable : Common.PrepareSqlTables
    {
        /// <summary>
        /// This is the parent table for every VALNEVO_OMEGA_WORKFLOW_* table in this file. Their
        /// foreign keys reference its UUID, so this script has to run before theirs, or their
        /// CREATE TABLE fails.
        /// </summary>
        public PrepareOmegaWorkflowTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_WORKFLOW") {}

        /// <summary>
        /// Yields "OmegaWorkflowTable".
        /// </summary>
        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaWorkflowTable).Name;
        }

        /// <summary>
        /// The table has no foreign key, so its script needs no other table first. The unique index
        /// on NAME makes an insert fail when another workflow already has that name. It also makes
        /// lookups by name an index seek.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // ROWVERSION is of type timestamp, so SQL Server sets it on each insert and update and
            // inserts cannot supply it. MD5_CHECKSUM holds at most 32 characters, the length of an
            // MD5 digest written in hex. CREATE_TIME_UTC, MODIFY_TIME_UTC and the NOT NULL int and
            // bit columns have no defaults.
            return new List<string> { 

@"
CREATE TABLE [VALNEVO_OMEGA_WORKFLOW](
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
	[GROUP_ACCESS] [int] NULL,
	[OTHER_ACCESS] [int] NULL,
	[BUNDLED] [bit] NOT NULL,
	[DESCRIPTION] [ntext] NULL,
	[FOLDER_PATH] [nvarchar](512) NULL,
	[ENGINE] [nvarchar](256) NULL,
	[ASSIGN_TO] [nvarchar](256) NULL,
	[CONSOLE_COMMENT] [nvarchar](256) NULL,
	[URL] [nvarchar](256) NULL,
	[RUNBOOK] [ntext] NULL,
	[APPLICATION] [nvarchar](256) NULL,
	[TESTMODE] [bit] NOT NULL,
	[MAX_REPITION] [int] NOT NULL,
	[MAX_STEP_EXECUTION] [int] NOT NULL,
	[MAX_QUIET_TIME] [int] NOT NULL,
	[STEP_TIMEOUT] [int] NOT NULL,
	[TIMEOUT] [int] NOT NULL,
	[SUSPEND_START_TIME_UTC] [datetime] NULL,
	[SUSPEND_MINUTES] [int] NULL,
	[PRIORITY] [int] NULL,
	[CUSTOM_PRIORITY_TEXT] [nvarchar](256) NULL,
	[TRACE_FLAG] [int] NOT NULL,
	[TIME_ZONE] [nvarchar](256) NULL,
	[DST] [bit] NOT NULL,
	[RERUN_IF_CANCELLED] [bit] NOT NULL,
	[FINAL_STATUS_ONE_UP_ALL_UP] [bit] NULL,
	[PS] [ntext] NULL,
	[NO_AUDIT_DATABASE] [bit] NOT NULL,
	[RUN_USE_MGROUPS] [ntext] NULL,
	[ASSOCIATE_NODE] [nvarchar](256) NULL,
	[SAVE_SLA] [bit] NOT NULL,
	[CATEGORY] [nvarchar](256) NULL,
	[SUBCATEGORY] [nvarchar](256) NULL
)
"         ,               
@"
CREATE UNIQUE INDEX [IX_NAME_F25447B4-240A-4560-938F-F5EBE748960F] ON [VALNEVO_OMEGA_WORKFLOW] ([NAME] ASC)
"
            }.ToArray();
        }
    }

    /// <summary>
    /// Child of VALNEVO_OMEGA_WORKFLOW through MOTHER_UUID. Deleting a workflow deletes its steps
    /// by ON DELETE CASCADE.
    /// </summary>
    public class PrepareOmegaWorkflowStepTable : Common.PrepareSqlTables
    {
        /// <summary>
        /// Passes the same table name that the script below creates.
        /// </summary>
        public PrepareOmegaWorkflowStepTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_WORKFLOW_STEP") {}

        public override string GetSchemaCheckObjectName()
        {
            // Yields "OmegaWorkflowStepTable".
            return typeof(OmegaWorkflowStepTable).Name;
        }

        /// <summary>
        /// Nothing makes STEP unique within a workflow, so two rows with the same MOTHER_UUID may
        /// carry the same step number. RULE is nullable here but required in the relator rule
        /// table, while ACTION is the reverse. MGROUP is NOT NULL ntext.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string> { 

@"
CREATE TABLE [VALNEVO_OMEGA_WORKFLOW_STEP](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[STEP] [int] NOT NULL,
	[RULE] [nvarchar](256) NULL,
	[ASSEMBLY_PREFIX] [nvarchar](256) NULL,
	[PARAMETERS] [ntext] NULL,
	[MGROUP] [ntext] NOT NULL,
	[ONE_UP_ALL_UP] [bit] NOT NULL,
	[SUCCESS_RATIO] [int] NULL,
	[RUN_ACTION_OPTION] [int] NOT NULL,
	[SET_AS_SUCCESS] [bit] NULL,
	[ACTION] [nvarchar](256) NOT NULL,
	[ACTION_PARAMETERS] [ntext] NULL,
	[DO_WHEN_SUCCESS] [int] NOT NULL,
	[DO_WHEN_FAIL] [int] NOT NULL,
	[SHUTDOWN_VM] [bit] NOT NULL,
	[CREATE_OS_SNAPSHOT] [bit] NOT NULL,
	[IGNORE_SNAPSHOT_FAILURE] [bit] NOT NULL,
	[STOP_VM_AFTER] [bit] NOT NULL,
	[USE_WINDOWS_SHUTDOWN] [bit] NOT NULL,
	[RDP_AFTER_UPDATE] [bit] NOT NULL,
	[STOP_ONLY_IF_UPDATED] [bit] NOT NULL,
	[OS_METHOD] [int] NOT NULL,
	[INSTALL_PS_MODULE] [bit] NOT NULL,
	[USE_PS_MODULE] [nvarchar](256) NULL,
	[PAUSE_BEFORE_ACTION] [int] NULL,

	CONSTRAINT [FK_BRIBELIA_OMEGAWORKFLOWSTEP_OMEGAWORKFLOW_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_WORKFLOW] ([UUID])
	ON DELETE CASCADE
)
"         ,               
@"
CREATE INDEX [MOTHER_UUID_F833644E-756F-4E63-A60D-8261E9C6042A] ON [VALNEVO_OMEGA_WORKFLOW_STEP] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }

    /// <summary>
    /// Holds only ALERT, RANK, PARAM_1 and PARAM_2, with none of the time-window columns of
    /// VALNEVO_OMEGA_RELATOR_ALERT.
    /// </summary>
    public class PrepareOmegaWorkflowAlertTable : Common.PrepareSqlTables
    {
        /// <summary>
        /// This table depends on VALNEVO_OMEGA_WORKFLOW, so it can only be created after that
        /// table. Its rows are deleted with their workflow.
        /// </summary>
        public PrepareOmegaWorkflowAlertTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_WORKFLOW_ALERT") {}

        public override string GetSchemaCheckObjectName()
        {
            // Yields "OmegaWorkflowAlertTable".
            return typeof(OmegaWorkflowAlertTable).Name;
        }

        /// <summary>
        /// RANK is required but not unique per workflow. The MOTHER_UUID index serves lookups of a
        /// workflow's alerts.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string> { 

@"
CREATE TABLE [VALNEVO_OMEGA_WORKFLOW_ALERT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[ALERT] [nvarchar](256) NOT NULL,
	[RANK] [int] NOT NULL,
	[PARAM_1] [nvarchar](256) NULL,
	[PARAM_2] [nvarchar](256) NULL,

	CONSTRAINT [FK_BRIBELIA_OMEGAWORKFLOWALERT_OMEGAWORKFLOW_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_WORKFLOW] ([UUID])
	ON DELETE CASCADE
)
"         ,               
@"
CREATE INDEX [MOTHER_UUID_25AE2DEE-F2D5-4A42-A9A5-5445BB3D68F1] ON [VALNEVO_OMEGA_WORKFLOW_ALERT] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }

    /// <summary>
    /// Child of VALNEVO_OMEGA_WORKFLOW with ON DELETE CASCADE. It matches the workflow alert table
    /// plus two minute counts.
    /// </summary>
    public class PrepareOmegaWorkflowEscalationTable : Common.PrepareSqlTables
    {
        /// <summary>
        /// Passes the same table name that the script below creates.
        /// </summary>
        public PrepareOmegaWorkflowEscalationTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_WORKFLOW_ESCALATION") {}

        public override string GetSchemaCheckObjectName()
        {
            // Yields "OmegaWorkflowEscalationTable".
            return typeof(OmegaWorkflowEscalationTable).Name;
        }

        /// <summary>
        /// FIRE_AFTER_MINUTES is required and REPEAT_EVERY_MINUTES is nullable. Unlike the relator
        /// escalation table, there are no START_TIME, END_TIME, CALENDAR or USE_UTC columns.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string> { 

@"
CREATE TABLE [VALNEVO_OMEGA_WORKFLOW_ESCALATION](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[ALERT] [nvarchar](256) NOT NULL,
	[RANK] [int] NOT NULL,
	[PARAM_1] [nvarchar](256) NULL,
	[PARAM_2] [nvarchar](256) NULL,
	[FIRE_AFTER_MINUTES] [int] NOT NULL,
	[REPEAT_EVERY_MINUTES] [int] NULL,

	CONSTRAINT [FK_BRIBELIA_OMEGAWORKFLOWESCALATION_OMEGAWORKFLOW_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_WORKFLOW] ([UUID])
	ON DELETE CASCADE
)
"         ,               
@"
CREATE INDEX [MOTHER_UUID_4D4A829F-9B41-4365-947F-7F8EBDA3D6CC] ON [VALNEVO_OMEGA_WORKFLOW_ESCALATION] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }

    /// <summary>
    /// The class is named Notification, but the table is
    /// VALNEVO_OMEGA_WORKFLOW_RESOLUTE_NOTIFICATION. Its columns are the same as those of the
    /// workflow alert table.
    /// </summary>
    public class PrepareOmegaWorkflowNotificationTable : Common.PrepareSqlTables
    {
        /// <summary>
        /// Passes the table name with RESOLUTE in it, which the script below also uses.
        /// </summary>
        public PrepareOmegaWorkflowNotificationTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_WORKFLOW_RESOLUTE_NOTIFICATION") {}

        public override string GetSchemaCheckObjectName()
        {
            // Yields "OmegaWorkflowNotificationTable".
            return typeof(OmegaWorkflowNotificationTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            return new List<string> { 

@"
CREATE TABLE [VALNEVO_OMEGA_WORKFLOW_RESOLUTE_NOTIFICATION](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[ALERT] [nvarchar](256) NOT NULL,
	[RANK] [int] NOT NULL,
	[PARAM_1] [nvarchar](256) NULL,
	[PARAM_2] [nvarchar](256) NULL,

	CONSTRAINT [FK_BRIBELIA_OMEGAWORKFLOWNOTIFICATION_OMEGAWORKFLOW_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_WORKFLOW] ([UUID])
	ON DELETE CASCADE
)
"         ,               
@"
CREATE INDEX [MOTHER_UUID_21DEE14A-28DE-406C-8E9D-41A6B63ED346] ON [VALNEVO_OMEGA_WORKFLOW_RESOLUTE_NOTIFICATION] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }

    /// <summary>
    /// Child of VALNEVO_OMEGA_WORKFLOW with ON DELETE CASCADE. It has the same columns as the
    /// relator schedule table and differs only in parent and constraint name.
    /// </summary>
    public class PrepareOmegaWorkflowScheduleTable : Common.PrepareSqlTables
    {
        /// <summary>
        /// Passes the same table name that the script below creates.
        /// </summary>
        public PrepareOmegaWorkflowScheduleTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_WORKFLOW_SCHEDULE") {}

        public override string GetSchemaCheckObjectName()
        {
            // Yields "OmegaWorkflowScheduleTable".
            return typeof(OmegaWorkflowScheduleTable).Name;
        }

        /// <summary>
        /// START_TIME and REPEAT_UNTIL are text of at most eight characters. REPEAT_EVERY_UNIT and
        /// DYNAMIC must be set on every insert.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string> { 

@"
CREATE TABLE [VALNEVO_OMEGA_WORKFLOW_SCHEDULE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[CALENDAR] [nvarchar](256) NULL,
	[RANK] [int] NOT NULL,
	[DYNAMIC] [bit] NOT NULL,
	[START_TIME] [nvarchar](8) NULL,
	[REPEAT_EVERY] [int] NULL,
	[REPEAT_EVERY_UNIT] [int] NOT NULL,
	[REPEAT_UNTIL] [nvarchar](8) NULL,

	CONSTRAINT [FK_BRIBELIA_OMEGAWORKFLOWSCHEDULE_OMEGAWORKFLOW_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_WORKFLOW] ([UUID])
	ON DELETE CASCADE
)
"         ,               
@"
CREATE INDEX [MOTHER_UUID_07D305E9-17B4-43FB-944A-EFF0A716FEB5] ON [VALNEVO_OMEGA_WORKFLOW_SCHEDULE] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }

    /// <summary>
    /// Child of VALNEVO_OMEGA_WORKFLOW with ON DELETE CASCADE, with the same columns as the relator
    /// schedule-exclude table.
    /// </summary>
    public class PrepareOmegaWorkflowScheduleExcludeTable : Common.PrepareSqlTables
    {
        /// <summary>
        /// Passes the same table name that the script below creates.
        /// </summary>
        public PrepareOmegaWorkflowScheduleExcludeTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_WORKFLOW_SCHEDULE_EXCLUDE") {}

        public override string GetSchemaCheckObjectName()
        {
            // Yields "OmegaWorkflowScheduleExcludeTable".
            return typeof(OmegaWorkflowScheduleExcludeTable).Name;
        }

        /// <summary>
        /// As in the relator version, START_TIME and END_TIME are unchecked nullable text of at
        /// most eight characters.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string> { 

@"
CREATE TABLE [VALNEVO_OMEGA_WORKFLOW_SCHEDULE_EXCLUDE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[CALENDAR] [nvarchar](256) NULL,
	[RANK] [int] NOT NULL,
	[START_TIME] [nvarchar](8) NULL,
	[END_TIME] [nvarchar](8) NULL,

	CONSTRAINT [FK_BRIBELIA_OMEGAWORKFLOWSCHEDULEEXCLUDE_OMEGAWORKFLOW_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_WORKFLOW] ([UUID])
	ON DELETE CASCADE
)
"         ,               
@"
CREATE INDEX [MOTHER_UUID_20C24D2C-F6D0-45E4-A1C8-6B2A38F7E1CD] ON [VALNEVO_OMEGA_WORKFLOW_SCHEDULE_EXCLUDE] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }

    // Performance

    public class PrepareOmegaPerfLastValueTable : Common.PrepareSqlTables
    {
        /// <summary>
        /// This table has no MOTHER_UUID and no foreign key, so its script does not depend on any
        /// other table existing.
        /// </summary>
        public PrepareOmegaPerfLastValueTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_PERF_LASTVAL") {}

        public override string GetSchemaCheckObjectName()
        {
            // Yields "OmegaPerfLastValueTable".
            return typeof(OmegaPerfLastValueTable).Name;
        }

        /// <summary>
        /// The index on (RULE, MACHINE) is not unique, so several rows may share a rule and
        /// machine. It serves lookups by RULE alone or by both columns, but not by MACHINE alone.
        /// POLL_TIME_UTC and METRIC are required on every row.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string> { 

@"
CREATE TABLE [VALNEVO_OMEGA_PERF_LASTVAL](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[RULE] [nvarchar](256) NOT NULL,
	[MACHINE] [nvarchar](256) NOT NULL,
	[PERF_OBJECT] [nvarchar](256) NULL,
	[PERF_COUNTER] [nvarchar](256) NULL,
	[PERF_INSTANCE] [nvarchar](256) NULL,
	[POLL_TIME_UTC] [datetime] NOT NULL,
	[METRIC] [float] NOT NULL
)
"         ,               
@"
CREATE INDEX [IX_NAME_6498B78E-8E37-4F81-88C0-1AD1EEBC3E43] ON [VALNEVO_OMEGA_PERF_LASTVAL] ([RULE] ASC, [MACHINE] ASC)
"
            }.ToArray();
        }
    }
}

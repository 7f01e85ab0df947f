using System.Collections.Generic;
using System.Linq;
using PelvatraOmega_DATA.Models;

namespace PelvatraOmega_DAL.ADO
{
    /// <summary>
    /// Rows here are the counters of a performance rule with subrules. They belong to a row of
    /// VALNEVO_OMEGA_BASELINE_RULE through MOTHER_UUID; deleting that rule deletes them (ON DELETE
    /// CASCADE).
    /// </summary>
    public class PrepareOmegaRuleOneCounterTable : ElreRen.Common.PrepareSqlTables
    {
        public PrepareOmegaRuleOneCounterTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_BASELINE_RULE_ONE_COUNTER") {}

        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaRuleOneCounterTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            return new List<string> { @"
CREATE TABLE [VALNEVO_OMEGA_BASELINE_RULE_ONE_COUNTER](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[RANK] [int] NOT NULL,
	[SUBRULE_TYPE] [int] NOT NULL,
	[FORMULA] [ntext] NULL,
	[PERF_OBJECT] [nvarchar](256) NULL,
	[PERF_COUNTER] [nvarchar](256) NULL,
	[PERF_INSTANCE_INCLUDE] [bit] NOT NULL,
	[PERF_INSTANCE] [nvarchar](256) NULL,
	[ALGORITHM] [int] NOT NULL,
	[CALCULATION] [int] NOT NULL,
	[DELTA_INTERVAL] [int] NULL,
	[SCALE] [int] NULL,
	[COMPARE] [int] NOT NULL,
	[VALUE_1] [int] NULL,
	[VAR_NAME] [nvarchar](256) NULL,

	CONSTRAINT [FK_OMEGARULEONECOUNTER_OMEGABASELINERULE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_BASELINE_RULE] ([UUID])
	ON DELETE CASCADE
)
", @"
CREATE INDEX [MOTHER_UUID_9E1A4C73-2B58-4D06-A7F3-5C8E0B6D1F29] ON [VALNEVO_OMEGA_BASELINE_RULE_ONE_COUNTER] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }

    /// <summary>
    /// Rows here are the processes of a process rule. They belong to a row of
    /// VALNEVO_OMEGA_BASELINE_RULE through MOTHER_UUID; deleting that rule deletes them (ON DELETE
    /// CASCADE).
    /// </summary>
    public class PrepareOmegaRuleOneProcTable : ElreRen.Common.PrepareSqlTables
    {
        public PrepareOmegaRuleOneProcTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_BASELINE_RULE_ONE_PROC") {}

        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaRuleOneProcTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            return new List<string> { @"
CREATE TABLE [VALNEVO_OMEGA_BASELINE_RULE_ONE_PROC](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[NAME] [nvarchar](256) NOT NULL,
	[PARAMETER] [nvarchar](256) NULL,

	CONSTRAINT [FK_OMEGARULEONEPROC_OMEGABASELINERULE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_BASELINE_RULE] ([UUID])
	ON DELETE CASCADE
)
", @"
CREATE INDEX [MOTHER_UUID_2D6F8A41-C937-4B1E-8E52-7A0C3F9B4D16] ON [VALNEVO_OMEGA_BASELINE_RULE_ONE_PROC] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }

    /// <summary>
    /// Rows here are the services of a service rule. They belong to a row of
    /// VALNEVO_OMEGA_BASELINE_RULE through MOTHER_UUID; deleting that rule deletes them (ON DELETE
    /// CASCADE).
    /// </summary>
    public class PrepareOmegaRuleOneServiceTable : ElreRen.Common.PrepareSqlTables
    {
        public PrepareOmegaRuleOneServiceTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_BASELINE_RULE_ONE_SERVICE") {}

        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaRuleOneServiceTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            return new List<string> { @"
CREATE TABLE [VALNEVO_OMEGA_BASELINE_RULE_ONE_SERVICE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[DISPLAY_NAME] [nvarchar](256) NULL,
	[SERVICE_NAME] [nvarchar](256) NULL,

	CONSTRAINT [FK_OMEGARULEONESERVICE_OMEGABASELINERULE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_BASELINE_RULE] ([UUID])
	ON DELETE CASCADE
)
", @"
CREATE INDEX [MOTHER_UUID_B83C0E5D-61F4-4A97-9D28-E4F1A7C2B063] ON [VALNEVO_OMEGA_BASELINE_RULE_ONE_SERVICE] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }

    /// <summary>
    /// Rows here are the parameters of a PowerShell rule. They belong to a row of
    /// VALNEVO_OMEGA_BASELINE_RULE through MOTHER_UUID; deleting that rule deletes them (ON DELETE
    /// CASCADE).
    /// </summary>
    public class PrepareOmegaRulePSParamTable : ElreRen.Common.PrepareSqlTables
    {
        public PrepareOmegaRulePSParamTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_BASELINE_RULE_PS_PARAM") {}

        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaRulePSParamTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            return new List<string> { @"
CREATE TABLE [VALNEVO_OMEGA_BASELINE_RULE_PS_PARAM](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[NAME] [nvarchar](256) NOT NULL,
	[TYPE] [int] NOT NULL,
	[VALUE] [ntext] NULL,

	CONSTRAINT [FK_OMEGARULEPSPARAM_OMEGABASELINERULE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_BASELINE_RULE] ([UUID])
	ON DELETE CASCADE
)
", @"
CREATE INDEX [MOTHER_UUID_5F2B9D07-A4E3-4C18-B6F1-0D7E8C3A9B54] ON [VALNEVO_OMEGA_BASELINE_RULE_PS_PARAM] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }

    /// <summary>
    /// Rows here are the steps of a composite host-down rule, in RANK order. They belong to a row
    /// of VALNEVO_OMEGA_BASELINE_RULE through MOTHER_UUID; deleting that rule deletes them (ON
    /// DELETE CASCADE).
    /// </summary>
    public class PrepareOmegaRuleDownCascadeLogicTable : ElreRen.Common.PrepareSqlTables
    {
        public PrepareOmegaRuleDownCascadeLogicTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_BASELINE_RULE_DOWN_CASCADE_LOGIC") {}

        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaRuleDownCascadeLogicTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            return new List<string> { @"
CREATE TABLE [VALNEVO_OMEGA_BASELINE_RULE_DOWN_CASCADE_LOGIC](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[RANK] [int] NOT NULL,
	[OPTION] [int] NOT NULL,
	[PARAMETERS] [ntext] NULL,
	[SUCCESS] [int] NOT NULL,
	[FAILURE] [int] NOT NULL,

	CONSTRAINT [FK_OMEGARULEDOWNCASCADELOGIC_OMEGABASELINERULE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_BASELINE_RULE] ([UUID])
	ON DELETE CASCADE
)
", @"
CREATE INDEX [MOTHER_UUID_C0A47E92-3D15-4B6F-8A39-F2E6D1B5C708] ON [VALNEVO_OMEGA_BASELINE_RULE_DOWN_CASCADE_LOGIC] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }

    /// <summary>
    /// Rows here are the send and expect steps of a host-down rule's TCP test, in RANK order. They
    /// belong to a row of VALNEVO_OMEGA_BASELINE_RULE through MOTHER_UUID; deleting that rule
    /// deletes them (ON DELETE CASCADE).
    /// </summary>
    public class PrepareOmegaRuleDownScriptTable : ElreRen.Common.PrepareSqlTables
    {
        public PrepareOmegaRuleDownScriptTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_BASELINE_RULE_DOWN_SCRIPT") {}

        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaRuleDownScriptTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            return new List<string> { @"
CREATE TABLE [VALNEVO_OMEGA_BASELINE_RULE_DOWN_SCRIPT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[RANK] [int] NOT NULL,
	[SEND] [bit] NOT NULL,
	[KEYWORDS] [ntext] NULL,
	[MATCH_CASE] [bit] NOT NULL,
	[END_WITH_NEWLINE] [bit] NOT NULL,
	[USE_REGEXP] [bit] NOT NULL,

	CONSTRAINT [FK_OMEGARULEDOWNSCRIPT_OMEGABASELINERULE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_BASELINE_RULE] ([UUID])
	ON DELETE CASCADE
)
", @"
CREATE INDEX [MOTHER_UUID_7B5E1F3C-9A62-4D80-B4C7-1E3F8D0A6B95] ON [VALNEVO_OMEGA_BASELINE_RULE_DOWN_SCRIPT] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }
}

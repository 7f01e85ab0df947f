using System.Collections.Generic;

namespace SolroZa.ADO
{
    /// <summary>
    /// Creates the table of single-counter subrules. Each row belongs to one parent rule through
    /// MOTHER_UUID, and deleting that rule cascades to its subrules. The foreign key needs the
    /// parent rule table to exist before this script runs. The MOTHER_UUID index serves lookups of
    /// all subrules of one rule.
    /// </summary>
    public class PrepareOmegaSDKRuleOneCounterTable : Common.PrepareSqlTables
    {
        /// <summary>
        /// Initializes the preparation of the one counter subrule table
        /// </summary>
        /// <param name="connectionString">Connection String</param>
        public PrepareOmegaSDKRuleOneCounterTable(string connectionString) :
            base(connectionString, null, "VALNEVO_OMEGA_SQLSERVER_RULE_ONE_COUNTER")
        {
        }

        /// <summary>
        /// Name of the object used for the schema check
        /// </summary>
        public override string GetSchemaCheckObjectName() => typeof(PelvatraDataCommon.OmegaSDKRuleOneCounterTable).Name;

        /// <summary>
        /// Return the array of string with SQL Scripts for constructing the tables
        /// </summary>
        /// <returns>Array of string with scripts</returns>
        protected override string[] GetCreationScript() => new List<string>()
        {
            @"
CREATE TABLE [VALNEVO_OMEGA_SQLSERVER_RULE_ONE_COUNTER](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[RANK] [int] NOT NULL,
	[SUBRULE_TYPE] [int] NOT NULL,
	[FORMULA] [ntext] NULL,
	[PERF_OBJECT] [nvarchar](256) NULL,
	[PERF_COUNTER] [nvarchar](256) NULL,
	[PERF_INSTANCE_INCLUDE] [bit] NOT NULL,
	[PERF_INSTANCE] [nvarchar](256) NULL,
	[INSTANCE_USE_REGEXP] [bit] NOT NULL,
	[ALGORITHM] [int] NOT NULL,
	[CALCULATION] [int] NOT NULL,
	[DELTA_INTERVAL] [int] NULL,
	[SCALE] [int] NULL,
	[COMPARE] [int] NOT NULL,
	[VALUE_1] [int] NULL,
	[VALUE_2] [int] NULL,
	[VAR_NAME] [nvarchar](256) NULL,

	CONSTRAINT [FK_ARGENTOMEGAFORSQLSERVER_OMEGASDKRULEONECOUNTER_OMEGASDKRULE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_SQLSERVER_RULE] ([UUID])
	ON DELETE CASCADE
)
",
            @"
CREATE INDEX [MOTHER_UUID_F7458F3D-CFCB-47C2-B7D2-9FCB14E00F78] ON [VALNEVO_OMEGA_SQLSERVER_RULE_ONE_COUNTER] ([MOTHER_UUID] ASC)
"
        }.ToArray();
    }
}

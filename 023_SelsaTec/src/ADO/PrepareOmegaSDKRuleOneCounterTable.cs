/*
 * Describes the table of counter sub-rules that belong to a rule row. GetCreationScript returns
 * two SQL statements: the table with a foreign key to the rule table, then an index on that key.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using PelvatraDataCommon;
using log4net;
using System.Linq;
using PelvatraOmegaforActiveDirectory_DATA;
using SelsaTec.Common;

namespace SelsaTec.ADO
{
	public class PrepareOmegaSDKRuleOneCounterTable : PrepareSqlTables
	{
		/// <summary>
		/// Passes no schema to the base, only the table name, which the script below repeats
		/// literally.
		/// </summary>
		public PrepareOmegaSDKRuleOneCounterTable(string connectionString)
			: base(connectionString, null, "VALNEVO_OMEGA_ACTIVEDIRECTORY_RULE_ONE_COUNTER")
		{
		}

		public override string GetSchemaCheckObjectName()
		{
			// Type.Name gives the bare class name without its namespace, here
			// OmegaSDKRuleOneCounterTable.
			return typeof(PelvatraDataCommon.OmegaSDKRuleOneCounterTable).Name;
		}

		protected override string[] GetCreationScript()
		{
			// The table has to be created before its index, and the rule table must already exist
			// for the foreign key; deleting a rule cascades to its counter rows.
			return new List<string> {@"
CREATE TABLE [VALNEVO_OMEGA_ACTIVEDIRECTORY_RULE_ONE_COUNTER](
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

	CONSTRAINT [FK_ARGENTOMEGAFORACTIVEDIRECTORY_OMEGASDKRULEONECOUNTER_OMEGASDKRULE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_ACTIVEDIRECTORY_RULE] ([UUID])
	ON DELETE CASCADE
)
", @"
CREATE INDEX [MOTHER_UUID_D935C2FA-DDF1-44B9-B36E-26161590620B] ON [VALNEVO_OMEGA_ACTIVEDIRECTORY_RULE_ONE_COUNTER] ([MOTHER_UUID] ASC)
"}.ToArray();
		}
	}
}

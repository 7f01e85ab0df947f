/*
 * Describes the table of service sub-rules attached to a rule row, in the same shape as the
 * counter table: a fixed table name, a class name for the structure check, and a script that
 * creates the table and then an index on MOTHER_UUID.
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
	public class PrepareOmegaSDKRuleOneServiceTable : PrepareSqlTables
	{
		public PrepareOmegaSDKRuleOneServiceTable(string connectionString)
			: base(connectionString, null, "VALNEVO_OMEGA_ACTIVEDIRECTORY_RULE_ONE_SERVICE")
		{
		}

		public override string GetSchemaCheckObjectName()
		{
			return typeof(PelvatraDataCommon.OmegaSDKRuleOneServiceTable).Name;
		}

		protected override string[] GetCreationScript()
		{
			// USE_REGEXP and USE_MACRO are NOT NULL, so every insert must set both flags; removing
			// a rule deletes its service rows by cascade.
			return new List<string> {@"
CREATE TABLE [VALNEVO_OMEGA_ACTIVEDIRECTORY_RULE_ONE_SERVICE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[DISPLAY_NAME] [nvarchar](256) NULL,
	[SERVICE_NAME] [nvarchar](256) NULL,
	[USE_REGEXP] [bit] NOT NULL,
	[USE_MACRO] [bit] NOT NULL,

	CONSTRAINT [FK_ARGENTOMEGAFORACTIVEDIRECTORY_OMEGASDKRULEONESERVICE_OMEGASDKRULE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_ACTIVEDIRECTORY_RULE] ([UUID])
	ON DELETE CASCADE
)
", @"
CREATE INDEX [MOTHER_UUID_27AFAE95-B768-41E5-9D4C-A6400939DCA9] ON [VALNEVO_OMEGA_ACTIVEDIRECTORY_RULE_ONE_SERVICE] ([MOTHER_UUID] ASC)
"}.ToArray();
		}
	}
}

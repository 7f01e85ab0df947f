/*
 * Describes the table of named, typed parameter values attached to a rule row, created by a script
 * that adds the table, with a cascading foreign key to the rule table, and then an index on
 * MOTHER_UUID.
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
	public class PrepareOmegaSDKRulePSParamTable : PrepareSqlTables
	{
		public PrepareOmegaSDKRulePSParamTable(string connectionString)
			: base(connectionString, null, "VALNEVO_OMEGA_ACTIVEDIRECTORY_RULE_PS_PARAM")
		{
		}

		public override string GetSchemaCheckObjectName()
		{
			return typeof(PelvatraDataCommon.OmegaSDKRulePSParamTable).Name;
		}

		protected override string[] GetCreationScript()
		{
			// Besides the keys only TYPE is required; VALUE allows up to 1024 characters, four
			// times the 256 allowed for NAME.
			return new List<string> {@"
CREATE TABLE [VALNEVO_OMEGA_ACTIVEDIRECTORY_RULE_PS_PARAM](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[NAME] [nvarchar](256) NULL,
	[TYPE] [int] NOT NULL,
	[VALUE] [nvarchar](1024) NULL,

	CONSTRAINT [FK_ARGENTOMEGAFORACTIVEDIRECTORY_OMEGASDKRULEPSPARAM_OMEGASDKRULE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_ACTIVEDIRECTORY_RULE] ([UUID])
	ON DELETE CASCADE
)
", @"
CREATE INDEX [MOTHER_UUID_5A499DD5-411F-47C9-AB2E-FDAC8764E502] ON [VALNEVO_OMEGA_ACTIVEDIRECTORY_RULE_PS_PARAM] ([MOTHER_UUID] ASC)
"}.ToArray();
		}
	}
}

/*
 * Supplies the SQLite DDL for VALNEVO_AAM_CONSOLE_EAP_MEMO, child rows of
 * VALNEVO_AAM_CONSOLE_INSTANCE that carry rule, machine, description and severity fields. A
 * non-unique index covers the parent key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Data.SqlTypes;
using AAM_DB_SQLITE.Common;
using PelvatraDataCommon.StringUtility;

namespace AAM_DB_SQLITE.ADO
{
	public class PrepareEventEAPMemoTable : PrepareSqlTables
	{
		///////////////////////////////////////////////////////////
		public PrepareEventEAPMemoTable(string connectionString) :
			base(connectionString, null, "VALNEVO_AAM_CONSOLE_EAP_MEMO")
		{
		}

		///////////////////////////////////////////////////////////
		public override string GetSchemaCheckObjectName()
		{
			return typeof(AAM_DATA.Models.EventEAPMemoTable).Name;
		}

		///////////////////////////////////////////////////////////
		protected override string[] GetCreationScript()
		{
			// Besides the two keys, SLA is the only NOT NULL column, and it has no DEFAULT, so
			// each insert must set it. KEYWORDS is ntext, which gets TEXT affinity in SQLite, and
			// no length limit applies to it. Rows are removed with their instance through the
			// cascade when foreign keys are enforced.
			return
			(
			new List<string>()
			{
#region sqlite D2596994-4774-45D9-ADBE-C6135CF8FCC9
@"
CREATE TABLE [VALNEVO_AAM_CONSOLE_EAP_MEMO](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[MACHINE] [nvarchar](256) NULL,
	[SLA] [bit] NOT NULL,
	[RULE_CATEGORY] [nvarchar](256) NULL,
	[RULE] [nvarchar](256) NULL,
	[KEYWORDS] [ntext] NULL,
	[APP_NAME] [nvarchar](256) NULL,
	[SHORT_DESCRIPTION] [ntext] NULL,
	[LONG_DESCRIPTION] [ntext] NULL,
	[SEVERITY] [int] NULL,
	[CONSOLE_COMMENT] [nvarchar](256) NULL,
	[VENDOR] [nvarchar](256) NULL,

	CONSTRAINT [FK_AAM_EVENTEAPMEMO_EVENTINSTANCE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_AAM_CONSOLE_INSTANCE] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_8702BA5F-49FB-4B37-B9F9-D20CFCA259B6] ON [VALNEVO_AAM_CONSOLE_EAP_MEMO] ([MOTHER_UUID] ASC)
"
#endregion
			}
			).ToArray();
		}
	}
}

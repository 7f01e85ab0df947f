/*
 * Supplies the SQLite DDL for VALNEVO_AAM_CONSOLE_ALERT_MEMO, child rows of
 * VALNEVO_AAM_CONSOLE_INSTANCE that record an alert's submit and fire times, status and flags. The
 * table is indexed on its parent key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Data.SqlTypes;
using AAM_DB_SQLITE.Common;
using PelvatraDataCommon.StringUtility;

namespace AAM_DB_SQLITE.ADO
{
	public class PrepareEventAlertMemoTable : PrepareSqlTables
	{
		///////////////////////////////////////////////////////////
		public PrepareEventAlertMemoTable(string connectionString) :
			base(connectionString, null, "VALNEVO_AAM_CONSOLE_ALERT_MEMO")
		{
		}

		///////////////////////////////////////////////////////////
		public override string GetSchemaCheckObjectName()
		{
			return typeof(AAM_DATA.Models.EventAlertMemoTable).Name;
		}

		///////////////////////////////////////////////////////////
		protected override string[] GetCreationScript()
		{
			// ALERT_SUBMIT_TIME_UTC is required while ALERT_FIRE_TIME_UTC may stay NULL, so a row
			// can be stored without a fire time. STATUS, ESCALATION and RESOLVED have no DEFAULT
			// and must be given on every insert. Deleting the parent instance removes these rows
			// through the cascade when foreign keys are enforced.
			return
			(
			new List<string>()
			{
#region sqlite F7504127-C399-4620-980F-6F371294E85D
@"
CREATE TABLE [VALNEVO_AAM_CONSOLE_ALERT_MEMO](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[ALERT] [nvarchar](256) NULL,
	[ALERT_SUBMIT_TIME_UTC] [datetime] NOT NULL,
	[ALERT_FIRE_TIME_UTC] [datetime] NULL,
	[STATUS] [int] NOT NULL,
	[ESCALATION] [bit] NOT NULL,
	[RESOLVED] [bit] NOT NULL,
	[MEMO] [ntext] NULL,

	CONSTRAINT [FK_AAM_EVENTALERTMEMO_EVENTINSTANCE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_AAM_CONSOLE_INSTANCE] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_2FE0C8FC-52F9-46CD-91E3-9F3946B9820D] ON [VALNEVO_AAM_CONSOLE_ALERT_MEMO] ([MOTHER_UUID] ASC)
"
#endregion
			}
			).ToArray();
		}
	}
}

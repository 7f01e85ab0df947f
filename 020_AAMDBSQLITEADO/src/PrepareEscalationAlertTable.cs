/*
 * Supplies the SQLite DDL for VALNEVO_AAM_CONSOLE_ESCALATION_ALERT, whose rows belong to a
 * VALNEVO_AAM_CONSOLE_INSTANCE row through MOTHER_UUID. The script is a CREATE TABLE followed by
 * an index on that parent key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Data.SqlTypes;
using AAM_DB_SQLITE.Common;
using PelvatraDataCommon.StringUtility;

namespace AAM_DB_SQLITE.ADO
{
	public class PrepareEscalationAlertTable : PrepareSqlTables
	{
		///////////////////////////////////////////////////////////
		public PrepareEscalationAlertTable(string connectionString) :
			base(connectionString, null, "VALNEVO_AAM_CONSOLE_ESCALATION_ALERT")
		{
		}

		///////////////////////////////////////////////////////////
		public override string GetSchemaCheckObjectName()
		{
			return typeof(AAM_DATA.Models.EscalationAlertTable).Name;
		}

		///////////////////////////////////////////////////////////
		protected override string[] GetCreationScript()
		{
			// With ON DELETE CASCADE, deleting an instance row removes its rows here. SQLite does
			// this only on connections that have foreign-key enforcement turned on. The
			// MOTHER_UUID index lets both the cascade and per-instance lookups avoid a full scan.
			// USE_UTC and FIRE_LATER are NOT NULL without defaults, so each insert must set them.
			return
			(
			new List<string>()
			{
#region sqlite 71C260F0-B0CA-4A98-B378-46E87B196F9E
@"
CREATE TABLE [VALNEVO_AAM_CONSOLE_ESCALATION_ALERT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[NEXT_FIRE_TIME_UTC] [datetime] NOT NULL,
	[ALERTNAME] [nvarchar](256) NULL,
	[PARAMETER_1] [nvarchar](256) NULL,
	[PARAMETER_2] [nvarchar](256) NULL,
	[WITHIN_TIME_RANGE] [bit] NULL,
	[START_TIME] [datetime] NULL,
	[END_TIME] [datetime] NULL,
	[USE_UTC] [bit] NOT NULL,
	[FIRE_LATER] [bit] NOT NULL,
	[CALENDAR] [nvarchar](256) NULL,
	[REPEATMINUTES] [int] NULL,

	CONSTRAINT [FK_AAM_ESCALATIONALERT_EVENTINSTANCE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_AAM_CONSOLE_INSTANCE] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_32357759-33BE-48EE-90CB-09E84BB3F3C4] ON [VALNEVO_AAM_CONSOLE_ESCALATION_ALERT] ([MOTHER_UUID] ASC)
"
#endregion
			}
			).ToArray();
		}
	}
}

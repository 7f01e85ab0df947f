/*
 * Supplies the SQLite DDL for VALNEVO_AAM_CONSOLE_ESCALATION_USER, a child table of
 * VALNEVO_AAM_CONSOLE_INSTANCE. Each row holds an int TYPE and a nullable USER, and the table is
 * indexed on its parent key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Data.SqlTypes;
using AAM_DB_SQLITE.Common;
using PelvatraDataCommon.StringUtility;

namespace AAM_DB_SQLITE.ADO
{
	public class PrepareEscalationUserTable : PrepareSqlTables
	{
		///////////////////////////////////////////////////////////
		public PrepareEscalationUserTable(string connectionString) :
			base(connectionString, null, "VALNEVO_AAM_CONSOLE_ESCALATION_USER")
		{
		}

		///////////////////////////////////////////////////////////
		public override string GetSchemaCheckObjectName()
		{
			return typeof(AAM_DATA.Models.EscalationUserTable).Name;
		}

		///////////////////////////////////////////////////////////
		protected override string[] GetCreationScript()
		{
			// TYPE is NOT NULL with no DEFAULT, so each insert must give it. Identical
			// MOTHER_UUID, TYPE and USER combinations are all accepted, because the only index is
			// on MOTHER_UUID and it is not unique.
			return
			(
			new List<string>()
			{
#region sqlite F3908242-84EC-493F-9F47-458141B1B583
@"
CREATE TABLE [VALNEVO_AAM_CONSOLE_ESCALATION_USER](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[TYPE] [int] NOT NULL,
	[USER] [nvarchar](256) NULL,

	CONSTRAINT [FK_AAM_ESCALATIONUSER_EVENTINSTANCE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_AAM_CONSOLE_INSTANCE] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_0DBE8920-B8C5-4320-85BF-5C25E63C7145] ON [VALNEVO_AAM_CONSOLE_ESCALATION_USER] ([MOTHER_UUID] ASC)
"
#endregion
			}
			).ToArray();
		}
	}
}

/*
 * Supplies the SQLite DDL for VALNEVO_AAM_CONSOLE_KEYWORD. Its rows attach a KEYWORD and a
 * RESOLVED flag directly to a VALNEVO_AAM_CONSOLE row rather than to an instance row, and the
 * table is indexed on that parent key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Data.SqlTypes;
using AAM_DB_SQLITE.Common;
using PelvatraDataCommon.StringUtility;

namespace AAM_DB_SQLITE.ADO
{
	public class PrepareEventKeywordTable : PrepareSqlTables
	{
		///////////////////////////////////////////////////////////
		public PrepareEventKeywordTable(string connectionString) :
			base(connectionString, null, "VALNEVO_AAM_CONSOLE_KEYWORD")
		{
		}

		///////////////////////////////////////////////////////////
		public override string GetSchemaCheckObjectName()
		{
			return typeof(AAM_DATA.Models.EventKeywordTable).Name;
		}

		///////////////////////////////////////////////////////////
		protected override string[] GetCreationScript()
		{
			// The same KEYWORD may appear more than once under one console row, since no unique
			// constraint covers MOTHER_UUID and KEYWORD together. RESOLVED has no DEFAULT and must
			// be set on insert.
			return
			(
			new List<string>()
			{
#region sqlite EC290F60-82D9-4788-AF47-11E1220C1819
@"
CREATE TABLE [VALNEVO_AAM_CONSOLE_KEYWORD](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[KEYWORD] [nvarchar](256) NULL,
	[RESOLVED] [bit] NOT NULL,

	CONSTRAINT [FK_AAM_EVENTKEYWORD_EVENTCONSOLE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_AAM_CONSOLE] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_14F34A58-0F76-4D54-A101-2CCBEDB446DB] ON [VALNEVO_AAM_CONSOLE_KEYWORD] ([MOTHER_UUID] ASC)
"
#endregion
			}
			).ToArray();
		}
	}
}

/*
 * Gives the PrepareSqlTables base the schema for e-mail macro items, which are child rows of
 * VALNEVO_AAM_MACRO_EMAIL joined through MOTHER_UUID.
 */
using AAM_DATA.Models;
using AAM_DB_SQLITE.Common;
using System.Collections.Generic;
using System.Linq;

namespace AAM_DB_SQLITE.ADO
{
    public class PrepareMacroEmailItemTable : PrepareSqlTables
    {
        public PrepareMacroEmailItemTable(string connectionString) : base(connectionString, null, "VALNEVO_AAM_MACRO_EMAIL_ITEM") { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(MacroEmailItemTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            var lines = new List<string>
            {
                @"
CREATE TABLE [VALNEVO_AAM_MACRO_EMAIL_ITEM](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[EMAIL_ADDRESS] [nvarchar](256) NULL,
	[IMPORTANCE] [int] NOT NULL,
	[OPTION] [int] NOT NULL,
	[VALUE_1] [int] NULL,
	[VALUE_2] [int] NULL,
	[WITHIN_TIME_RANGE] [bit] NULL,
	[START_TIME] [datetime] NULL,
	[END_TIME] [datetime] NULL,
	[CALENDAR] [nvarchar](256) NULL,
	[USE_UTC] [bit] NOT NULL,
	[RANK] [int] NOT NULL,

	CONSTRAINT [FK_AAM_MACROEMAILITEM_MACROEMAIL_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_AAM_MACRO_EMAIL] ([UUID])
	ON DELETE CASCADE
)
",
                $@"
CREATE INDEX [MOTHER_UUID_07D89C2D-B84A-4F74-90B8-B3BC1979380C] ON [VALNEVO_AAM_MACRO_EMAIL_ITEM] ([MOTHER_UUID] ASC)
"
            };
            return lines.ToArray();
        }
    }
}

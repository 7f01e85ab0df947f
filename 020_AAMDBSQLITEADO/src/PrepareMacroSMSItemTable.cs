/*
 * Gives the PrepareSqlTables base the schema for SMS macro items, which are children of
 * VALNEVO_AAM_MACRO_SMS joined through MOTHER_UUID.
 */
using AAM_DATA.Models;
using AAM_DB_SQLITE.Common;
using System.Collections.Generic;
using System.Linq;

namespace AAM_DB_SQLITE.ADO
{
    public class PrepareMacroSMSItemTable : PrepareSqlTables
    {
        public PrepareMacroSMSItemTable(string connectionString) : base(connectionString, null, "VALNEVO_AAM_MACRO_SMS_ITEM") { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(MacroSMSItemTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            var lines = new List<string>
            {
                @"
CREATE TABLE [VALNEVO_AAM_MACRO_SMS_ITEM](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[PHONE_NUMBER] [nvarchar](256) NULL,
	[OPTION] [int] NOT NULL,
	[VALUE_1] [int] NULL,
	[VALUE_2] [int] NULL,
	[WITHIN_TIME_RANGE] [bit] NULL,
	[START_TIME] [datetime] NULL,
	[END_TIME] [datetime] NULL,
	[CALENDAR] [nvarchar](256) NULL,
	[USE_UTC] [bit] NOT NULL,
	[RANK] [int] NOT NULL,
	[IMPORTANCE] [int] NOT NULL,

	CONSTRAINT [FK_AAM_MACROSMSITEM_MACROSMS_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_AAM_MACRO_SMS] ([UUID])
	ON DELETE CASCADE
)
",
                $@"
CREATE INDEX [MOTHER_UUID_4DD46A9A-B965-436C-A868-DC90DA804526] ON [VALNEVO_AAM_MACRO_SMS_ITEM] ([MOTHER_UUID] ASC)
"
            };
            return lines.ToArray();
        }
    }
}

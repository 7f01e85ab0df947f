using AAM_DATA.Models;
using AAM_DB_SQLITE.Common;
using System.Collections.Generic;
using System.Linq;

namespace AAM_DB_SQLITE.ADO
{
    public class PrepareMacroAlertItemTable : PrepareSqlTables
    {
        public PrepareMacroAlertItemTable(string connectionString) : base(connectionString, null, "VALNEVO_AAM_MACRO_ALERT_ITEM") { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(MacroAlertItemTable).Name;
        }

        /// <summary>
        /// Items belong to VALNEVO_AAM_MACRO_ALERT, and deleting a macro deletes its items. SQLite
        /// applies that cascade only on connections that enable foreign keys. RANK is NOT NULL with
        /// no default, so every insert must supply it.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            var lines = new List<string>
            {
                @"
CREATE TABLE [VALNEVO_AAM_MACRO_ALERT_ITEM](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[ALERT] [nvarchar](256) NULL,
	[RANK] [int] NOT NULL,
	[SLEEP_BEFORE_ACTION] [int] NOT NULL,
	[PARAMETER_1] [nvarchar](256) NULL,
	[PARAMETER_2] [nvarchar](256) NULL,
	[WITHIN_TIME_RANGE] [bit] NULL,
	[START_TIME] [datetime] NULL,
	[END_TIME] [datetime] NULL,
	[FIRE_LATER] [bit] NOT NULL,
	[CALENDAR] [nvarchar](256) NULL,
	[USE_UTC] [bit] NOT NULL,

	CONSTRAINT [FK_AAM_MACROALERTITEM_MACROALERT_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_AAM_MACRO_ALERT] ([UUID])
	ON DELETE CASCADE
)
",
                $@"
CREATE INDEX [MOTHER_UUID_A089E9DD-9A20-4D2F-BDC0-E7A2F3984B27] ON [VALNEVO_AAM_MACRO_ALERT_ITEM] ([MOTHER_UUID] ASC)
"
            };
            return lines.ToArray();
        }
    }
}

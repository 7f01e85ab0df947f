/*
 * Gives the PrepareSqlTables base the schema for alert macros. VALNEVO_AAM_MACRO_ALERT_ITEM rows
 * point at this table's UUID, and the table itself has no foreign key.
 */
using AAM_DATA.Models;
using AAM_DB_SQLITE.Common;
using System.Collections.Generic;
using System.Linq;

namespace AAM_DB_SQLITE.ADO
{
    public class PrepareMacroAlertTable : PrepareSqlTables
    {
        public PrepareMacroAlertTable(string connectionString) : base(connectionString, null, "VALNEVO_AAM_MACRO_ALERT") { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(MacroAlertTable).Name;
        }

        /// <summary>
        /// The unique index on NAME rejects a second macro with the same name. Under SQLite's
        /// default BINARY collation, "Alarm" and "alarm" still count as different names.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // SQLite ignores lengths such as (256) and maps these SQL Server spellings by
            // affinity: nvarchar and ntext become TEXT, int becomes INTEGER, and datetime, bit and
            // timestamp become NUMERIC. ROWVERSION is therefore a plain column that SQLite does
            // not fill or update on its own.
            var lines = new List<string>
            {
                @"
CREATE TABLE [VALNEVO_AAM_MACRO_ALERT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CREATE_TIME_UTC] [datetime] NOT NULL,
	[CREATE_USER] [nvarchar](256) NULL,
	[CREATE_MACHINE] [nvarchar](256) NULL,
	[CREATE_DOMAIN] [nvarchar](256) NULL,
	[MODIFY_TIME_UTC] [datetime] NOT NULL,
	[MODIFY_USER] [nvarchar](256) NULL,
	[MODIFY_MACHINE] [nvarchar](256) NULL,
	[MODIFY_DOMAIN] [nvarchar](256) NULL,
	[LOCK_STATUS] [int] NULL,
	[LOCK_COMPONENT] [int] NULL,
	[LOCK_USER_TYPE] [int] NULL,
	[LOCK_USER] [nvarchar](256) NULL,
	[LOCK_DOMAIN] [nvarchar](256) NULL,
	[LOCK_MACHINE] [nvarchar](256) NULL,
	[LOCK_MODULE] [nvarchar](256) NULL,
	[LOCK_PROCESS_ID] [int] NULL,
	[LOCK_THREAD_ID] [int] NULL,
	[LOCK_TIME_UTC] [datetime] NULL,
	[MD5_CHECKSUM] [nvarchar](32) NOT NULL,
	[ROWVERSION] [timestamp] NULL,
	[NAME] [nvarchar](256) NOT NULL,
	[GROUP_ACCESS] [int] NULL,
	[OTHER_ACCESS] [int] NULL,
	[BUNDLED] [bit] NOT NULL,
	[DESCRIPTION] [ntext] NULL,
	[FOLDER_PATH] [nvarchar](512) NULL
)
",
                $@"
CREATE UNIQUE INDEX [IX_NAME_B9BB80CA-69A8-4F55-9440-8307E477FD31] ON [VALNEVO_AAM_MACRO_ALERT] ([NAME] ASC)
",
            };
            return lines.ToArray();
        }
    }
}

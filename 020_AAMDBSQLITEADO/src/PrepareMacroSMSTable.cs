/*
 * Gives the PrepareSqlTables base the schema for SMS macros. VALNEVO_AAM_MACRO_SMS_ITEM rows
 * reference this table's UUID and are deleted with it.
 */
using AAM_DATA.Models;
using AAM_DB_SQLITE.Common;
using System.Collections.Generic;
using System.Linq;

namespace AAM_DB_SQLITE.ADO
{
    public class PrepareMacroSMSTable : PrepareSqlTables
    {
        public PrepareMacroSMSTable(string connectionString) : base(connectionString, null, "VALNEVO_AAM_MACRO_SMS") { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(MacroSMSTable).Name;
        }

        /// <summary>
        /// NAME is unique and NOT NULL, so each SMS macro needs a distinct, non-null name, and the
        /// default collation compares names case-sensitively.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // The explicit NOT NULL on UUID matters in SQLite, where a primary key that is not
            // INTEGER otherwise accepts NULL. ROWVERSION is declared as timestamp, which SQLite
            // treats as an ordinary NUMERIC column, so any versioning must come from the code that
            // writes the rows.
            var lines = new List<string>
            {
                @"
CREATE TABLE [VALNEVO_AAM_MACRO_SMS](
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
CREATE UNIQUE INDEX [IX_NAME_E0C3770E-D527-4127-B8A1-17F1EEAC81C1] ON [VALNEVO_AAM_MACRO_SMS] ([NAME] ASC)
",
            };
            return lines.ToArray();
        }
    }
}

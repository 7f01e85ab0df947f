/*
 * Gives the PrepareSqlTables base the schema for service macros. The constructor fixes the table
 * name, and the overrides return the MacroServiceTable type name and a two-statement script.
 */
using AAM_DATA.Models;
using AAM_DB_SQLITE.Common;
using System.Collections.Generic;
using System.Linq;

namespace AAM_DB_SQLITE.ADO
{
    /// <summary>
    /// Creation script for service macros; their items live in VALNEVO_AAM_MACRO_SERVICE_ITEM.
    /// </summary>
    public class PrepareMacroServiceTable : PrepareSqlTables
    {
        public PrepareMacroServiceTable(string connectionString) : base(connectionString, null, "VALNEVO_AAM_MACRO_SERVICE") { }

        public override string GetSchemaCheckObjectName()
        {
            // Type.Name leaves out the namespace, so this returns "MacroServiceTable".
            return typeof(MacroServiceTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // SQLite accepts the SQL Server type spellings and maps them by affinity: datetime and
            // bit become NUMERIC, nvarchar and ntext become TEXT, and int becomes INTEGER. Lengths
            // such as FOLDER_PATH's (512) are not enforced, so longer strings are stored as given.
            var lines = new List<string>
            {
                @"
CREATE TABLE [VALNEVO_AAM_MACRO_SERVICE](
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
CREATE UNIQUE INDEX [IX_NAME_1B0C5BCB-F2A8-4D3E-A44D-C9E1FBEACB6A] ON [VALNEVO_AAM_MACRO_SERVICE] ([NAME] ASC)
",
            };
            // The array keeps the list's order, so the CREATE TABLE entry comes before the index
            // that depends on it.
            return lines.ToArray();
        }
    }
}

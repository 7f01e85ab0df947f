/*
 * Gives the PrepareSqlTables base the schema for e-mail macros. The constructor passes the table
 * name, one override returns the MacroEmailTable type name, and GetCreationScript returns the
 * CREATE TABLE statement followed by a unique index on NAME.
 */
using AAM_DATA.Models;
using AAM_DB_SQLITE.Common;
using System.Collections.Generic;
using System.Linq;

namespace AAM_DB_SQLITE.ADO
{
    public class PrepareMacroEmailTable : PrepareSqlTables
    {
        public PrepareMacroEmailTable(string connectionString) : base(connectionString, null, "VALNEVO_AAM_MACRO_EMAIL") { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(MacroEmailTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // Besides the audit, lock and access columns that the other macro tables share, this
            // table keeps PS and SQL_QUERY as ntext (TEXT affinity in SQLite). It also has four
            // NOT NULL bit columns with no default: USE_AS_STORED_PROCEDURE,
            // TRUSTSERVERCERTIFICATE, ENCRYPT and BUNDLED, so every insert must set all four.
            var lines = new List<string>
            {
                @"
CREATE TABLE [VALNEVO_AAM_MACRO_EMAIL](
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
	[OPTION] [int] NOT NULL,
	[PS] [ntext] NULL,
	[SQL_QUERY] [ntext] NULL,
	[USE_AS_STORED_PROCEDURE] [bit] NOT NULL,
	[SQL_SERVER] [nvarchar](256) NULL,
	[SQL_DATABASE] [nvarchar](256) NULL,
	[SQL_LOGON] [nvarchar](256) NULL,
	[SQL_PASSWORD] [nvarchar](256) NULL,
	[TRUSTSERVERCERTIFICATE] [bit] NOT NULL,
	[ENCRYPT] [bit] NOT NULL,
	[GROUP_ACCESS] [int] NULL,
	[OTHER_ACCESS] [int] NULL,
	[BUNDLED] [bit] NOT NULL,
	[DESCRIPTION] [ntext] NULL,
	[FOLDER_PATH] [nvarchar](512) NULL
)
",
                $@"
CREATE UNIQUE INDEX [IX_NAME_6F75AB0B-5983-43E5-B28C-CD7FBBB6D9A0] ON [VALNEVO_AAM_MACRO_EMAIL] ([NAME] ASC)
",
            };
            // Inserting a duplicate NAME fails with a constraint error. Because NAME is also NOT
            // NULL, SQLite's rule that lets several NULLs share a unique index never comes into
            // play here.
            return lines.ToArray();
        }
    }
}

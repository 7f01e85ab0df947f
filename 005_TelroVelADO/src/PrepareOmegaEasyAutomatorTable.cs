/*
 * Supplies the schema for VALNEVO_OMEGA_EASY_AUTOMATOR. The constructor fixes the schema and table
 * name on the PrepareSqlTables base, and GetSchemaCheckObjectName names the matching model class.
 * GetCreationScript returns the table definition followed by a unique index on NAME. The index
 * statement refers to the table, so it can only succeed after the CREATE TABLE entry before it.
 */
using System.Collections.Generic;
using System.Linq;
using TelroVel.Common;
using TelroVel.Utility;
using PelvatraOmega_DATA.Models;

namespace TelroVel.ADO
{
    public class PrepareOmegaEasyAutomatorTable : PrepareSqlTables
    {
        /// <summary>
        /// The "dbo" and table name passed here are also written literally into the script, so
        /// renaming one means editing both.
        /// </summary>
        public PrepareOmegaEasyAutomatorTable(string connectionString)
            : base(connectionString, "dbo", "VALNEVO_OMEGA_EASY_AUTOMATOR")
        { }

        public override string GetSchemaCheckObjectName()
        { return typeof(OmegaEasyAutomatorTable).Name; }

        /// <summary>
        /// The unique index makes a second row with an existing NAME fail. ROWVERSION is a SQL
        /// Server timestamp that the server fills and changes on each write. MD5_CHECKSUM's 32
        /// characters fit a hex MD5 digest.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string>
            {
@"
CREATE TABLE [dbo].[VALNEVO_OMEGA_EASY_AUTOMATOR](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CREATE_TIME_UTC] [datetime2](7) NOT NULL,
	[CREATE_USER] [nvarchar](256) NULL,
	[CREATE_MACHINE] [nvarchar](256) NULL,
	[CREATE_DOMAIN] [nvarchar](256) NULL,
	[MODIFY_TIME_UTC] [datetime2](7) NOT NULL,
	[MODIFY_USER] [nvarchar](256) NULL,
	[MODIFY_MACHINE] [nvarchar](256) NULL,
	[MODIFY_DOMAIN] [nvarchar](256) NULL,
	[MD5_CHECKSUM] [nvarchar](32) NOT NULL,
	[ROWVERSION] [timestamp] NOT NULL,
	[NAME] [nvarchar](256) NOT NULL,
	[DESCRIPTION] [nvarchar](max) NULL,
	[GROUP_ACCESS] [int] NULL,
	[OTHER_ACCESS] [int] NULL,
	[BUNDLED] [bit] NOT NULL,
	[FOLDER_PATH] [nvarchar](512) NULL,
	[ASSIGN_TO] [nvarchar](256) NULL,
	[EXECUTE_TIME] [nvarchar](8) NULL,
	[REPEAT_EVERY] [int] NULL,
	[REPEAT_EVERY_UNIT] [int] NOT NULL,
	[REPEAT_UNTIL] [nvarchar](8) NULL,
	[CALENDAR] [nvarchar](max) NULL,
	[EMAIL_TYPE] [int] NOT NULL,
	[IMPORTANCE] [int] NOT NULL,
	[EMAIL_REPORT_TO] [nvarchar](max) NULL,
	[EMAIL_REPORT_CC] [nvarchar](max) NULL,
	[EMAIL_REPORT_BCC] [nvarchar](max) NULL,
	[SUBJECT] [nvarchar](max) NULL,
	[MESSAGE] [nvarchar](max) NULL,
	[INCLUDE_RUNTIME_MESSAGES] [bit] NOT NULL,
	[SEND_AS_ATTACHMENT] [bit] NOT NULL,
	[UNC_PATH] [nvarchar](512) NULL,
	[EXPORT_FORMAT] [int] NOT NULL,
	[SEND_SINGLE_MESSAGE] [bit] NOT NULL,
	[APPEND_TIMESTAMP] [bit] NOT NULL,
	[USE_PLAIN_TEXT] [bit] NOT NULL,
	[DISABLED] [bit] NOT NULL
)
",
@"
CREATE UNIQUE INDEX [IX_NAME] ON [dbo].[VALNEVO_OMEGA_EASY_AUTOMATOR] ([NAME] ASC)
"
            }.ToArray();
        }
    }
}

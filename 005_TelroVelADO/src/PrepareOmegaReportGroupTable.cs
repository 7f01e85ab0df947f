/*
 * Produces the VALNEVO_OMEGA_REPORT_GROUP definition. It holds audit columns for creation and
 * modification, a server-maintained ROWVERSION, and group-level output settings such as cover
 * page, logo and zip options, plus a unique index on NAME. GetSchemaCheckObjectName ties the table
 * to the OmegaReportGroupTable model class by its name.
 */
using System.Collections.Generic;
using System.Linq;
using TelroVel.Common;
using TelroVel.Utility;
using PelvatraOmega_DATA.Models;

namespace TelroVel.ADO
{
    /// <summary>
    /// Report groups. Their members live in VALNEVO_OMEGA_REPORT_GROUP_ITEM, which references this
    /// table, so this one must exist first.
    /// </summary>
    public class PrepareOmegaReportGroupTable : PrepareSqlTables
    {
        /// <summary>
        /// The table name given to the base must match the one hard-coded in the script below.
        /// </summary>
        public PrepareOmegaReportGroupTable(string connectionString)
            : base(connectionString, "dbo", "VALNEVO_OMEGA_REPORT_GROUP")
        { }

        public override string GetSchemaCheckObjectName()
        { return typeof(OmegaReportGroupTable).Name; }

        /// <summary>
        /// Every NOT NULL column except ROWVERSION lacks a default, so an insert that omits, for
        /// example, USE_ZIP or COVER_CONTENT_TYPE fails. EASY_AUTOMATOR is plain text with no
        /// foreign key, so nothing in this script checks it against another table.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string>
            {
@"
CREATE TABLE [dbo].[VALNEVO_OMEGA_REPORT_GROUP](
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
	[GROUP_ACCESS] [int] NULL,
	[OTHER_ACCESS] [int] NULL,
	[BUNDLED] [bit] NOT NULL,
	[DESCRIPTION] [nvarchar](max) NULL,
	[FOLDER_PATH] [nvarchar](512) NULL,
	[USE_ZIP] [bit] NOT NULL,
	[USE_COVER_PAGE] [bit] NOT NULL,
	[COVER_RDL] [nvarchar](max) NULL,
	[COVER_CONTENT_TYPE] [int] NOT NULL,
	[COVER_TITLE_1] [nvarchar](max) NULL,
	[COVER_TITLE_2] [nvarchar](max) NULL,
	[COVER_TITLE_3] [nvarchar](max) NULL,
	[COVER_LANDSCAPE] [bit] NOT NULL,
	[COVER_HEADER] [nvarchar](max) NULL,
	[COVER_FOOTER] [nvarchar](max) NULL,
	[USE_TABLE_CONTENT] [bit] NOT NULL,
	[HEADER] [nvarchar](max) NULL,
	[FOOTER] [nvarchar](max) NULL,
	[LOGO_NAME] [nvarchar](256) NULL,
	[LOGO_POSITION] [int] NULL,
	[LOGO_KEEP_RATIO] [bit] NOT NULL,
	[LOGO_WIDTH_PER] [int] NULL,
	[LOGO_HEIGHT_PER] [int] NULL,
	[CUSTOM_FILE_NAME] [nvarchar](256) NULL,
	[TIMEOUT] [int] NULL,
	[EASY_AUTOMATOR] [nvarchar](256) NULL
)
",
@"
CREATE UNIQUE INDEX [IX_NAME] ON [dbo].[VALNEVO_OMEGA_REPORT_GROUP] ([NAME] ASC)
"
            }.ToArray();
        }
    }
}

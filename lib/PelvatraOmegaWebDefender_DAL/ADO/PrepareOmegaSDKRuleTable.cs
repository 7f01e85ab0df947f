namespace PelvatraOmegaWebDefender_DAL.ADO
{
    using System.Collections.Generic;

    using PelvatraDataCommon;
    using PelvatraOmegaWebDefender_DAL.Common;

    /// <summary>
    /// Prepare SQL table for Omega SDK - Rule (Web Defender)
    /// </summary>
    public class PrepareOmegaSDKRuleTable : PrepareSqlTables
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrepareOmegaSDKRuleTable"/> class.
        /// </summary>
        /// <param name="connectionString">
        /// Connection string
        /// </param>
        public PrepareOmegaSDKRuleTable(string connectionString)
            : base(connectionString, null, "VALNEVO_OMEGA_WEBDEFENDER_RULE")
        {
        }

        /// <summary>
        /// Get object name used to check SQL Table Schema version.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/> - object name
        /// </returns>
        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaSDKRuleTable).Name;
        }

        /// <summary>
        /// Get table creation script which include column list. The columns after APPLICATION
        /// belong to the web-session rules; they are NULL in the rows of any other kind. NAME is
        /// uniquely indexed.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        protected override string[] GetCreationScript()
        {
            return new List<string>
                   {
                       @"
CREATE TABLE [VALNEVO_OMEGA_WEBDEFENDER_RULE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CREATE_TIME_UTC] [datetime] NOT NULL,
	[CREATE_USER] [nvarchar](256) NULL,
	[CREATE_MACHINE] [nvarchar](256) NULL,
	[CREATE_DOMAIN] [nvarchar](256) NULL,
	[MODIFY_TIME_UTC] [datetime] NOT NULL,
	[MODIFY_USER] [nvarchar](256) NULL,
	[MODIFY_MACHINE] [nvarchar](256) NULL,
	[MODIFY_DOMAIN] [nvarchar](256) NULL,
	[MD5_CHECKSUM] [nvarchar](32) NOT NULL,
	[ROWVERSION] [timestamp] NULL,
	[DISCRIMINATOR] [nvarchar](128) NOT NULL,
	[NAME] [nvarchar](256) NOT NULL,
	[RULE_TYPE] [uniqueidentifier] NOT NULL,
	[GROUP_ACCESS] [int] NULL,
	[OTHER_ACCESS] [int] NULL,
	[BUNDLED] [bit] NOT NULL,
	[NO_RAISE_EVENT] [bit] NOT NULL,
	[DESCRIPTION] [ntext] NULL,
	[RULE_CATEGORY] [nvarchar](256) NULL,
	[SUBCATEGORY] [nvarchar](256) NULL,
	[FOLDER_PATH] [nvarchar](512) NULL,
	[CONSOLE_COMMENT] [nvarchar](256) NULL,
	[SAVE_TO_APU] [bit] NOT NULL,
	[DATA_STORE] [nvarchar](256) NULL,
	[LOGEACH] [bit] NOT NULL,
	[LOGEACH_AFTER] [int] NULL,
	[CHECK_OCCURRENCE] [bit] NOT NULL,
	[OCCURRENCE] [int] NULL,
	[RESET_AFTER] [int] NULL,
	[IGNORE_SAME_EVENT_LOOKBACK] [int] NULL,
	[URL] [nvarchar](256) NULL,
	[RUNBOOK] [ntext] NULL,
	[APPLICATION] [nvarchar](256) NULL,
	[RTP] [ntext] NULL,
	[VBSCRIPT] [ntext] NULL,
	[PARAMETERS] [ntext] NULL,
	[DISABLE_NEW_WINDOW] [bit] NULL,
	[RE_RUN_SCRIPT] [int] NULL,
	[TIMEOUT] [int] NULL,
	[NO_EXTERNAL_URL] [bit] NULL,
	[SLOW_MO] [int] NULL,
	[HEADLESS_OFF] [bit] NULL,
	[INCOGNITO] [bit] NULL,
	[VIEWPORT] [nvarchar](256) NULL,
	[EXTRA_ARGUMENTS] [ntext] NULL
)
",
                       @"
CREATE UNIQUE INDEX [IX_NAME_E62A9C47-1B3D-4F85-A2C6-8D0F5B7E3A19] ON [VALNEVO_OMEGA_WEBDEFENDER_RULE] ([NAME] ASC)
"
                   }.ToArray();
        }
    }
}

namespace SyviZa.ADO
{
    using System.Collections.Generic;

    using PelvatraDataCommon;
    using SyviZa.Common;

    /// <summary>
    /// Prepare SQL table for Omega SDK - Rule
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
            : base(connectionString, null, "VALNEVO_OMEGA_MICROSOFT365_RULE")
        {
        }

        #region implementation of interface ISQLiteSchemaCheck

        /// <summary>
        /// Get object name used to check SQL Table Schema version.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/> - object name
        /// </returns>
        public override string GetSchemaCheckObjectName()
        {
            // The schema version of this table is checked under the name of the OmegaSDKRuleTable
            // type, so renaming that class changes the object name used for the check.
            return typeof(OmegaSDKRuleTable).Name;
        }

        /// <summary>
        /// Get table creation script which include column list.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        protected override string[] GetCreationScript()
        {
            // The scripts run in list order, and the CREATE TABLE must come before the index that
            // refers to it. An existing table is compared against the column list in this script.
            // Adding, removing or retyping a column here therefore changes what the structure
            // check finds in databases created earlier. The rule UUID is the target of the foreign
            // key in VALNEVO_OMEGA_MICROSOFT365_RULE_PS_PARAM, so this table has to exist before
            // that one is created. Because of the unique index on NAME, a second rule with the
            // same name fails on insert or rename. SQLite does not enforce the lengths in
            // nvarchar(256) and similar types, so those limits hold only if the code writing the
            // rows keeps them. MD5_CHECKSUM at 32 fits an MD5 digest written as hex: 16 bytes
            // times 2 characters. Index names share one namespace per SQLite database, so any new
            // index here needs a name that no other table's index uses.
            return new List<string>
                   {
                       @"
CREATE TABLE [VALNEVO_OMEGA_MICROSOFT365_RULE](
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
	[CONN_METHOD] [int] NULL,
	[CONN_ACCEPTABLE_OPERATION] [int] NULL,
	[CONN_APPROACHING_LIMIT] [int] NULL,
	[CONN_AT_LIMIT] [int] NULL,
	[CONN_EXCEED_LIMIT] [int] NULL,
	[CONN_MAJOR_OVERLOAD] [int] NULL,
	[SAVE_RESPONSE_TIME] [bit] NULL,
	[WARNING] [bit] NULL,
	[EXPIRED] [bit] NULL,
	[SKU_INCLUDE] [bit] NULL,
	[SKU] [ntext] NULL,
	[SKU_USE_REGEXP] [bit] NULL,
	[SKU_FINA] [bit] NULL,
	[HEALTH_SERVICE_INCLUDE] [bit] NULL,
	[HEALTH_SERVICE] [ntext] NULL,
	[HEALTH_SERVICE_USE_REGEXP] [bit] NULL,
	[IGNORE_STATUS] [ntext] NULL,
	[SERVICE_FINA] [bit] NULL,
	[IGNORE_OLDER_THAN] [int] NULL,
	[CLASSIFICATION] [ntext] NULL,
	[MC_SERVICE_INCLUDE] [bit] NULL,
	[MC_SERVICE] [ntext] NULL,
	[MC_SERVICE_USE_REGEXP] [bit] NULL,
	[MC_FINA] [bit] NULL,
	[MBX_SIZE_ACCEPTABLE_OPERATION] [int] NULL,
	[MBX_SIZE_APPROACHING_LIMIT] [int] NULL,
	[MBX_SIZE_AT_LIMIT] [int] NULL,
	[MBX_SIZE_EXCEED_LIMIT] [int] NULL,
	[MBX_SIZE_MAJOR_OVERLOAD] [int] NULL,
	[MBX_SIZE_MAILBOX_INCLUDE] [bit] NULL,
	[MBX_SIZE_MAILBOX] [ntext] NULL,
	[MBX_SIZE_MAILBOX_USE_REGEXP] [bit] NULL,
	[MBX_SIZE_INDIVIDUAL] [bit] NULL,
	[MBX_SIZE_FINA] [bit] NULL,
	[MBX_COUNT_ACCEPTABLE_OPERATION] [int] NULL,
	[MBX_COUNT_APPROACHING_LIMIT] [int] NULL,
	[MBX_COUNT_AT_LIMIT] [int] NULL,
	[MBX_COUNT_EXCEED_LIMIT] [int] NULL,
	[MBX_COUNT_MAJOR_OVERLOAD] [int] NULL,
	[MBX_COUNT_MAILBOX_INCLUDE] [bit] NULL,
	[MBX_COUNT_MAILBOX] [ntext] NULL,
	[MBX_COUNT_MAILBOX_USE_REGEXP] [bit] NULL,
	[MBX_COUNT_INDIVIDUAL] [bit] NULL,
	[MBX_COUNT_FINA] [bit] NULL,
	[MBX_INACTIVE_DAYS_ACCEPTABLE_OPERATION] [int] NULL,
	[MBX_INACTIVE_DAYS_APPROACHING_LIMIT] [int] NULL,
	[MBX_INACTIVE_DAYS_AT_LIMIT] [int] NULL,
	[MBX_INACTIVE_DAYS_EXCEED_LIMIT] [int] NULL,
	[MBX_INACTIVE_DAYS_MAJOR_OVERLOAD] [int] NULL,
	[MBX_INACTIVE_DAYS_MAILBOX_INCLUDE] [bit] NULL,
	[MBX_INACTIVE_MAILBOX] [ntext] NULL,
	[MBX_INACTIVE_MAILBOX_USE_REGEXP] [bit] NULL,
	[MBX_INACTIVE_EXCLUDE] [bit] NULL,
	[MBX_INACTIVE_INDIVIDUAL] [bit] NULL,
	[MBX_INACTIVE_FINA] [bit] NULL,
	[RTT_METHOD] [int] NULL,
	[SEND_TO] [nvarchar](256) NULL,
	[SEND_MESSAGE_ONLY] [bit] NULL,
	[TIMEOUT] [int] NULL,
	[RTT_ACCEPTABLE_OPERATION] [int] NULL,
	[RTT_APPROACHING_LIMIT] [int] NULL,
	[RTT_AT_LIMIT] [int] NULL,
	[RTT_EXCEED_LIMIT] [int] NULL,
	[RTT_MAJOR_OVERLOAD] [int] NULL,
	[MAPI_PROFILE] [nvarchar](256) NULL,
	[MAPI_PASSWORD] [nvarchar](256) NULL,
	[SMTP_LOGON] [nvarchar](256) NULL,
	[SMTP_PASSWORD] [nvarchar](256) NULL,
	[POP3_OR_IMAP] [int] NULL,
	[POP3_IMAP_LOGON] [nvarchar](256) NULL,
	[POP3_IMAP_PASSWORD] [nvarchar](256) NULL,
	[SP_HEALTH_ACCEPTABLE_OPERATION] [int] NULL,
	[SP_HEALTH_APPROACHING_LIMIT] [int] NULL,
	[SP_HEALTH_AT_LIMIT] [int] NULL,
	[SP_HEALTH_EXCEED_LIMIT] [int] NULL,
	[SP_HEALTH_MAJOR_OVERLOAD] [int] NULL,
	[SP_HEALTH_INCLUDE_PERSONAL_SITES] [bit] NULL,
	[SITE_INCLUDE] [bit] NULL,
	[WEB_LOGON] [nvarchar](256) NULL,
	[WEB_PASSWORD] [nvarchar](256) NULL,
	[SITE_URL_1] [ntext] NULL,
	[SITE_URL_2] [ntext] NULL,
	[SITE_URL_3] [ntext] NULL,
	[SITE_URL_4] [ntext] NULL,
	[SITE_URL_5] [ntext] NULL,
	[SITE_URL_6] [ntext] NULL,
	[SITE_URL_7] [ntext] NULL,
	[SITE_URL_8] [ntext] NULL,
	[SITE_URL_9] [ntext] NULL,
	[SITE_URL_10] [ntext] NULL,
	[SITE_URL_USE_REGEXP] [bit] NULL,
	[SP_SIZE_ACCEPTABLE_OPERATION] [int] NULL,
	[SP_SIZE_APPROACHING_LIMIT] [int] NULL,
	[SP_SIZE_AT_LIMIT] [int] NULL,
	[SP_SIZE_EXCEED_LIMIT] [int] NULL,
	[SP_SIZE_MAJOR_OVERLOAD] [int] NULL,
	[SP_SIZE_SITE_URL] [ntext] NULL,
	[SP_SIZE_ROOT_PATH] [ntext] NULL,
	[SP_SIZE_UNIT] [int] NULL,
	[SP_SIZE_CHECK_FOLDER] [bit] NULL,
	[SP_SIZE_OBJECT_INCLUDE] [bit] NULL,
	[SP_SIZE_OBJECT_NAME] [ntext] NULL,
	[SP_SIZE_OBJECT_USE_REGEXP] [bit] NULL,
	[SP_CHANGE_SITE_URL] [ntext] NULL,
	[SP_CHANGE_ROOT_PATH] [ntext] NULL,
	[RECURSIVE] [bit] NULL,
	[SP_CHANGE_CHECK_FOLDER] [bit] NULL,
	[SP_CHANGE_OBJECT_INCLUDE] [bit] NULL,
	[SP_CHANGE_OBJECT_NAME] [ntext] NULL,
	[SP_CHANGE_OBJECT_USE_REGEXP] [bit] NULL,
	[TEST_EXIST] [bit] NULL,
	[TEST_CHANGE] [bit] NULL,
	[CHANGE_IN_PAST_MINUTES] [int] NULL,
	[SP_URL_ACCEPTABLE_OPERATION] [int] NULL,
	[SP_URL_APPROACHING_LIMIT] [int] NULL,
	[SP_URL_AT_LIMIT] [int] NULL,
	[SP_URL_EXCEED_LIMIT] [int] NULL,
	[SP_URL_MAJOR_OVERLOAD] [int] NULL,
	[SP_URL_UNIT] [int] NULL,
	[SP_URL_INCLUDE_PERSONAL_SITES] [bit] NULL,
	[URL_INCLUDE] [bit] NULL,
	[SP_URL_SITE_URL] [ntext] NULL,
	[URL_USE_REGEXP] [bit] NULL,
	[ONE_DRIVE_ACCEPTABLE_OPERATION] [int] NULL,
	[ONE_DRIVE_APPROACHING_LIMIT] [int] NULL,
	[ONE_DRIVE_AT_LIMIT] [int] NULL,
	[ONE_DRIVE_EXCEED_LIMIT] [int] NULL,
	[ONE_DRIVE_MAJOR_OVERLOAD] [int] NULL,
	[ONE_DRIVE_UNIT] [int] NULL,
	[USER_INCLUDE] [bit] NULL,
	[USER] [ntext] NULL,
	[USER_USE_REGEXP] [bit] NULL,
	[TEAMSTOR_ACCEPTABLE_OPERATION] [int] NULL,
	[TEAMSTOR_APPROACHING_LIMIT] [int] NULL,
	[TEAMSTOR_AT_LIMIT] [int] NULL,
	[TEAMSTOR_EXCEED_LIMIT] [int] NULL,
	[TEAMSTOR_MAJOR_OVERLOAD] [int] NULL,
	[TEAMSTOR_UNIT] [int] NULL,
	[TEAM_INCLUDE] [bit] NULL,
	[TEAM] [ntext] NULL,
	[TEAM_USE_REGEXP] [bit] NULL,
	[PS_TIMEOUT] [int] NULL,
	[BROKEN_IF_PS_TIMEOUT] [bit] NULL,
	[PS_TITILE] [nvarchar](256) NULL,
	[HIDE_PS_SCRIPT] [bit] NULL,
	[PS_SCRIPT] [ntext] NULL,
	[PS_PRE_SCRIPT] [nvarchar](256) NULL
)
",
                       @"
CREATE UNIQUE INDEX [IX_NAME_2DC8A17B-E7AC-4038-A0F2-0DA6140AEACA] ON [VALNEVO_OMEGA_MICROSOFT365_RULE] ([NAME] ASC)
"
                   }.ToArray();
        }

        #endregion
    }
}

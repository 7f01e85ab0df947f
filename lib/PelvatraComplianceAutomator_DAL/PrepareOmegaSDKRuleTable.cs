/*
 * Gives the PrepareSqlTables base the SQL that creates the compliance rule table and its unique
 * name index, plus the name of the object to check for. Every rule kind shares one row shape. The
 * audit and common rule columns are NOT NULL where required, and each kind's own columns are
 * nullable because rows of other kinds leave them empty. MD5_CHECKSUM is sized for the 32 hex
 * characters of an MD5 digest. ROWVERSION is a SQL Server timestamp, which the server changes on
 * every update of the row. The columns must stay in step with the rule classes and with the
 * DISCRIMINATOR mapping in the compliance data context.
 */
using System.Collections.Generic;
using PelvatraDataCommon;

namespace PelvatraComplianceAutomator_DAL
{
    /// <summary>
    /// Creates the compliance rule table: one row per rule, of every kind (DISCRIMINATOR names
    /// the kind), with the columns that every product's rule table shares and those of each
    /// kind. Its children (script parameters, event-id comments) are created after it.
    /// </summary>
    public class PrepareOmegaSDKRuleTable : SydaLin.Common.PrepareSqlTables
    {
        /// <summary>
        /// The table name passed here must match the table the creation script makes and the table
        /// the data context maps OmegaSDKRuleTable to. The null argument is passed to the base as
        /// it is.
        /// </summary>
        public PrepareOmegaSDKRuleTable(string connectionString)
            : base(connectionString, null, "VALNEVO_OMEGA_COMPLIANCE_RULE")
        { }

        /// <summary>
        /// Returns the Schema Name Object to check for existence
        /// </summary>
        public override string GetSchemaCheckObjectName()
        {
            // Returns the class name, not the SQL table name: this gives "OmegaSDKRuleTable",
            // while the table is VALNEVO_OMEGA_COMPLIANCE_RULE. Renaming the class changes the
            // returned value.
            return typeof(OmegaSDKRuleTable).Name;
        }

        /// <summary>
        /// Returns the Sql Create Script used for creation
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // The table comes before its index; rule names are unique.
            List<string> cmd = new List<string>
            {
                string.Format(@"
CREATE TABLE [VALNEVO_OMEGA_COMPLIANCE_RULE](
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
	[SCRIPT] [ntext] NULL,
	[TIMEOUT] [int] NULL,
	[BROKEN_IF_TIMEOUT] [bit] NULL,
	[ARCHIVE_AUDIT_FAILURE] [bit] NULL,
	[IGNORE_PAST] [int] NULL,
	[PAST_UNIT] [int] NULL,
	[FINA] [bit] NULL,
	[REPOSITORY] [nvarchar](256) NULL,
	[METHOD] [int] NULL,
	[USE_DATA_XPATH] [nvarchar](256) NULL,
	[ARCHIVE_EVENT_ID] [nvarchar](256) NULL,
	[ARCHIVE_EVENT_CATEGORY] [nvarchar](256) NULL,
	[ARCHIVE_EVENT_CATEGORY_IF_CONDITION] [int] NULL,
	[ARCHIVE_EVENT_CATEGORY_MATCH_CASE] [bit] NULL,
	[ARCHIVE_EVENT_CATEGORY_MATCH_WHOLE_WORD] [bit] NULL,
	[ARCHIVE_EVENT_SOURCE] [nvarchar](256) NULL,
	[ARCHIVE_EVENT_SOURCE_IF_CONDITION] [int] NULL,
	[ARCHIVE_EVENT_SOURCE_MATCH_CASE] [bit] NULL,
	[ARCHIVE_EVENT_SOURCE_MATCH_WHOLE_WORD] [bit] NULL,
	[ARCHIVE_EVENT_USER] [nvarchar](256) NULL,
	[ARCHIVE_EVENT_USER_IF_CONDITION] [int] NULL,
	[ARCHIVE_EVENT_USER_MATCH_CASE] [bit] NULL,
	[ARCHIVE_EVENT_USER_MATCH_WHOLE_WORD] [bit] NULL,
	[ARCHIVE_EVENT_MESSAGE] [nvarchar](256) NULL,
	[ARCHIVE_EVENT_MESSAGE_IF_CONDITION] [int] NULL,
	[ARCHIVE_EVENT_MESSAGE_MATCH_CASE] [bit] NULL,
	[ARCHIVE_EVENT_MESSAGE_MATCH_WHOLE_WORD] [bit] NULL,
	[SEVERITY] [nvarchar](256) NULL,
	[LOG_NAME] [nvarchar](256) NULL,
	[ALERT_IF_NO_EVENT] [bit] NULL,
	[ALERT_IF_MORE_THAN] [int] NULL,
	[TREAT_SAME_EVENTS] [bit] NULL,
	[EVENT_FORMAT] [int] NULL,
	[SAVE_ARCHIVE_ONLY] [bit] NULL,
	[EVENT_ID] [nvarchar](256) NULL,
	[FILTER_OPTION] [int] NULL,
	[ADVANCED_FILTER] [ntext] NULL,
	[STARTTIME] [nvarchar](256) NULL,
	[ENDTIME] [nvarchar](256) NULL,
	[EVENT_CATEGORY] [nvarchar](256) NULL,
	[EVENT_CATEGORY_IF_CONDITION] [int] NULL,
	[EVENT_CATEGORY_MATCH_CASE] [bit] NULL,
	[EVENT_CATEGORY_MATCH_WHOLE_WORD] [bit] NULL,
	[EVENT_SOURCE] [nvarchar](256) NULL,
	[EVENT_SOURCE_IF_CONDITION] [int] NULL,
	[EVENT_SOURCE_MATCH_CASE] [bit] NULL,
	[EVENT_SOURCE_MATCH_WHOLE_WORD] [bit] NULL,
	[EVENT_USER] [nvarchar](256) NULL,
	[EVENT_USER_IF_CONDITION] [int] NULL,
	[EVENT_USER_MATCH_CASE] [bit] NULL,
	[EVENT_USER_MATCH_WHOLE_WORD] [bit] NULL,
	[EVENT_MESSAGE] [nvarchar](256) NULL,
	[EVENT_MESSAGE_IF_CONDITION] [int] NULL,
	[EVENT_MESSAGE_MATCH_CASE] [bit] NULL,
	[EVENT_MESSAGE_MATCH_WHOLE_WORD] [bit] NULL,
	[USER_DATA] [nvarchar](256) NULL,
	[USER_DATA_INDEX] [int] NULL,
	[USER_DATA_IF_CONDITION] [int] NULL,
	[USER_DATA_MATCH_CASE] [bit] NULL,
	[USER_DATA_MATCH_WHOLE_WORD] [bit] NULL,
	[LOG_PATH_IS_REGEX] [bit] NULL,
	[LOG_PATH] [nvarchar](512) NULL,
	[IS_UTC] [bit] NULL,
	[TIME_FORMAT] [nvarchar](256) NULL,
	[SCAN_OPTION] [int] NULL,
	[DT_VARIABLE_HOUR_BIAS] [int] NULL,
	[DT_VARIABLE_USE_YESTERDAY] [bit] NULL,
	[INCLUDE_LINES_BEFORE] [int] NULL,
	[INCLUDE_LINES_AFTER] [int] NULL,
	[READ_LAST_MB] [int] NULL,
	[SAVE_ARCHIVE_ALL] [bit] NULL,
	[ALERT_CONTAIN_VALUE] [nvarchar](256) NULL,
	[ALERT_IF_CONDITION] [int] NULL,
	[ALERT_CONTAIN_VALUE_MATCH_CASE] [bit] NULL,
	[ALERT_CONTAIN_VALUE_MATCH_WHOLE_WORD] [bit] NULL,
	[CORRECT_ADVANCED_FILTER] [ntext] NULL,
	[CORRECT_CONTAIN_VALUE] [nvarchar](256) NULL,
	[CORRECT_IF_CONDITION] [int] NULL,
	[CORRECT_CONTAIN_VALUE_MATCH_CASE] [bit] NULL,
	[CORRECT_CONTAIN_VALUE_MATCH_WHOLE_WORD] [bit] NULL,
	[ARCHIVE_ADVANCED_FILTER] [ntext] NULL,
	[ARCHIVE_CONTAIN_VALUE] [nvarchar](256) NULL,
	[ARCHIVE_IF_CONDITION] [int] NULL,
	[ARCHIVE_CONTAIN_VALUE_MATCH_CASE] [bit] NULL,
	[ARCHIVE_CONTAIN_VALUE_MATCH_WHOLE_WORD] [bit] NULL,
	[MESSAGE_FACILITY] [nvarchar](256) NULL,
	[MESSAGE_PRIORITY] [nvarchar](256) NULL,
	[SHARE_TEST_TYPE] [int] NULL,
	[SHARE_NAME] [nvarchar](256) NULL,
	[SHARE_COMPARE] [int] NULL,
	[TEST_NEW_SHARE] [bit] NULL,
	[TEST_DELETE_SHARE] [bit] NULL,
	[TEST_SHARE_PERM_CHANGES] [bit] NULL,
	[TEST_SHARE_OTHER_CHANGES] [bit] NULL,
	[IGNORE_ADMIN_SHARES] [bit] NULL,
	[FIRE_INDIVIDUAL] [bit] NULL,
	[CHECK_PERM_OBJECTS] [int] NULL,
	[TEST_READ_PERM] [nvarchar](256) NULL,
	[TEST_WRITE_PERM] [nvarchar](256) NULL,
	[TEST_EXECUTE_PERM] [nvarchar](256) NULL,
	[TEST_SHARE_STATUS] [nvarchar](256) NULL,
	[KEY] [nvarchar](256) NULL,
	[EVENT_NAME] [nvarchar](256) NULL,
	[EVENT_NAME_IF_CONDITION] [int] NULL,
	[DATACENTER] [nvarchar](256) NULL,
	[DATACENTER_IF_CONDITION] [int] NULL,
	[DATACENTER_MATCH_CASE] [bit] NULL,
	[DATACENTER_MATCH_WHOLE_WORD] [bit] NULL,
	[COMPUTERESOURCE] [nvarchar](256) NULL,
	[COMPUTERESOURCE_IF_CONDITION] [int] NULL,
	[COMPUTERESOURCE_MATCH_CASE] [bit] NULL,
	[COMPUTERESOURCE_MATCH_WHOLE_WORD] [bit] NULL,
	[HOST] [nvarchar](256) NULL,
	[HOST_IF_CONDITION] [int] NULL,
	[HOST_MATCH_CASE] [bit] NULL,
	[HOST_MATCH_WHOLE_WORD] [bit] NULL,
	[VM] [nvarchar](256) NULL,
	[VM_IF_CONDITION] [int] NULL,
	[VM_MATCH_CASE] [bit] NULL,
	[VM_MATCH_WHOLE_WORD] [bit] NULL,
	[USER_NAME] [nvarchar](256) NULL,
	[USER_NAME_IF_CONDITION] [int] NULL,
	[USER_NAME_MATCH_CASE] [bit] NULL,
	[USER_NAME_MATCH_WHOLE_WORD] [bit] NULL
)
"),

                string.Format(@"
CREATE UNIQUE INDEX [IX_NAME_5E0C3A52-7B8D-4C1E-9F26-3D41A8B0C7E9] ON [VALNEVO_OMEGA_COMPLIANCE_RULE] ([NAME] ASC)
"),
            };

            // The CREATE TABLE statement comes first and the index second. In the other order the
            // index would fail, because its table would not yet exist. Because the index on NAME
            // is unique, inserting a second rule with the same name fails. That is why
            // GetRuleByName can expect at most one match. string.Format is given no arguments
            // here, so the scripts must contain no braces.
            return cmd.ToArray();
        }
    }
}

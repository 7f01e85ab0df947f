/*
 * Describes the parent rule table that the counter, service and PS parameter tables reference
 * through MOTHER_UUID. GetSchemaCheckObjectName supplies the class name used for the structure
 * check, and GetCreationScript returns the table statement followed by a unique index on NAME.
 * Because the child tables' foreign keys point here, this table has to be created before any of
 * them.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using PelvatraDataCommon;
using log4net;
using System.Linq;
using PelvatraOmegaforActiveDirectory_DATA;
using SelsaTec.Common;

namespace SelsaTec.ADO
{
	/// <summary>
	/// Unlike the child tables, this one declares no foreign key and has no MOTHER_UUID column; it
	/// is the row the others hang from.
	/// </summary>
	public class PrepareOmegaSDKRuleTable : PrepareSqlTables
	{
		/// <summary>
		/// The table name here must match the REFERENCES clause in each child table; changing it in
		/// one place only would leave those foreign keys naming a table that does not exist.
		/// </summary>
		public PrepareOmegaSDKRuleTable(string connectionString)
			: base(connectionString, null, "VALNEVO_OMEGA_ACTIVEDIRECTORY_RULE")
		{
		}

		public override string GetSchemaCheckObjectName()
		{
			// Returns the bare class name, OmegaSDKRuleTable, with no namespace.
			return typeof(PelvatraDataCommon.OmegaSDKRuleTable).Name;
		}

		protected override string[] GetCreationScript()
		{
			// Only twelve columns are NOT NULL: UUID, both UTC times, MD5_CHECKSUM, DISCRIMINATOR,
			// NAME, RULE_TYPE, BUNDLED, NO_RAISE_EVENT, SAVE_TO_APU, LOGEACH and CHECK_OCCURRENCE,
			// so every insert must set these while the perf, LDAP, DNS and ACTIVE_DIRECTORY groups
			// may stay null. ROWVERSION is a SQL Server timestamp that the server fills and
			// changes on each insert and update, so inserts must not give it a value. The unique
			// index on NAME makes a second rule with an existing name fail. Deleting a row here
			// removes matching rows in all three child tables by cascade.
			return new List<string> {@"
CREATE TABLE [VALNEVO_OMEGA_ACTIVEDIRECTORY_RULE](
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
	[STALLED] [bit] NULL,
	[INSTALLED] [bit] NULL,
	[NOT_INSTALLED] [bit] NULL,
	[RUNNING] [bit] NULL,
	[STOPPED] [bit] NULL,
	[PAUSED] [bit] NULL,
	[START_PENDING] [bit] NULL,
	[STOP_PENDING] [bit] NULL,
	[CONTINUE_PENDING] [bit] NULL,
	[PAUSE_PENDING] [bit] NULL,
	[SERVICE_METHOD] [int] NULL,
	[ACTION] [int] NULL,
	[FIRE_EVEN_CORRECTED] [bit] NULL,
	[SERVICE_FIRE_INDIVIDUAL] [bit] NULL,
	[SERVICE_FINA] [bit] NULL,
	[IGNORE_DISABLED] [bit] NULL,
	[RULE_OPTION] [int] NULL,
	[PERF_DATA_METHOD] [int] NULL,
	[PERF_OBJECT] [nvarchar](256) NULL,
	[PERF_COUNTER] [nvarchar](256) NULL,
	[PERF_INSTANCE_INCLUDE] [bit] NULL,
	[PERF_INSTANCE] [nvarchar](256) NULL,
	[INSTANCE_USE_REGEXP] [bit] NULL,
	[ALGORITHM] [int] NULL,
	[CALCULATION] [int] NULL,
	[DELTA_INTERVAL] [int] NULL,
	[SCALE] [int] NULL,
	[COMPARE] [int] NULL,
	[VALUE_1] [int] NULL,
	[VALUE_2] [int] NULL,
	[ACCEPTABLE_OPERATION] [int] NULL,
	[APPROACHING_LIMIT] [int] NULL,
	[AT_LIMIT] [int] NULL,
	[EXCEED_LIMIT] [int] NULL,
	[MAJOR_OVERLOAD] [int] NULL,
	[CONTINUE_CHECK] [int] NULL,
	[SUBRULE_LOGIC] [int] NULL,
	[PERF_DATA_FIRE_INDIVIDUAL] [bit] NULL,
	[PERF_DATA_FINA] [bit] NULL,
	[MATCH_INSTANCE] [bit] NULL,
	[SAVE_PRD_ONLY] [bit] NULL,
	[VOLUME_LABEL_CONDITION] [int] NULL,
	[VOLUME_LABEL_VALUE] [nvarchar](256) NULL,
	[VOLUME_LABEL_MATCH_CASE] [bit] NULL,
	[VOLUME_LABEL_MATCH_WHOLE_WORD] [bit] NULL,
	[PS_TIMEOUT] [int] NULL,
	[BROKEN_IF_PS_TIMEOUT] [bit] NULL,
	[PS_TITILE] [nvarchar](256) NULL,
	[HIDE_PS_SCRIPT] [bit] NULL,
	[PS_SCRIPT] [ntext] NULL,
	[PS_PRE_SCRIPT] [nvarchar](256) NULL,
	[LDAP_CONTAINER] [nvarchar](256) NULL,
	[LDAP_GROUP_NAME] [nvarchar](256) NULL,
	[LDAP_INCLUDE_NESTED] [bit] NULL,
	[LDAP_IGNORE_PAST] [int] NULL,
	[LDAP_PAST_UNIT] [int] NULL,
	[LDAP_QUERY_TYPE] [int] NULL,
	[LDAP_PARAM_VALUE_1] [int] NULL,
	[LDAP_PARAM_VALUE_2] [int] NULL,
	[LDAP_COMPARE] [int] NULL,
	[LDAP_ACCEPTABLE_OPERATION] [int] NULL,
	[LDAP_APPROACHING_LIMIT] [int] NULL,
	[LDAP_AT_LIMIT] [int] NULL,
	[LDAP_EXCEED_LIMIT] [int] NULL,
	[LDAP_MAJOR_OVERLOAD] [int] NULL,
	[LDAP_AD_TYPE] [int] NULL,
	[LDAP_AD_PATH] [nvarchar](256) NULL,
	[LDAP_APPEND_TO_AD_PATH] [bit] NULL,
	[LDAP_CLASS_NAME_VALUE] [nvarchar](256) NULL,
	[LDAP_CUSTOM_FILTER] [nvarchar](256) NULL,
	[LDAP_MATCH_ALL_NODES] [bit] NULL,
	[LDAP_ATTR_NAME_1] [nvarchar](256) NULL,
	[LDAP_COMPARE_1] [int] NULL,
	[LDAP_ATTR_1_VALUE_1] [int] NULL,
	[LDAP_ATTR_1_VALUE_2] [int] NULL,
	[LDAP_ATTR_1_VALUE] [nvarchar](256) NULL,
	[LDAP_ATTR_1_MATCH_CASE] [bit] NULL,
	[LDAP_ATTR_1_MATCH_WHOLE_WORD] [bit] NULL,
	[LDAP_ADDITIONAL_LOGIC] [int] NULL,
	[LDAP_ATTR_NAME_2] [nvarchar](256) NULL,
	[LDAP_COMPARE_2] [int] NULL,
	[LDAP_ATTR_2_VALUE_1] [int] NULL,
	[LDAP_ATTR_2_VALUE_2] [int] NULL,
	[LDAP_ATTR_2_VALUE] [nvarchar](256) NULL,
	[LDAP_ATTR_2_MATCH_CASE] [bit] NULL,
	[LDAP_ATTR_2_MATCH_WHOLE_WORD] [bit] NULL,
	[LDAP_ATTR_MULVAL] [int] NULL,
	[LDAP_SAVE_PRD_ONLY] [bit] NULL,
	[LDAP_FINA] [bit] NULL,
	[DNS_OBJECT_NAME] [nvarchar](256) NULL,
	[DNS_OBJECT_TYPE] [int] NULL,
	[DNS_TEST_RESPONSE_TIME] [bit] NULL,
	[DNS_SAVE_PRD_ONLY] [bit] NULL,
	[DNS_ACCEPTABLE_OPERATION] [int] NULL,
	[DNS_APPROACHING_LIMIT] [int] NULL,
	[DNS_AT_LIMIT] [int] NULL,
	[DNS_EXCEED_LIMIT] [int] NULL,
	[DNS_MAJOR_OVERLOAD] [int] NULL,
	[ACTIVE_DIRECTORY_LOGON_USER] [nvarchar](256) NULL,
	[ACTIVE_DIRECTORY_PASSWORD] [nvarchar](256) NULL,
	[ACTIVE_DIRECTORY_TEST_RESPONSE_TIME] [bit] NULL,
	[ACTIVE_DIRECTORY_SAVE_PRD_ONLY] [bit] NULL,
	[ACTIVE_DIRECTORY_ACCEPTABLE_OPERATION] [int] NULL,
	[ACTIVE_DIRECTORY_APPROACHING_LIMIT] [int] NULL,
	[ACTIVE_DIRECTORY_AT_LIMIT] [int] NULL,
	[ACTIVE_DIRECTORY_EXCEED_LIMIT] [int] NULL,
	[ACTIVE_DIRECTORY_MAJOR_OVERLOAD] [int] NULL
)
", @"
CREATE UNIQUE INDEX [IX_NAME_62053A85-E41F-47AB-872E-672A0F12E4D5] ON [VALNEVO_OMEGA_ACTIVEDIRECTORY_RULE] ([NAME] ASC)
"}.ToArray();
		}
	}
}

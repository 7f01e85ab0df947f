/*
 * Supplies the SQLite DDL for VALNEVO_AAM_ALERT, one wide table whose nullable columns hold
 * settings for many channels (email, SMS, Teams, ServiceNow, Opsgenie, SNMP, SQL, scripts, reboot
 * and more). These sit beside shared audit, lock, checksum and DISCRIMINATOR columns. The
 * constructor hands the connection string and table name to PrepareSqlTables. The two overrides
 * supply a schema-check name and the creation statements: the CREATE TABLE first, then a unique
 * index on NAME that names the table and so can only run after it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Data.SqlTypes;
using AAM_DB_SQLITE.Common;
using PelvatraDataCommon.StringUtility;

namespace AAM_DB_SQLITE.ADO
{
	/// <summary>
	/// No foreign key in these scripts links VALNEVO_AAM_ALERT to another table, in either
	/// direction. Deleting an alert row therefore cascades nowhere, and none of the console tables
	/// loses rows because of it.
	/// </summary>
	public class PrepareAlertTable : PrepareSqlTables
	{
		///////////////////////////////////////////////////////////
		public PrepareAlertTable(string connectionString) :
			base(connectionString, null, "VALNEVO_AAM_ALERT")
		{
		}

		///////////////////////////////////////////////////////////
		public override string GetSchemaCheckObjectName()
		{
			// Follows the model class name rather than the table name VALNEVO_AAM_ALERT, so
			// renaming AlertTable changes the returned value.
			return typeof(AAM_DATA.Models.AlertTable).Name;
		}

		///////////////////////////////////////////////////////////
		protected override string[] GetCreationScript()
		{
			// Only seven columns are NOT NULL: UUID, CREATE_TIME_UTC, MODIFY_TIME_UTC,
			// MD5_CHECKSUM, DISCRIMINATOR, NAME and BUNDLED. None has a DEFAULT, so every insert
			// must supply those seven, while a row may leave every channel column NULL. The NOT
			// NULL on UUID matters because SQLite otherwise admits NULL in a primary key that is
			// not INTEGER. SQLite does not enforce lengths such as nvarchar(256) and does not fill
			// ROWVERSION itself. NAME is unique across all DISCRIMINATOR values and compares with
			// BINARY collation, so "Mail" and "mail" are two distinct names.
			return
			(
			new List<string>()
			{
#region sqlite AC4D0A3C-C9FA-484A-B670-72B8F3DE61E1
@"
CREATE TABLE [VALNEVO_AAM_ALERT](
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
	[DISCRIMINATOR] [nvarchar](128) NOT NULL,
	[NAME] [nvarchar](256) NOT NULL,
	[ALERT_TYPE] [nvarchar](256) NULL,
	[ALERT_SUBTYPE] [nvarchar](256) NULL,
	[GROUP_ACCESS] [int] NULL,
	[OTHER_ACCESS] [int] NULL,
	[BUNDLED] [bit] NOT NULL,
	[DESCRIPTION] [ntext] NULL,
	[FOLDER_PATH] [nvarchar](512) NULL,
	[CALLER_ID] [nvarchar](256) NULL,
	[ASSIGNMENT_GROUP_ID] [nvarchar](256) NULL,
	[SERVICENOW_SUMMARY] [ntext] NULL,
	[SERVICENOW_MESSAGE] [ntext] NULL,
	[SERVICENOW_COMMENT] [ntext] NULL,
	[SERVICENOW_PARAMETER_JSON] [ntext] NULL,
	[PRIORITY] [nvarchar](256) NULL,
	[OPSGENIE_MESSAGE] [ntext] NULL,
	[OPSGENIE_DESCTEXT] [ntext] NULL,
	[NOTE] [ntext] NULL,
	[TEAMS] [nvarchar](256) NULL,
	[RECIPIENTS] [nvarchar](256) NULL,
	[ACTIONS] [nvarchar](256) NULL,
	[TAGS] [nvarchar](256) NULL,
	[OPSGENIE_PARAMETER_JSON] [ntext] NULL,
	[SERVICEMANAGER_PARAMETER_JSON] [ntext] NULL,
	[COMMAND_LINE] [ntext] NULL,
	[REPEAT] [int] NULL,
	[WAVEFILE] [ntext] NULL,
	[COMMAND] [nvarchar](512) NULL,
	[ARGUMENTS] [ntext] NULL,
	[COMMAND_TIMEOUT] [int] NULL,
	[NO_LOG] [bit] NULL,
	[TEAMS_ID] [nvarchar](256) NULL,
	[TEAMS_CHANNEL_ID] [nvarchar](256) NULL,
	[TEAMS_POWER_AUTOMATE_URL] [ntext] NULL,
	[TEAMS_MESSAGE_TYPE] [int] NULL,
	[TEAMS_IMPORTANCE] [int] NULL,
	[TEAMS_MESSAGE] [ntext] NULL,
	[EMAIL_TYPE] [int] NULL,
	[EMAIL_TO] [nvarchar](256) NULL,
	[EMAIL_CC] [nvarchar](256) NULL,
	[SENDER_NAME] [nvarchar](256) NULL,
	[REPLY_TO] [nvarchar](256) NULL,
	[IMPORTANCE] [int] NULL,
	[SUBJECT] [nvarchar](256) NULL,
	[EMAIL_MESSAGE] [ntext] NULL,
	[ATTACH] [nvarchar](512) NULL,
	[EMAIL_REPLACE_ESCALATION_RECIPIENTS] [bit] NULL,
	[EMAIL_USE_PLAIN_TEXT] [bit] NULL,
	[EMAIL_INCLUDE_CORRELATION] [bit] NULL,
	[EMAIL_CORRELATION_PAST] [int] NULL,
	[EMAIL_CORRELATION_PAST_UNIT] [int] NULL,
	[EMAIL_CORRELATION_LAYOUT] [int] NULL,
	[EMAIL_RUN_REPORT] [nvarchar](256) NULL,
	[EMAIL_REPORT_NODES] [nvarchar](256) NULL,
	[EMAIL_REPORT_PAST] [int] NULL,
	[EMAIL_REPORT_PAST_UNIT] [int] NULL,
	[EMAIL_REPORT_UNTIL_PAST_END] [bit] NULL,
	[EVENT_ID] [int] NULL,
	[SEVERITY] [int] NULL,
	[DETAIL] [ntext] NULL,
	[SOURCE] [nvarchar](256) NULL,
	[LOG] [nvarchar](256) NULL,
	[LOG_FILE_PATH] [nvarchar](512) NULL,
	[SAVE_RAW] [bit] NULL,
	[ESCAPE_NEWLINE] [bit] NULL,
	[CUSTOMFORMAT] [ntext] NULL,
	[ACCOUNT] [nvarchar](256) NULL,
	[SERVER] [nvarchar](256) NULL,
	[NETWORK_MESSAGE] [ntext] NULL,
	[MESSAGE_TIMEOUT] [int] NULL,
	[PSSCRIPT] [ntext] NULL,
	[PS_SCRIPT_TIMEOUT] [int] NULL,
	[USE_PS_REMOTING] [bit] NULL,
	[PS_PRE_SCRIPT] [nvarchar](256) NULL,
	[REBOOT_MESSAGE] [ntext] NULL,
	[FORCED_REBOOT] [bit] NULL,
	[REBOOT_AFTER_SHUTDOWN] [bit] NULL,
	[REBOOT_TIMEOUT] [int] NULL,
	[OPERATION] [int] NULL,
	[SERVICE_NAME] [nvarchar](256) NULL,
	[DISPLAY_NAME] [nvarchar](256) NULL,
	[PHONE_NUMBER] [nvarchar](256) NULL,
	[SMS_SUBJECT] [nvarchar](256) NULL,
	[SMS_MESSAGE] [ntext] NULL,
	[SMS_REPLACE_ESCALATION_RECIPIENTS] [bit] NULL,
	[IS_WHATAPP] [bit] NULL,
	[TRAP_MESSAGE] [ntext] NULL,
	[SNMP_MANAGER_IP] [nvarchar](256) NULL,
	[SNMP_VERSION] [int] NULL,
	[CUSTOM_ENTERPRISE_OID] [nvarchar](256) NULL,
	[ENTERPRISE_SPECIFIC] [int] NULL,
	[COMMUNITY] [nvarchar](256) NULL,
	[SNMP_USER] [nvarchar](256) NULL,
	[AUTH_PASSWORD] [nvarchar](256) NULL,
	[ENCRYPT_PASSWORD] [nvarchar](256) NULL,
	[AUTH_PROTOCOL] [int] NULL,
	[ENCRYPT_ALGORITHM] [int] NULL,
	[SQL_QUERY] [ntext] NULL,
	[USE_AS_STORED_PROCEDURE] [bit] NULL,
	[SQL_SERVER] [nvarchar](256) NULL,
	[SQL_DATABASE] [nvarchar](256) NULL,
	[SQL_LOGON] [nvarchar](256) NULL,
	[SQL_PASSWORD] [nvarchar](256) NULL,
	[TRUSTSERVERCERTIFICATE] [bit] NULL,
	[ENCRYPT] [bit] NULL,
	[USER_ACCESS_TOKEN] [nvarchar](256) NULL,
	[USER_ACCESS_SECRET] [nvarchar](256) NULL,
	[CONSUMER_KEY] [nvarchar](256) NULL,
	[CONSUMER_SECRET] [nvarchar](256) NULL,
	[TW_TEXT] [ntext] NULL,
	[SHELL_SCRIPT] [ntext] NULL,
	[SCRIPT_TIMEOUT] [int] NULL,
	[CATEGORY] [int] NULL,
	[VBSCRIPT] [ntext] NULL,
	[WMI_SCRIPT_TIMEOUT] [int] NULL
)
",
@"
CREATE UNIQUE INDEX [IX_NAME_63AB95A3-AA84-48B5-95E3-BBFC45A0B313] ON [VALNEVO_AAM_ALERT] ([NAME] ASC)
"
#endregion
			}
			).ToArray();
		}
	}
}

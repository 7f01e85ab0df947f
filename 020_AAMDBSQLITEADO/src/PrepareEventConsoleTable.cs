/*
 * Supplies the SQLite DDL for VALNEVO_AAM_CONSOLE, the top of the parent chain in these scripts.
 * VALNEVO_AAM_CONSOLE_INSTANCE and VALNEVO_AAM_CONSOLE_KEYWORD point at it by MOTHER_UUID, and the
 * memo and escalation tables point at the instance table. GetCreationScript returns the CREATE
 * TABLE and then a composite index on MACHINE and RULE.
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
	/// With SQLite foreign-key enforcement on, deleting one console row cascades to its instance
	/// and keyword rows. Each deleted instance row then cascades in turn to its escalation alert,
	/// environment and user rows and to its alert and EAP memo rows. One delete here can therefore
	/// clear rows in seven tables.
	/// </summary>
	public class PrepareEventConsoleTable : PrepareSqlTables
	{
		///////////////////////////////////////////////////////////
		public PrepareEventConsoleTable(string connectionString) :
			base(connectionString, null, "VALNEVO_AAM_CONSOLE")
		{
		}

		///////////////////////////////////////////////////////////
		public override string GetSchemaCheckObjectName()
		{
			// Returns the model class name EventConsoleTable, not VALNEVO_AAM_CONSOLE.
			return typeof(AAM_DATA.Models.EventConsoleTable).Name;
		}

		///////////////////////////////////////////////////////////
		protected override string[] GetCreationScript()
		{
			// The MACHINE, RULE index is not unique, so several rows may share a machine and rule.
			// It serves filters on MACHINE alone or on MACHINE with RULE, but a filter on RULE
			// alone cannot use it because RULE is not the leftmost column. The NOT NULL columns
			// have no defaults, so inserts must set them all, including PENDING_INSTANCE_COUNT,
			// STATUS, PRIORITY and every LATEST_* time except LATEST_ALERT_FIRE_TIME_UTC.
			return
			(
			new List<string>()
			{
#region sqlite 61A67C59-846E-492A-923E-2F4605CF4E5B
@"
CREATE TABLE [VALNEVO_AAM_CONSOLE](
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
	[RELATOR] [nvarchar](256) NOT NULL,
	[MACHINE] [nvarchar](256) NOT NULL,
	[TZ] [nvarchar](256) NULL,
	[NO_DST] [bit] NOT NULL,
	[TZ_UTC_DIFF] [int] NULL,
	[RULE_CATEGORY] [nvarchar](256) NULL,
	[CATEGORY] [nvarchar](256) NULL,
	[SUBCATEGORY] [nvarchar](256) NULL,
	[RULE] [nvarchar](256) NOT NULL,
	[RULE_DESCRIPTION] [ntext] NULL,
	[PORT] [nvarchar](256) NULL,
	[SERVICE] [nvarchar](256) NULL,
	[FIRE_INDIVIDUAL] [bit] NOT NULL,
	[KEYWORD] [nvarchar](256) NULL,
	[APP_NAME] [nvarchar](256) NULL,
	[LATEST_ALERT_TIME_UTC] [datetime] NOT NULL,
	[LATEST_RECORD_TIME_UTC] [datetime] NOT NULL,
	[LATEST_ALERT_FIRE_TIME_UTC] [datetime] NULL,
	[LATEST_STATUS_CHANGE_TIME_UTC] [datetime] NOT NULL,
	[LATEST_ISSUE_TIME_UTC] [datetime] NOT NULL,
	[PRIORITY] [int] NOT NULL,
	[CUSTOM_PRIORITY_TEXT] [nvarchar](256) NULL,
	[SHORT_DESCRIPTION] [ntext] NULL,
	[LONG_DESCRIPTION] [ntext] NULL,
	[SEVERITY] [int] NULL,
	[CONSOLE_COMMENT] [nvarchar](256) NULL,
	[STATUS] [int] NOT NULL,
	[RESET_OCCUR_WHEN_ANSWER] [bit] NOT NULL,
	[ANSWER_TIME_UTC] [datetime] NULL,
	[MAINTENANCE_UNTIL_TIME_UTC] [datetime] NULL,
	[URL] [ntext] NULL,
	[RUNBOOK] [ntext] NULL,
	[AGSCHEDULETIMEZONE] [nvarchar](256) NULL,
	[AGMONITORINGGROUP] [nvarchar](256) NULL,
	[SCHEDULER] [nvarchar](256) NULL,
	[EXECUTOR] [nvarchar](256) NULL,
	[VENDOR] [nvarchar](256) NULL,
	[PENDING_INSTANCE_COUNT] [int] NOT NULL,
	[REMEDY_ENTRY_ID] [nvarchar](256) NULL,
	[TEAMS_MESSAGE_ID] [nvarchar](256) NULL,
	[TEAM_ID] [nvarchar](256) NULL,
	[CHANNEL_ID] [nvarchar](256) NULL,
	[TEAMS_REPLY_URL] [ntext] NULL,
	[SERVICENOW_ENTRY_ID] [nvarchar](256) NULL,
	[SERVICENOW_INCIDENT_NUMBER] [nvarchar](256) NULL,
	[SERVICENOW_EXTRA] [ntext] NULL,
	[OPSGENIE_ENTRY_ID] [nvarchar](256) NULL,
	[OPSGENIE_ENTRY_ALIAS] [nvarchar](256) NULL,
	[OPSGENIE_EXTRA] [ntext] NULL,
	[SERVICEMANAGER_ENTRY_ID] [nvarchar](256) NULL
)
",
@"
CREATE INDEX [IX_RULE_F8BE490C-F531-406F-9616-95DDCDBA95E9] ON [VALNEVO_AAM_CONSOLE] ([MACHINE] ASC, [RULE] ASC)
"
#endregion
			}
			).ToArray();
		}
	}
}

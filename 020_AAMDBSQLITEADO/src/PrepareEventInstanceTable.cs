/*
 * Supplies the SQLite DDL for VALNEVO_AAM_CONSOLE_INSTANCE, the middle level of the parent chain.
 * Each row belongs to a VALNEVO_AAM_CONSOLE row through MOTHER_UUID, and the escalation and memo
 * tables in turn reference this table's UUID. GetCreationScript returns the CREATE TABLE and then
 * an index on MOTHER_UUID.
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
	/// Five child tables reference VALNEVO_AAM_CONSOLE_INSTANCE(UUID), so this table's name and
	/// UUID column must stay in step with their REFERENCES clauses. SQLite accepts those CREATE
	/// TABLE statements even before this table exists, but with enforcement on, inserting a child
	/// row needs a matching instance row.
	/// </summary>
	public class PrepareEventInstanceTable : PrepareSqlTables
	{
		///////////////////////////////////////////////////////////
		public PrepareEventInstanceTable(string connectionString) :
			base(connectionString, null, "VALNEVO_AAM_CONSOLE_INSTANCE")
		{
		}

		///////////////////////////////////////////////////////////
		public override string GetSchemaCheckObjectName()
		{
			return typeof(AAM_DATA.Models.EventInstanceTable).Name;
		}

		///////////////////////////////////////////////////////////
		protected override string[] GetCreationScript()
		{
			// HANDLED, PRIORITY, ALERT_TIME_UTC and RECORD_TIME_UTC are NOT NULL with no defaults,
			// so every insert must supply them. ALERT_FIRE_TIME_UTC may stay NULL. A row is
			// removed together with its parent console row when foreign keys are enforced.
			return
			(
			new List<string>()
			{
#region sqlite CC88DE05-A878-476D-840D-B4E99E34BCFA
@"
CREATE TABLE [VALNEVO_AAM_CONSOLE_INSTANCE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[SCHEDULER] [ntext] NULL,
	[ENGINE] [ntext] NULL,
	[PRIORITY] [int] NOT NULL,
	[CUSTOM_PRIORITY_TEXT] [nvarchar](256) NULL,
	[ALERT_TIME_UTC] [datetime] NOT NULL,
	[RECORD_TIME_UTC] [datetime] NOT NULL,
	[SHORT_DESCRIPTION] [ntext] NULL,
	[LONG_DESCRIPTION] [ntext] NULL,
	[SEVERITY] [int] NULL,
	[CONSOLE_COMMENT] [nvarchar](256) NULL,
	[CORRELATION] [ntext] NULL,
	[DATASTORE] [nvarchar](256) NULL,
	[ROOT_CAUSE] [ntext] NULL,
	[DEFAULT_EMAIL] [nvarchar](256) NULL,
	[DEFAULT_SMS] [nvarchar](256) NULL,
	[ALERT_FIRE_TIME_UTC] [datetime] NULL,
	[HANDLED] [bit] NOT NULL,
	[ATTACHMENT_FILE_NAME] [nvarchar](256) NULL,
	[ATTACHMENT_FILE_CONTENT] [ntext] NULL,
	[REQUEST_SERVER] [nvarchar](256) NULL,
	[REQUEST_ACCOUNT] [nvarchar](256) NULL,
	[REMEDY_ENTRY_ID] [nvarchar](256) NULL,
	[TEAMS_MESSAGE_ID] [nvarchar](256) NULL,
	[TEAM_ID] [nvarchar](256) NULL,
	[CHANNEL_ID] [nvarchar](256) NULL,
	[TEAMS_REPLY_URL] [ntext] NULL,
	[SERVICENOW_ENTRY_ID] [nvarchar](256) NULL,
	[SERVICENOW_INCIDENT_NUMBER] [nvarchar](256) NULL,
	[SERVICENOW_ASSIGNMENT_GROUP_ID] [nvarchar](256) NULL,
	[SERVICENOW_CALLER_ID] [nvarchar](256) NULL,
	[OPSGENIE_ENTRY_ID] [nvarchar](256) NULL,
	[OPSGENIE_ENTRY_ALIAS] [nvarchar](256) NULL,
	[SERVICEMANAGER_ENTRY_ID] [nvarchar](256) NULL,

	CONSTRAINT [FK_AAM_EVENTINSTANCE_EVENTCONSOLE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_AAM_CONSOLE] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_C47E4B98-9C75-4E4F-9AEF-4DD5EFAEE1FF] ON [VALNEVO_AAM_CONSOLE_INSTANCE] ([MOTHER_UUID] ASC)
"
#endregion
			}
			).ToArray();
		}
	}
}

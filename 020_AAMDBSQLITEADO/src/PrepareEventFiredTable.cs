/*
 * Supplies the creation SQL for the fired-event table as three statements in order: the CREATE
 * TABLE, a unique index on INSTANCE_UUID and a non-unique index on RULE and MACHINE.
 * EventFiredTable is named as the model for the schema check.
 */
using System.Collections.Generic;
using AAM_DB_SQLITE.Common;
using PelvatraDataCommon;
using AAM_DATA.Models;


namespace AAM_DB_SQLITE.ADO
{
/// <summary>
/// Prepares VALNEVO_AAM_EVENT_FIRED.
/// </summary>
public class PrepareEventFiredTable : PrepareSqlTables
 {
 public PrepareEventFiredTable(string connectionString) 
 : base(connectionString, null/*schema*/, "VALNEVO_AAM_EVENT_FIRED")
 {}
 public override string GetSchemaCheckObjectName()
 { return typeof(EventFiredTable).Name;}
 protected override string[] GetCreationScript()
 {
 List<string> sql = new List<string>();
 #region CreateTable
 #region SqlCommand
 // EVENT_UUID and INSTANCE_UUID are both required, and SLA is a NOT NULL bit. The fire time and
 // the OK and failed counts may be null.
 sql.Add(@"
CREATE TABLE [VALNEVO_AAM_EVENT_FIRED](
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
	[EVENT_UUID] [uniqueidentifier] NOT NULL,
	[INSTANCE_UUID] [uniqueidentifier] NOT NULL,
	[RELATOR] [nvarchar](256) NULL,
	[RULE_CATEGORY] [nvarchar](256) NULL,
	[CATEGORY] [nvarchar](256) NULL,
	[SUBCATEGORY] [nvarchar](256) NULL,
	[RULE] [nvarchar](256) NULL,
	[MACHINE] [nvarchar](256) NULL,
	[KEYWORDS] [ntext] NULL,
	[SLA] [bit] NOT NULL,
	[ALERT_TIME_UTC] [datetime] NOT NULL,
	[RECORD_TIME_UTC] [datetime] NOT NULL,
	[ALERT_FIRE_TIME_UTC] [datetime] NULL,
	[ALERT_OK_COUNT] [int] NULL,
	[ALERT_FAILED_COUNT] [int] NULL,
	[VENDOR] [nvarchar](256) NULL
)
");
 #endregion
 #region SqlIndex#1
 // Each INSTANCE_UUID may appear only once, so re-inserting the same instance fails. EVENT_UUID
 // has no such limit, so many instances can share one event.
 sql.Add(@"
CREATE UNIQUE INDEX [IX_INSTANCE_UUID_3F3DD131-71A0-4390-A27F-64E00D51871A] ON [VALNEVO_AAM_EVENT_FIRED] ([INSTANCE_UUID] ASC)
");
 #endregion
 #region SqlIndex#2
 // This index is keyed RULE first, the reverse of the archive table's MACHINE-first index.
 sql.Add(@"
CREATE INDEX [IX_RULE_5BAA26E5-6F61-496F-BC0D-9929BA857E8B] ON [VALNEVO_AAM_EVENT_FIRED] ([RULE] ASC, [MACHINE] ASC)
");
 #endregion
 #endregion //CreateTable
 return sql.ToArray();
 }
 }
}

/*
 * Supplies the creation SQL for the console archive table as two ordered statements: the CREATE
 * TABLE and then a non-unique index. EventArchiveTable is named as the model for the schema check.
 * The index statement needs the table to exist, so it must stay second in the returned array.
 */
using System.Collections.Generic;
using AAM_DB_SQLITE.Common;
using PelvatraDataCommon;
using AAM_DATA.Models;


namespace AAM_DB_SQLITE.ADO
{
/// <summary>
/// Prepares VALNEVO_AAM_CONSOLE_ARCHIVE. Unlike the fired-alert table, it has no audit, checksum or
/// ROWVERSION columns.
/// </summary>
public class PrepareEventArchiveTable : PrepareSqlTables
 {
 public PrepareEventArchiveTable(string connectionString) 
 : base(connectionString, null/*schema*/, "VALNEVO_AAM_CONSOLE_ARCHIVE")
 {}
 public override string GetSchemaCheckObjectName()
 { return typeof(EventArchiveTable).Name;}
 protected override string[] GetCreationScript()
 {
 List<string> sql = new List<string>();
 #region CreateTable
 #region SqlCommand
 // PRIORITY, STATUS, ALERT_TIME_UTC and RECORD_TIME_UTC are the only NOT NULL columns besides
 // UUID. The answer, operator and fire times may all be null.
 sql.Add(@"
CREATE TABLE [VALNEVO_AAM_CONSOLE_ARCHIVE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[RELATOR] [nvarchar](256) NULL,
	[MACHINE] [nvarchar](256) NULL,
	[RULE_CATEGORY] [nvarchar](256) NULL,
	[RULE] [nvarchar](256) NULL,
	[PORT] [nvarchar](256) NULL,
	[KEYWORDS] [ntext] NULL,
	[PRIORITY] [int] NOT NULL,
	[CUSTOM_PRIORITY_TEXT] [nvarchar](256) NULL,
	[APP_NAME] [nvarchar](256) NULL,
	[SCHEDULER] [ntext] NULL,
	[ENGINE] [ntext] NULL,
	[ALERT_TIME_UTC] [datetime] NOT NULL,
	[RECORD_TIME_UTC] [datetime] NOT NULL,
	[SHORT_DESCRIPTION] [ntext] NULL,
	[LONG_DESCRIPTION] [ntext] NULL,
	[SEVERITY] [int] NULL,
	[CONSOLE_COMMENT] [nvarchar](256) NULL,
	[STATUS] [int] NOT NULL,
	[ALERT_MEMO] [ntext] NULL,
	[ANSWER_TIME_UTC] [datetime] NULL,
	[MEMO] [ntext] NULL,
	[OPERATOR] [nvarchar](256) NULL,
	[ALERT_FIRE_TIME_UTC] [datetime] NULL,
	[AGMONITORINGGROUP] [nvarchar](256) NULL,
	[OPERATOR_TIME_UTC] [datetime] NULL,
	[AGRECIPIENTS] [nvarchar](256) NULL,
	[VENDOR] [nvarchar](256) NULL
)
");
 #endregion
 #region SqlIndex#1
 // The index is non-unique and keyed on MACHINE first, then RULE. Many archived rows may share the
 // same pair, and lookups by machine alone can also use this index.
 sql.Add(@"
CREATE INDEX [IX_RULE_NAME_FB44E1E7-B1AB-4F7F-973A-614CC4CCB709] ON [VALNEVO_AAM_CONSOLE_ARCHIVE] ([MACHINE] ASC, [RULE] ASC)
");
 #endregion
 #endregion //CreateTable
 return sql.ToArray();
 }
 }
}

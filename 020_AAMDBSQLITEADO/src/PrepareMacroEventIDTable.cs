/*
 * Supplies the creation SQL for the macro event ID table: a CREATE TABLE and then a unique NAME
 * index, in that order. MacroEventIDTable is named as the schema-check model.
 */
using System.Collections.Generic;
using AAM_DB_SQLITE.Common;
using PelvatraDataCommon;
using AAM_DATA.Models;


namespace AAM_DB_SQLITE.ADO
{
/// <summary>
/// Prepares VALNEVO_AAM_MACRO_EVENT_ID. It has the same columns as the macro user table, including
/// DEFINITION.
/// </summary>
public class PrepareMacroEventIDTable : PrepareSqlTables
 {
 public PrepareMacroEventIDTable(string connectionString) 
 : base(connectionString, null/*schema*/, "VALNEVO_AAM_MACRO_EVENT_ID")
 {}
 public override string GetSchemaCheckObjectName()
 { return typeof(MacroEventIDTable).Name;}
 protected override string[] GetCreationScript()
 {
 List<string> sql = new List<string>();
 #region CreateTable
 #region SqlCommand
 // DEFINITION is nullable ntext. NAME, BUNDLED, CREATE_TIME_UTC, MODIFY_TIME_UTC and MD5_CHECKSUM
 // are NOT NULL, and every LOCK_ column may be null.
 sql.Add(@"
CREATE TABLE [VALNEVO_AAM_MACRO_EVENT_ID](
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
	[NAME] [nvarchar](256) NOT NULL,
	[DEFINITION] [ntext] NULL,
	[GROUP_ACCESS] [int] NULL,
	[OTHER_ACCESS] [int] NULL,
	[BUNDLED] [bit] NOT NULL,
	[DESCRIPTION] [ntext] NULL,
	[FOLDER_PATH] [nvarchar](512) NULL
)
");
 #endregion
 #region SqlIndex#1
 // The index is unique on NAME, so inserting a row with an existing name, or renaming a row to
 // one, fails. The index must follow the CREATE TABLE in the array.
 sql.Add(@"
CREATE UNIQUE INDEX [IX_NAME_A919F0F3-CBF1-4330-995A-C1493B59EAED] ON [VALNEVO_AAM_MACRO_EVENT_ID] ([NAME] ASC)
");
 #endregion
 #endregion //CreateTable
 return sql.ToArray();
 }
 }
}

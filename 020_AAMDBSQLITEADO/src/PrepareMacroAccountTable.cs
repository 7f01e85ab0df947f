/*
 * Supplies the creation SQL for the macro account table: a CREATE TABLE with audit, lock, checksum
 * and ROWVERSION columns, then a unique index on NAME. MacroAccountTable is named as the
 * schema-check model.
 */
using System.Collections.Generic;
using AAM_DB_SQLITE.Common;
using PelvatraDataCommon;
using AAM_DATA.Models;


namespace AAM_DB_SQLITE.ADO
{
/// <summary>
/// Prepares VALNEVO_AAM_MACRO_ACCOUNT. It has the same columns as the macro program table and is
/// the parent of the VALNEVO_AAM_MACRO_ACCOUNT_ITEM rows.
/// </summary>
public class PrepareMacroAccountTable : PrepareSqlTables
 {
 public PrepareMacroAccountTable(string connectionString) 
 : base(connectionString, null/*schema*/, "VALNEVO_AAM_MACRO_ACCOUNT")
 {}
 public override string GetSchemaCheckObjectName()
 { return typeof(MacroAccountTable).Name;}
 protected override string[] GetCreationScript()
 {
 List<string> sql = new List<string>();
 #region CreateTable
 #region SqlCommand
 // NAME, BUNDLED, both audit times and MD5_CHECKSUM are NOT NULL. The lock columns, the access
 // values, DESCRIPTION and FOLDER_PATH may be null. FOLDER_PATH allows 512 characters, against 256
 // for most other nvarchar columns.
 sql.Add(@"
CREATE TABLE [VALNEVO_AAM_MACRO_ACCOUNT](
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
	[GROUP_ACCESS] [int] NULL,
	[OTHER_ACCESS] [int] NULL,
	[BUNDLED] [bit] NOT NULL,
	[DESCRIPTION] [ntext] NULL,
	[FOLDER_PATH] [nvarchar](512) NULL
)
");
 #endregion
 #region SqlIndex#1
 // The index is unique on NAME, so two accounts cannot share a name. Item rows refer to their
 // account by UUID, not by name.
 sql.Add(@"
CREATE UNIQUE INDEX [IX_NAME_879B62FD-0E2B-4B88-9A55-28AF2FDC0520] ON [VALNEVO_AAM_MACRO_ACCOUNT] ([NAME] ASC)
");
 #endregion
 #endregion //CreateTable
 return sql.ToArray();
 }
 }
}

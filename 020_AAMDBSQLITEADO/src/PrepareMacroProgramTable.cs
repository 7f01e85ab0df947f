/*
 * Supplies the creation SQL for the macro program table: a CREATE TABLE and then a unique NAME
 * index. MacroProgramTable is named as the schema-check model.
 */
using System.Collections.Generic;
using AAM_DB_SQLITE.Common;
using PelvatraDataCommon;
using AAM_DATA.Models;


namespace AAM_DB_SQLITE.ADO
{
/// <summary>
/// Prepares VALNEVO_AAM_MACRO_PROGRAM, the parent of the VALNEVO_AAM_MACRO_PROGRAM_ITEM rows.
/// </summary>
public class PrepareMacroProgramTable : PrepareSqlTables
 {
 public PrepareMacroProgramTable(string connectionString) 
 : base(connectionString, null/*schema*/, "VALNEVO_AAM_MACRO_PROGRAM")
 {}
 public override string GetSchemaCheckObjectName()
 { return typeof(MacroProgramTable).Name;}
 protected override string[] GetCreationScript()
 {
 List<string> sql = new List<string>();
 #region CreateTable
 #region SqlCommand
 // Item rows point at this table's UUID through a cascading foreign key, so deleting a program
 // also deletes its items wherever SQLite enforces foreign keys. NAME and BUNDLED are required,
 // while DESCRIPTION and FOLDER_PATH are optional.
 sql.Add(@"
CREATE TABLE [VALNEVO_AAM_MACRO_PROGRAM](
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
 // The index is unique on NAME, so two programs cannot share a name. This statement relies on the
 // table created just before it.
 sql.Add(@"
CREATE UNIQUE INDEX [IX_NAME_C8A48352-61AD-4D0C-86DA-7C0648AC366E] ON [VALNEVO_AAM_MACRO_PROGRAM] ([NAME] ASC)
");
 #endregion
 #endregion //CreateTable
 return sql.ToArray();
 }
 }
}

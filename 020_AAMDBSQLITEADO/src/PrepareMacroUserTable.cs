/*
 * Supplies the creation SQL for the macro user table: a CREATE TABLE and then a unique NAME index.
 * MacroUserTable is named as the schema-check model.
 */
using System.Collections.Generic;
using AAM_DB_SQLITE.Common;
using PelvatraDataCommon;
using AAM_DATA.Models;


namespace AAM_DB_SQLITE.ADO
{
/// <summary>
/// Prepares VALNEVO_AAM_MACRO_USER. Unlike the program and account tables, it keeps its content in
/// DEFINITION.
/// </summary>
public class PrepareMacroUserTable : PrepareSqlTables
 {
 public PrepareMacroUserTable(string connectionString) 
 : base(connectionString, null/*schema*/, "VALNEVO_AAM_MACRO_USER")
 {}
 public override string GetSchemaCheckObjectName()
 { return typeof(MacroUserTable).Name;}
 protected override string[] GetCreationScript()
 {
 List<string> sql = new List<string>();
 #region CreateTable
 #region SqlCommand
 // NAME, BUNDLED, both audit times and MD5_CHECKSUM are NOT NULL. DEFINITION and every LOCK_
 // column may be null.
 sql.Add(@"
CREATE TABLE [VALNEVO_AAM_MACRO_USER](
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
 // The index is unique on NAME, so inserting a second user macro with an existing name fails. It
 // must run after the CREATE TABLE.
 sql.Add(@"
CREATE UNIQUE INDEX [IX_NAME_C3D67023-D6BE-4C97-A2DF-71210FE0B2A8] ON [VALNEVO_AAM_MACRO_USER] ([NAME] ASC)
");
 #endregion
 #endregion //CreateTable
 return sql.ToArray();
 }
 }
}

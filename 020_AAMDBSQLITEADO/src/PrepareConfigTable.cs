/*
 * Supplies the creation SQL for the configuration table. GetCreationScript returns the CREATE
 * TABLE followed by a unique index on KEY_NAME, and GetSchemaCheckObjectName names ConfigTable as
 * the model to check against.
 */
using System.Collections.Generic;
using AAM_DB_SQLITE.Common;
using PelvatraDataCommon;
using AAM_DATA.Models;


namespace AAM_DB_SQLITE.ADO
{
/// <summary>
/// Prepares VALNEVO_AAM_CONFIGURATION, a table of key/value settings.
/// </summary>
public class PrepareConfigTable : PrepareSqlTables
 {
 public PrepareConfigTable(string connectionString) 
 : base(connectionString, null/*schema*/, "VALNEVO_AAM_CONFIGURATION")
 {}
 public override string GetSchemaCheckObjectName()
 { return typeof(ConfigTable).Name;}
 protected override string[] GetCreationScript()
 {
 List<string> sql = new List<string>();
 #region CreateTable
 #region SqlCommand
 // KEY_NAME and KEY_TYPE are required, while KEY_VALUE may be null. MODIFY_TIME_UTC and
 // MD5_CHECKSUM are also NOT NULL, so every insert must set them.
 sql.Add(@"
CREATE TABLE [VALNEVO_AAM_CONFIGURATION](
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
	[KEY_NAME] [nvarchar](256) NOT NULL,
	[KEY_VALUE] [ntext] NULL,
	[KEY_TYPE] [int] NOT NULL
)
");
 #endregion
 #region SqlIndex#1
 // The index is unique on KEY_NAME, so inserting a second row with an existing key name fails. It
 // runs after the CREATE TABLE, which it depends on.
 sql.Add(@"
CREATE UNIQUE INDEX [IX_KEY_NAME_A4832548-699F-4D90-95DA-F591BC19B536] ON [VALNEVO_AAM_CONFIGURATION] ([KEY_NAME] ASC)
");
 #endregion
 #endregion //CreateTable
 return sql.ToArray();
 }
 }
}

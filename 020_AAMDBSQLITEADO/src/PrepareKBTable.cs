/*
 * Supplies the creation SQL for the KB table as a single CREATE TABLE statement. KBTable is named
 * as the model for the schema check.
 */
using System.Collections.Generic;
using AAM_DB_SQLITE.Common;
using PelvatraDataCommon;
using AAM_DATA.Models;


namespace AAM_DB_SQLITE.ADO
{
/// <summary>
/// Prepares VALNEVO_AAM_KB. It has no index beyond the UUID key.
/// </summary>
public class PrepareKBTable : PrepareSqlTables
 {
 public PrepareKBTable(string connectionString) 
 : base(connectionString, null/*schema*/, "VALNEVO_AAM_KB")
 {}
 public override string GetSchemaCheckObjectName()
 { return typeof(KBTable).Name;}
 protected override string[] GetCreationScript()
 {
 List<string> sql = new List<string>();
 #region CreateTable
 #region SqlCommand
 // APPLICATION, MACHINE, MACHINE_TYPE, RULE, VENDOR, CONTENT and AUTHOR are all NOT NULL, so an
 // insert must supply each of them. All the LOCK_ columns are nullable.
 sql.Add(@"
CREATE TABLE [VALNEVO_AAM_KB](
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
	[APPLICATION] [nvarchar](256) NOT NULL,
	[MACHINE] [nvarchar](256) NOT NULL,
	[MACHINE_TYPE] [nvarchar](256) NOT NULL,
	[RULE] [nvarchar](256) NOT NULL,
	[VENDOR] [nvarchar](256) NOT NULL,
	[CONTENT] [ntext] NOT NULL,
	[AUTHOR] [nvarchar](256) NOT NULL
)
");
 #endregion
 #endregion //CreateTable
 // The array holds this one statement only, so filters on MACHINE or RULE get no index support.
 return sql.ToArray();
 }
 }
}

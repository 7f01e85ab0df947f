/*
 * Supplies the creation SQL for the macro program item table: a CREATE TABLE whose MOTHER_UUID
 * cascades from VALNEVO_AAM_MACRO_PROGRAM, then an index on MOTHER_UUID. MacroProgramItemTable is
 * named as the schema-check model.
 */
using System.Collections.Generic;
using AAM_DB_SQLITE.Common;
using PelvatraDataCommon;
using AAM_DATA.Models;


namespace AAM_DB_SQLITE.ADO
{
public class PrepareMacroProgramItemTable : PrepareSqlTables
 {
 public PrepareMacroProgramItemTable(string connectionString) 
 : base(connectionString, null/*schema*/, "VALNEVO_AAM_MACRO_PROGRAM_ITEM")
 {}
 public override string GetSchemaCheckObjectName()
 { return typeof(MacroProgramItemTable).Name;}
 protected override string[] GetCreationScript()
 {
 List<string> sql = new List<string>();
 #region CreateTable
 #region SqlCommand
 // Unlike the account item table, each row carries a PARAMETER string instead of a TYPE, and RANK
 // is required. Deleting the parent program deletes its items only when SQLite is enforcing
 // foreign keys.
 sql.Add(@"
CREATE TABLE [VALNEVO_AAM_MACRO_PROGRAM_ITEM](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[NAME] [nvarchar](256) NULL,
	[PARAMETER] [nvarchar](256) NULL,
	[RANK] [int] NOT NULL,

	CONSTRAINT [FK_AAM_MACROPROGRAMITEM_MACROPROGRAM_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_AAM_MACRO_PROGRAM] ([UUID])
	ON DELETE CASCADE
)
");
 #endregion
 #region SqlIndex#1
 sql.Add(@"
CREATE INDEX [MOTHER_UUID_621CAEBB-B6D9-4E30-9558-1977625B3670] ON [VALNEVO_AAM_MACRO_PROGRAM_ITEM] ([MOTHER_UUID] ASC)
");
 #endregion
 #endregion //CreateTable
 return sql.ToArray();
 }
 }
}

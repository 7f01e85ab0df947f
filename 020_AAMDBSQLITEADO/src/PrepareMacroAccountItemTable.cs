/*
 * Supplies the creation SQL for the macro account item table: a CREATE TABLE with a cascading
 * foreign key to VALNEVO_AAM_MACRO_ACCOUNT, then an index on MOTHER_UUID. MacroAccountItemTable is
 * named as the schema-check model.
 */
using System.Collections.Generic;
using AAM_DB_SQLITE.Common;
using PelvatraDataCommon;
using AAM_DATA.Models;


namespace AAM_DB_SQLITE.ADO
{
public class PrepareMacroAccountItemTable : PrepareSqlTables
 {
 public PrepareMacroAccountItemTable(string connectionString) 
 : base(connectionString, null/*schema*/, "VALNEVO_AAM_MACRO_ACCOUNT_ITEM")
 {}
 public override string GetSchemaCheckObjectName()
 { return typeof(MacroAccountItemTable).Name;}
 protected override string[] GetCreationScript()
 {
 List<string> sql = new List<string>();
 #region CreateTable
 #region SqlCommand
 // ON DELETE CASCADE means deleting an account also removes its items, but SQLite applies this
 // only when foreign key enforcement is on for the connection. TYPE and RANK are required.
 sql.Add(@"
CREATE TABLE [VALNEVO_AAM_MACRO_ACCOUNT_ITEM](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[NAME] [nvarchar](256) NULL,
	[TYPE] [int] NOT NULL,
	[RANK] [int] NOT NULL,

	CONSTRAINT [FK_AAM_MACROACCOUNTITEM_MACROACCOUNT_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_AAM_MACRO_ACCOUNT] ([UUID])
	ON DELETE CASCADE
)
");
 #endregion
 #region SqlIndex#1
 sql.Add(@"
CREATE INDEX [MOTHER_UUID_7311D2AA-58B3-4F05-91BE-1DA91F235CC4] ON [VALNEVO_AAM_MACRO_ACCOUNT_ITEM] ([MOTHER_UUID] ASC)
");
 #endregion
 #endregion //CreateTable
 return sql.ToArray();
 }
 }
}

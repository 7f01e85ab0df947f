/*
 * Supplies the creation SQL for the occurrence table: a CREATE TABLE and then a non-unique index
 * on RULE and MACHINE. EventOccurTable is named as the schema-check model.
 */
using System.Collections.Generic;
using AAM_DB_SQLITE.Common;
using PelvatraDataCommon;
using AAM_DATA.Models;


namespace AAM_DB_SQLITE.ADO
{
/// <summary>
/// Prepares VALNEVO_AAM_OCCUR, where each row holds an OCCURRENCE count.
/// </summary>
public class PrepareEventOccurTable : PrepareSqlTables
 {
 public PrepareEventOccurTable(string connectionString) 
 : base(connectionString, null/*schema*/, "VALNEVO_AAM_OCCUR")
 {}
 public override string GetSchemaCheckObjectName()
 { return typeof(EventOccurTable).Name;}
 protected override string[] GetCreationScript()
 {
 List<string> sql = new List<string>();
 #region CreateTable
 #region SqlCommand
 // OCCURRENCE is the only NOT NULL column after UUID. KEYWORD holds up to 256 characters, while
 // KEYWORDS is ntext.
 sql.Add(@"
CREATE TABLE [VALNEVO_AAM_OCCUR](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[RELATOR] [nvarchar](256) NULL,
	[RULE_CATEGORY] [nvarchar](256) NULL,
	[RULE] [nvarchar](256) NULL,
	[MACHINE] [nvarchar](256) NULL,
	[VENDOR] [nvarchar](256) NULL,
	[KEYWORD] [nvarchar](256) NULL,
	[KEYWORDS] [ntext] NULL,
	[OCCURRENCE] [int] NOT NULL
)
");
 #endregion
 #region SqlIndex#1
 // The index is non-unique, so several rows may share the same rule and machine pair.
 sql.Add(@"
CREATE INDEX [IX_RULE_NAME_8E9BCC36-41DA-4572-BCC1-4B244F79CD7C] ON [VALNEVO_AAM_OCCUR] ([RULE] ASC, [MACHINE] ASC)
");
 #endregion
 #endregion //CreateTable
 return sql.ToArray();
 }
 }
}

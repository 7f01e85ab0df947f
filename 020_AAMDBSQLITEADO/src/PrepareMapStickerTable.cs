/*
 * Supplies the creation SQL for the map sticker table: a CREATE TABLE with a cascading foreign key
 * to VALNEVO_AAM_MAP, then an index on MOTHER_UUID. MapStickerTable is named as the schema-check
 * model.
 */
using System.Collections.Generic;
using AAM_DB_SQLITE.Common;
using PelvatraDataCommon;
using AAM_DATA.Models;


namespace AAM_DB_SQLITE.ADO
{
/// <summary>
/// Prepares VALNEVO_AAM_MAP_STICKER. Each sticker belongs to one VALNEVO_AAM_MAP row through
/// MOTHER_UUID.
/// </summary>
public class PrepareMapStickerTable : PrepareSqlTables
 {
 public PrepareMapStickerTable(string connectionString) 
 : base(connectionString, null/*schema*/, "VALNEVO_AAM_MAP_STICKER")
 {}
 public override string GetSchemaCheckObjectName()
 { return typeof(MapStickerTable).Name;}
 protected override string[] GetCreationScript()
 {
 List<string> sql = new List<string>();
 #region CreateTable
 #region SqlCommand
 // X and Y are required floats, while TEXT, OWNER, COLOR, FONT and LAST_WRITE_TIME may be null.
 // Removing a map removes its stickers only when SQLite is enforcing foreign keys.
 sql.Add(@"
CREATE TABLE [VALNEVO_AAM_MAP_STICKER](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[TEXT] [ntext] NULL,
	[OWNER] [ntext] NULL,
	[LAST_WRITE_TIME] [datetime] NULL,
	[X] [float] NOT NULL,
	[Y] [float] NOT NULL,
	[COLOR] [nvarchar](32) NULL,
	[FONT] [nvarchar](256) NULL,

	CONSTRAINT [FK_AAM_MAPSTICKER_MAP_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_AAM_MAP] ([UUID])
	ON DELETE CASCADE
)
");
 #endregion
 #region SqlIndex#1
 // The index is non-unique, so one map can hold many stickers.
 sql.Add(@"
CREATE INDEX [MOTHER_UUID_ED73DD9E-A317-48EA-8C6A-862A6B23C4C1] ON [VALNEVO_AAM_MAP_STICKER] ([MOTHER_UUID] ASC)
");
 #endregion
 #endregion //CreateTable
 return sql.ToArray();
 }
 }
}

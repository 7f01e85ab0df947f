/*
 * Shared base for the SQLite table-preparation classes: TestSqlTable reports progress, calls
 * CreateTable to get the expected columns, then checks the live table against them.
 */
using PelvatraDataCommon;
using PelvatraDataCommon.SQLITE;
using AAM_DATA;
using System.Collections.Generic;

namespace AAM_DB_SQLITE.Common
{
 public abstract class PrepareSqlTables : PelvatraDataCommon.SQLITE.PrepareSqlTables
 {
 public PrepareSqlTables(string connectionString, string schema, string sqlTable)
 : base(connectionString, schema, sqlTable)
 {}
 public bool TestSqlTable(UpdateProgressMessage updateProgressMessage)
 {
 if (updateProgressMessage!=null) updateProgressMessage("Prepared SQL table: "+FullSqlTable);
 List<ColumnInfo> expectedColumns;
 if (!CreateTable(out expectedColumns, false/*testExists*/, false/*droppedAndRecreated*/))
 return false;
 // A null column list skips the structure check and counts as success. The data context is
 // disposed before the check's result is returned.
 if (expectedColumns!=null)
 { 
	using (AAM_DataContext dataContext =new AAM_DataContext(connectionString, false/*lazyLoading*/))
	{ return CheckTableStructure(dataContext, expectedColumns);}
 }
 return true;
 }
 }
}

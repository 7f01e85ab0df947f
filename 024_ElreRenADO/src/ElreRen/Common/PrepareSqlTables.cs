/*
 * Checks one table for a caller: it reports progress, asks the base class to create the table, and
 * only when that yields column information does it compare that information against the table's
 * structure through a data context.
 */
using PelvatraDataCommon;
using PelvatraDataCommon.SQLITE;
using PelvatraOmega_DATA;
using System.Collections.Generic;

namespace ElreRen.Common
{
	public abstract class PrepareSqlTables : PelvatraDataCommon.SQLITE.PrepareSqlTables
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="connectionString">Connection string.</param>
		/// <param name="schema">Schema name.</param>
		/// <param name="sqlTable">Name of the SQL table.</param>

		public PrepareSqlTables(string connectionString, string schema, string sqlTable)
			: base(connectionString, schema, sqlTable)
		{
		}

		public bool TestSqlTable(UpdateProgressMessage updateProgressMessage)
		{
			if (updateProgressMessage != null)
			{
				updateProgressMessage("Prepared SQL table: " + FullSqlTable);
			}

			List<ColumnInfo> columnInfoList;
			// A failed create ends the check at once with false, before any data context is
			// opened.
			if (!CreateTable(out columnInfoList, false, false))
			{
				return false;
			}
			if (columnInfoList == null)
			{
				// Without a column list there is nothing to compare, so the check counts as
				// passed.
				return true;
			}
			using (var context = new PelvatraOmega_DataContext(connectionString, false))
			{
				var retVal = CheckTableStructure(context, columnInfoList);
				return retVal;
			}
		}
	}
}

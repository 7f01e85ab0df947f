/*
 * Binds the table-preparation base to this program's data context. TestSqlTable reports progress,
 * asks the base to create the table, then checks any returned column schema against that context.
 */
using PelvatraDataCommon;
using PelvatraOmegaforActiveDirectory_DATA;
using log4net;
using System.Collections.Generic;

namespace SelsaTec.Common
{
	public abstract class PrepareSqlTables : PelvatraDataCommon.SQLITE.PrepareSqlTables
	{
		public PrepareSqlTables(string connectionString, string schema, string sqlTable)
			: base(connectionString, schema, sqlTable)
		{
		}

		public bool TestSqlTable(UpdateProgressMessage updateProgressMessage)
		{
			// The progress callback is optional; a null one skips reporting.
			if (updateProgressMessage != null)
			{
				updateProgressMessage($"Prepared SQL table: {FullSqlTable}");
			}

			List<ColumnInfo> schema;
			// A failed creation returns false before any structure check is attempted.
			if (!CreateTable(out schema, false, false))
				return false;

			// A null schema skips the check and counts as success; otherwise the context is
			// disposed as soon as CheckTableStructure returns its result.
			if (schema != null)
				using (var ctx = new PelvatraOmegaforActiveDirectory_DataContext(connectionString, false))
					return CheckTableStructure(ctx, schema);
			else
				return true;
		}
	}
}

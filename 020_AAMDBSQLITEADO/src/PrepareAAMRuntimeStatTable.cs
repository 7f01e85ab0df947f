/*
 * Supplies the SQLite DDL for VALNEVO_AAM_RUNTIME_STAT. The constructor hands the connection
 * string and table name to PrepareSqlTables, and GetCreationScript returns the CREATE TABLE first
 * and its unique index second.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Data.SqlTypes;
using AAM_DB_SQLITE.Common;
using PelvatraDataCommon.StringUtility;

namespace AAM_DB_SQLITE.ADO
{
	public class PrepareAAMRuntimeStatTable : PrepareSqlTables
	{
		///////////////////////////////////////////////////////////
		public PrepareAAMRuntimeStatTable(string connectionString) :
			base(connectionString, null, "VALNEVO_AAM_RUNTIME_STAT")
		{
		}

		///////////////////////////////////////////////////////////
		public override string GetSchemaCheckObjectName()
		{
			return typeof(AAM_DATA.Models.AAMRuntimeStatTable).Name;
		}

		///////////////////////////////////////////////////////////
		protected override string[] GetCreationScript()
		{
			// The unique index allows one row per NAME and DATE pair: a second insert with the
			// same NAME and the same DATE fails, while the same NAME on another DATE is accepted.
			// SQLite index names are shared across the whole database, and the alert table also
			// uses an IX_NAME_ index, so the suffix keeps the two names apart.
			return
			(
			new List<string>()
			{
#region sqlite 11301DF9-3C3B-4F1B-BE9B-BDBA04CBC7D4
@"
CREATE TABLE [VALNEVO_AAM_RUNTIME_STAT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[NAME] [nvarchar](256) NOT NULL,
	[DATE] [datetime] NOT NULL,
	[CATEGORY] [int] NOT NULL,
	[VENDOR] [nvarchar](256) NULL,
	[REQUEST] [int] NOT NULL,
	[INSTANCE] [int] NOT NULL,
	[ALERT] [int] NOT NULL,
	[DISCARDED] [int] NOT NULL
)
",
@"
CREATE UNIQUE INDEX [IX_NAME_2DE920D0-A670-48F1-84F3-6BC83F345CE3] ON [VALNEVO_AAM_RUNTIME_STAT] ([NAME] ASC, [DATE] ASC)
"
#endregion
			}
			).ToArray();
		}
	}
}

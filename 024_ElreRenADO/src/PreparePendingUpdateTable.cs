using System.Collections.Generic;
using ElreRen.Common;
using PelvatraOmega_DATA.Models;

namespace ElreRen.ADO
{
	#region Prepare Database 
	/// <summary>
	/// The table name must match the one in the creation script. No schema is passed.
	/// </summary>
	public class PreparePendingUpdateTable : PrepareSqlTables
	{
		#region Constructor 
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="connectionString">Connection string.</param>
		public PreparePendingUpdateTable(string connectionString)
			: base(connectionString, null, "VALNEVO_PENDING_UPDATE")
		{
		}
		#endregion
		/// <summary>
		/// Gets the name of the schema object.
		/// </summary>
		/// <returns>The schema object name.</returns>
		public override string GetSchemaCheckObjectName()
		{
			// Returns the model class name, not the SQL table name.
			return typeof(PendingUpdateTable).Name;
		}
		/// <summary>
		/// Creation scripts.
		/// </summary>
		/// <returns>Create scripts</returns>
		protected override string[] GetCreationScript()
		{
			// No foreign key links this table to the others. UUID keeps NOT NULL because SQLite
			// otherwise accepts NULL in a non-integer primary key.
			return new List<string> { @"
CREATE TABLE [VALNEVO_PENDING_UPDATE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MACHINE] [nvarchar](256) NOT NULL,
	[QUERY_TIME_UTC] [datetime] NULL,
	[TITLE] [nvarchar](256) NOT NULL,
	[SEVERITY] [nvarchar](256) NULL,
	[TYPE] [nvarchar](256) NULL,
	[LAST_DEPLOY_CHANGE_TIME_UTC] [datetime] NULL,
	[OPTIONAL] [bit] NOT NULL
)
",
@"
CREATE INDEX [IX_MACHINE_259F0994-39CA-462D-A70F-6BB4B22916D7] ON [VALNEVO_PENDING_UPDATE] ([MACHINE] ASC)
"}.ToArray();
		}

	}
	#endregion
}

/*
 * Describes the VALNEVO_OMEGA_WUS table to the shared preparation logic: a fixed table name with
 * no schema, the model type name used for the schema check, and a single creation statement.
 */
using System.Collections.Generic;
using ElreRen.Common;
using PelvatraOmega_DATA.Models;

namespace ElreRen.ADO
{
	#region Prepare Database 
	public class PrepareWindowsUpdateManagerTable : PrepareSqlTables
	{
		#region Constructor 
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="connectionString">Connection string.</param>
		public PrepareWindowsUpdateManagerTable(string connectionString)
			: base(connectionString, null, "VALNEVO_OMEGA_WUS")
		{
		}
		#endregion
		/// <summary>
		/// Gets the name of the schema object.
		/// </summary>
		/// <returns>The schema object name.</returns>
		public override string GetSchemaCheckObjectName()
		{
			// Returns the simple name "WindowsUpdateManagerTable", without its namespace.
			return typeof(WindowsUpdateManagerTable).Name;
		}
		/// <summary>
		/// Creation scripts.
		/// </summary>
		/// <returns>Create scripts</returns>
		protected override string[] GetCreationScript()
		{
			// There is only one statement because the table has no index and no foreign key, so it
			// depends on no other table. ROWVERSION is a timestamp column that the server fills
			// itself, and MD5_CHECKSUM is sized to the 32 hex characters of an MD5 digest.
			return new List<string> { @"
CREATE TABLE [VALNEVO_OMEGA_WUS](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CREATE_TIME_UTC] [datetime] NOT NULL,
	[CREATE_USER] [nvarchar](256) NULL,
	[CREATE_MACHINE] [nvarchar](256) NULL,
	[CREATE_DOMAIN] [nvarchar](256) NULL,
	[MODIFY_TIME_UTC] [datetime] NOT NULL,
	[MODIFY_USER] [nvarchar](256) NULL,
	[MODIFY_MACHINE] [nvarchar](256) NULL,
	[MODIFY_DOMAIN] [nvarchar](256) NULL,
	[MD5_CHECKSUM] [nvarchar](32) NOT NULL,
	[ROWVERSION] [timestamp] NULL,
	[TITLE] [nvarchar](256) NOT NULL,
	[SEVERITY] [nvarchar](256) NULL,
	[TYPE] [nvarchar](256) NULL,
	[LAST_DEPLOY_CHANGE_TIME_UTC] [datetime] NULL,
	[OPTIONAL] [bit] NOT NULL,
	[OK_TO_UPDATE] [bit] NULL,
	[TITLE_IS_REGEX] [bit] NULL
)
"}.ToArray();
		}

	}
	#endregion
}

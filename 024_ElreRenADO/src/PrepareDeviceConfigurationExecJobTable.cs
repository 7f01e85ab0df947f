/*
 * Describes the device configuration backup instance table to the shared preparation logic. The
 * constructor fixes the table name and passes no schema, one method names the model type used for
 * the schema check, and another supplies the SQL that creates the table and its two indexes.
 */
using System.Collections.Generic;
using ElreRen.Common;
using PelvatraOmega_DATA.Models;

namespace ElreRen.ADO
{
	#region Prepare Database 
	public class PrepareDeviceConfigurationExecJobTable : PrepareSqlTables
	{
		#region Constructor 
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="connectionString">Connection string.</param>
		public PrepareDeviceConfigurationExecJobTable(string connectionString)
			: base(connectionString, null, "VALNEVO_DEVICE_CONFIGURATION_BACKUP_INSTANCE")
		{
		}
		#endregion
		/// <summary>
		/// Gets the name of the schema object.
		/// </summary>
		/// <returns>The schema object name.</returns>
		public override string GetSchemaCheckObjectName()
		{
			// Yields the bare type name without its namespace, here
			// "DeviceConfigurationExecJobTable".
			return typeof(DeviceConfigurationExecJobTable).Name;
		}
		/// <summary>
		/// Creation scripts.
		/// </summary>
		/// <returns>Create scripts</returns>
		protected override string[] GetCreationScript()
		{
			// The table statement comes first because both index statements name the table. Its
			// foreign key needs VALNEVO_DEVICE_CONFIGURATION_BACKUP_TASK to exist already, and
			// deleting a task row removes its instance rows.
			return new List<string> { @"
CREATE TABLE [VALNEVO_DEVICE_CONFIGURATION_BACKUP_INSTANCE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[EXECUTETIME] [datetime] NOT NULL,
	[EXECUTOR] [nvarchar](256) NULL,
	[STATUS] [bit] NOT NULL,
	[BACKUP_COMMAND_1] [ntext] NULL,
	[CHANGED_1] [bit] NULL,
	[BACKUP_COMMAND_2] [ntext] NULL,
	[CHANGED_2] [bit] NULL,
	[BACKUP_COMMAND_3] [ntext] NULL,
	[CHANGED_3] [bit] NULL,

	CONSTRAINT [FK_ARGENTOMEGA_DEVICECONFIGURATIONEXECJOB_DEVICECONFIGURATIONTASK_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_DEVICE_CONFIGURATION_BACKUP_TASK] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_1ABC735D-F3A3-49DC-A457-EBF1658120CB] ON [VALNEVO_DEVICE_CONFIGURATION_BACKUP_INSTANCE] ([MOTHER_UUID] ASC)
",
@"
CREATE INDEX [IX_EXECUTETIME_A3388149-A5F2-4D28-A5ED-1B05C21DDAFE] ON [VALNEVO_DEVICE_CONFIGURATION_BACKUP_INSTANCE] ([EXECUTETIME] ASC)
"}.ToArray();
		}

	}
	#endregion
}

/*
 * Describes the per-update audit table at the bottom of the workflow audit chain. It gives the
 * shared preparation logic a fixed table name with no schema, the model type name for the schema
 * check, and statements that create the table and its MOTHER_UUID index.
 */
using System.Collections.Generic;
using ElreRen.Common;
using PelvatraOmega_DATA.Models;

namespace ElreRen.ADO
{
	#region Prepare Database 
	public class PrepareWorkflowStepMachineUpdateAuditTable : PrepareSqlTables
	{
		#region Constructor 
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="connectionString">Connection string.</param>
		public PrepareWorkflowStepMachineUpdateAuditTable(string connectionString)
			: base(connectionString, null, "VALNEVO_OMEGA_WORKFLOW_WUS_AUDIT")
		{
		}
		#endregion
		/// <summary>
		/// Gets the name of the schema object.
		/// </summary>
		/// <returns>The schema object name.</returns>
		public override string GetSchemaCheckObjectName()
		{
			return typeof(WorkflowStepMachineUpdateAuditTable).Name;
		}
		/// <summary>
		/// Creation scripts.
		/// </summary>
		/// <returns>Create scripts</returns>
		protected override string[] GetCreationScript()
		{
			// Each row points through MOTHER_UUID to a row of
			// VALNEVO_OMEGA_WORKFLOW_MACHINE_AUDIT, so that table must be prepared first. Deleting
			// any ancestor audit row, up to the workflow row itself, cascades down to these rows.
			return new List<string> { @"
CREATE TABLE [VALNEVO_OMEGA_WORKFLOW_WUS_AUDIT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[TITLE] [nvarchar](256) NULL,
	[REVISION] [nvarchar](256) NULL,
	[ID] [nvarchar](256) NULL,
	[RESULT_CODE] [int] NULL,
	[STATUS] [nvarchar](256) NULL,

	CONSTRAINT [FK_ARGENTOMEGA_WORKFLOWSTEPMACHINEUPDATEAUDIT_WORKFLOWSTEPMACHINEAUDIT_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_WORKFLOW_MACHINE_AUDIT] ([UUID])
	ON DELETE CASCADE
)
",
@"
CREATE INDEX [MOTHER_UUID_3E4DBF1A-0372-40CF-9609-9EA6BE5E9ADC] ON [VALNEVO_OMEGA_WORKFLOW_WUS_AUDIT] ([MOTHER_UUID] ASC)
"}.ToArray();
		}

	}
	#endregion
}
